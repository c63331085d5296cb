/*
 * A moving image with a limited life. InitParticle sets speed, acceleration, size change, lifetime
 * and fade timings, can start a fade-in, adds a random frame and copies template motions.
 * TimeUpdate, called each frame, integrates motion and size, starts the fade-out once, and returns
 * true after the particle has deleted itself.
 */
namespace Brainimals.Graphics
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    class cParticle : cImage
    {
        private Vector2 acc;
        private Vector2 particleSpeed;
        private Vector2 sizeChange;
        private int life;
        private int fadingTime;
        private bool isFading = false;

        /// <summary>
        /// The clone is added to the render list only when Image is nonzero.
        /// </summary>
        public override object CloneImage(GameState.Abs state)
        {
            cParticle newClone = new cParticle();
            newClone = (cParticle)this.basicCloning(newClone);
            if (newClone.Image != 0)
            {
                state.AddImageToRenderList(newClone, true);
            }
            return newClone;
        }
        private int HaveBounced_Times = 0;
        /// <summary>
        /// Speed is updated before position. With speed (0.1,0), acceleration (0,0.001) and 16 ms,
        /// speed becomes (0.1,0.016) and the image moves by (1.6,0.256).
        /// </summary>
        public bool TimeUpdate(int DeltaTime_Ms, Brainimals.GameState.Abs state)
        {
            if (acc != Vector2.Zero)
            {
                particleSpeed.X += acc.X * DeltaTime_Ms;
                particleSpeed.Y += acc.Y * DeltaTime_Ms;
            }
            if (particleSpeed != Vector2.Zero)
            {
                Xpos += particleSpeed.X * DeltaTime_Ms;
                Ypos += particleSpeed.Y * DeltaTime_Ms;
            }
            if (sizeChange != Vector2.Zero)
            {
                Width += sizeChange.X * DeltaTime_Ms;
                Height += sizeChange.Y * DeltaTime_Ms;
            }
            life -= DeltaTime_Ms;
            // At zero or below the particle deletes itself, and the true result tells the caller
            // to drop it.
            if (life <= 0)
            {
                DeleteMe(state);
            }
            else if ((life <= fadingTime) && (!isFading))
            {
                isFading = true;
                cImageMotion motion = new cImageMotion();
                motion.InitMotion(MotionType.TRANSPARENSY, state, this, new Vector2(-transparensy, 0), MotionRepeate.NO_REPEATE, fadingTime, true);
            }
            return life <= 0;
        }

        public void InitParticle(Vector2 speed, Vector2 acceleration, Vector2 sizeChg, int particleLife, int fadingTime_, int fadeInTime, Brainimals.GameState.Abs state, int randomFrameAdding
            , List<cImageMotion> motions)
        {
            particleSpeed = speed;
            acc = acceleration;
            sizeChange = sizeChg;
            life = particleLife;
            fadingTime = fadingTime_;
            // The motion is built with the current transparency as its target before it is zeroed,
            // so the particle starts invisible and rises to its set value over fadeInTime.
            if (fadeInTime != 0)
            {
                cImageMotion motion = new cImageMotion();
                motion.InitMotion(MotionType.TRANSPARENSY, state, this, new Vector2(transparensy, 0), MotionRepeate.NO_REPEATE, fadeInTime, true);
                transparensy = 0;
            }
            if (randomFrameAdding != 0)
            {
                // Adds a frame offset drawn from state.RND with randomFrameAdding as its bound.
                AddFrame(state.RND.Next(randomFrameAdding));
            }
            // Each template motion is cloned onto this particle.
            foreach (cImageMotion motion in motions)
            {
                motion.CloneThisMotion(this,state);
            }
        }
    }
}
