/*
 * Adds particle settings to a motion. InitParticle stores speed, acceleration, size change, life
 * and fading time, and can start a fade-in, add a random frame and register the particle for
 * updates. imageInMotion must already be set, because the fade-in and the random frame both use
 * it.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace Game1.Graphics
{
    class cImageMotion_Particle : cImageMotion
    {
        Vector2 acc;
        Vector2 particleSpeed;
        Vector2 sizeChange;
        int life;
        int fadingTime;

        bool isFading = false;

        public void InitParticle(Vector2 speed, Vector2 acceleration, Vector2 sizeChg,int particleLife,int fadingTime_,int fadeInTime, GameState.Abs state,int randomFrameAdding,bool addToUpdate)
        {
            particleSpeed = speed;
            acc = acceleration;
            sizeChange = sizeChg;
            life = particleLife;
            fadingTime = fadingTime_;

            // The fade-in raises transparency from 0 back to the image's current value over
            // fadeInTime ms. It captures that value before zeroing it.
            if (fadeInTime != 0)
            {
                cImageMotion fadeIn = new cImageMotion();
                fadeIn.InitMotion(MotionType.TRANSPARENSY, state, imageInMotion, new Vector2(imageInMotion.Transparensy, 0), MotionRepeate.NO_REPEATE, fadeInTime, true);
                imageInMotion.Transparensy = 0;
            }

            if (randomFrameAdding != 0)
            {
                cImage img = (cImage)imageInMotion;
                img.AddFrame(state.RND.Next(randomFrameAdding));
            }

            if (addToUpdate)
                state.listImageMotions.Add(this);
        }
    }
}
