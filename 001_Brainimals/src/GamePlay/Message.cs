/*
 * Shows a timed pop-up box with a line of text near the bottom left of the screen. Time_Update
 * moves through the private stages in order: a wait of TIME_OPEN, then the background is shown and
 * scaled out, held for TIME_SHOW, scaled back and finally deleted with its text. The owner must
 * call Time_Update every frame and drop the message once it returns false.
 */
using System;
using Brainimals.GameState;
using Brainimals.Graphics;
using Microsoft.Xna.Framework;


namespace Brainimals.GamePlay
{
    class Message
    {
        StateHandler handler;

        private  enum stages { PreStart, Open, Show, Close, Exit };
        const int TIME_OPEN = 800;
        const int TIME_SHOW = 3000;
        const int TIME_CLOSE = 800;

        const int WIDTH = 300;
        const int HEIGHT = 150;

        stages stage = stages.PreStart;
        /// <summary>
        /// Starting at TIME_OPEN means PreStart lasts 800 ms before the box appears.
        /// </summary>
        int time = TIME_OPEN;

        cImage backg = new cImage();
        private System.Collections.Generic.List<cCameraObject> infoCollection = new System.Collections.Generic.List<cCameraObject>();

        public Message(MessageType type, int underType, StateHandler state)
        {
            Text text = new Text();
            infoCollection.Add(text);

            handler = state;
            Vector2 pos = new Vector2(state.ScreenWidth * 0.1f, state.ScreenHeight * 0.9f - HEIGHT);
            // The background starts 30 pixels wide (WIDTH * 0.1); the opening slide adds WIDTH -
            // 30 = 270 to reach the full 300.
            Vector2 size = new Vector2(WIDTH * 0.1f, HEIGHT);

            backg.QuickInit(LoadedTexture.Tiles, pos, size, 29, Vector2.One, state, false, ImageLayers.Background, true);
            backg.Visible = false;

            switch (type)
            {
                case MessageType.BuzzButton:
                    text.InitMe(LoadedFont.TestFontArial, pos, Vector2.One, state,
                        TextCenter.TopLeft, "view controls", Microsoft.Xna.Framework.Color.Black, ImageLayers.MenuText);
                    break;
            }
        }

        /// <summary>
        /// Starts a one-shot scale motion of the background by sizeDiff on X only, lasting time
        /// milliseconds; the sign of sizeDiff chooses growing or shrinking.
        /// </summary>
        private void slide(float sizeDiff,int time)
        {
            cImageMotion motion = new cImageMotion();
            motion.InitMotion(Graphics.MotionType.SCALE, handler, backg, new Vector2(sizeDiff, 0),
                Graphics.MotionRepeate.NO_REPEATE,time, true);

        }

        public Boolean Time_Update(int DeltaTime_Ms)
        {
            time -= DeltaTime_Ms;

            if (time <= 0)
            {
                // Each expiry moves one stage on. Open does not reset time, so on the next update
                // the stage passes straight to Show and the opening slide keeps running while the
                // box is shown.
                stage++;

                switch (stage)
                {
                    case stages.Open:
                        backg.Visible = true;
                        slide(WIDTH - 30, TIME_OPEN);
                        break;

                    case stages.Show:
                        time = TIME_SHOW;
                        break;

                    case stages.Close:
                        time = TIME_CLOSE;
                        slide(-1*(WIDTH - 30), TIME_CLOSE);
                        break;

                    // Returning false here tells the owner to drop the message, so its text goes
                    // with the background.
                    case stages.Exit:
                        backg.DeleteMe(handler);
                        foreach (cCameraObject item in infoCollection)
                        {
                            item.DeleteMe(handler);
                        }
                        break;
                }
            }

            return (stage != stages.Exit);
        }

    }
}
