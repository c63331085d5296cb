/*
 * Sets up the challenge lobby screen: a sky background, a mouse and a cheese picture, an
 * instruction panel and a difficulty selector. It then turns button and pad input either into
 * difficulty steps or into a switch to the quiz state. Init_GameState marks the shared handler as
 * being in challenge mode and gives it a new ChallengeTimer, so the quiz entered with the A button
 * starts from that timer. Every difficulty change, whether from the X/Y buttons, a stick or the
 * d-pad, goes through move, which reduces a direction to one signed step.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Game1.Graphics.Relation;
using Game1.Graphics;

namespace Game1.GameState
{
    class Challenge : Abs
    {
        /// <summary>
        /// Created in Init_GameState, so move and the input handlers depend on Init_GameState
        /// having run first.
        /// </summary>
        Game1.Quiz.Difficult diff;
        /// <summary>
        /// The code is ignored, so every cheat sends the same PressStart message.
        /// </summary>
        public override void Cheat_Event(int code)
        {
            handler.Message(GamePlay.MessageType.PressStart, 0);
        }
        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "The Challenge";

            LoadTextures(Content, new List<LoadedTexture>() { LoadedTexture.Tiles, LoadedTexture.WhiteBlock, LoadedTexture.Lobby });

            ClrColor = Color.LightGreen;
            handler.Challenge = true;
            cImage back = new cImage();
            back.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(ScreenWidth, ScreenHeight), (int)TilePos_Tiles.skygradient, Vector2.One, this, false, ImageLayers.Background, true);

            cImage mouse = new cImage();
            // The mouse is 15% of the screen wide, and the cheese reuses that width as its height
            // and half of it as its width, so both pictures scale together.
            float width = ScreenWidth * 0.15f;
            mouse.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.1f,ScreenHeight * 0.15f), functions.V2(width), (int)TilePos_Tiles.MouseRunning, functions.V2(2), this, false, ImageLayers.Backg4, true);

            cImage cheese = new cImage();
            cheese.QuickInit(LoadedTexture.Tiles, 
                new Vector2(ScreenWidth * 0.9f - width * 0.5f, ScreenHeight * 0.15f), new Vector2(width * 0.5f,width), (int)TilePos_Tiles.Cheese, new Vector2(1,2), this, false, ImageLayers.Backg4, true);

                GamePlay.HelpText buttons = new GamePlay.HelpText();
                Document doc = new Document();

                doc.InitDoc(this, new Vector2(ScreenWidth * 0.25f, ScreenHeight * 0.11f), new Vector2(ScreenWidth * 0.6f, ScreenHeight * 0.78f), false, ImageLayers.Lay9);
                doc.addText("The Challenge", Align.CenterX, TextStyle.HeadMed);
                doc.addText("Answer a row of questions as fast as possible. Wrong answers will give you a time punishment.", Align.Left, TextStyle.ImageText);
                buttons.button(ref doc, TilePos_Tiles.A, "Start the challenge");
                buttons.button(ref doc, TilePos_Tiles.LS,  "Change difficulty");
                doc.GenerateDocument();
            diff = new Game1.Quiz.Difficult(this, (int)(ScreenWidth * 0.8f), (int)(ScreenHeight * 0.5f), handler);
            // Called with a step of zero right after construction, before the selector is
            // positioned.
            diff.ChangeDifficult(0, handler);
            diff.SetPosition(new Vector2(ScreenWidth * 0.2f, ScreenHeight * 0.8f));


            Sound.PlayMusic(LoadedSong.FarmJingle, 1, true);

            // Each time this screen is entered, a new timer replaces whatever timer the handler
            // held before.
            handler.ChallengeTime = new GamePlay.ChallengeTimer();
            
        }

        private void move(Vector2 dir)
        {
            // Horizontal input wins: X is used whenever it is non-zero, and Y is used only
            // otherwise, with its sign flipped. For example, (1,-1) gives +1 from X, (0,-1) gives
            // +1 from Y, and (0,0) still calls ChangeDifficult with 0.
            int step = 0;
            if (dir.X != 0)
            {
                step = (int)dir.X;
            }
            else if (dir.Y != 0)
            {
                step = -(int)dir.Y;
            }
            diff.ChangeDifficult(step, handler);
            
            
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            // Buttons act only on release; presses are ignored.
            if (!bPressed)
            {
                switch (Button)
                {
                    case numBUTTON.START:
                        handler.PauseGame();
                        break;
                    case numBUTTON.BACK:
                        handler.ShowHelp();
                        break;
                    case numBUTTON.A:
                        // The controller that released A becomes the active player, joins and gets
                        // the mouse avatar before the state changes to the quiz.
                        handler.ActivePlayer = ContolIx;
                        handler.Player(ContolIx).Joined = true;
                        handler.Player(ContolIx).Avatar = (int)Avatar.Mouse;
                        ChangeGameState = Types.Quizz;
                        break;
                    case numBUTTON.X:
                        move(new Vector2(1, 0));
                        break;
                    case numBUTTON.Y:
                        move(new Vector2(-1, 0));
                        break;
                    case numBUTTON.B:
                        break;
                }

            }
        }

        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            // Acts on the first key-down or on either stepping tick, so holding a direction
            // repeats steps. bLeftPad is not read, so either stick changes the difficulty.
            if (keyDownEvent || steppingTick[0] || steppingTick[1])
            {
                move(new Vector2(functions.Sign(MoveValue.X), functions.Sign(MoveValue.Y)));
            }

        }

        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (keyDownEvent || steppingTick[0] || steppingTick[1])
            {
                move(new Vector2(functions.Sign(MoveValue.X), functions.Sign(MoveValue.Y)));
            }
        }
    }
}
