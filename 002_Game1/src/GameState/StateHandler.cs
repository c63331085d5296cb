/*
 * Keeps the game's player records, save files and practice-control settings, and draws the
 * overlays (pause menu, yes/no dialogs, scrolling help document, help hint and saving indicator)
 * over whichever game state is current. InitHandler wires in the main game and the three save
 * files; Init_GameState creates the players and overlay images, then enters the head menu through
 * ChangeState. The activeMessage field is the shared switch: PauseGame, ShowHelp, dialog and
 * endDialog set it, and Button_Event, Pad_Event and Dpad_Event use it to decide which overlay gets
 * the input. Requests for the owner, such as leaving to the main menu, are added to the Feedback
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;


using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using Game1.GameState;
using Game1.GamePlay;
using Game1.Graphics;
using Game1.Timer;
using Game1.Graphics.Relation;
using Game1.Quiz;

using HM = Game1.HandlerMessage;
namespace Game1.GameState
{
    class StateHandler : Abs
    {
        /// <summary>
        /// Buttons a dialog can show; dialog maps each one to a label and a tile image, and
        /// Button_Event handles them by the A, B and X buttons rather than by this value.
        /// </summary>
        enum DialogeButton
        {
            Yes,
            No,
            Ok,
            Cancel,
            Buy
        }
        /// <summary>
        /// Entries a pause menu can hold; pauseChoises builds the list for the current state, and
        /// selectedPauseOption indexes both that list and the matching pauseTexts.
        /// </summary>
        enum PauseChoise
        {
            Resume,
            ExitMain,
            ExitGame,
            BuyGame,
            Sound,
            Music,
            ChangeControls,
            ChangeNick
        }

        const string PRACTISE_ADV_CTRL = "Advanced Control";
        const string PRACTISE_SIM_CTRL = "Simple Control";
        const string PRACTISE_CHANGE_CTRL = "Use ";

        /// <summary>
        /// Pixels the help hint slides down in ChangeState; twice this value is the slide time, so
        /// 500 px are covered in 1000 ms.
        /// </summary>
        const int HELP_MOVE = 500;

        /// <summary>
        /// Set by PauseGame when the pause menu closes while LostControl is true, so the
        /// lost-control check stops firing; AddControl clears it when any controller connects.
        /// </summary>
        bool missingControlOverride = false;
        /// <summary>
        /// Which overlay owns input: none, pause menu, help menu or dialog box. Paused,
        /// OverridesControl and the input handlers all read it.
        /// </summary>
        MessageType activeMessage = MessageType.No_Message;
        /// <summary>
        /// Set by ChangeState; it picks the pause options and decides whether closing a NoLive
        /// dialog reopens the pause menu.
        /// </summary>
        Types currentStateType = Types.HeadMenu;

        public bool TrialMode = false;
        public bool EndGame = false;
        public bool WaitingForKeyPress = false;
        public bool[] PracticeChecks = new bool[7];
        public int ActivePlayer = 0;
        public int Difficulty = 3;
        public Vector2 Zoom;

        /// <summary>
        /// Chosen by dialog; Button_Event uses it to decide what A, B or X does while a dialog box
        /// is open.
        /// </summary>
        DialogeType currentDialog = DialogeType.NoDialog;
        /// <summary>
        /// Records whether dialog closed the pause menu to open, so ExitGame's No can return to the
        /// pause menu only in that case.
        /// </summary>
        bool dialogFromPause = false;
        /// <summary>
        /// Messages play one at a time in the order Message queued them; Time_Update moves the
        /// first queued one into currentMessage when none is running.
        /// </summary>
        Message currentMessage = null;
        List<Message> messageQue = new List<Message>();
        /// <summary>
        /// One slot per possible player, all filled in Init_GameState; controller indices from the
        /// input events index this array directly.
        /// </summary>
        Player[] players = new Player[PublicConstants.MAX_PLAYERS];
        SaveLoad savePractise;
        SaveLoad saveQuizz;
        public SaveLoad saveChallenge;
        SavePlayerSetting playerSettings;
        public int[] playerIxToPod;


        cImage pauseBack = new cImage();
        List<Text> pauseTexts = null;
        cImage pauseArrow = new cImage();
        /// <summary>
        /// Reset to 0 each time the pause menu opens; moveEvent keeps it between 0 and the last
        /// option.
        /// </summary>
        int selectedPauseOption = 0;

        cImage diaBack = new cImage();
        /// <summary>
        /// Recreated by each dialog call and emptied by endDialog; diaText holds the message box
        /// and the button labels, diaButtons the button images.
        /// </summary>
        List<cCameraObject> diaText = null;
        List<cImage> diaButtons = null;

        cImage messBack = new cImage();


        /// <summary>
        /// Requests for the owner of this handler; in this code only the ExitMain dialog's Yes adds
        /// one, ExitToMain.
        /// </summary>
        public List<HandlerMessage> Feedback = new List<HandlerMessage>();

        /// <summary>
        /// Name used for practice high scores; ChangeState resets it to the active player's public
        /// name when practice starts, and the name prompts can replace it.
        /// </summary>
        string practiseScoreName = "";
        /// <summary>
        /// Makes PracticeScore open the name prompt at most once per practice session; ChangeState
        /// clears it on entering practice.
        /// </summary>
        bool askedForName = false;

        object stateObj = "login keyboard";

        Document helpDoc = new Document();
        public List<Podium> podiums;
        Brainimals MainGame;

        public bool Challenge = false;

        /// <summary>
        /// Set when a practice score qualifies for the table; SaveFile clears it, and opening the
        /// pause menu saves if it is still set.
        /// </summary>
        bool needToSave = false;
        bool sound = true;
        bool music = true;
        public ChallengeTimer ChallengeTime = new ChallengeTimer();
        /// <summary>
        /// BeginKeyBoardInput only records a request here; Time_Update passes it to the main game
        /// once the system guide is not showing. keyInputValues holds title, description and start
        /// value, in that order.
        /// </summary>
        bool waitingKeyInput = false;
        PlayerIndex keyInputPlayer = PlayerIndex.One;
        string[] keyInputValues = new string[3];

        /// <summary>
        /// Size of the pause background; the dialog background uses 90 percent of its height and
        /// the dialog text wraps at 90 percent of its width.
        /// </summary>
        Vector2 bakgSize = new Vector2(600, 400);

        /// <summary>
        /// Label, spinning icon and circle that SavingWarning fades in and out together.
        /// </summary>
        List<cCameraObject> saving;


        /// <summary>
        /// Must run before any save, score or setting method here, since they use MainGame, the
        /// save files and the settings lists. Each SaveLoad is given its own name; playerSettings
        /// starts with empty per-player lists and simple control as the default.
        /// </summary>
        public void InitHandler(Brainimals b)
        {
            MainGame = b;
            savePractise = new SaveLoad();
            saveQuizz = new SaveLoad();
            saveChallenge = new SaveLoad();
            playerSettings.Player = new List<string>();
            playerSettings.StandardPractiseCtrl = false;
            playerSettings.AdvancedPractiseCtrl = new List<bool>();
            
            savePractise.Init("Practise");
            saveQuizz.Init("Quiz");
            saveChallenge.Init("Challenge");
        }

        /// <summary>
        /// True when the player on any podium has no connected controller; with no podiums, or
        /// after the override is set, it is false.
        /// </summary>
        public bool LostControl()
        {
            // Once the pause menu has been closed while a podium's controller was disconnected,
            // this override suppresses the lost-control check until a controller connects again.
            if (missingControlOverride) return false;
            if (podiums != null)
            {   
                foreach (Podium p in podiums)
                {
                    if (!players[p.PlayerIx].Connected) return true;

                }
            }
            return false;
        }
        /// <summary>
        /// Needs the active player signed in to Live; otherwise the NoLive dialog is shown instead.
        /// The message quotes the first entry of the challenge score table.
        /// </summary>
        public void BragToFriend()
        {
            if (players[ActivePlayer].Live)
            {
                string text = "My highscore in the indie game 'Belvirio Math Quiz' is " + Convert.ToString(saveChallenge.data.Scores[0]) + ".";
                MainGame.TellAFriend(text, functions.PlayerIx(ActivePlayer));
            }
            else dialog(DialogeType.NoLive);
        }
        /// <summary>
        /// The settings keep two parallel lists, player names and their control choice, matched by
        /// index. A name found in Player gets its own choice; an unknown name falls back to
        /// StandardPractiseCtrl, which holds the last choice any player set.
        /// </summary>
        public bool AdvancedControl
        {
            get
            {
                bool val = playerSettings.StandardPractiseCtrl;
                for (int i = 0; i < playerSettings.Player.Count; i++)
                {
                    if (playerSettings.Player[i] == players[ActivePlayer].Name)
                    {
                        val = playerSettings.AdvancedPractiseCtrl[i];
                        break;
                    }
                }
                return val;
            }
            // Updates the active player's entry or appends a new name and choice pair, also copies
            // the value to StandardPractiseCtrl so unknown players inherit it, then saves.
            // Example: Player ["A"], choices [true]; player "B" sets false, giving ["A","B"],
            // [true,false] and a default of false.
            set
            {
                bool add = false;
                for (int i = 0; i < playerSettings.Player.Count; i++)
                {
                    if (playerSettings.Player[i] == players[ActivePlayer].Name)
                    {
                        playerSettings.AdvancedPractiseCtrl[i] = value;
                        add = true;
                        break;
                    }
                }
                if (!add)
                {
                    playerSettings.Player.Add(players[ActivePlayer].Name);
                    playerSettings.AdvancedPractiseCtrl.Add(value);
                }

                playerSettings.StandardPractiseCtrl = value;
                this.SaveFile(true);
            }
        }

        public SavePlayerSetting PlayerSettings
        {
            get
            {
                return playerSettings;
            }
            set
            {
                playerSettings = value;
            }
        }

        /// <summary>
        /// Called from update or input code; the real keyboard request is made later in
        /// Time_Update, when the guide is not on screen.
        /// </summary>
        public override void BeginKeyBoardInput(PlayerIndex player, string titel, string description, string startVal)
        {
            waitingKeyInput = true;
            keyInputPlayer = player;
            keyInputValues[0] = titel;
            keyInputValues[1] = description;
            keyInputValues[2] = startVal;
        }


        public bool Paused
        {
            get
            {
                // The help menu counts as paused too; ChangeState closes it through ShowHelp and
                // the pause menu through PauseGame.
                return (activeMessage == MessageType.PauseMeny || activeMessage == MessageType.HelpMeny);
            }
        }

        /// <summary>
        /// The handlerLink argument is not used; this handler passes itself to the base. The order
        /// matters: the help hint and help document must exist before the closing ChangeState call,
        /// which moves the hint and fills the document.
        /// </summary>
        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, this);
            DebugText = "";
            List<LoadedTexture> ltx = new List<LoadedTexture>();
            ltx.Add(LoadedTexture.Tiles); ltx.Add(LoadedTexture.StartBakg);
            ltx.Add(LoadedTexture.WhiteBlock);
            LoadTextures(Content, ltx);
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                players[i] = new Player(i, IsHighRes);
            }

            #region Init Pause
            // Pause background placed at 10 percent of the screen from the top-left, drawn from
            // the 640 by 480 corner of the start background texture; hidden until PauseGame shows
            // it.
            pauseBack.QuickInit(LoadedTexture.StartBakg, new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.1f), bakgSize, 0, new Vector2(3, 2), this, false, ImageLayers.Background, true);
            pauseBack.SourcePos = new Rectangle(0, 0, 640, 480);
            pauseBack.Visible = false;
            // Arrow that setPauseArrow places 60 px left of the selected option.
            pauseArrow.QuickInit(LoadedTexture.Tiles, Vector2.Zero, functions.V2(60), 47, Vector2.One, this, false, ImageLayers.Button, true);
            pauseArrow.Visible = false;
            #endregion

            #region Init Dialog
            // Dialog background shares the pause background's position and source area, at 90
            // percent of its height.
            diaBack.QuickInit(LoadedTexture.StartBakg, pauseBack.Position, bakgSize * new Vector2(1, 0.9f), 0, new Vector2(3, 2), this, false, ImageLayers.Background, true);
            diaBack.SourcePos = pauseBack.SourcePos;
            diaBack.Visible = false;
            #endregion

            #region init Saving
            Text t = new Text();
            // Saving label near the lower left at 15 and 85 percent of the screen; the spinning
            // icon and circle are centered on the same point.
            t.InitMe(LoadedFont.TestFontArial, new Vector2(ScreenWidth * 0.15f, ScreenHeight * 0.85f), HalfVector, this, ObjCenter.CenterAll, "SAVING", Color.Black, ImageLayers.Lay2);
            cImage c = new cImage(), c2 = new cImage();
            c.QuickInit(LoadedTexture.Tiles, t.Position, new Vector2(100, 100), (int)TilePos_Tiles.Loading, Vector2.One, this, true, ImageLayers.Lay3, true);
            c.FlipImage = SpriteEffects.FlipHorizontally;

            c2.QuickInit(LoadedTexture.Tiles, t.Position, new Vector2(130, 130), (int)TilePos_Tiles.WhiteCirkle, Vector2.One, this, true, ImageLayers.Lay4, true);
            cImageMotion cm = new cImageMotion();
            // Turns the loading icon one full circle every 700 ms, looping, so it is already
            // spinning whenever SavingWarning shows it.
            cm.InitMotion(MotionType.ROTATE, this, c, new Vector2(MathHelper.TwoPi, 0), MotionRepeate.LOOP, 700, true);
            t.Visible = false;
            c.Visible = false;
            c2.Visible = false;
            saving = new List<cCameraObject>();
            saving.Add(t); saving.Add(c); saving.Add(c2);
            
                // Help hint: a back tile with the help-menu tile and a white circle attached as
                // position-only children, so moving the parent in ChangeState moves all three.
                cImage back=new cImage(), black= new cImage(), p= new cImage();
                back.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth*0.35f, ScreenHeight*0.78f), new Vector2(100, 100), (int)TilePos_Tiles.Back, Vector2.One, this, false, ImageLayers.Lay1, true);
                black.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.45f, ScreenHeight*0.82f), new Vector2(100, 100), (int)TilePos_Tiles.HelpMenu, Vector2.One, this, false, ImageLayers.Lay1, true);
                p.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.35f, ScreenHeight * 0.82f), new Vector2(250, 150), (int)TilePos_Tiles.WhiteCirkle, Vector2.One, this, false, ImageLayers.Lay2, true);
                helpMenu = new Parent();
                helpMenu.InitParent(back);
                helpMenu.AddChild(black, new Vector2(0.8f, 0), Vector2.One, 0, 0, ChildType.PositionOnly);
                helpMenu.AddChild(p, new Vector2(-0.3f, -0.18f), new Vector2(1.3f, 2.2f), 0, 0, ChildType.PositionOnly);
                // Start height of the hint; ChangeState puts the hint back here before each new
                // slide.
                help_Ypos = (int)helpMenu.Ypos;

            #endregion

            #region HelpDIalog
            cImage outerBakg=new cImage();
            outerBakg.TileType=numIMAGE_TILETYPE.WhiteBox;
            // Full-height panel 80 percent of the screen wide, starting 10 percent in from the
            // left, so it is centered horizontally.
            outerBakg.QuickInit(LoadedTexture.WhiteBlock, 
                new Vector2(ScreenWidth*0.1f,0), 
                new Vector2(ScreenWidth*0.8f,ScreenHeight), 0, Vector2.One, 
                this, false, ImageLayers.Backg5, true);
            outerBakg.ColorAndAlfa=Color.BurlyWood;
            outerBakg.Transparensy=0.8f;
            cImage innerBakg=new cImage();
            innerBakg.TileType=numIMAGE_TILETYPE.WhiteBox;
            // Inner panel inset 30 px on each side and 10 percent of the screen from the top, 80
            // percent of the screen tall.
            innerBakg.QuickInit(LoadedTexture.WhiteBlock,
                outerBakg.Position+new Vector2(30,
                ScreenHeight*0.1f),
                new Vector2(outerBakg.Width-60,
                ScreenHeight*0.8f),
                0, Vector2.One, this, false, ImageLayers.Backg3, true);

            cImage documentLine=new cImage();
            documentLine.TileType=numIMAGE_TILETYPE.WhiteBox;
            
            // Black copy of the inner panel at 60 percent, offset 7 px right and down and drawn on
            // a different layer.
            documentLine.QuickInit(LoadedTexture.WhiteBlock,
                innerBakg.Position+new Vector2(7,7), innerBakg.Size, 
                0, Vector2.One, this, false, ImageLayers.Backg4, true);
            
            documentLine.ColorAndAlfa=Color.Black;
            documentLine.Transparensy=0.6f;
            helpBackg=new List<cCameraObject>();
            helpBackg.Add(outerBakg); helpBackg.Add(innerBakg); helpBackg.Add(documentLine);
            // All help layers start hidden; ShowHelp shows them when the help menu opens.
            showHelpBakg(false);
            // The document sits 10 px inside the inner panel on every side.
            helpDoc.InitDoc(this, innerBakg.Position+new Vector2(10),innerBakg.Size-new Vector2(20),true,ImageLayers.Backg1);
            helpDoc.Visible=false;
            #endregion
            ChangeState(Types.HeadMenu);
        }

        /// <summary>
        /// Showing starts a new AutoScroller on the document; hiding scrolls the document back to
        /// the top and stops auto-scrolling, so each opening starts from the top.
        /// </summary>
        void showHelpBakg(bool show)
        {
            foreach (cCameraObject c in helpBackg)
            {
                c.Visible = show;
            }
            
            helpDoc.Visible = show;
            if(show)new AutoScroller(this,helpDoc);
            else
            {
                helpDoc.ScrollValue = 0;
                helpDoc.autoScroll = false;
            }
            
         }

        /// <summary>
        /// Sets ActivePlayer first, because ReturnNewName writes the result to that player; the
        /// prompt starts with the current public name.
        /// </summary>
        public void ChangeName(int playerIx)
        {
            ActivePlayer = playerIx;
            BeginKeyBoardInput(functions.PlayerIx(playerIx), "Change Name Tag", "The name will end up on the highscore", players[playerIx].PublicName());
        }

        /// <summary>
        /// ChangedName lets PracticeScore store later scores for this player without asking again.
        /// </summary>
        public void ReturnNewName(string value)
        {
            players[ActivePlayer].Nick = value;
            players[ActivePlayer].ChangedName = true;
            // The practice high score asked for this name, so later scores are stored under it.
            practiseScoreName = players[ActivePlayer].PublicName();
        }

        /// <summary>
        /// Only the practice name reply saves the file; the keyboard and numpad names are just
        /// stored on those players.
        /// </summary>
        public void VirtualKeyBoardReply(KeyBoardReply type, string reply)
        {
            switch (type)
            {
                case KeyBoardReply.PracticeName:
                    practiseScoreName = reply;
                    SaveFile(true);
                    break;
                case KeyBoardReply.KeyboardName:
                    players[PublicConstants.PLAYER_KEYBOARD].Nick = reply;
                    break;
                case KeyBoardReply.NumpadName:
                    players[PublicConstants.PLAYER_NUMPAD].Nick = reply;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Clears needToSave before handing the save to the main game, so PauseGame's pending-save
        /// check saves only once.
        /// </summary>
        public void SaveFile(bool save)
        {
            needToSave = false;
            MainGame.PreSave(save);
        }

        /// <summary>
        /// True once the first entry of the challenge table is above zero.
        /// </summary>
        public bool HaveChallengeScore()
        {
            return saveChallenge.data.Scores[0] > 0;
        }
        /// <summary>
        /// Looks at the challenge and quiz tables only, not practice.
        /// </summary>
        public bool HaveAnyScore()
        {
            return (saveChallenge.data.Scores[0] > 0 || saveQuizz.data.Scores[0] > 0);
        }

        /// <summary>
        /// Order is practice, quiz, challenge; the setter reads the first three entries in that
        /// order, so a shorter list fails.
        /// </summary>
        public List<SaveLoad> Files
        {
            get { return new List<SaveLoad> { savePractise, saveQuizz, saveChallenge }; }
            set
            {
                savePractise = value[0]; saveQuizz = value[1]; saveChallenge = value[2];
            }
        }

        public void UpdatePlayers()
        {
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++) players[i].updateMe();
        }

        // practise
        public bool PracticeScore(int score)
        {
            if (savePractise.ReachPractiseScore(score))
            {
                needToSave = true;
                if (askedForName || players[ActivePlayer].ChangedName || players[ActivePlayer].Index < 4)
                {
                    savePractise.PracticeScore(score, practiseScoreName);
                }
                else
                {
                    ChangeName(ActivePlayer);
                    askedForName = true;
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Quiz results only: skipped in challenge mode or without podiums. Each podium with a
        /// positive score is entered under its player's public name, then the file is saved even if
        /// nothing was entered.
        /// </summary>
        public void SaveQuizz()
        {

            if (!this.Challenge && podiums != null)
            {
                foreach (Podium pod in podiums)
                {
                    if (pod.PlayerScore > 0)
                    {
                        saveQuizz.PracticeScore(pod.PlayerScore, players[pod.PlayerIx].PublicName());
                    }
                }
                SaveFile(true);
            }
        }

        public Player Player(int ix)
        {
            return players[ix];
        }

        public int getPracHighScore()
        {
            // First entry of the practice score table.
            return savePractise.data.Scores[0];
        }


        // input from main game
        void bigButtonPadConnect()
        {
            bool connected = true;
            for (int i = 0; i < 4; i++)
            {
                if (!players[i].Connected) connected = false;
            }
            foreach (Player p in players)
            {
                p.BigButtonPad = connected;
            }
        }

        /// <summary>
        /// Indices come out in ascending player order.
        /// </summary>
        public List<int> joinedPlayers()
        {
            List<int> joined = new List<int>();
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                if (players[i].Joined)
                    joined.Add(i);
            }
            return joined;
        }

        /// <summary>
        /// The i-th controller goes to player i, so the list must not be longer than the players
        /// array.
        /// </summary>
        public void joinControl(List<JoinControl> joinControllers)
        {
            for (int i = 0; i < joinControllers.Count; i++)
            {
                players[i].JoinC(joinControllers[i]);
            }
        }
        public void avatarControl(List<AvaterControl> controllers)
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                players[i].AvatarC(controllers[i]);
            }
        }

        /// <summary>
        /// A new connection clears the lost-control override so LostControl checks again. Only the
        /// first four players get the recomputed big button pad flag here, while
        /// bigButtonPadConnect sets it on all players.
        /// </summary>
        public void AddControl(bool add, int index)
        {
            players[index].Connected = add;
            if (add)
                missingControlOverride = false;
            bool connected = players[0].Connected && players[1].Connected && players[2].Connected && players[3].Connected;
            for (int i = 0; i < 4; i++)
            {
                players[i].BigButtonPad = connected;
            }
        }

        /// <summary>
        /// Only a connection sets the name; a disconnect leaves the old name in place.
        /// </summary>
        public void AddName(bool add, string name, float sensitivity, int index)
        {
            if (add)
                players[index].Name = name;
        }

        public void JoinEvent(int index, bool join)
        {
            players[index].Joined = join;
        }

        /// <summary>
        /// Stores the flag first, then checks every joined player; players who have not joined are
        /// ignored, so with no joined players the result is true.
        /// </summary>
        public bool ReadyEvent(int index, bool ready)
        {
            bool allReady = true;
            players[index].Ready = ready;
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                if (players[i].Joined && !players[i].Ready)
                    allReady = false;
            }
            return allReady;
        }

        int help_Ypos;
        cImageMotion moveHelp;
        Parent helpMenu;
        List<cCameraObject> helpBackg;

        /// <summary>
        /// Any open help or pause menu is closed first so it does not carry into the new state. The
        /// hint slide waits 1500 ms, or 5000 ms on the head menu.
        /// </summary>
        public void ChangeState(Types newState)
        {
            if (activeMessage == MessageType.HelpMeny)
                ShowHelp();
            else if (Paused)
                PauseGame();
            int timeEv = 1500;
            currentStateType = newState;
            bigButtonPadConnect();
            if (newState == Types.Practise)
            {
                practiseScoreName = players[ActivePlayer].PublicName();
                askedForName = false;
            }
            else if (newState == Types.HeadMenu)
                timeEv = 5000;    
            // The trophy state keeps the previous hint position and help text; every other state
            // resets the hint, replaces its slide and rebuilds the help document.
            if (newState != Types.Trophy)
            {

                helpMenu.Ypos = help_Ypos;
                if (moveHelp != null)
                    moveHelp.DeleteMe(this);
                moveHelp = new cImageMotion();
                // Slides the hint down HELP_MOVE px over 1000 ms; it does not start here, the
                // MotionTrigger starts it after timeEv ms.
                moveHelp.InitMotion(MotionType.MOVE, this, helpMenu, new Vector2(0, HELP_MOVE), MotionRepeate.NO_REPEATE, HELP_MOVE * 2, false);
                MotionTrigger mt = new MotionTrigger(this, timeEv, moveHelp);

                HelpText ht=new HelpText();
                ht.NewState(ref helpDoc, newState,Challenge);
            }

        }
        /// <summary>
        /// The label offers the other mode; pauseChoiseEvent finds the option on screen by matching
        /// this exact text.
        /// </summary>
        string ControlTypeText(bool advanced)
        {
            if (advanced)
                return "Use Simple Control";
            else return "Use Advanced Control";
        }
        /// <summary>
        /// Toggles between no overlay and the help menu, showing or hiding the help layers to
        /// match.
        /// </summary>
        public void ShowHelp()
        {
            if (activeMessage == MessageType.HelpMeny)
            {
                activeMessage = MessageType.No_Message;
                showHelpBakg(false);
            }
            else
            {
                activeMessage = MessageType.HelpMeny;
                showHelpBakg(true);
            }
        }
        /// <summary>
        /// Toggles the pause menu. Volume is damped based on the state before the toggle, so
        /// opening damps and closing restores. Closing while a controller is missing sets the
        /// override so the game can continue.
        /// </summary>
        public void PauseGame()
        {
            Sound.DampVolume(!Paused);
            if (activeMessage == MessageType.PauseMeny)
            {
                if (LostControl())
                {
                    missingControlOverride = true;
                }

            }
            if (activeMessage == MessageType.PauseMeny)
                activeMessage = MessageType.No_Message;
            else
                activeMessage = MessageType.PauseMeny;
            pauseBack.Visible = Paused;
            pauseArrow.Visible = Paused;
            // Options are listed from the pause background's corner, 10 percent of the screen
            // width in and 7 percent of the height down, 40 px apart. Resume is first in every
            // state's list, so resetting the selection to 0 starts on it.
            if (Paused)
            {
                activeMessage = MessageType.PauseMeny;
                selectedPauseOption = 0;
                pauseTexts = new List<Text>();
                List<PauseChoise> ch = pauseChoises();
                for (int i = 0; i < ch.Count; i++)
                {
                    string text = "";
                    switch (ch[i])
                    {
                        case PauseChoise.Resume:
                            text = "Resume";
                            break;
                        case PauseChoise.ExitMain:
                            text = "Back to Main Menu";
                            break;
                        case PauseChoise.ExitGame:
                            text = "Exit to Game Library";
                            break;
                        case PauseChoise.BuyGame:
                            text = "Buy Game";
                            break;
                        case PauseChoise.ChangeControls:
                            text = ControlTypeText(AdvancedControl);
                            break;
                        case PauseChoise.ChangeNick:
                            text = "Change Username";
                            break;
                        case PauseChoise.Sound:
                            text = soundText(false, sound);
                            break;
                        case PauseChoise.Music:
                            text = soundText(true, music);
                            break;
                        default:
                            break;
                    }
                    Text t = new Text();
                    t.InitMe(LoadedFont.TestFontArial, new Vector2(pauseBack.Xpos + ScreenWidth * 0.1f, pauseBack.Ypos + ScreenHeight * 0.07f + i * 40) , Vector2.One, this, ObjCenter.TopLeft, text, Color.Black, ImageLayers.MenuText);
                    pauseTexts.Add(t);
                    // SaveFile clears needToSave, so at most one save happens per opening.
                    if (needToSave) SaveFile(true);
                }
                setPauseArrow();
            }
            else
            {
                // Closing deletes the option texts, so the next opening builds them fresh for
                // whatever state is current.
                foreach (Text t in pauseTexts)
                {
                    t.DeleteMe(this);
                }
                pauseTexts = null;
                activeMessage = MessageType.No_Message;
            }

        }

        /// <summary>
        /// Does nothing while the pause menu is closed.
        /// </summary>
        void setPauseArrow()
        {
            if (pauseTexts != null)
            {
                pauseArrow.Position = pauseTexts[selectedPauseOption].Position + new Vector2(-60, 0);
            }
        }

        /// <summary>
        /// Runs the deferred keyboard request as soon as the guide is hidden, then advances the
        /// message queue. A message taken from the queue gets its first Time_Update on the
        /// following call, and the next one is taken only after the current one reports it is done.
        /// </summary>
        public override void Time_Update(int DeltaTime_Ms)
        {

            base.Time_Update(DeltaTime_Ms);
            if (waitingKeyInput)
            {
                if (!MainGame.GuideIsVisible())
                {
                    MainGame.BeginKeyBoardInput(keyInputPlayer, keyInputValues[0], keyInputValues[1], keyInputValues[2]);
                    waitingKeyInput = false;
                }
            }
            if (currentMessage != null)
            {
                bool stillDoing = currentMessage.Time_Update(DeltaTime_Ms);
                if (!stillDoing) currentMessage = null;
            }
            else
            {
                if (messageQue.Count > 0)
                {
                    currentMessage = messageQue[0];
                    messageQue.Remove(messageQue[0]);
                }
            }

        }

        /// <summary>
        /// Resume is first in each listed state, and Exit Game is in all of them. TrialMode adds
        /// Buy Game at the end; a state with no case here gets no other options.
        /// </summary>
        List<PauseChoise> pauseChoises()
        {
            List<PauseChoise> val = new List<PauseChoise>();
            switch (currentStateType)
            {
                case Types.Trophy:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
                case Types.HeadMenu:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.Sound, PauseChoise.Music, PauseChoise.ExitGame };
                    break;
                case Types.QuizzLobby:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
                case Types.Quizz:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.Sound, PauseChoise.Music, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
                case Types.ChickenRace:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.Sound, PauseChoise.Music, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
                case Types.Practise:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.Sound, PauseChoise.Music, PauseChoise.ChangeControls, PauseChoise.ChangeNick, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
                case Types.Challenge:
                    val = new List<PauseChoise>() { PauseChoise.Resume, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
            }
            if (TrialMode) val.Add(PauseChoise.BuyGame);
            return val;
        }

        /// <summary>
        /// Rebuilds the option list to map the selected index back to a choice, so it must match
        /// the list PauseGame built when the menu opened.
        /// </summary>
        void pauseChoiseEvent()
        {
            List<PauseChoise> ch = pauseChoises();
            switch (ch[selectedPauseOption])
            {
                case PauseChoise.Resume:
                    PauseGame();
                    break;
                case PauseChoise.ExitMain:
                    dialog(DialogeType.ExitMain);
                    break;
                case PauseChoise.ExitGame:
                    dialog(DialogeType.ExitGame);
                    break;
                // After toggling, the label still showing the old value is found by its text and
                // replaced. Example: sound on, label "Sound: " plus the on text; after toggling,
                // that label is matched by soundText(false, true) and set to soundText(false,
                // false).
                case PauseChoise.ChangeControls:
                    AdvancedControl = !AdvancedControl;
                    foreach (Text t in pauseTexts)
                    {
                        if (t.TextString == ControlTypeText(!AdvancedControl))
                        {
                            t.TextString = ControlTypeText(AdvancedControl);
                            break;
                        }
                    }
                    break;
                case PauseChoise.Sound:
                    sound = !sound;
                    foreach (Text t in pauseTexts)
                    {
                        if (t.TextString == soundText(false, !sound))
                        {
                            t.TextString = soundText(false, sound);
                            break;
                        }
                    }
                    Sound.MuteSoundEffect = !sound;
                    break;
                case PauseChoise.Music:
                    music = !music;
                    foreach (Text t in pauseTexts)
                    {
                        if (t.TextString == soundText(true, !music))
                        {
                            t.TextString = soundText(true, music);
                            break;
                        }
                    }
                    Sound.MuteSong = !music;
                    break;
                case PauseChoise.ChangeNick:
                    ChangeName(ActivePlayer);
                    break;
                // A successful purchase closes the pause menu; a failed one opens the NoLive
                // dialog instead.
                case PauseChoise.BuyGame:
                    if (MainGame.BuyGame(ActivePlayer))
                        PauseGame();
                    else dialog(DialogeType.NoLive);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only valid after dialog has built the lists; it deletes every dialog text and button and
        /// returns input to no overlay.
        /// </summary>
        void endDialog()
        {
            diaBack.Visible = false;
            foreach (cCameraObject c in diaText)
            {
                c.DeleteMe(this);
            }
            foreach (cImage f in diaButtons)
            {
                f.DeleteMe(this);
            }
            diaText.Clear(); diaButtons.Clear();
            activeMessage = MessageType.No_Message;
        }

        public void SimulatePurchase()
        {
            MainGame.SimulatePurchase();
        }

        string soundText(bool music, bool on)
        {
            string val = "Sound";
            if (music)
                val = "Music";
            // Example: music on gives "Music: " followed by functions.OnOffText(true).
            return val + ": " + functions.OnOffText(on);
        }
        /// <summary>
        /// Queued behind any running message; Time_Update plays them in order.
        /// </summary>
        public void Message(GamePlay.MessageType type, int underType)
        {
            Message m = new Message(type, underType, this);
            messageQue.Add(m);
        }
        /// <summary>
        /// Each item fades in over 300 ms; the fade-out, also 300 ms, is started by a MotionTrigger
        /// 2300 ms later. Passing false does nothing, so the indicator hides only through its own
        /// fade-out.
        /// </summary>
        public void SavingWarning(bool start)
        {
            if (start)
            {
                foreach (cCameraObject c in saving)
                {
                    c.Visible = true;
                    c.Transparensy = 0;
                    cImageMotion fadeIn = new cImageMotion(), fadeOut = new cImageMotion();
                    fadeIn.InitMotion(MotionType.TRANSPARENSY, this, c, Vector2.One, MotionRepeate.NO_REPEATE, 300, true);
                    fadeOut.InitMotion(MotionType.TRANSPARENSY, this, c, new Vector2(-1, 0), MotionRepeate.NO_REPEATE, 300, false);

                    MotionTrigger mt = new MotionTrigger(this, 2300, fadeOut);
                }
            }
        }

        public void dialog(DialogeType type)
        {
            string label="";
            // A dialog opened from the pause menu closes it first and remembers that, so
            // Button_Event can bring the menu back.
            dialogFromPause = activeMessage == MessageType.PauseMeny;
            if (dialogFromPause)
                PauseGame();
            activeMessage = MessageType.DialogeBox;

            List<DialogeButton> but = new List<DialogeButton>();
            currentDialog = type;
            switch (type)
            {
                case DialogeType.ExitMain:
                    label = "Your current progress will be lost. Exit to Main Menu?";
                    but = new List<DialogeButton> { DialogeButton.Yes, DialogeButton.No };
                    break;
                case DialogeType.ExitGame:
                    label = "Do you want to exit the game?";
                    but = new List<DialogeButton> { DialogeButton.Yes, DialogeButton.No };
                    break;
                case DialogeType.Need2Players:
                    label = "At least two players are requierd for the Quiz";
                    but = new List<DialogeButton> { DialogeButton.Ok };
                    break;
                case DialogeType.NoLive:
                    label = "You need to be signed in to Live";
                    but = new List<DialogeButton> { DialogeButton.Ok };
                    break;
                case DialogeType.BuyOrDie:
                    label = "You need to buy the game if you want to save your highscore.";
                    but = new List<DialogeButton> { DialogeButton.Buy, DialogeButton.Cancel };
                    break;
            }

            diaBack.Visible = true;

            // The message box starts at 15 percent of the screen and wraps at 90 percent of the
            // background width; the buttons start 40 px below the text and are stacked 50 px
            // apart.
            Vector2 pos = new Vector2(ScreenWidth * 0.15f, ScreenHeight * 0.15f);
            float bsize = 50;
            diaText = new List<cCameraObject>();
            diaButtons = new List<cImage>();
            TextBox t = new TextBox();
            t.InitTextBox(LoadedFont.TestFontArial, pos, Vector2.One, this, label, Color.Black, ImageLayers.MenuText, bakgSize.X * 0.9f);
            pos.Y += t.BoxHeight + 40;
            diaText.Add(t);
            for (int i = 0; i < but.Count; i++)
            {
                // Tile index for the button image: Yes and Ok keep the default, No and Cancel
                // share one image, and Buy has its own.
                int ix = 15;
                string buttext = "OK";
                switch (but[i])
                {
                    case DialogeButton.Yes:
                        buttext = "Yes";
                        break;
                    case DialogeButton.No:
                        ix = 16;
                        buttext = "No";
                        break;
                    case DialogeButton.Buy:
                        ix = 17;
                        buttext = "Buy";
                        break;
                    case DialogeButton.Cancel:
                        ix = 16;
                        buttext = "Cancel";
                        break;
                }
                cImage buttonImage = new cImage();
                buttonImage.QuickInit(LoadedTexture.Tiles, pos + new Vector2(30, bsize * i), new Vector2(bsize, bsize), ix, Vector2.One, this, true, ImageLayers.Button, true);
                diaButtons.Add(buttonImage);

                Text buttonLabel = new Text();
                // The label sits right of its button, starting at 80 percent of the button's width
                // and centered on its height.
                buttonLabel.InitMe(LoadedFont.TestFontArial, buttonImage.Position + new Vector2(buttonImage.Width * 0.8f, 0), Vector2.One, this, ObjCenter.CenterHeight, buttext, Color.Black, ImageLayers.MenuText);

                diaText.Add(buttonLabel);
            }


        }
        /// <summary>
        /// Sorts podiums by score, highest first, by repeatedly taking the best one left. The
        /// strict comparison keeps the earlier podium on ties: scores 3, 7, 7, 1 give the first 7,
        /// the second 7, then 3, then 1. Outside challenge mode each podium is then flagged for the
        /// quiz table, and the file is saved when the winner made it.
        /// </summary>
        public void QuizzEndResult()
        {
            List<Podium> newList = new List<Podium>();
            int max = podiums.Count;
            for (int x = 0; x < max; x++)
            {
                Podium pod = podiums[0];
                for (int i = 1; i < podiums.Count; i++)
                {
                    if (podiums[i].PlayerScore > pod.PlayerScore)
                    {
                        pod = podiums[i];
                    }
                }
                newList.Add(pod);
                podiums.Remove(pod);
            }
            podiums = newList;

            if (!Challenge)
            {
                foreach (Podium pod in podiums)
                {
                    pod.GotHighScore = saveQuizz.ReachPractiseScore(pod.PlayerScore);
                }
                if (podiums[0].GotHighScore)
                {
                    SaveFile(true);
                }
            }

        }


        /// <summary>
        /// Acts only on release. In help, START switches to the pause menu and BACK or B closes
        /// help. In pause, START or B closes it, BACK switches to help, and A picks the selected
        /// option for the controller that pressed it.
        /// </summary>
        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {

            if (!bPressed)
            {
                switch (activeMessage)
                {

                    case MessageType.HelpMeny:
                        switch (Button)
                        {
                            
                            case numBUTTON.START:
                                ShowHelp();
                                PauseGame();
                                break;
                            case numBUTTON.BACK:
                                ShowHelp();
                                break;
                            case numBUTTON.B:
                                ShowHelp();
                                break;
                            
                        }
                        break;
                    case MessageType.PauseMeny:
                        switch (Button)
                        {

                            case numBUTTON.START:
                                PauseGame();
                                break;
                            case numBUTTON.BACK:
                                PauseGame();
                                ShowHelp();
                                break;
                            case numBUTTON.A:
                                ActivePlayer = ContolIx;
                                pauseChoiseEvent();
                                break;
                            case numBUTTON.B:
                                PauseGame();
                                break;
                        }
                        break;
                    case MessageType.DialogeBox:
                        switch (currentDialog)
                        {
                            // Yes only sets EndGame for the owner to act on; the dialog stays
                            // open.
                            case DialogeType.ExitGame:
                                if (Button == numBUTTON.A)
                                    EndGame = true;
                                else if (Button == numBUTTON.B)
                                {
                                    // No goes back to the pause menu only if the dialog was
                                    // opened from there, not from the main menu's Exit Game.
                                    endDialog();
                                    if (dialogFromPause)
                                        PauseGame();
                                }
                                break;
                            case DialogeType.ExitMain:
                                if (Button == numBUTTON.A)
                                {
                                    endDialog();
                                    Feedback.Add(HandlerMessage.ExitToMain);
                                }
                                else if (Button == numBUTTON.B)
                                {
                                    // Unlike ExitGame, No here always reopens the pause menu.
                                    endDialog();
                                    PauseGame();
                                }
                                break;
                            // Any released button closes this dialog.
                            case DialogeType.Need2Players:
                                endDialog();
                                break;
                            case DialogeType.NoLive:
                                endDialog();
                                // The pause menu comes back unless the NoLive dialog was shown
                                // over the challenge result or trophy screens.
                                if (currentStateType != Types.ChallengeResult && currentStateType != Types.Trophy)
                                    PauseGame();
                                break;
                            case DialogeType.BuyOrDie:
                                // Buy is answered with X; a failed purchase replaces this dialog
                                // with NoLive.
                                if (Button == numBUTTON.X)
                                {
                                    endDialog();
                                    if (!MainGame.BuyGame(ActivePlayer))
                                        dialog(DialogeType.NoLive);
                                }
                                else if (Button == numBUTTON.B)
                                {
                                    endDialog();
                                }
                                break;

                        }
                        break;

                    default:
                        break;
                }
                // The click plays for these buttons whatever overlay is open, even when none is.
                if (Button == numBUTTON.A || Button == numBUTTON.B || Button == numBUTTON.START || Button == numBUTTON.BACK)
                    Sound.PlaySound(LoadedSound.Click);

            }
        }



        /// <summary>
        /// Only the pause menu reacts; functions.SetBoundsRollover keeps the selection between 0
        /// and the last option.
        /// </summary>
        private void moveEvent(int move)
        {
            if (activeMessage == MessageType.PauseMeny)
            {
                Sound.PlaySterioSound(LoadedSound.Swoop, 0.7f, 0);
                selectedPauseOption += move;
                selectedPauseOption = (int)functions.SetBoundsRollover(selectedPauseOption, 0, pauseTexts.Count - 1);
                setPauseArrow();
            }
        }

        /// <summary>
        /// In help, only the left stick scrolls the document and it stops auto-scrolling; elsewhere
        /// a key-down or the stepping tick moves the pause selection by the sign of the vertical
        /// value.
        /// </summary>
        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (activeMessage == MessageType.HelpMeny)
            {   
                if (bLeftPad)
                {
                    helpDoc.autoScroll = false;
                    helpDoc.MoveScroller(MoveValue.Y);
                }

            }
            else if (keyDownEvent || steppingTick[1])
            {
                moveEvent(functions.Sign(MoveValue.Y));

            }

        }

        public void PlaySongMedia(ref Song song)
        {
            MainGame.PlaySongMedia(ref song);
        }

        /// <summary>
        /// In help, the D-pad scrolls without turning auto-scrolling off, unlike the left stick in
        /// Pad_Event.
        /// </summary>
        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (activeMessage == MessageType.HelpMeny)
            {
                helpDoc.MoveScroller(MoveValue.Y);
            }

            else if (keyDownEvent || steppingTick[1])
            {
                moveEvent((int)MoveValue.Y);
            }
        }
        #region util
        /// <summary>
        /// True while the pause menu, the help menu or a dialog box is open, so other input can be
        /// held back.
        /// </summary>
        public bool OverridesControl()
        {
            return !(!Paused && activeMessage != MessageType.DialogeBox) || activeMessage == MessageType.HelpMeny;
        }
        #endregion
    }

}
