/*
 * Runs the main menu game state. Init_GameState fits a classroom background to the viewport from a
 * 1024x768 design, then builds the menu images, a pulsing arrow, a 3D sign and one check image per
 * practice option. Button_Event, Pad_Event and Dpad_Event change mainState, the two selection
 * fields and the shared handler's PracticeChecks, then call setArrowPos and updatePracticeCheck to
 * redraw. Time_Update swings the sign until START or A switches to RemoveSign, which lifts it away
 * and then enters Main. imagePos and imageSize read background and handler.Zoom, so both must be
 * set before any menu image is placed.
 */
namespace Brainimals.GameState
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    class Main : Abs
    {
        /// <summary>
        /// Mesh group of the 3D sign; Time_Update changes its rotation and position while the sign
        /// swings and while it is lifted away.
        /// </summary>
        private Graphics.TreeD.MeshGroup signG;
        /// <summary>
        /// Classroom image whose screen position and size anchor every design coordinate converted
        /// by imagePos.
        /// </summary>
        private Graphics.cImage background;

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);

            // Load TexturesList
            List<LoadedTexture> TexturesList = new List<LoadedTexture>() { LoadedTexture.ClassRoom, LoadedTexture.MainTiles };
            LoadTextures(Content, TexturesList);

            // Math background
            background = new Graphics.cImage();
            background.numTileType = Graphics.numIMAGE_TILETYPE.Background;
            // Keeps the 1024:768 aspect at full viewport width and centres it vertically. For a
            // 1280x720 view, height is 960 and space is -240, so the image starts at Y -120 and
            // overflows equally top and bottom.
            float height = 768*(defaultView.Width/1024f);
            float space = defaultView.Height - height;
            background.QuickInit(LoadedTexture.ClassRoom, new Vector2(0, space/2),
                new Vector2(defaultView.Width, height), 0, Vector2.One, this, false, ImageLayers.Background, true);
            // Ratio of actual to design size; a 1280-wide view gives 1.25 on both axes. It must be
            // set here, before imagePos and imageSize are first called below.
            handler.Zoom = new Vector2(background.Width / 1024f, background.Height / 768f);

            // MainMenu Images
            Vector2 imagePosition = new Vector2(237, 110);
            // Both menus share position, size and texture; practiceMenu is switched to frame (0,2)
            // and hidden, and selectOption and back swap their visibility.
            mainMenu.QuickInit(LoadedTexture.MainTiles, imagePos(imagePosition), imageSize(new Vector2(640, 256)), 0, new Vector2(5, 2), this, false, ImageLayers.MenuText, true);
            practiceMenu.QuickInit(LoadedTexture.MainTiles, imagePos(imagePosition), imageSize(new Vector2(640, 256)), 0, new Vector2(5, 2), this, false, ImageLayers.MenuText, true);
            practiceMenu.NewFrame(new Vector2(0, 2));
            practiceMenu.Visible = false;
            // The arrow starts at the origin; setArrowPos below moves it onto the current
            // selection.
            arrow.QuickInit(LoadedTexture.MainTiles, Vector2.Zero, imageSize(new Vector2(128, 128)), 5, Vector2.One, this, true, ImageLayers.Pointer, true);
            Graphics.cImageMotion motion = new Graphics.cImageMotion();
            // Attaches a repeating back-and-forth scale motion to the arrow so it pulses.
            motion.InitMotion(Graphics.MotionType.SCALE, this, arrow, new Vector2(10, 10), Graphics.MotionRepeate.BACK_N_FORWARD, 400, true);
            // mainState is still SwingSign here, so the main-menu layout is used and the arrow
            // points at Practice.
            setArrowPos(false);

            // 3D test
            signG = new Graphics.TreeD.MeshGroup();
            // newMesh fills signG with the sign mesh, which is then scaled by 16, raised 100 units
            // and turned slightly.
            handler3D.newMesh(Graphics.TreeD.MeshType.Sign, signG);
            signG.Scale(16);
            signG.Move(new Vector3(0, 100, 0));
            signG.Rotate(new Vector3(0, -0.2f, 0));
            Graphics.TreeD.Object sign = new Graphics.TreeD.Object(this, signG);

            // Practice Checks.
            for (int i = 0; i < (int)PracticeSelection.NUM; i++) {
                Graphics.cImage check = new Graphics.cImage();
                Vector2 position = new Vector2(290+i*89, 270);
                check.QuickInit(LoadedTexture.MainTiles, imagePos(position), imageSize(new Vector2(128,128)), 6,Vector2.One, this, true, ImageLayers.Selection, true);
                check.Visible = false;
                checks.Add(check);
            }

            // This text area is placed at raw screen coordinates, not converted through imagePos,
            // so it does not follow the background zoom.
            Graphics.TextArea areas = new Graphics.TextArea(LoadedFont.Comic, new Vector2(40, 40), Vector2.One, this, "First Word Second Word oiadfo ala aladsfl adf asoas aofasf asdlo a ahpas aha sd aha sdff  ap papasf pa sdfha sdf as masdf aliawdfl apo", Color.Black,
             ImageLayers.TopLayer, 500);
        }

        #region MENU_STATES
        /// <summary>
        /// Flow runs SwingSign, then RemoveSign, then Main, from which selectOption and back move
        /// to and from Practice.
        /// </summary>
        private enum MainState { 
            SwingSign,
            RemoveSign,
            Main,
            Practice,
            Quit
        };
        MainState mainState = MainState.SwingSign;
        /// <summary>
        /// Order matches the arrow's left-to-right positions; moveArrow wraps between Practice and
        /// Trophy, so NUM is never selected.
        /// </summary>
        private enum MainSelection
        {
            Practice,
            Challenge,
            Quizz,
            Trophy,
            NUM
        };
        MainSelection mainSel = MainSelection.Practice;
        /// <summary>
        /// Its numeric value indexes both checks and handler.PracticeChecks.
        /// </summary>
        PracticeSelection practiceSel = PracticeSelection.Add;
        #endregion

        /// <summary>
        /// Angular velocity of the sign per millisecond; the small negative start value sets the
        /// first swing direction.
        /// </summary>
        private float swingSpeed = -(float)0.0001;
        Graphics.cImage mainMenu = new Graphics.cImage();
        Graphics.cImage practiceMenu = new Graphics.cImage();
        Graphics.cImage arrow = new Graphics.cImage();
        List<Graphics.cImage> checks = new List<Graphics.cImage>();

        /// <summary>
        /// Picks a design coordinate for the current selection and converts it to screen space via
        /// imagePos. The main row sits at y 163 and the practice row at y 200.
        /// </summary>
        private void setArrowPos(bool animate)
        {
            Vector2 position = new Vector2(0, 163);
            // SwingSign and RemoveSign share the main menu layout, since the menu is shown behind
            // the sign.
            if ((mainState == MainState.Main) || (mainState == MainState.SwingSign) || (mainState == MainState.RemoveSign))
            {
                switch (mainSel)
                {
                    case MainSelection.Practice: position.X = 427; break;
                    case MainSelection.Challenge: position.X = 608; break;
                    case MainSelection.Quizz: position.X = 728; break;
                    case MainSelection.Trophy: position.X = 883; break;
                }
            }
            else
            {
                position.Y = 200;
                switch (practiceSel)
                {
                    case PracticeSelection.Add: position.X = 320; break;
                    case PracticeSelection.Sub: position.X = 410; break;
                    case PracticeSelection.Multi: position.X = 497; break;
                    case PracticeSelection.Div: position.X = 570; break;
                    case PracticeSelection.To10: position.X = 671; break;
                    case PracticeSelection.X: position.X = 780; break;
                    case PracticeSelection.Bool: position.X = 887; break;
                }
            }
            arrow.Position = imagePos(position);
        }

        /// <summary>
        /// Maps a 1024x768 design point onto the scaled background. With zoom 1.25 and background
        /// at (0,-120), the point (427,163) becomes (533.75, 83.75).
        /// </summary>
        private Vector2 imagePos(Vector2 Pos)
        {
            Vector2 pos = new Vector2(background.Xpos + Pos.X*handler.Zoom.X,
                background.Ypos + Pos.Y*handler.Zoom.Y);
            return pos;
        }
        /// <summary>
        /// Scales a design size by the zoom only, with no offset.
        /// </summary>
        private Vector2 imageSize(Vector2 size)
        {
            return new Vector2(size.X * handler.Zoom.X, size.Y * handler.Zoom.Y);
        }

        /// <summary>
        /// Code 1 marks the keyboard and numpad players ready, connected and joined, sets
        /// difficulty 5 and requests the Quizz state. Code 2 evaluates an expression string into
        /// DebugText and shows the PressStart message. Any other code is ignored.
        /// </summary>
        public override void Cheat_Event(int code)
        {
            switch (code)
            {
                case 1: {
                        handler.Player(PublicConstants.PLAYER_KEYBOARD).Name = "Keyboard";
                        handler.Player(PublicConstants.PLAYER_KEYBOARD).Ready = true;
                        handler.Player(PublicConstants.PLAYER_KEYBOARD).Connected = true;
                        handler.Player(PublicConstants.PLAYER_KEYBOARD).Joined = true;

                        handler.Player(PublicConstants.PLAYER_NUMPAD).Ready = true;
                        handler.Player(PublicConstants.PLAYER_NUMPAD).Connected = true;
                        handler.Player(PublicConstants.PLAYER_NUMPAD).Joined = true;
                        handler.Difficulty = 5;
                        mChangeGameState = Types.Quizz;
                        break;
                    }
                case 2: {
                        DebugText = Convert.ToString(functions.TextValue("2000*1.3"));
                        handler.Message(GamePlay.MessageType.PressStart, 0);
                        break;
                    }
            }
        }

        /// <summary>
        /// Only SwingSign and RemoveSign animate here; Main and Practice change nothing per frame
        /// beyond the base update.
        /// </summary>
        public override void Time_Update(int DeltaTime_Ms)
        {
            base.Time_Update(DeltaTime_Ms);

            // Animate mainsign
            if (mainState == MainState.SwingSign)
            {
                // Adds 8e-8 per millisecond toward zero X rotation, so speed is pushed back
                // whenever the sign passes upright, giving a pendulum motion.
                swingSpeed += (float)8E-08 * DeltaTime_Ms * ((signG.Rotation.X > 0) ? -1 : 1);
                signG.Rotate(new Vector3(swingSpeed * DeltaTime_Ms, 0, 0));
                float x = signG.Rotation.X;
                float sin = Convert.ToSingle(Math.Sin(x));
                // Depth follows the tilt: a rotation of 0.1 rad gives sin about 0.0998 and Z about
                // -38.9.
                float Z_Pos = sin * -390f;
                signG.Position = new Vector3(signG.Position.X, signG.Position.Y, Z_Pos);
            }
            // sign removes
            else if (mainState == MainState.RemoveSign)
            {
                // Rises 1 unit per millisecond; from Y 100 the 800 threshold is passed after about
                // 700 ms, and only then can selections take effect.
                signG.Move(new Vector3(0, 1 * DeltaTime_Ms, 0));
                if (signG.Position.Y > 800)
                {
                    mainState = MainState.Main;
                    DebugText = "Main State";
                }
            }
        }

        /// <summary>
        /// Only presses are handled; releases are ignored. In SwingSign, START or A makes the
        /// pressing controller the active player and starts lifting the sign; elsewhere START
        /// pauses. BACK and B go back, RT always selects, and RB does nothing.
        /// </summary>
        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            if (bPressed)
            {
                switch (Button)
                {
                    case numBUTTON.START:
                        {
                            if (mainState == MainState.SwingSign)
                            {
                                handler.ActivePlayer = ContolIx;
                                mainState = MainState.RemoveSign;
                            }
                            else
                                handler.PauseGame();
                            break;
                        }
                    case numBUTTON.BACK:
                        {
                            back();
                            break;
                        }
                    case numBUTTON.A:
                        {
                            // removing of sign
                            if (mainState == MainState.SwingSign)
                            {
                                // As with START, this controller becomes the active player.
                                handler.ActivePlayer = ContolIx;
                                mainState = MainState.RemoveSign;
                                break;
                            }
                            selectOption();
                            break;
                        }
                    case numBUTTON.B:
                        {
                            back();
                            break;
                        }
                    case numBUTTON.RB:
                        {
                            break;
                        }
                    case numBUTTON.RT:
                        {
                            selectOption();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// In Main, Practice opens the practice submenu, Challenge and Quizz request a state change
        /// through mChangeGameState, and Trophy does nothing. In Practice it toggles the current
        /// option's flag in the handler. Other states change nothing.
        /// </summary>
        private void selectOption()
        {
            if (mainState == MainState.Main)
            {
                switch (mainSel)
                {
                    case MainSelection.Practice:
                        {
                            mainState = MainState.Practice;
                            mainMenu.Visible = false;
                            practiceMenu.Visible = true;
                            setArrowPos(false);
                            break;
                        }
                    case MainSelection.Challenge:
                        {
                            mChangeGameState = Types.Challenge;
                            break;
                        }
                    case MainSelection.Quizz:
                        {
                            mChangeGameState = Types.QuizzLobby;
                            break;
                        }
                    case MainSelection.Trophy:
                        {
                            break;
                        }
                }
            }
            else if (mainState == MainState.Practice)
            {
                handler.PracticeChecks[(int)practiceSel] = !handler.PracticeChecks[(int)practiceSel];
            }
            // Nullstille felt. Set felter til gitt bool
            updatePracticeCheck();
        }

        /// <summary>
        /// Main hides every check; Practice shows check i exactly when handler.PracticeChecks[i] is
        /// set, which needs that array to have at least checks.Count entries.
        /// </summary>
        private void updatePracticeCheck()
        {
            if (mainState == MainState.Main)
            {
                foreach (Graphics.cImage check in checks)
                {
                    check.Visible = false;
                }
            }
            else if (mainState == MainState.Practice)
            {
                for (int i = 0; i < checks.Count; i++)
                {
                    checks[i].Visible = handler.PracticeChecks[i];
                }
            }
        }

        /// <summary>
        /// Only Practice returns anywhere: it goes back to Main, swaps the menu images and moves
        /// the arrow to the main row.
        /// </summary>
        private void back()
        {
            if (mainState == MainState.Main)
            {
            }
            else if (mainState == MainState.Practice)
            {
                mainState = MainState.Main;
                mainMenu.Visible = true;
                practiceMenu.Visible = false;
                setArrowPos(false);
            }
            // Nullstille felt. Set felter til gitt bool
            updatePracticeCheck();
        }

        Vector2 oldDpad = Vector2.Zero;
        /// <summary>
        /// Only the left stick moves the arrow, on the first press or on steppingTick[0] while
        /// held; the direction comes from functions.Sign of the horizontal value.
        /// </summary>
        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (bLeftPad)
            {
                // KEYDOWN events except keyDown only last
                if ((keyDownEvent || (steppingTick[0])))
                {
                    int dir = functions.Sign(MoveValue.X);
                    moveArrow(dir);
                }
            }
        }

        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            // KEYDOWN events except keyDown only last
            if ((keyDownEvent || (steppingTick[0])))
            {
                // Only a horizontal press moves; zero X leaves the selection.
                int dir = (MoveValue.X > 0) ? 1 : (MoveValue.X < 0) ? -1 : 0;
                moveArrow(dir);
            }
        }

        /// <summary>
        /// Steps the selection by dir and wraps at both ends. In Main, Trophy plus one gives
        /// Practice and Practice minus one gives Trophy; any other state moves the practice row,
        /// wrapping between Add and Bool. A dir of 0 leaves the selection as it is.
        /// </summary>
        private void moveArrow(int dir)
        {
            if (mainState == MainState.Main)
            {
                if ((dir > 0) && (mainSel == MainSelection.Trophy))
                {
                    mainSel = MainSelection.Practice;
                }
                else if ((dir<0) &&  (mainSel == MainSelection.Practice))
                {
                    mainSel = MainSelection.Trophy;
                }
                else
                {
                    mainSel += dir;
                }
            }
            else
            {
                if ((dir > 0) && (practiceSel == PracticeSelection.Bool))
                {
                    practiceSel = PracticeSelection.Add;
                }
                else if ((dir < 0) && (practiceSel == PracticeSelection.Add))
                {
                    practiceSel = PracticeSelection.Bool;
                }
                else
                {
                    practiceSel += dir;
                }
            }
            // setArrowPos picks the row from mainState, so the arrow follows whichever selection
            // was changed.
            setArrowPos(true);
        }
    }
}
