/*
 * A small timed popup box. The constructor builds a hidden background tile only a tenth of its
 * final width and adds a text for the given type. Each call to Time_Update counts down the current
 * stage and steps through PreStart, Open, Show, Close and Exit. On Open the box becomes visible
 * and a scale motion widens it, and on Close a second motion narrows it again. On Exit it deletes
 * the background and every info object through the handler, and it returns false from then on so
 * the caller can drop the message.
 */
using System.Collections.Generic;
using Game1.Graphics;
using Game1.GameState;
using Game1.Timer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.GamePlay
{
    public enum MessageType { PressStart, BuzzButton }

    class Message
    {
        enum stages { PreStart, Open, Show, Close, Exit };
        const int TIME_OPEN = 800;
        const int TIME_SHOW = 3000;
        const int TIME_CLOSE = 800;

        const int WIDTH = 300;
        const int HEIGHT = 150;

        StateHandler handler;

        stages stage = stages.PreStart;
        /// <summary>
        /// Starts with TIME_OPEN, so the PreStart stage waits 800 before the box first appears.
        /// </summary>
        int time = TIME_OPEN;

        cImage backg = new cImage();
        List<cCameraObject> infoCollection = new List<cCameraObject>();



        public Message(MessageType type, int underType, StateHandler state)
        {
            Text topTxt = new Text();
            this.infoCollection.Add(topTxt);
            this.handler = state;
            // The left edge is at 10% of the screen width and the top is HEIGHT above 90% of the
            // height, so the box's bottom sits at 90%.
            Vector2 pos = new Vector2(state.ScreenWidth * 0.1f, state.ScreenHeight * 0.9f - HEIGHT);
            // The initial width is WIDTH / 10 = 30; the Open slide adds 300 - 30 = 270 to reach
            // the full 300, and the Close slide subtracts the same amount.
            Vector2 size = new Vector2(WIDTH / 10, HEIGHT);
            backg.QuickInit(LoadedTexture.Tiles, pos, size, (int)TilePos_Tiles.Key_Empty, Vector2.One, state,false,ImageLayers.Background, true);
            backg.Visible = false;

            switch (type)
            {
                case MessageType.BuzzButton:
                    topTxt.InitMe(LoadedFont.TestFontArial, pos, Vector2.One, state, ObjCenter.TopLeft, "view controls", Color.Black, ImageLayers.MenuText);
                    
                    break;
            }
        }

        private void slide(float sizeDiff,int time)
        {
            cImageMotion m = new cImageMotion();
            m.InitMotion(MotionType.SCALE, handler, backg, new Vector2(sizeDiff, 0), MotionRepeate.NO_REPEATE, time, true);
        }

        public bool Time_Update(int DeltaTime_Ms)
        {
            this.time -= DeltaTime_Ms;
            if (this.time <= 0)
            {
                // Advances exactly one stage each time the countdown reaches zero; the switch then
                // sets up the stage just entered.
                stage++;
                switch (this.stage)
                {
                    case stages.Open:
                        this.backg.Visible = true;
                        this.slide(WIDTH - (WIDTH / 10), TIME_OPEN);
                        break;

                    case stages.Show:
                        this.time = TIME_SHOW;
                        break;

                    case stages.Close:
                        this.time = TIME_CLOSE;
                        this.slide(-WIDTH + (WIDTH / 10), TIME_CLOSE);
                        break;

                    case stages.Exit:
                        this.backg.DeleteMe(this.handler);
                        foreach (cCameraObject c in this.infoCollection)
                            c.DeleteMe(this.handler);
                        break;
                }
            }

            // Returns true while the popup is still running and false once Exit has been reached.
            return this.stage != stages.Exit;
        }

    }
}
