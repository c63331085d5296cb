/*
 * Runs the game loop. It sets up a full-screen device and the first screen. Each Update turns
 * gamepad and keyboard state into edge events for whichever receiver owns input, advances time,
 * and swaps screens when the current one asks. Input goes to the current screen, to the shared
 * StateHandler while it overrides control, or to a fresh Trophy while the Guide is shown. The
 * handler is shared by every screen, is initialized before the first screen in LoadContent, and is
 * told of each screen change. Once per second the loop refreshes sign-in, trial and frame-rate
 * data, and PreSave reads or writes XML files on the chosen storage device.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using Game1.GameState;
using Game1.GamePlay;
#endregion

namespace Game1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Brainimals : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Screen object that gets input, time and draw calls by default; Update replaces it when
        /// its ChangeGameState asks for another screen type.
        /// </summary>
        Abs CurrentState;
        GraphicsDeviceManager graphics;
        GraphicsDevice Device;
        SpriteBatch spriteBatch;


        
        SpriteFont fontArial;

        /// <summary>
        /// Keyboard state from the previous Update; KeyCheck, KeyEvent and isKeyDown compare
        /// against it to find edges, so it is overwritten only after every keyboard check.
        /// </summary>
        KeyboardState previousKeyboardState;
        KeyboardState currentKeyState;

        /// <summary>
        /// Set by SaveHighScoresCallback once a device is chosen; while it is null, PreSave reads
        /// and writes nothing.
        /// </summary>
        public static StorageDevice storageDevice = null;

        /// <summary>
        /// Passed as the async state to BeginShowKeyboardInput; returnTextInput does not read it.
        /// </summary>
        private Object stateObj = "login keyboard";

        /// <summary>
        /// Shared by every screen: initialized once in LoadContent, handed to each new screen's
        /// Init_GameState, and able to take over input.
        /// </summary>
        GameState.StateHandler handler = new GameState.StateHandler();

        /// <summary>
        /// True while CurrentState has been told, through OverridedControls(true), that the handler
        /// owns input; Update uses it so each notice is sent once per change.
        /// </summary>
        bool overridesState = false;

        /// <summary>
        /// Millisecond component (0 to 999) of TotalGameTime at the previous Update, not a running
        /// total; see the wrap handling in Update.
        /// </summary>
        int LastTimeCheck = 0;
        int DeltaTime = 0;

        /// <summary>
        /// Last pressed value per gamepad (index 0 to 3) and button, so Update fires Button_Event
        /// only when a value changes.
        /// </summary>
        bool[,] GamerInput = new bool[4,(int)numBUTTON.NUM];

        /// <summary>
        /// Row 0 is the left stick and row 1 the right: true while that stick was outside the dead
        /// zone last frame, which sets the "first" flag of Pad_Event and triggers PadUp_Event on
        /// release.
        /// </summary>
        bool[,] pad = new bool[2, PublicConstants.MAX_PLAYERS];
        /// <summary>
        /// Same role as pad, for the direction pad and the keyboard direction keys.
        /// </summary>
        bool[] Dpad = new bool[PublicConstants.MAX_PLAYERS];
        /// <summary>
        /// Accumulators for stepTick: row 0 left stick, row 1 right stick, row 2 D-pad or keyboard
        /// directions; a row is zeroed when its input is released.
        /// </summary>
        Vector2[,] stepTickBuffert = new Vector2[3, PublicConstants.MAX_PLAYERS];
        /// <summary>
        /// Per-player repeat sensitivity; every entry starts at 1, the normal sensitivity that
        /// stepTick's timing assumes.
        /// </summary>
        float[] controlSensibility = { 1, 1, 1, 1, 1, 1 };
        

        

        KeyBoardReply waitingForInput = KeyBoardReply.PracticeName;


        private enum ScreenType
        {
            OldTV = 0,
            LCDTVsmall = 1,
            HD480 = 2,
            HD720 = 3,
            HD1080 = 4,
            NUM = 5
        }

        public Brainimals()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Clears the Guide's simulated trial flag; if that changes Guide.IsTrialMode,
        /// checkPlayerStatus applies it on its next run.
        /// </summary>
        public void SimulatePurchase()
        {
            Guide.SimulateTrialMode = false;
        }

        /// <summary>
        /// Returns false unless the handler marks the player as Live and a signed-in gamer with the
        /// same index (0 for PlayerIndex.One) is on Live; only then is the marketplace opened and
        /// true returned.
        /// </summary>
        public bool BuyGame(int playerIx)
        {
            if (!handler.Player(playerIx).Live)
                return false;

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (playerIx == (int)gamer.PlayerIndex)
                {
                    if (gamer.IsSignedInToLive)
                    {
                        Guide.ShowMarketplace(gamer.PlayerIndex);
                        return true;
                    }
                }
            }
            return false;

        }

        protected override void Initialize()
        {
            System.Diagnostics.Trace.WriteLine("init game :)");

            System.Diagnostics.Debug.WriteLine("init game, please :)");

            // Full screen at the adapter's current display resolution; ApplyChanges makes it take
            // effect before the device is read.
            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            graphics.PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            graphics.ApplyChanges();
            
            Device = graphics.GraphicsDevice;
            

            spriteBatch = new SpriteBatch(Device);

            // Its glyph set also decides, in returnTextInput, which typed characters are kept.
            fontArial = Content.Load<SpriteFont>("Font//TestFont_Arial");

            // The Guide and Gamer calls used in this class rely on this component running.
            this.Components.Add(new GamerServicesComponent(this));
            // startWinUI starts false, so the main menu is the first screen unless that field is
            // changed.
            if (startWinUI)
            {
                CurrentState = new Game1.GameState.WinUI();
            }
            else
            {
                CurrentState = new Game1.GameState.Main();
            }
            
            
            // base.Initialize runs LoadContent, which calls Init_GameState on CurrentState, so the
            // screen must be created before this call.
            base.Initialize();

            
        }

        public void PlaySongMedia(ref Song song)
        {
            // Play is called whenever nothing is playing, which includes a paused player; a song
            // already playing is left alone.
            if (MediaPlayer.State != MediaState.Playing)
            {
                MediaPlayer.Play(song);
            }
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            Sound.Init(Content);

            // The handler is initialized first, with no handler of its own, because the screen
            // below is handed it in Init_GameState.
            handler.Init_GameState(Content, GraphicsDevice.Viewport, graphics, null);
            handler.InitHandler(this);

            

            CurrentState.Init_GameState(Content, GraphicsDevice.Viewport, graphics, handler);
        }

       
        public void TellAFriend(string text, PlayerIndex player)
        {

            // Opens the Guide's message composer for the player, filled with text.
            Guide.ShowComposeMessage(player,text,null);
            
        }

        public  bool GuideIsVisible()
        {
            return Guide.IsVisible;
        }
        /// <summary>
        /// Only starts the on-screen keyboard; the typed text arrives later through
        /// returnTextInput.
        /// </summary>
        public void BeginKeyBoardInput(PlayerIndex player, string titel, string description, string startVal)
        {
            Guide.BeginShowKeyboardInput(player, titel, description, startVal, new AsyncCallback(returnTextInput), stateObj);
            

        }
        

        protected override void UnloadContent()
        {
            
        }

        /// <summary>
        /// Makes the storage selector show at most once per run, on the first PreSave call.
        /// </summary>
        bool askedForStorage=false;
        /// <summary>
        /// Set on the first load pass with a connected device, so later PreSave(false) calls return
        /// early while saves still run; a load that failed is not tried again.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// With save true, writes every handler file and the player settings; with false, reads
        /// them once. Nothing happens until a device is chosen, and nothing in trial mode. The
        /// first call shows the device selector, whose callback then calls PreSave(false) to load.
        /// </summary>
        public void PreSave(bool save)
        {
            if (!askedForStorage)
            {
                askedForStorage = true;
                Guide.BeginShowStorageDeviceSelector(SaveHighScoresCallback, null);
            }
            if (storageDevice != null && storageDevice.IsConnected && !Guide.IsTrialMode)
            {
                if (isLoaded && !save)
                    return;
                // Every file is opened inside this one container, which is disposed once both
                // parts are done.
                StorageContainer container = storageDevice.OpenContainer("Belvirio Math Quiz");
                if (save)
                {
                    handler.SavingWarning(true);
                    
                }
                else
                {
                    isLoaded = true;
                }
                List<SaveLoad> files = handler.Files;
                // Each file has its own try block, so a failing file is logged and the rest are
                // still loaded or saved.
                for (int i = 0; i < files.Count; ++i)
                {
                    try
                    {

                        SaveLoad saveNData = files[i];

                        // Get the path of the save game
                        string filename = Path.Combine(container.Path, saveNData.FileName());

                        // Checked before opening, because OpenOrCreate makes an empty file when
                        // none exists; a newly created file is then skipped instead of
                        // deserialized.
                        bool gamedata = File.Exists(filename);
                        // Open the file, creating it if necessary; a save empties it first, so a
                        // shorter save leaves no tail of the old file behind.

                        using FileStream stream = File.Open(filename, save ? FileMode.Create : FileMode.OpenOrCreate);


                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

                        if (save)
                        {
                            serializer.Serialize(stream, saveNData.data);
                        }
                        else
                        {
                            if (gamedata)
                                handler.Files[i].data = (SaveGameData)serializer.Deserialize(stream);

                        }

                        stream.Close();

                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine("Settings Load Failure: " + e.ToString());
                    }
                }


                // Player settings.
                try
                {
                    // Get the path of the save game
                    string filename = Path.Combine(container.Path, "PlayerSettings");

                    // As with the save files, existence is read before OpenOrCreate can create an
                    // empty file.
                    bool gamedata = File.Exists(filename);
                    // Open the file, creating it if necessary (emptied first for a save)

                    using FileStream stream = File.Open(filename, save ? FileMode.Create : FileMode.OpenOrCreate);


                    XmlSerializer serializer = new XmlSerializer(typeof(SavePlayerSetting));

                    if (save)
                    {
                        serializer.Serialize(stream, handler.PlayerSettings);
                    }
                    else
                    {
                        if (gamedata)
                            handler.PlayerSettings = (SavePlayerSetting)serializer.Deserialize(stream);

                    }

                    stream.Close();
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("Settings Load Failure: " + e.ToString());
                }








                // Reached after both parts, since each catches its own errors.
                container.Dispose();
            }
        }


        /// <summary>
        /// Callback when storage device has been selected.
        /// </summary>
        private void SaveHighScoresCallback(IAsyncResult result)
        {
            // A missing or unfinished result leaves storageDevice as it was.
            if (result == null || !result.IsCompleted)
            {
                return;
            }
            storageDevice = Guide.EndShowStorageDeviceSelector(result);

            // Loads as soon as a device is chosen; isLoaded keeps this to one pass.
            PreSave(false);

            
        }
        
        /*
         * Passes on the string from the userinput
         */
        protected void returnTextInput(IAsyncResult result)
        {
            string keyboardString = Guide.EndShowKeyboardInput(result);
            // A null string passes nothing on to the handler or the screen.
            if (keyboardString != null)
            {
                string returnString = "";
                // Each character with no glyph in fontArial becomes '*', keeping the length, so
                // the text can always be drawn; if 'ë' had no glyph, "Zoë" would arrive as "Zo*".
                foreach(char x in keyboardString)
                {
                    if (fontArial.Characters.Contains(x))
                    {
                        returnString += x;
                    }
                    else
                    {
                        returnString += '*';
                    }
                }

                // The handler and the current screen both get the same filtered text.
                handler.ReturnNewName(returnString);
               
                CurrentState.TextInputEvent(returnString);
            }
          
        }

        /// <summary>
        /// Runs from Update about once per second. Copies gamertag and Live status for each
        /// signed-in gamer, marks the other slots of the four as signed out, pauses a Quizz or
        /// ChickenRace while the Guide is shown, and follows trial-mode changes.
        /// </summary>
        private void checkPlayerStatus()
        {
            // Indexed by PlayerIndex as an int, 0 to 3; slots that no gamer claims stay false.
            bool[] signedIn = new bool[4];

            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                int ix = (int)gamer.PlayerIndex;
                signedIn[ix] = true; // We emediately see if this player is still signed in, next time our execution passes here.
                handler.Player(ix).Name = gamer.Gamertag;
                handler.Player(ix).Live = gamer.IsSignedInToLive;
               

              
            }

            for (int i = 0; i < 4; i++)
            {

                handler.Player(i).SignedIn = signedIn[i];


                
            }
            // Pauses only when not already paused, and only in these two game types.
            if (Guide.IsVisible && !handler.Paused && (CurrentState.Type == Types.Quizz || CurrentState.Type == Types.ChickenRace))
            {
                handler.PauseGame();
            }

            // handler.TrialMode follows Guide.IsTrialMode; a switch from trial to full first saves
            // through handler.SaveFile(true), while a switch the other way only updates the flag.
            if (handler.TrialMode != Guide.IsTrialMode)
            {
                if (handler.TrialMode)
                {
                    // change from trial to full;

                    handler.SaveFile(true);
                }
                handler.TrialMode = Guide.IsTrialMode;

               
                
            }
            
        }

        /// <summary>
        /// Calls AddControl only when the reported connection differs from the handler's record, so
        /// the handler hears of each connect or disconnect rather than every frame.
        /// </summary>
        private void gotController(int playerIx, bool connected)
        {
            if (handler.Player(playerIx).Connected != connected)
            {
                handler.AddControl(connected,playerIx);
            }
        
        }

        /// <summary>
        /// Turns a held direction into repeat steps and returns {X stepped, Y stepped}. Each axis
        /// adds input × 0.003 × DeltaTime × sensitivity to its buffer and steps once the buffer's
        /// size passes 1, then starts over. Full deflection at 16 ms frames adds 0.048 per frame,
        /// so the step comes on the 21st frame, about 336 ms. Input below ANALOG_BUFFERT clears
        /// that axis instead.
        /// </summary>
        private bool[] stepTick(int padIx, int player, Vector2 moveVal)
        {
            bool[] ret = new bool[2];

            // DeltaTime still holds the previous frame's value here, since Update computes the new
            // one after input is handled.
            float steper = 0.003f * DeltaTime * controlSensibility[player];
            Vector2 conFactor = new Vector2(steper, steper);
            stepTickBuffert[padIx, player] += moveVal * conFactor;

            if (Math.Abs(moveVal.X) < ControlSense.ANALOG_BUFFERT)
            {
                stepTickBuffert[padIx, player].X = 0.0f;
            }
            else if (Math.Abs(stepTickBuffert[padIx, player].X) > 1.0f)
            {
                ret[0] = true;
                stepTickBuffert[padIx, player].X = 0.0f;
            }
            if (Math.Abs(moveVal.Y) < ControlSense.ANALOG_BUFFERT)
            {
                stepTickBuffert[padIx, player].Y = 0.0f;
            }
            else if (Math.Abs(stepTickBuffert[padIx, player].Y) > 1.0f)
            {
                ret[1] = true;
                stepTickBuffert[padIx, player].Y = 0.0f;
            }

            return ret;
        }

        /// <summary>
        /// Draw calls since the last once-per-second check; copied into FPS there.
        /// </summary>
        int frameCount = 0;
        string FPS = "";
        bool startWinUI = false;
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Receiver for this frame's input: the current screen unless replaced below.
            Abs Control = CurrentState;

            // Exit requests the end; the rest of this Update still runs.
            if (handler.EndGame)
            {
               
                Exit();
            }

            // While the handler overrides control it receives all input; CurrentState is told once
            // when this begins.
            if (handler.OverridesControl())
            {
                Control = handler;
                if (!overridesState)
                {
                    CurrentState.OverridedControls(true);
                    overridesState = true;

                }
            }
            else 
            {
                // On release the screen is told once, and messages the handler queued in the
                // meantime are acted on; ExitToMain sends the screen back to the head menu through
                // its ChangeGameState.
                if (overridesState)
                {
                    // handler was overriding the controls and now control shal be released
                    // so that the gameState may controll it;

                    CurrentState.OverridedControls(false);
                    overridesState = false;

                    foreach (HandlerMessage message in handler.Feedback)
                    {
                        switch (message)
                        {
                            case (HandlerMessage.ExitToMain):
                            {
                                CurrentState.ChangeGameState = Types.HeadMenu;
                                break;
                            }
                        }
                    }
                    // Cleared so the same messages are not handled again at the next release.
                    handler.Feedback.Clear();

                }

                


            }
            if (Guide.IsVisible)
            {
                // While the Guide is shown, input goes to a new Trophy made this frame, so neither
                // the current screen nor the handler receives it.
                Control = new GameState.Trophy();
            }
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; ++i)
            {
                int j = (int)i;
                if (GamePad.GetState(i).IsConnected)
                {
                    gotController(j, true);
                        // build the current statement
                        bool[] newInput = new bool[(int)numBUTTON.NUM];

                        // this is the whole mapping of gamepad to only-buttons
                        newInput[(int)numBUTTON.A] = GamePad.GetState(i).Buttons.A == ButtonState.Pressed;
                        newInput[(int)numBUTTON.B] = GamePad.GetState(i).Buttons.B == ButtonState.Pressed;
                        newInput[(int)numBUTTON.X] = GamePad.GetState(i).Buttons.X == ButtonState.Pressed;
                        newInput[(int)numBUTTON.Y] = GamePad.GetState(i).Buttons.Y == ButtonState.Pressed;
                        newInput[(int)numBUTTON.BACK] = GamePad.GetState(i).Buttons.Back == ButtonState.Pressed;
                        newInput[(int)numBUTTON.START] = GamePad.GetState(i).Buttons.Start == ButtonState.Pressed;
                        newInput[(int)numBUTTON.LB] = GamePad.GetState(i).Buttons.LeftShoulder == ButtonState.Pressed;
                        newInput[(int)numBUTTON.RB] = GamePad.GetState(i).Buttons.RightShoulder == ButtonState.Pressed;
                        // Triggers are analog; any pull beyond 0.01 counts as pressed.
                        newInput[(int)numBUTTON.RT] = GamePad.GetState(i).Triggers.Right > 0.01f;
                        newInput[(int)numBUTTON.LT] = GamePad.GetState(i).Triggers.Left > 0.01f;
                        newInput[(int)numBUTTON.BigButton] = GamePad.GetState(i).Buttons.BigButton == ButtonState.Pressed;


                        // check if different than last time and call state event, if there is any change;
                        for (numBUTTON x = numBUTTON.A; x < numBUTTON.NUM; x++)
                        {
                            // Button_Event fires on both press and release edges, then the stored
                            // value is updated.
                            if (newInput[(int)x] != GamerInput[j, (int)x])
                            {
                                Control.Button_Event(x, newInput[(int)x], j);
                                GamerInput[j, (int)x] = newInput[(int)x];
                            }
                        }

                        // Thumbstick Y is positive upward; multiplying by (1, -1) makes up
                        // negative, matching the D-pad mapping below where Up is -1.
                        Vector2 changeY = new Vector2(1, -1);
                        if (Math.Abs(GamePad.GetState(i).ThumbSticks.Left.X) > ControlSense.ANALOG_BUFFERT || Math.Abs(GamePad.GetState(i).ThumbSticks.Left.Y) > ControlSense.ANALOG_BUFFERT)
                        {
                            Vector2 val = GamePad.GetState(i).ThumbSticks.Left * changeY;
                            // The fourth argument is true only on the first frame outside the dead
                            // zone; the last carries stepTick's repeat steps from buffer row 0.
                            Control.Pad_Event(val, true, j, !pad[0, j], stepTick(0, j, val));

                            pad[0, j] = true;
                        }
                        else if (pad[0, j])
                        {
                            // Sent once on release; the buffer is zeroed so the next push counts
                            // its repeat from nothing.
                            Control.PadUp_Event(true, j);
                            pad[0, j] = false;
                            stepTickBuffert[0, j] = Vector2.Zero;
                        }

                        if (Math.Abs(GamePad.GetState(i).ThumbSticks.Right.X) > ControlSense.ANALOG_BUFFERT || Math.Abs(GamePad.GetState(i).ThumbSticks.Right.Y) > ControlSense.ANALOG_BUFFERT)
                        {
                            Vector2 val = GamePad.GetState(i).ThumbSticks.Right * changeY;
                            // Same pattern for the right stick, with buffer row 1 and false as the
                            // stick flag.
                            Control.Pad_Event(val, false, j, !pad[1, j], stepTick(1, j, val));
                            pad[1, j] = true;
                        }
                        else if (pad[1, j])
                        {
                            Control.PadUp_Event(false, j);
                            pad[1, j] = false;
                            stepTickBuffert[1, j] = Vector2.Zero;
                        }

                        Vector2 PadDir = Vector2.Zero;
                        
                        // Left wins over Right and Up over Down when both are held.
                        if (GamePad.GetState(i).DPad.Left == ButtonState.Pressed)
                        {
                            PadDir.X = -1;
                        }
                        else if (GamePad.GetState(i).DPad.Right == ButtonState.Pressed)
                        {
                            PadDir.X = 1;
                        }
                        if (GamePad.GetState(i).DPad.Up == ButtonState.Pressed)
                        {
                            PadDir.Y = -1;
                        }
                        else if (GamePad.GetState(i).DPad.Down == ButtonState.Pressed)
                        {
                            PadDir.Y = 1;
                        }

                        if (PadDir != Vector2.Zero)
                        {
                            // Buffer row 2 serves the D-pad.
                            Control.Dpad_Event(PadDir, j, !Dpad[j], stepTick(2, j, PadDir));
                            Dpad[j] = true;
                        }
                        else if (Dpad[j])
                        {
                            Control.DpadUp_Event(j);
                            Dpad[j] = false;
                            stepTickBuffert[2, j] = Vector2.Zero;
                        }

                    

                }
                else
                {
                    // A pad that is not connected marks its player signed out on every frame;
                    // gotController reports the loss once.
                    handler.Player(j).SignedIn = false;
                    gotController(j, false);
                    
                }


            }
            // keyboard input
            KeyboardState new_ks = Keyboard.GetState();
            currentKeyState = new_ks;

            // Number keys act as buttons for the keyboard player and numpad keys for the numpad
            // player; KeyCheck fires on press and release.
            KeyCheck(Keys.D0, numBUTTON.BigButton, PublicConstants.PLAYER_KEYBOARD, Control);
            KeyCheck(Keys.D1, numBUTTON.A, PublicConstants.PLAYER_KEYBOARD, Control);
            KeyCheck(Keys.D2, numBUTTON.B, PublicConstants.PLAYER_KEYBOARD, Control);
            KeyCheck(Keys.D3, numBUTTON.X, PublicConstants.PLAYER_KEYBOARD, Control);
            KeyCheck(Keys.D4, numBUTTON.Y, PublicConstants.PLAYER_KEYBOARD, Control);

            KeyCheck(Keys.NumPad0, numBUTTON.BigButton, PublicConstants.PLAYER_NUMPAD, Control);
            KeyCheck(Keys.NumPad1, numBUTTON.A, PublicConstants.PLAYER_NUMPAD, Control);
            KeyCheck(Keys.NumPad2, numBUTTON.B, PublicConstants.PLAYER_NUMPAD, Control);
            KeyCheck(Keys.NumPad3, numBUTTON.X, PublicConstants.PLAYER_NUMPAD, Control);
            KeyCheck(Keys.NumPad4, numBUTTON.Y, PublicConstants.PLAYER_NUMPAD, Control);

            // P also acts as the numpad player's BigButton.
            KeyCheck(Keys.P, numBUTTON.BigButton, PublicConstants.PLAYER_NUMPAD, Control);

            bool isKeyMapping = true;

            KeyCheck(Keys.Space, numBUTTON.A, PublicConstants.PLAYER_KEYBOARD, Control);
            if (isKeyMapping)
            KeyCheck(Keys.Back, numBUTTON.BACK, PublicConstants.PLAYER_KEYBOARD, Control);
            if (isKeyMapping)
            KeyCheck(Keys.Escape, numBUTTON.START, PublicConstants.PLAYER_KEYBOARD, Control);

            // These keys also raise Key_Event with their text, so a key such as D1 gives both an A
            // button event and a "1".
            KeyEvent(Keys.D0, Control, "0");
            KeyEvent(Keys.D1, Control, "1");
            KeyEvent(Keys.D2, Control, "2");
            KeyEvent(Keys.D3, Control, "3");
            KeyEvent(Keys.D4, Control, "4");
            KeyEvent(Keys.D5, Control, "5");
            KeyEvent(Keys.D6, Control, "6");
            KeyEvent(Keys.D7, Control, "7");
            KeyEvent(Keys.D8, Control, "8");
            KeyEvent(Keys.D9, Control, "9");

            KeyEvent(Keys.NumPad0, Control, "0");
            KeyEvent(Keys.NumPad1, Control, "1");
            KeyEvent(Keys.NumPad2, Control, "2");
            KeyEvent(Keys.NumPad3, Control, "3");
            KeyEvent(Keys.NumPad4, Control, "4");
            KeyEvent(Keys.NumPad5, Control, "5");
            KeyEvent(Keys.NumPad6, Control, "6");
            KeyEvent(Keys.NumPad7, Control, "7");
            KeyEvent(Keys.NumPad8, Control, "8");
            KeyEvent(Keys.NumPad9, Control, "9");
            KeyEvent(Keys.OemMinus, Control, "-");
            KeyEvent(Keys.OemComma, Control, ",");
            KeyEvent(Keys.OemPeriod, Control, ".");
            KeyEvent(Keys.Back,Control,"");
            KeyEvent(Keys.Enter, Control, "");
            KeyEvent(Keys.Escape, Control, "");
            

            //empty chars cause them to be ignored

            if (isKeyDown(Keys.OemOpenBrackets) || isKeyDown(Keys.OemQuotes))
            {
                // Edge-triggered by isKeyDown; holding Left Shift picks the numpad player instead.
                int playerIx = PublicConstants.PLAYER_KEYBOARD;
                if (currentKeyState.IsKeyDown(Keys.LeftShift))
                {
                    playerIx = PublicConstants.PLAYER_NUMPAD;
                }
                handler.ChangeName(playerIx );
            }

            // At most one cheat event per frame: the first key in this chain that just went down
            // wins, and each fires only on its press frame.
            if(new_ks.IsKeyDown(Keys.F1) && previousKeyboardState.IsKeyUp(Keys.F1))
                Control.Cheat_Event(1);
            else
                if (new_ks.IsKeyDown(Keys.F2) && previousKeyboardState.IsKeyUp(Keys.F2))
                    Control.Cheat_Event(2);
                else
                    if (new_ks.IsKeyDown(Keys.F3) && previousKeyboardState.IsKeyUp(Keys.F3))
                        Control.Cheat_Event(3);
                    else
                        if (new_ks.IsKeyDown(Keys.F4) && previousKeyboardState.IsKeyUp(Keys.F4))
                            Control.Cheat_Event(4);
                        else if (new_ks.IsKeyDown(Keys.F8) && previousKeyboardState.IsKeyUp(Keys.F8))
                            Control.Cheat_Event(8);
                        else if (new_ks.IsKeyDown(Keys.F11) && previousKeyboardState.IsKeyUp(Keys.F11))
                            Control.Cheat_Event(11);
                        else if (new_ks.IsKeyDown(Keys.F12) && previousKeyboardState.IsKeyUp(Keys.F12))
                            Control.Cheat_Event(12);



                // Arrow keys are read as held, so they repeat through stepTick like a D-pad; with
                // none held, the keyboard player's flag and buffer row 2 are reset without a
                // DpadUp_Event.
                Vector2 padCurDir = Vector2.Zero;
                if (currentKeyState.IsKeyDown(Keys.Left))
                {
                    padCurDir.X = -1.0f;
                }
                else if (currentKeyState.IsKeyDown(Keys.Right))
                {
                    padCurDir.X = 1.0f;
                }
                if (currentKeyState.IsKeyDown(Keys.Up))
                {
                    padCurDir.Y = -1.0f;
                }
                else if (currentKeyState.IsKeyDown(Keys.Down))
                {
                    padCurDir.Y = 1.0f;
                }

                if (padCurDir != Vector2.Zero)
                {
                    Control.Dpad_Event(padCurDir, PublicConstants.PLAYER_KEYBOARD, !Dpad[PublicConstants.PLAYER_KEYBOARD], stepTick(2, PublicConstants.PLAYER_KEYBOARD, padCurDir));
                    Dpad[PublicConstants.PLAYER_KEYBOARD] = true;
                }
                else
                {
                    Dpad[PublicConstants.PLAYER_KEYBOARD] = false;
                    stepTickBuffert[2, PublicConstants.PLAYER_KEYBOARD] = Vector2.Zero;
                }

                // These use isKeyDown, true only on the press frame, so each numpad direction
                // gives one Dpad_Event with the first flag set and is reset on the next frame;
                // NumPad2 and NumPad4 also act as buttons above, and all four send key text.
                Vector2 num2DirPad = Vector2.Zero;
                if (isKeyDown(Keys.NumPad4))
                {
                    num2DirPad.X = -1.0f;
                }
                else if (isKeyDown(Keys.NumPad6))
                {
                    num2DirPad.X = 1.0f;
                }

                if (isKeyDown(Keys.NumPad8))
                {
                    num2DirPad.Y = -1.0f;
                }
                else if (isKeyDown(Keys.NumPad2))
                {
                    num2DirPad.Y = 1.0f;
                }
                if (num2DirPad != Vector2.Zero)
                {
                    Control.Dpad_Event(num2DirPad, PublicConstants.PLAYER_NUMPAD, !Dpad[PublicConstants.PLAYER_NUMPAD], stepTick(2, PublicConstants.PLAYER_NUMPAD, num2DirPad));
                    Dpad[PublicConstants.PLAYER_NUMPAD] = true;
                }
                else
                {
                    Dpad[PublicConstants.PLAYER_NUMPAD] = false;
                    stepTickBuffert[2, PublicConstants.PLAYER_NUMPAD] = Vector2.Zero;
                }
                


                // Must follow every keyboard check above, since they compare against the old
                // state.
                previousKeyboardState = new_ks;



                // A smaller millisecond value than last time means a new second began: 1000 - last
                // + now gives the gap, e.g. last 980 and now 15 give 35 ms. This branch also runs
                // the once-per-second FPS and player-status work. The arithmetic holds for gaps
                // under one second.
                if (LastTimeCheck > gameTime.TotalGameTime.Milliseconds)
                {
                    DeltaTime = 1000 - LastTimeCheck + gameTime.TotalGameTime.Milliseconds;
                    FPS = Convert.ToString(frameCount);
                    frameCount = 0;
                    checkPlayerStatus();

                }
                else
                {
                    DeltaTime = gameTime.TotalGameTime.Milliseconds - LastTimeCheck;
                }
               
                LastTimeCheck = gameTime.TotalGameTime.Milliseconds;

                // The handler's timers advance before the screen's.
                handler.Time_Update(DeltaTime);
                CurrentState.Time_Update(DeltaTime);

                // A type with no case below leaves newState null, so the current screen is kept.
                if (CurrentState.ChangeGameState != Types.NO_CHANGE)
                {
                    Abs newState = null;
                    switch (CurrentState.ChangeGameState)
                    {
                        case (Types.HeadMenu):
                            {
                                newState = new GameState.Main();
                                break;
                            }
                        case (Types.Practise):
                            {
                                newState = new GameState.Practise();

                                break;
                            }
                        case (Types.Challenge):
                            {
                                newState = new GameState.Challenge();

                                break;
                            }
                        case (Types.ChallengeResult):
                            {
                                newState = new GameState.ChallengeResult();
                                break;
                            }
                        case (Types.QuizzLobby):
                            {

                                newState = new GameState.Lobby();

                                break;
                            }
                        case (Types.Quizz):
                            {
                                newState = new GameState.Quizz();
                                break;
                            }
                        case (Types.QuizzResult):
                            {
                                newState = new GameState.QuizzResult();
                                break;
                            }
                        case (Types.Trophy):
                            {
                                newState = new GameState.Trophy();
                                break;
                            }
                        case (Types.WinUI):
                            {
                                newState = new GameState.WinUI();
                                break;
                            }
                        case (Types.ChickenRace):
                            {
                                newState =new GameState.ChickenRace();
                                break;
                            }

                    }

                    if (newState != null)
                    {
                        // The old screen exits, the new one is initialized, and the handler gets
                        // the target type read from the old screen before CurrentState is
                        // replaced; after the swap, ChangeGameState would be read from the new
                        // screen instead.
                        CurrentState.ExitGameState();

                        newState.Init_GameState(Content, GraphicsDevice.Viewport, graphics, handler);

                        handler.ChangeState(CurrentState.ChangeGameState);
                        CurrentState = newState;
                    }

                }
                base.Update(gameTime);
        }


        

        /// <summary>
        /// Fires Button_Event for the mapped button on each press or release of key; a player not
        /// yet connected is marked connected and its control added on its first edge, so keyboard
        /// players join on first key use.
        /// </summary>
        private void KeyCheck(Keys key, numBUTTON button, int pIndex, Abs eventHandler)
        {
            if (currentKeyState.IsKeyDown(key) != previousKeyboardState.IsKeyDown(key))
            {
                eventHandler.Button_Event(button, currentKeyState.IsKeyDown(key), pIndex);
                if (!handler.Player(pIndex).Connected)
                {
                    handler.Player(pIndex).Connected = true;
                    handler.AddControl(true, pIndex);
                }

            }
        }

        /// <summary>
        /// Like KeyCheck, but raises Key_Event with the key, its down state and the input text, and
        /// leaves connection state alone.
        /// </summary>
        private void KeyEvent(Keys key, Abs eventHandler, string input)
        {
            if (currentKeyState.IsKeyDown(key) != previousKeyboardState.IsKeyDown(key))
            {
                eventHandler.Key_Event(key, currentKeyState.IsKeyDown(key), input);
            }
        }


        /// <summary>
        /// True only on the frame the key goes down, not while it is held.
        /// </summary>
        private bool isKeyDown(Keys key)
        {
            return (currentKeyState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key));
        }
     
        /// <summary>
        /// frameCount counts draws for the FPS figure; the screen clears and draws first, and the
        /// handler draws over it.
        /// </summary>
        protected override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            
            frameCount++;
           

            spriteBatch.GraphicsDevice.Clear(CurrentState.ClrColor);
            
            CurrentState.Draw(spriteBatch);


            handler.Draw(spriteBatch);
            



            base.Draw(gameTime);
        }
    }
}
