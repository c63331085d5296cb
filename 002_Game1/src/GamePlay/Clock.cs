/*
 * Runs a countdown for a quiz question, draws it as eight eggs around a basket that hatch into
 * chicks as time passes, and turns the time left into a score. The constructor places the basket
 * and eggs SLIDE_LENGTH pixels left of their shown place, and Show slides them in and out. Start
 * sets the duration, schedules each egg's hatch and starts looping music. Time_Update must then be
 * called each frame to count down and drive the eggs, and it returns true on the frame the time
 * runs out. CurrentValue and Multiplier turn the remaining time and the difficulty into points.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Game1.Graphics;
using Game1.GameState;

namespace Game1.GamePlay
{
    class Clock
    {
        /// <summary>
        /// Number of eggs, and also the number of scoring steps, so timePart ranges from 0 to 8.
        /// </summary>
        private const int TIME_PARTS = 8;
        private const int SLIDE_LENGTH = 500;

        /// <summary>
        /// Holds the last Show request, so a repeated call with the same value starts no new slide.
        /// </summary>
        private bool inShow = false;

        //Clock
        private bool timer = false;
        /// <summary>
        /// timerTime and StartTime start at 1 rather than 0, so timeProcent has a nonzero divisor
        /// before Start is called.
        /// </summary>
        private int timerTime = 1;
        private int StartTime = 1;
        private int timePartValue = 5; //value each egg.
        /// <summary>
        /// Set to difficulty + 1 by the constructor, so difficulty 0 still scores with a factor of
        /// 1.
        /// </summary>
        private int diffMulitiplier = 0;

        public bool On
        {
            get
            {
                return timer;
            }
        }

        private Func functions = new Func();

        private List<Egg> eggs = new List<Egg>();
        private cImage backg = new cImage();

        public Clock(
            Abs state,
            int diffiulty)
        {
            float r = 30.000002f;
            float r0 = 0;
            float topR = r + 000;
            Vector2 backSz = new Vector2(200, 100);
            // The basket is placed SLIDE_LENGTH (500) pixels left of its spot at 4% of screen
            // width and 95% of height, and Show(true) moves it right by that same distance.
            Vector2 backPos = new Vector2(state.ScreenWidth * 0.04f + (backSz.X * 0.5f) - SLIDE_LENGTH, state.ScreenHeight * 0.95f - (backSz.Y * 0.5f));

            int texturePos = (int)TilePos_Quizz.TimeChicken;
            ImageLayers layer = ImageLayers.Lay2;
            float rot45 = (float)Math.PI * 0.25f;

            backg.QuickInit(LoadedTexture.Quizz,
                backPos,
                backSz,
                (int)TilePos_Quizz.Eggbasket,
                new Vector2(2, 1),
                state,
                true,
                ImageLayers.Lay2,
                true);

            // Layer offsets step down by 0.001 for the first four eggs and back up for the last
            // four: -0.001, -0.002, -0.003, -0.004, -0.003, -0.002, -0.001, 0.
            float layerOffset = 0;
            for (int i = 0; i < TIME_PARTS; i++)
            {
                if (i < (TIME_PARTS / 2))
                {
                    layerOffset -= 0.001f;
                }
                else
                {
                    layerOffset += 0.001f;
                }

                cImage part = new cImage();
                part.QuickInit(LoadedTexture.Quizz,
                    backPos,
                    backSz,
                    texturePos,
                    new Vector2(2, 1),
                    state,
                    true,
                    layer,
                    true);


                // Eggs are 45 degrees apart; angle is offset by one step so the first egg sits at
                // angle 0.
                float angle = (rot45) * (i + 1) - (float)Math.PI * 0.25f;
                part.Rotation = rot45 * (i + 1);
                part.Visible = false;
                // Eggs lie on a circle of radius 30 whose centre is 30 pixels left of the basket
                // position. Egg 0, at angle 0, sits on the basket position, and egg 2, at 90
                // degrees, sits at (-30, +30) from it.
                Vector2 p = backg.Position + new Vector2(
                    (float)(Math.Cos(angle) * topR) - r,
                    (float)(Math.Sin(angle) * topR) - r0
                    );

                Egg egg = new Egg(
                    state,
                    p);
                // This is added after Egg's constructor has run, so the shell particle layer set
                // there is based on the egg's layer without this offset.
                egg.PaintLayer += layerOffset;

                eggs.Add(egg);
            }

            diffMulitiplier = diffiulty + 1;
        }

        public void Show(bool show, Abs state)
        {
            if (show != inShow)
            {
                inShow = show;

                // Showing moves the eggs and basket +500 pixels on x and hiding moves them -500,
                // each over 300 ms.
                int distance = SLIDE_LENGTH;

                if (!show)
                {
                    distance = -distance;
                }

                foreach (var item in eggs)
                {
                    cImageMotion motion = new cImageMotion();
                    motion.InitMotion(
                        MotionType.MOVE,
                        state,
                        item,
                        new Vector2(distance, 0),
                        MotionRepeate.NO_REPEATE,
                        300,
                        true);
                }

                cImageMotion motionBack = new cImageMotion();
                motionBack.InitMotion(
                    MotionType.MOVE,
                    state,
                    backg,
                    new Vector2(distance, 0),
                    MotionRepeate.NO_REPEATE,
                    300,
                    true);
            }
        }

        /// <summary>
        /// Points for an answer given now. For example, half the time left gives timePart 4, and at
        /// difficulty 2 (factor 3) the value is 4 * 5 * 3 = 60.
        /// </summary>
        public int CurrentValue()
        {
            return timePart() * timePartValue * diffMulitiplier;
        }

        /// <summary>
        /// The largest value CurrentValue can return, reached with all the time left: 5 * 8 * 3 =
        /// 120 at difficulty 2.
        /// </summary>
        public int Multiplier()
        {
            return timePartValue * TIME_PARTS * diffMulitiplier;
        }

        //*** Timer ***
        public void Start(int Time)
        {
            timer = true;
            // Time must be above 0, because timeProcent divides by StartTime.
            StartTime = Time;
            timerTime = Time;

            // Each egg gets a hatch delay of 1000 ms plus one step per i. With Time 16000,
            // timePart is 2000 and the delays run 1000, 3000 … 15000 for i = 0 to 7. The egg index
            // comes from i - 2 passed through functions.SetBoundsRollover with bounds 0 and 7.
            int timePart = Time / TIME_PARTS;
            for (int i = 0; i < eggs.Count; i++)
            {
                eggs[(int)functions.SetBoundsRollover(i + -2, 0, TIME_PARTS - 1)]
                    .reset((timePart * i) + 1000);
            }

            Sound.PlayMusic(
                    LoadedSong.WaitLoop,
                    1,
                    true);
        }

        private int timePart()
        {
            // Convert.ToInt16 rounds to the nearest step rather than cutting, so 0.45 of the time
            // left (3.6) gives 4.
            return Convert.ToInt16((timeProcent() * TIME_PARTS));
        }

        private float timeProcent()
        {
            return ((float)timerTime / StartTime);
        }

        public void Stop()
        {
            // Ends the countdown without the TimesUp sound that Time_Update plays when time runs
            // out.
            timer = false;
            Sound.StopMusic();
            Sound.PlaySterioSound(LoadedSound.BreakLoop, 1, 0);
        }

        public bool Time_Update(int DeltaTime_Ms)
        {
            // Stops at 0, so a frame that overshoots the time left keeps the colour within range.
            timerTime = Math.Max(timerTime - DeltaTime_Ms, 0);

            Color color = Color.Black;

            int time = timePart();

            // fractionUsed is the share of time used; the colour goes green to yellow over the
            // first half and yellow to red over the second.
            float fractionUsed = 1 - timeProcent();
            if (fractionUsed < 0.5f)
            {
                fractionUsed /= 0.5f;
                color.R = Convert.ToByte(fractionUsed * 255);
                color.G = 255;
            }
            else
            {
                fractionUsed = (fractionUsed - 0.5f) / 0.5f;
                color.R = 255;
                color.G = Convert.ToByte(255 - (fractionUsed * 255));
            }

            // On the frame the time runs out, the method returns true before the eggs are updated,
            // and timer is cleared so On reads false.
            if (timerTime <= 0)
            {
                Sound.PlaySound(LoadedSound.TimesUp);
                Sound.StopMusic();

                timer = false;
                return true;
            }

            foreach (var item in eggs)
            {
                item.TimeUpdate(DeltaTime_Ms);
            }

            return false;
        }
    }
}
