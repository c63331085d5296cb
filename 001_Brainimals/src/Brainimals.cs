/*
 * Runs the game loop: it sets an 800 by 600 back buffer, keeps one current game state plus a
 * StateHandler shared with every state, and routes all input to one of them each frame. Update
 * polls four gamepads and the keyboard, turns changes in button, stick and D-pad readings into
 * Button_Event, Pad_Event and Dpad_Event calls, and adds repeat ticks through stepTick. It then
 * works out the frame's elapsed milliseconds, advances the handler and the state, and replaces the
 * state when a change of type is asked for. Draw clears to the state's colour and draws the state,
 * the handler and a frames-per-second counter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Brainimals
{
    public class BrainimalsGame : Game
    {
        GraphicsDeviceManager graphics;
        GraphicsDevice Device;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The menu state is the first one; it is created here but only initialised in LoadContent,
        /// after the handler.
        /// </summary>
        GameState.Abs CurrentState = new GameState.Main();

        /// <summary>
        /// NUM comes after the last entry, so its value is the number of screen types, five.
        /// </summary>
        enum ScreenType
        {
            OldTV = 0,
            LCDTVsmall,
            HD480,
            HD720,
            HD1080,
            NUM
        }


        /// <summary>
        /// One handler lives for the whole game; every new state is given it in Init_GameState, and
        /// it receives time updates, drawing and state-change notices alongside the current state.
        /// </summary>
        private GameState.StateHandler handler = new GameState.StateHandler();

        /// <summary>
        /// font
        /// </summary>
        SpriteFont fontArial;

        //----------------------------------------------------
        //INPUT Data
        //----------------------------------------------------
        KeyboardState previousKeyboardState;
        /// <summary>
        /// Keyboard snapshot taken once per Update; KeyCheck and isKeyDown compare it against
        /// previousKeyboardState, which is replaced only at the end of the input pass.
        /// </summary>
        KeyboardState currentKeyState;

        //------------------------------------------
        private int LastTimeCheck = 0;
        /// <summary>
        /// Milliseconds since the previous Update, worked out from the millisecond part of total
        /// game time, with LastTimeCheck holding that part from the last frame.
        /// </summary>
        private int DeltaTime = 0;

        /// <summary>
        /// Last pressed state of each button for gamepads one to four; a button event is sent only
        /// when a new reading differs from this, so a held button yields one press and one release
        /// event.
        /// </summary>
        private bool[,]GamerInput = new bool[4,(int)numBUTTON.NUM];

        /// <summary>
        /// Whether each control slot, gamepad or keyboard player, has been reported to the handler;
        /// it lets gotController and KeyCheck report a connection change only once.
        /// </summary>
        private bool[] isConnected = new bool[PublicConstants.MAX_PLAYERS];

        /// <summary>
        /// signed in state for each of the 4 gamepad players
        /// </summary>
        private bool[] signedIn = new bool[4];

        /// <summary>
        /// True while the left (row 0) or right (row 1) stick of a player is past the dead zone;
        /// its negation is passed as keyDownEvent, so only the first frame of a push counts as the
        /// press.
        /// </summary>
        private bool[,] pad = new bool[2,PublicConstants.MAX_PLAYERS];
        /// <summary>
        /// Same role as pad, for the D-pad and for the arrow and number-pad direction keys.
        /// </summary>
        private bool[] Dpad = new bool[PublicConstants.MAX_PLAYERS];

        /// <summary>
        /// Movement built up per source and player, row 0 left stick, row 1 right stick, row 2
        /// D-pad or direction keys; stepTick turns it into repeat ticks and a release clears it.
        /// </summary>
        private Vector2[,] stepTickBuffert = new Vector2[3,PublicConstants.MAX_PLAYERS];

        /// <summary>
        /// Starts at 1, the normal sensitivity; a gamepad sign-in sets the gamer's own.
        /// </summary>
        private float[] controlSensibility = { 1, 1, 1, 1, 1, 1 };


        /// <summary>
        /// Passed as the state object when the on-screen keyboard is opened for typing a name.
        /// </summary>
        private object stateObj="login keyboard";

        // p5 type name on keyboard input
        private bool typingP5 = false;



        /// <summary>
        /// When true, the next Update checks gamer sign-in on each connected pad; it starts true
        /// and is set again each time the millisecond counter wraps, so the check runs about once
        /// per second.
        /// </summary>
        bool checkPstatus = true;

        /// <summary>
        /// Frames drawn since the last wrap of the millisecond counter; at each wrap the count is
        /// copied into FPS as text and reset.
        /// </summary>
        int frameCount=0;
        string FPS = "";



        public BrainimalsGame()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            Device = graphics.GraphicsDevice;

            spriteBatch = new SpriteBatch(Device);

            fontArial = Content.Load<SpriteFont>("Font//TestFont_Arial");

            // Gamer services must be running for the Guide and SignedInGamers calls made in
            // Update.
            Components.Add(new GamerServicesComponent(this));
            
            base.Initialize();
        }
        
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // The handler is set up first, with no handler of its own, and is then handed to the
            // starting state.
            handler.Init_GameState(Content, GraphicsDevice.Viewport, graphics, null);
           
            CurrentState.Init_GameState(Content, GraphicsDevice.Viewport, graphics, handler);
  
        }

        protected override void UnloadContent()
        {
        }

        //============================================
        // game tick 
        //============================================




        void gotController(int playerIx, bool connected)
        {
            // Acts only on a change: when a pad appears or disappears the handler is told once,
            // with whether the pad reports itself as a big-button pad, and the new status is
            // stored.
            if (isConnected[playerIx] != connected)
            {
                bool bigButton = GamePad.GetCapabilities((PlayerIndex)playerIx).GamePadType == GamePadType.BigButtonPad;
                handler.AddControl(connected, bigButton, playerIx);
                isConnected[playerIx] = connected;
            }

        }



        /// <summary>
        /// Returns an X and a Y repeat flag for one input source: each frame the movement, scaled
        /// by 0.003 times the elapsed milliseconds times the player's sensitivity, is added to a
        /// buffer, and an axis ticks when its buffer passes 1 in either direction and is then
        /// cleared. With 16 ms frames, sensitivity 1 and a full push of 1, the buffer grows 0.048
        /// per frame and ticks on the 21st frame (1.008), about every 336 ms. An axis inside the
        /// dead zone is cleared and never ticks; the flags carry no direction, which the caller
        /// reads from the movement.
        /// </summary>
        bool[] stepTick(int padIx,int player, Vector2 moveVal)
        {
            bool[] ret = new bool[2];

            // DeltaTime here is the previous frame's value, since Update computes the new one only
            // after input handling.
            float sensi = 0.003f * DeltaTime * controlSensibility[player];
            Vector2 steping = new Vector2(sensi, sensi);

            stepTickBuffert[padIx, player] += moveVal * steping;

            if (Math.Abs(moveVal.X)<ControlSense.ANALOG_BUFFERT)
            {
                stepTickBuffert[padIx, player].X = 0;
            }
            else
            {
                if (Math.Abs(stepTickBuffert[padIx, player].X) > 1)
                {
                    ret[0] = true;
                    stepTickBuffert[padIx, player].X = 0;
                }
            }

            if (Math.Abs(moveVal.Y) < ControlSense.ANALOG_BUFFERT)
            {
                stepTickBuffert[padIx, player].Y = 0;
            }
            else
            {
                if (Math.Abs(stepTickBuffert[padIx, player].Y) > 1)
                {
                    ret[1] = true;
                    stepTickBuffert[padIx, player].Y = 0;
                }
            }

            return ret;
        }




        protected override void Update(GameTime gameTime)
        {

            // Events go to the current state by default; the handler takes them when it overrides
            // control, and while the Guide is open they go to a new Pause object that is not kept,
            // so the game state gets none.
            GameState.Abs evenHandler = CurrentState;

            // Exit only asks the game to close; the rest of this Update still runs.
            if (handler.EndGame)
            { Exit(); }

            if (handler.OverridesControl())
            {
                evenHandler = handler;
            }


            if(Guide.IsVisible)
            {
                evenHandler = new GameState.Pause();
            }

            //trialMode test
            handler.TrialMode = Guide.IsTrialMode;




            // Slots 0 to 3 are the gamepads; keyboard players use their own slot numbers further
            // down.
            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
            {
                int intPindex=(int)player;
                if (GamePad.GetState(player).IsConnected)
                {

                    // Sign-in status is read only when checkPstatus is set, and any exception from
                    // gamer services is swallowed so input handling carries on.
                    if(checkPstatus)
                    {
                                try
                                {
                                    // guide errors for some reason
                                    if (((Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(int)player] != null) && (signedIn[intPindex] == false)))
                                    {
                                        signedIn[intPindex] = true;

                                        // Medium sensitivity keeps 1; High and Low map to the
                                        // ControlSense values, which then scale this player's
                                        // stepTick speed and are passed to the handler with the
                                        // gamertag.
                                        float regulator = 1;
                                        switch (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(int)player].GameDefaults.ControllerSensitivity)
                                        {
                                            case ControllerSensitivity.High: regulator = ControlSense.HIGH;
                                                break;
                                            case ControllerSensitivity.Low: regulator = ControlSense.LOW;
                                                break;
                                        }
                                        handler.AddName(true, Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(int)player].Gamertag, regulator, intPindex);
                                        controlSensibility[(int)player] = regulator;
                                    }
                                    else
                                        if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[(int)player] == null && signedIn[intPindex] == true)
                                        {
                                            // A gamer who signed out is reported with an empty
                                            // name and zero sensitivity, while the stored
                                            // sensitivity keeps its last value.
                                            signedIn[intPindex] = false;
                                            handler.AddName(false, "", 0, intPindex);
                                        }

                                }
                                catch { }
                        }
                        // Called every frame a pad is present; gotController ignores it unless the
                        // pad was absent before.
                        gotController(intPindex, true);
                        bool[] buttons2DOWN= new bool[(int)numBUTTON.NUM];

                        buttons2DOWN[(int)numBUTTON.A] = GamePad.GetState(player).Buttons.A == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.B] = GamePad.GetState(player).Buttons.B == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.X] = GamePad.GetState(player).Buttons.X == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.Y] = GamePad.GetState(player).Buttons.Y == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.BACK] = GamePad.GetState(player).Buttons.Back == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.START] = GamePad.GetState(player).Buttons.Start == ButtonState.Pressed
                            ;
                        buttons2DOWN[(int)numBUTTON.LB] = GamePad.GetState(player).Buttons.LeftShoulder == ButtonState.Pressed;
                        buttons2DOWN[(int)numBUTTON.RB] = GamePad.GetState(player).Buttons.RightShoulder == ButtonState.Pressed;
                        // Triggers are analog, so any pull above 0.01 counts as pressed.
                        buttons2DOWN[(int)numBUTTON.RT] = GamePad.GetState(player).Triggers.Right > 0.01f;
                        buttons2DOWN[(int)numBUTTON.LT] = GamePad.GetState(player).Triggers.Left > 0.01f;
                        buttons2DOWN[(int)numBUTTON.BigButton] = GamePad.GetState(player).Buttons.BigButton == ButtonState.Pressed;

                        // Walks every numBUTTON from A up to NUM and sends an event only where the
                        // new reading differs from the stored one, then stores it; holding A for
                        // ten frames sends one pressed event on the first frame and one released
                        // event when let go.
                        for (numBUTTON tmpBut = numBUTTON.A; (int)tmpBut < (int)numBUTTON.NUM; tmpBut++)
                        {
                            if (buttons2DOWN[(int)tmpBut] != GamerInput[(int)player, (int)tmpBut])
                            {
                                {

                                    evenHandler.Button_Event(tmpBut, buttons2DOWN[(int)tmpBut], intPindex);
                                    GamerInput[(int)player, (int)tmpBut] = buttons2DOWN[(int)tmpBut];
                                }

                            }
                        }

                        // controllest last down, movestep start
                        Vector2 invertY = new Vector2(1, -1);

                        // A stick counts as moved when either axis is past the dead zone; stepTick
                        // runs before pad is set, and its buffer starts empty on the first frame
                        // of a push because the last release cleared it.
                        if ((Math.Abs(GamePad.GetState(player).ThumbSticks.Left.X) > ControlSense.ANALOG_BUFFERT) ||
                            (Math.Abs(GamePad.GetState(player).ThumbSticks.Left.Y) > ControlSense.ANALOG_BUFFERT))
                        {
                            Vector2 moveVal = GamePad.GetState(player).ThumbSticks.Left * invertY;

                            evenHandler.Pad_Event(moveVal, true, intPindex, !pad[0, (int)player], stepTick(0, (int)player, moveVal));

                            pad[0, (int)player] = true;
                        }
                        else
                        {
                            pad[0, (int)player] = false;
                            stepTickBuffert[0, (int)player] = Vector2.Zero;
                        }

                        // The right stick works the same way, with row 1 and bLeftPad false.
                        if ((Math.Abs(GamePad.GetState(player).ThumbSticks.Right.X) > ControlSense.ANALOG_BUFFERT) ||
                       (Math.Abs(GamePad.GetState(player).ThumbSticks.Right.Y) > ControlSense.ANALOG_BUFFERT))
                        {
                            Vector2 moveVal = GamePad.GetState(player).ThumbSticks.Right * invertY;

                            evenHandler.Pad_Event(moveVal, false, intPindex, !pad[1, (int)player], stepTick(1, (int)player, moveVal));

                            pad[1, (int)player] = true;
                        }
                        else
                        {
                            pad[1, (int)player] = false;
                            stepTickBuffert[1, (int)player] = Vector2.Zero;
                        }



                        Vector2 DpadVal = new Vector2();

                        // Left wins over Right, and Up over Down, when both are held.
                        if (GamePad.GetState(player).DPad.Left == ButtonState.Pressed)
                        {
                            DpadVal.X = -1;
                        }
                        else
                        {
                            if (GamePad.GetState(player).DPad.Right == ButtonState.Pressed)
                            {
                                DpadVal.X = 1;
                            }
                        }
                        if (GamePad.GetState(player).DPad.Up == ButtonState.Pressed)
                        {
                            DpadVal.Y = -1;
                        }
                        else
                        {
                            if (GamePad.GetState(player).DPad.Down == ButtonState.Pressed)
                            {
                                DpadVal.Y = 1;
                            }
                        }

                        if (DpadVal != Vector2.Zero)
                        {
                            evenHandler.Dpad_Event(DpadVal, intPindex, !Dpad[intPindex], stepTick(2, intPindex, DpadVal));
                            Dpad[intPindex] = true;
                        }
                        else
                        {
                            Dpad[intPindex] = false;
                            stepTickBuffert[2, intPindex] = Vector2.Zero;
                        }
                }
                else
                {
                    // Clearing signedIn lets the next check report the gamer again if this pad
                    // comes back; gotController reports the loss once.
                    signedIn[intPindex] = false;
                    gotController(intPindex, false);
                }
            }
            // Cleared after all four pads, so the sign-in check runs in only one Update per wrap.
            checkPstatus = false;




            // testing mode for demo movie
            currentKeyState = Keyboard.GetState();

            KeyCheck(Keys.D0, numBUTTON.BigButton, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.D1, numBUTTON.A, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.D2, numBUTTON.B, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.D3, numBUTTON.X, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.D4, numBUTTON.Y, PublicConstants.PLAYER_KEYBOARD, evenHandler);

            // NumPad2 and NumPad4 also drive the number-pad D-pad below, so each sends a button
            // event and a direction event.
            KeyCheck(Keys.NumPad0, numBUTTON.BigButton, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.NumPad1, numBUTTON.A, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.NumPad2, numBUTTON.B, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.NumPad3, numBUTTON.X, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.NumPad4, numBUTTON.Y, PublicConstants.PLAYER_NUMPAD, evenHandler);

            KeyCheck(Keys.P, numBUTTON.BigButton, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.Q, numBUTTON.A, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.W, numBUTTON.B, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.E, numBUTTON.X, PublicConstants.PLAYER_NUMPAD, evenHandler);
            KeyCheck(Keys.R, numBUTTON.Y, PublicConstants.PLAYER_NUMPAD, evenHandler);

            KeyCheck(Keys.Space, numBUTTON.A, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.Back, numBUTTON.BACK, PublicConstants.PLAYER_KEYBOARD, evenHandler);
            KeyCheck(Keys.Enter, numBUTTON.START, PublicConstants.PLAYER_KEYBOARD, evenHandler);

            // isKeyDown is true only on the frame a key goes down, and the else chain means only
            // the first listed key is acted on in a frame; F9 and F10 switch player one's
            // vibration fully on and off.
            if (isKeyDown(Keys.F1))
            {
                evenHandler.Cheat_Event(1);
            }
            else
            if (isKeyDown(Keys.F2))
            {
                evenHandler.Cheat_Event(2);
            }
            else
            if (isKeyDown(Keys.F3))
            {
                evenHandler.Cheat_Event(3);
            }
            else
            if (isKeyDown(Keys.F4))
            {
                evenHandler.Cheat_Event(4);
            }
            else
            if (isKeyDown(Keys.F8))
            {
                evenHandler.Cheat_Event(8);
            }
            else
            if (isKeyDown(Keys.F9))
            {
                GamePad.SetVibration(PlayerIndex.One, 1, 1);
            }
            else
            if (isKeyDown(Keys.F10))
            {
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
            }
            else
            if (isKeyDown(Keys.F11))
            {
                evenHandler.Cheat_Event(11);
            }
            else

            if (isKeyDown(Keys.F12))
            {
                evenHandler.Cheat_Event(12);
            }

            if (isKeyDown(Keys.RightWindows))
            {
                // The entered text is delivered later to GetText through the Guide's asynchronous
                // call.
                Guide.BeginShowKeyboardInput(PlayerIndex.One, "Type your name", "", "Player5", GetText, stateObj);
            }

            // Because isKeyDown is true only on the press frame, the direction is non-zero for
            // that one frame; the next frame clears Dpad and the buffer, so a held arrow gives one
            // event with keyDownEvent true and no repeat ticks.
            Vector2 DpadValKey = Vector2.Zero;
            // 37 left, 39 right, 38 upp, 40 down
            if (isKeyDown(Keys.Left))
            {
                DpadValKey.X = -1;
            }
            else
            {
                if (isKeyDown(Keys.Right))
                {
                    DpadValKey.X = 1;
                }
            }
            if (isKeyDown(Keys.Up))
            {
                DpadValKey.Y = -1;
            }
            else
            {
                if (isKeyDown(Keys.Down))
                {
                    DpadValKey.Y = 1;
                }
            }

            if (DpadValKey != Vector2.Zero)
            {
                evenHandler.Dpad_Event(DpadValKey, PublicConstants.PLAYER_KEYBOARD, !Dpad[PublicConstants.PLAYER_KEYBOARD], stepTick(2, PublicConstants.PLAYER_KEYBOARD, DpadValKey));
                Dpad[PublicConstants.PLAYER_KEYBOARD] = true;
            }
            else
            {
                Dpad[PublicConstants.PLAYER_KEYBOARD] = false;
                stepTickBuffert[2, PublicConstants.PLAYER_KEYBOARD] = Vector2.Zero;
            }



            // The number pad does the same for PLAYER_NUMPAD.
            Vector2 DpadValKey2 = Vector2.Zero;
            // 100 left, 102 right, 104 upp, 98 down
            if (isKeyDown(Keys.NumPad4))
            {
                DpadValKey2.X = -1;
            }
            else
            {
                if (isKeyDown(Keys.NumPad6))
                {
                    DpadValKey2.X = 1;
                }
            }
            if (isKeyDown(Keys.NumPad8))
            {
                DpadValKey2.Y = -1;
            }
            else
            {
                if (isKeyDown(Keys.NumPad2))
                {
                    DpadValKey2.Y = 1;
                }
            }

            if (DpadValKey2 != Vector2.Zero)
            {
                evenHandler.Dpad_Event(DpadValKey2, PublicConstants.PLAYER_NUMPAD, !Dpad[PublicConstants.PLAYER_NUMPAD], stepTick(2, PublicConstants.PLAYER_NUMPAD, DpadValKey2));
                Dpad[PublicConstants.PLAYER_NUMPAD] = true;
            }
            else
            {
                Dpad[PublicConstants.PLAYER_NUMPAD] = false;
                stepTickBuffert[2, PublicConstants.PLAYER_NUMPAD] = Vector2.Zero;
            }



            // Must follow every KeyCheck and isKeyDown call, since they compare against the
            // previous snapshot; done earlier, no key change would be seen.
            previousKeyboardState = currentKeyState;
            //end testmode


            if (LastTimeCheck>gameTime.TotalGameTime.Milliseconds)
            {
                // Only the millisecond part (0 to 999) of total game time is kept, so a smaller
                // value than last frame means a second boundary was crossed: going from 990 to 6
                // gives 1000 - 990 + 6 = 16 ms. A gap of a second or more between updates is
                // counted as less than a second.
                DeltaTime = 1000 - LastTimeCheck + gameTime.TotalGameTime.Milliseconds;
                // At each wrap, the past second's frame count becomes the FPS text and the sign-in
                // check is armed for the next Update.
                FPS = Convert.ToString(frameCount);
                frameCount = 0;
                checkPstatus = true;
            }
            else
                DeltaTime = gameTime.TotalGameTime.Milliseconds-LastTimeCheck;
            LastTimeCheck = gameTime.TotalGameTime.Milliseconds;

            // The handler advances before the current state.
            handler.Time_Update(DeltaTime);

            CurrentState.Time_Update(DeltaTime);

            // A change asked for by the handler, such as Back to Classroom, is made for the
            // current state.
            if (handler.mChangeGameState != GameState.Types.NO_CHANGE)
            {
                // Copying and then clearing the handler's request means it is acted on once.
                CurrentState.mChangeGameState = handler.mChangeGameState;
                handler.mChangeGameState = GameState.Types.NO_CHANGE;
            }

            if (CurrentState.mChangeGameState != GameState.Types.NO_CHANGE)
            { 
            GameState.Abs newState = null;
                // Types without a case leave newState null, so nothing changes and the request
                // stays set on the current state.
                switch (CurrentState.mChangeGameState)
                {
                    case GameState.Types.HeadMenu: 
                        newState = new GameState.Main();
                        break;
                    case GameState.Types.Practise: 
                        newState = new GameState.Practise();
                        break;

                    case GameState.Types.Challenge: 
                        newState = new GameState.Challenge();
                        break;

                    case GameState.Types.QuizzLobby: 
                        newState = new GameState.Lobby();
                        break;
                    case GameState.Types.Quizz: 
                        newState = new GameState.Quizz();
                        break;
                    case GameState.Types.QuizzResult: 
                        newState = new GameState.QuizzResult();
                        break;
                    case GameState.Types.Trophy: 
                        newState = new GameState.Trophy();
                        break;
                    case GameState.Types.Pause: 
                        newState = new GameState.Pause();
                        break;

                     
                }

                if (newState != null)
                {
                    // The new state is initialised before ChangeState, which is given the type
                    // read from the outgoing state, and before it replaces CurrentState, so it is
                    // never updated or drawn before Init_GameState.
                    newState.Init_GameState(Content, GraphicsDevice.Viewport, graphics, handler);

                    handler.ChangeState(CurrentState.mChangeGameState);

                    CurrentState = newState;
                }
                    }
          

            base.Update(gameTime);
            
        }//end game tick


        void KeyCheck(Keys key, numBUTTON button, int pIndex, GameState.Abs eventHandler)
        {
            // Sends an event on any change of the key between snapshots, pressed or released; the
            // first change for a keyboard player also registers it with the handler as a
            // non-big-button controller, and it is never reported as removed.
            if (currentKeyState.IsKeyDown(key) != previousKeyboardState.IsKeyDown(key))
            {
                if (isConnected[pIndex] == false)
                {
                    isConnected[pIndex] = true;
                    handler.AddControl(true, false, pIndex);
                }
                eventHandler.Button_Event(button, currentKeyState.IsKeyDown(key), pIndex);
            }
        
        }

        bool isKeyDown(Keys key)
        {
            // True only on the frame the key goes from up to down.
            return (currentKeyState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key));
        }

        //p5 typing action
        private void GetText(IAsyncResult result)
        {
            
            // EndShowKeyboardInput completes the call started by BeginShowKeyboardInput; the text
            // stays in this local.
            string text = Guide.EndShowKeyboardInput(result);

        }//end text endkeyboarde


        protected override void Draw(GameTime gameTime)
        {
            frameCount += 1;
            // Frames are counted here rather than in Update, so FPS reflects drawn frames.
            spriteBatch.GraphicsDevice.Clear(CurrentState.ClrColor);

            // The handler draws after the state, and the FPS text last at the top-left, so each is
            // drawn over what came before.
            CurrentState.Draw(spriteBatch);

            handler.Draw(spriteBatch);

            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            spriteBatch.DrawString(fontArial, FPS , new Vector2(0, 0), Color.White);
            spriteBatch.End();    

            base.Draw(gameTime);
        }
    }
}
