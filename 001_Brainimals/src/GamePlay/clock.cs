/*
 * Counts down a time limit and shows what is left as twelve dots near the lower-left of the
 * screen, each turned a further twelfth of a circle. Start sets the total, and each Time_Update
 * call subtracts elapsed milliseconds, shows dots in proportion to the time left, tints them from
 * green through yellow to red, and returns true once time is up. CurrentValue turns the remaining
 * share into points.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.GamePlay
{
        class Clock
        {
             public bool On
            {
                 get{return running;}
            }

            /// <summary>
            /// Each dot stands for a twelfth of the start time and a twelfth of a full turn.
            /// </summary>
            const int TIME_PARTS = 12;
            private bool running = false;
            /// <summary>
            /// current tikker time in ms
            /// </summary>
           private int timerTime = 1;
           /// <summary>
           /// start time in ms
           /// </summary>
            private int StartTime = 1;

            /// <summary>
            /// Points per remaining dot in CurrentValue.
            /// </summary>
            private int timePartValue = 10;

            Graphics.cImage[] dots = new Graphics.cImage[TIME_PARTS];


            public Clock(GameState.Abs state)
            {


                Vector2 dotSize = new Vector2(100, 100);


                // The centre sits 10 percent in from the left and 90 percent down, shifted by half
                // a dot; on an 800 by 600 screen that is (130, 490).
                Vector2 Pos = new Vector2((state.ScreenWidth * 0.1f) + (dotSize.X * 0.5f),
                                          (state.ScreenHeight * 0.9f) - (dotSize.Y * 0.5f));

                int tilePos = 3;

                ImageLayers myLayer = ImageLayers.Lay2;

                float stepping = Convert.ToSingle(Math.PI * 2 / TIME_PARTS);
                for (int tmpdot = 0; tmpdot < TIME_PARTS; tmpdot++)
                {
                    Graphics.cImage tmpQuizzImage = new Graphics.cImage();

                    
                    tmpQuizzImage.QuickInit(LoadedTexture.Quizz, Pos, dotSize, tilePos, Vector2.One, state, true, myLayer, true);
                    // Dot 0 is turned 30 degrees (pi/6) and dot 11 a full 360; all start hidden
                    // until the first Time_Update.
                    tmpQuizzImage.Rotation = stepping * (tmpdot + 1);
                    tmpQuizzImage.Visible = false;

                    dots[tmpdot] = tmpQuizzImage;

                }
            }
       
            public int CurrentValue()
            {
                // Gives 10 points per remaining dot plus 100: all 12 dots left gives 220, 6 left
                // gives 160, none gives 100.
                int tmpval = timePart() * timePartValue;
                //for balance
                tmpval += timePartValue * 10;
                return tmpval;
            }
            public void Start(int Time)
            {
                running = true;
                StartTime = Time;
                timerTime = Time;
            }
            private int timePart()
            {
                // Convert.ToInt16 rounds to nearest, ties to even: with 40 percent left, 4.8
                // becomes 5 dots.
                return Convert.ToInt16(timeProcent() * TIME_PARTS);
            }
            private float timeProcent()
            {
                return ((float)timerTime / StartTime);
            }
            public void Stop()
            {
                running = false;
            }
            /// <summary>
            /// update time display returns true if time is over
            /// </summary>
            /// <param name="DeltaTime_Ms"></param>
            /// <returns></returns>
            public bool Time_Update(int DeltaTime_Ms)
            {

                // Counts down whether or not the clock is running; timerTime keeps falling below
                // zero on later calls, so those calls return true again.
                timerTime -= DeltaTime_Ms;

                Microsoft.Xna.Framework.Color Colorpart = Color.Black;
                int dotsToDraw = timePart();
                
                // Elapsed share, capped at 1. In the first half red rises from 0 to 255 with green
                // full, going green to yellow; in the second half green falls to 0, going yellow
                // to red. At 25 percent elapsed, procent becomes 0.5 and red 128.
                float procent = 1 - timeProcent();
                if (procent > 1)
                {
                    procent = 1;
                }
                if (procent<0.5f)
                {
                    procent = procent / 0.5f;
                    Colorpart.R = Convert.ToByte(procent * 255);
                    Colorpart.G = 255;
                }
                else
                {
                    procent = (procent - 0.5f)/0.5f;
                    Colorpart.R = 255;
                    Colorpart.G = Convert.ToByte(255-(procent * 255));
                }

              



                for (int tmpdot = 0; tmpdot < TIME_PARTS; tmpdot++)
                {
                    // Dot i shows when at least 12 - i parts are left, so dots empty from index 0
                    // upward: with 5 parts left, only dots 7 to 11 show.
                    dots[tmpdot].Visible = ((dotsToDraw)>=(TIME_PARTS - tmpdot));
                    dots[tmpdot].ColorAndAlfa=Colorpart;
                }
               


                // Reaching zero stops the clock, which On then reports.
                if (timerTime <= 0)
                {
                    running = false;
                    return true;
                }
                else
                    return false;
            }

 
           
        }
}
