/*
 * Keeps a running challenge clock as separate millisecond, second, minute and hour counters and
 * shows it as on-screen digital text. InitText must run first, because it sets up the text and the
 * one-second flash timer used while paused. Each frame, TimeUpdate advances the clock and rewrites
 * the text as mm:ss or h:mm:ss; while paused it only blinks the text. Other code reads the result
 * through Seconds and TimerText, and FadeTimer hands the text to a transparency motion.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Game1.Graphics;
using Game1.Character;
using Game1.Timer;
using Game1.GameState;

namespace Game1.GamePlay
{
    class ChallengeTimer
    {
        Func functions = new Func();

        Text digitalTimer = new Text();

        int digitalTimeMs = 0;
        int digitalTimeSec = 0;
        int digitalTimeMin = 0;
        int digitalTimeHour = 0;
        const int MINUTE = 60;
        Basic timeFlash = new Basic();

        public void InitText(Abs state)
        {

            digitalTimer.InitMe(LoadedFont.Digital, new Vector2(state.ScreenWidth * 0.12f, state.ScreenHeight * 0.11f), functions.V2(1), state, ObjCenter.TopLeft, "00:00", Color.Black, ImageLayers.Backg4);
            digitalTimer.Visible = false;
            // While paused, the text toggles its visibility each time this 1000 ms timer elapses
            // in TimeUpdate.
            timeFlash.Set(1000);
        }

        public string TimerText()
        {
            return digitalTimer.TextString;
        }
        public int Seconds()
        {
            // Leftover milliseconds are dropped. Example: 1 h 2 min 5 s gives 5 + 120 + 3600 =
            // 3725.
            return digitalTimeSec + digitalTimeMin * MINUTE + digitalTimeHour * MINUTE*MINUTE;

        }

        public void FadeTimer(Abs state)
        {
            cImageMotion mot = new cImageMotion();
            // Builds a 1000 ms, non-repeating transparency motion on the text and passes it to a
            // MotionTrigger with 2000; neither object is kept here.
            mot.InitMotion(MotionType.TRANSPARENSY, state, digitalTimer, new Vector2(-1, 0), MotionRepeate.NO_REPEATE, 1000, false);
            MotionTrigger trig = new MotionTrigger(state, 2000, mot);
        }


        public void TimeUpdate(int DeltaTime_Ms, bool pause)
        {
            if (pause)
            {
                // Returning early leaves the clock frozen, so paused time is never counted.
                if(timeFlash.TimeUpdate(DeltaTime_Ms))
                {
                    digitalTimer.Visible = !digitalTimer.Visible;
                    timeFlash.Reset();
                }


                return;
            }
            
            digitalTimer.Visible = true;
            
            digitalTimeMs += DeltaTime_Ms;
            // At most one second is carried per call, so a delta over 2000 ms leaves a surplus
            // that drains over later frames.
            if (digitalTimeMs >= 1000)
            {
                digitalTimeMs -= 1000;
                digitalTimeSec++;


                if (digitalTimeSec >= MINUTE)
                {
                    digitalTimeSec = 0;
                    digitalTimeMin++;

                    if (digitalTimeMin >= MINUTE)
                    {
                        digitalTimeMin = 0;
                        digitalTimeHour++;
                    }
                }
            }

            string text = "";
            if (digitalTimeHour > 0)
                text = Convert.ToString(digitalTimeHour) + ":";

            string secStr = Convert.ToString(digitalTimeSec);
            string minStr = Convert.ToString(digitalTimeMin);

            // Minutes and seconds are zero-padded but the hour is not: 7 min 5 s shows 07:05, and
            // with one hour it shows 1:07:05.
            if (secStr.Length == 1)
                secStr = "0" + secStr;
            if (minStr.Length == 1)
                minStr = "0" + minStr;

            text += minStr + ":" + secStr;

            digitalTimer.TextString = text;

        }
    }
}
