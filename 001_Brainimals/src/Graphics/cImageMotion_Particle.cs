/*
 * Adds particle settings to an image motion. InitParticle stores speed, acceleration, size change,
 * life and fading time, can start a fade-in and a random frame offset, and can register the
 * particle for updates.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class cImageMotion_Particle : cImageMotion
    {

        private Vector2 acc;
        private Vector2 particleSpeed;
        private Vector2 sizeChange;
        private int life;
        private int fadingTime;
        private bool isFading = false;

        /// <summary>
        /// imageInMotion must already be set before this call, because both the fade-in and the
        /// frame offset read it.
        /// </summary>
        public void InitParticle(Vector2 speed, Vector2 acceleration, Vector2 sizeChg, int particleLife, 
            int fadingTime_, int fadeInTime, GameState.Abs state, int randomFrameAdding,
            bool addToUpdate)
        {
            particleSpeed = speed;
            acc = acceleration;
            sizeChange = sizeChg;
            life = particleLife;
            fadingTime = fadingTime_;

            if (fadeInTime != 0)
            {
                cImageMotion fadeInMotion = new cImageMotion();
                // The current transparency is read as the fade-in target before it is zeroed, so
                // the fade rises from 0 back to that value; 0.8 over 400 ms rises by 0.002 per
                // millisecond.
                fadeInMotion.InitMotion(MotionType.TRANSPARENSY, state, imageInMotion, new Vector2(imageInMotion.Transparensy, 0),
                    MotionRepeate.NO_REPEATE, fadeInTime, true);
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
