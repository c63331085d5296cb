/*
 * A short-lived image that moves, resizes and fades on its own. InitParticle sets its speed,
 * acceleration, size change, lifetime and fade times, and copies any given motions onto it.
 * TimeUpdate is then called with the elapsed milliseconds. It integrates acceleration into speed
 * and speed into position, starts the fade-out near the end, and deletes the particle when its
 * life runs out. TimeUpdate returns true once the particle has been deleted.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Game1.GameState;

namespace Game1.Graphics
{
    class cParticle : cImage
    {
        private Vector2 acc = Vector2.Zero;
        private Vector2 particleSpeed = Vector2.Zero;
        private Vector2 sizeChange = Vector2.Zero;
        private int life = 0;
        private int fadingTime = 0;

        /// <summary>
        /// Clones into a fresh cParticle and adds it to the render list only when its Image is
        /// nonzero.
        /// </summary>
        public override Object CloneImage(Abs state)
        {
            cParticle particle = new cParticle();
            particle = (cParticle)this.basicCloning_old(particle);

            if (particle.Image != 0)
            {
                state.AddImageToRenderList(particle, true);
            }
            return particle;
        }

        private bool isFading = false;

        /// <summary>
        /// All rates are per millisecond. With 16 ms elapsed, an acceleration of 0.001 first adds
        /// 0.016 to the speed, and a speed of 0.1 then moves the particle 1.6 units.
        /// </summary>
        public bool TimeUpdate(int DeltaTime_Ms, Game1.GameState.Abs state)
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
            if (life <= 0)
            {
                DeleteMe(state);
            }
            else if (life <= fadingTime && isFading == false)
            {
                isFading = true;
                cImageMotion trans = new cImageMotion();
                trans.InitMotion(MotionType.TRANSPARENSY, state, this, new Vector2(-transparensy, 0), MotionRepeate.NO_REPEATE, fadingTime, true);
            }
            return life <= 0;
        }

        public void InitParticle(Vector2 speed, Vector2 acceleration, Vector2 sizeChg, int particleLife, int fadingTime_, int fadeInTime, Abs state, int randomFrameAdding, List<cImageMotion> motions)
        {
            particleSpeed = speed;
            acc = acceleration;
            sizeChange = sizeChg;
            life = particleLife;
            fadingTime = fadingTime_;
            // For a fade-in the motion is built from the current transparency before that is set
            // to 0, so the particle rises back to its starting value over fadeInTime.
            if (fadeInTime != 0)
            {
                cImageMotion trans = new cImageMotion();
                trans.InitMotion(MotionType.TRANSPARENSY, state, this, new Vector2(transparensy, 0), MotionRepeate.NO_REPEATE, fadeInTime, true);
                transparensy = 0.0f;
            }
            if (randomFrameAdding != 0)
            {
                // Passes a random value from 0 to randomFrameAdding - 1 to AddFrame.
                this.AddFrame(state.RND.Next(randomFrameAdding));
            }
            foreach (cImageMotion m in motions)
            {
                // Each given motion is cloned and bound to this particle.
                m.CloneThisMotion(this, state);
            }

        }

        private int HaveBounced_Times = 0;


    }
}
