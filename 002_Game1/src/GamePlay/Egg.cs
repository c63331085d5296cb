/*
 * An egg sprite for the clock that cracks and then hatches into a chick once per reset. reset arms
 * two one-shot timers, one for the crack and one 400 ms later for the frame change, and puts the
 * egg tile back. TimeUpdate advances both timers by the frame time. When the crack timer fires,
 * the egg gets two short vertical stretch and spring-back scale motions. When the frame timer
 * fires, the image switches to the chick tile and the shell emitter runs for one step at the egg's
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Game1.Graphics;
using Game1.GameState;

namespace Game1.GamePlay
{
    class Egg : cImage
    {
        private const float EGG_SZ = 80;
        /// <summary>
        /// Gap in ms between the two stretches; it is also passed to the shell emitter in the
        /// constructor.
        /// </summary>
        private const int CRACKTIME = 200;
        private const int CRACKQTY = 2;
        private const float STRETCH = 35;

        Abs currentState;

        private cParticleEmitter shells = new cParticleEmitter();

        private Func functions = new Func();

        private Timer.Basic crack = new Timer.Basic();
        private Timer.Basic changeFrame = new Timer.Basic();

        public Egg(Abs state, Vector2 pos)
        {
            currentState = state;
            QuickInit(LoadedTexture.Quizz,
                pos,
                functions.V2(EGG_SZ),
                (int)TilePos_Quizz.TimeEgg,
                Vector2.One,
                state,
                true,
                ImageLayers.Lay1,
                true);
            // Lowers the egg 20 pixels below the point the clock computed for it.
            position.Y += 20;
            KillEdge(FacingDir.NORTH, 2);

            cParticle particle = new cParticle();
            particle.QuickInit(LoadedTexture.Quizz,
                Vector2.Zero,
                functions.V2(30),
                (int)TilePos_Quizz.TimeEgg,
                Vector2.One,
                state,
                true,
                ImageLayers.Avatar,
                true);
            particle.Transparensy = 0.5f;

            // Shells draw just above the egg's layer as it stands here, before the clock adds its
            // per-egg offset.
            particle.PaintLayer = this.PaintLayer + 0.001f;

            shells.Init_Emitter(
                particle,
                0,
                state,
                position,
                Vector2.One,
                0,
                0,
                false,
                0,
                new Vector2(-0.1f, -0.2f),
                new Vector2(0.1f, 0),
                false,
                new Vector2(0, 0.0008f),
                CRACKTIME,
                250,
                100,
                Vector2.Zero,
                0,
                2,
                0,
                ImageLayers.Lay1,
                ImageLayers.Lay0,
                false);
        }

        public void reset(int crackDelay)
        {
            // Both timers are one-shot, so an egg cracks and hatches once per reset. With a delay
            // of 3000, the crack fires after 3000 ms of updates and the chick appears at 3400 ms.
            crack.Set(crackDelay);
            changeFrame.Set(crackDelay + 400);

            NewFrame(
                    new Vector2((int)TilePos_Quizz.TimeEgg, 0));
            KillEdge(FacingDir.NORTH, 2);
        }

        public void TimeUpdate(int time)
        {
            if (crack.TimeUpdate(time))
            {
                // The motions are scheduled by MotionTrigger delays. Stretches start at 0 and 200
                // ms and spring-backs at 100 and 300 ms. Each adds 35 to the vertical scale and
                // then takes it away, so the net scale change is zero.
                int stretchTime = 100;
                for (int i = 0; i < CRACKQTY; i++)
                {
                    cImageMotion stretch = new cImageMotion();
                    stretch.InitMotion(
                        MotionType.SCALE,
                        currentState,
                        this,
                        new Vector2(0, STRETCH),
                        MotionRepeate.NO_REPEATE,
                        stretchTime,
                        false);

                    cImageMotion springBack = new cImageMotion();
                    springBack.InitMotion(
                        MotionType.SCALE,
                        currentState,
                        this,
                        new Vector2(0, -STRETCH),
                        MotionRepeate.NO_REPEATE,
                        stretchTime,
                        false);

                    Timer.MotionTrigger stretchTrigger = new Timer.MotionTrigger(
                        currentState,
                        (i * CRACKTIME),
                        stretch);

                    Timer.MotionTrigger springBackTrigger = new Timer.MotionTrigger(
                        currentState,
                        (i * CRACKTIME) + stretchTime,
                        springBack);
                }
            }

            if (changeFrame.TimeUpdate(time))
            {
                NewFrame(
                    new Vector2((int)TilePos_Quizz.TimeChicken, 0));
                KillEdge(FacingDir.NORTH, 2);

                // The quantities are nonzero only around the single TimeUpdate(1) call and are set
                // back to 0 right after, so shell particles are asked for only at the moment of
                // hatching.
                shells.Position = position;
                shells.ParticleQty = 0.0002f;
                shells.ParticleQty_Add = 0.0001f;
                shells.TimeUpdate(1);
                shells.ParticleQty = 0;
                shells.ParticleQty_Add = 0;
            }
        }
    }
}
