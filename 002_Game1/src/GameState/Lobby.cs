/*
 * Game state for the quiz lobby, where players join, choose avatars and pick a difficulty.
 * Init_GameState loads textures, starts a drifting cloud emitter, and builds six join controls,
 * twelve avatar icons, six avatar controls and the difficulty widget, then hands the join and
 * avatar control lists to the handler. Pad, d-pad and button events are routed by lobbySection:
 * startGame moves it from Join to Character, and the A handler moves it to Diff once the handler
 * reports everyone ready. In Diff, an A press from a ready player sets ChangeGameState to Quizz. A
 * one-second timer also calls handler.UpdatePlayers.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Game1.Graphics;
using Game1.Quiz;
using Game1.Timer;
namespace Game1.GameState
{
    class Lobby : Abs
    {
        #region Memeber Variables

        // Title Bakg
        private cImage_Parent titel = new cImage_Parent();

        // Join Controlers (same index as player in handler, (4=KeyBoard) (5=Numpad)
        private JoinControl[] joinControllers = new JoinControl[PublicConstants.MAX_PLAYERS];

        // Player select Menu
        private List<cCameraObject> selectPlayerMenu = new List<cCameraObject>();

        /// Avatar
        private List<AvatarIcon> avatarIcones = new List<AvatarIcon>();
        /// <summary>
        /// Indexed directly by controller index in move and Button_Event, so it must hold one entry
        /// for each of the MAX_PLAYERS controllers; Init_GameState builds six.
        /// </summary>
        private List<AvaterControl> avatarControls = new List<AvaterControl>();

        private enum LobbySection { Join, Character, Stage, Diff };
        /// <summary>
        /// Starts at Join; startGame moves it to Character, and the A handler sets Diff only after
        /// startGame has run its Character branch.
        /// </summary>
        private LobbySection lobbySection = LobbySection.Join;
        Difficult difficult;

        /// <summary>
        /// Only initialised in startGame's Character branch, and after that move rewrites its text
        /// each time the Diff section is touched.
        /// </summary>
        Text diffText = new Text();

        /// <summary>
        /// Set to 1000 in Init_GameState and reset after each firing in Time_Update, so it repeats.
        /// </summary>
        Basic playerUpdate = new Basic();
        #endregion

        public override Types Type
        {
            get { return Types.QuizzLobby; }
        }

        #region Init

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            // The base initialisation runs before any of the handler, screen-size and texture
            // calls below.
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            this.DebugText = "Lobby"; // debug
            // load textures
            List<LoadedTexture> textures = new List<LoadedTexture>();
            textures.Add(LoadedTexture.Tiles);
            textures.Add(LoadedTexture.Lobby);
            textures.Add(LoadedTexture.MainTiles);


            // Loads the three textures before any image that references Tiles, Lobby or MainTiles
            // is built.
            LoadTextures(Content, textures);


            // Clears the handler's Challenge flag whenever the lobby is entered.
            this.handler.Challenge = false;
            ClrColor = Color.LightBlue;

            cParticle p = new cParticle();
            // A half-transparent cloud particle that the emitter below uses as its template.
            p.QuickInit(LoadedTexture.MainTiles, Vector2.Zero, new Vector2(150,150), (int)TilePos_Main.Cloud1, Vector2.One, this, false, ImageLayers.Background, true);
            p.Transparensy = 0.5f;
            cParticleEmitter emit = new cParticleEmitter();
            emit.Init_Emitter(p, 2, this, new Vector2(ScreenWidth, 0), new Vector2(0, ScreenHeight), 0.1f, 0.3f, true, 0, new Vector2(-0.03f, 0), new Vector2(-0.05f, 0), false, Vector2.Zero, 30000, 30000, 0, Vector2.Zero, 0, 1, 0, ImageLayers.Background, ImageLayers.AvatarBack, false);
            // Pre-spawns 8 particles across the whole screen, so clouds are already present on the
            // first frame.
            emit.PreGenerate(Vector2.Zero, new Vector2(ScreenWidth, ScreenHeight), 8);


            // TITEL
            float textSize = ScreenHeight * 0.08f;
            titel.Init_TextParent(new Vector2(ScreenWidth * 0.17f, ScreenHeight * 0.1f), new Vector2(textSize,textSize), this, false, ImageLayers.MenuText, true);

            // Join Controlles
            Vector2 joinDiffPos = new Vector2(-ScreenWidth * 0.05f, ScreenHeight * 0.06f);
            float ply_iconSize = ScreenWidth * 0.08f;
            Vector2 ply_posDiff = new Vector2(ply_iconSize,ply_iconSize);
            float joinTextSize = ScreenHeight * 0.16f;
            // Join controls form a grid of 3 columns at 20%, 50% and 80% of the width and 2 rows
            // at 30% and 70% of the height.
            Vector2 joinStartPos = new Vector2(ScreenWidth * 0.2f, ScreenHeight * 0.3f);
            Vector2 joinPosDiff = new Vector2(ScreenWidth * 0.3f, ScreenHeight * 0.4f);

            List<JoinControl> joinList = new List<JoinControl>();
            int joinLine = 0;
            int joinCol = 0;
            for (int play_ix = 0; play_ix < PublicConstants.MAX_PLAYERS; play_ix++)
            {
                Vector2 playerPos = new Vector2(joinStartPos.X + (joinCol * joinPosDiff.X), joinStartPos.Y + (joinLine * joinPosDiff.Y));
                JoinControl joinPlayer = new JoinControl(this, play_ix, playerPos,new Vector2(joinTextSize,joinTextSize));

                joinControllers[play_ix] = joinPlayer;
                joinList.Add(joinPlayer);
                joinCol++;
                // Wraps after the third column, so players 0–2 fill row 0 and players 3–5 fill row
                // 1; for example, play_ix 4 gives column 1, row 1, at (0.5W, 0.7H).
                if (joinCol > 2) { joinCol = 0; joinLine++; }
            }

            // send the join controlls to handler 
            handler.joinControl(joinList);

            // Selectable Avatars
            float avatarSize = (ScreenWidth * 0.8F) / 6;
            // avatarSize is 0.8 × ScreenWidth / 6, so six icons side by side span 80% of the
            // screen width.
            Vector2 aIcon_posDiff = new Vector2(avatarSize, avatarSize);
            Vector2 aIcon_startPos = new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.5f - avatarSize);
            // Adds one full screen width, so the icon grid starts at 1.1 × ScreenWidth, beyond the
            // right edge.
            aIcon_startPos.X += ScreenWidth;
            int aIcon_index = 0;
            // Two rows of six give icon indexes 0–11, matching the Avatar enum; this is why move
            // adds dir.Y * 6 to step one row up or down.
            for (int aIcon_line = 0; aIcon_line < 2; aIcon_line++)
            {
                for (int aIcon_col = 0; aIcon_col < 6; aIcon_col++)
                {
                    //spawn the avatar icones
                    AvatarIcon icon = new AvatarIcon(this, aIcon_index, new Vector2(aIcon_startPos.X + (aIcon_posDiff.X * aIcon_col), aIcon_startPos.Y + (aIcon_posDiff.Y * aIcon_line)), aIcon_posDiff);
                    avatarIcones.Add(icon);
                    aIcon_index++;
                }
            }

            // Avatar control

            Random r = new Random();
            // Control size is 70% of the icon grid's top Y, where that Y is 0.5 × ScreenHeight −
            // avatarSize.
            float avaterSize = aIcon_startPos.Y * 0.7f;
            Vector2 AvController_AnchorStart = new Vector2(aIcon_startPos.X, ScreenHeight * 0.1f);
            Vector2 AvController_SizeDiff = new Vector2(avaterSize, avaterSize);
            // X spacing is half of (0.8W − size), so the three columns span 80% of the width; the
            // second row's top is 0.1H + 0.9H − size = H − size, which puts its bottom at the
            // screen's bottom edge.
            Vector2 ac_posDiff = new Vector2((ScreenWidth * 0.8F - AvController_SizeDiff.X) / 2, ScreenHeight * 0.9f - AvController_SizeDiff.Y);
            aIcon_index = 0;
            for (int ac_line = 0; ac_line < 2; ac_line++)
            {
                for (int ac_col = 0; ac_col < 3; ac_col++)
                {
                    // Each control starts with a random avatar from 0–11 and gets index line × 3 +
                    // column, which equals the controller index that Button_Event and move use;
                    // every control is given avatarIcones[0].
                    AvaterControl icon = new AvaterControl(r.Next(PublicConstants.AVALABLE_AVATARS), new Vector2(AvController_AnchorStart.X + (ac_posDiff.X * ac_col), AvController_AnchorStart.Y + (ac_posDiff.Y * ac_line)), AvController_SizeDiff, aIcon_index, this, avatarIcones[0]);
                    avatarControls.Add(icon);
                    aIcon_index++;
                }
            }

            // The handler receives the controls in controller-index order, the same order as
            // joinList above.
            handler.avatarControl(avatarControls); // send reference to handler

            
            // Difficult
            difficult = new Difficult(this, ScreenWidth, (int)(ScreenHeight * 0.5f),handler);

            Sound.PlayMusic(LoadedSong.FarmJingle, 1, true);

            // The first UpdatePlayers call happens after 1000 of update time has passed.
            this.playerUpdate.Set(1000);
        }

        
        #endregion
        #region Maintanens
        public override void Time_Update(int DeltaTime_Ms)
        {
            // Player Update (Key input in list)
            if (this.playerUpdate.TimeUpdate(DeltaTime_Ms)) 
            { 
                // update plyaer colors so that nobody have same color
                this.handler.UpdatePlayers();

                playerUpdate.Reset(); 
            }

            // The base update runs every frame, whether or not the timer fired.
            base.Time_Update(DeltaTime_Ms);
        }
        #endregion

        #region Input
        /// <summary>
        /// Only the left stick is handled. On the first press, both axes pass through
        /// functions.Sign and move in one step; while the stick is held, steppingTick[0] and [1]
        /// let each axis repeat on its own.
        /// </summary>
        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (bLeftPad)
            {
                if (keyDownEvent)
                    move(new Vector2(functions.Sign(MoveValue.X), functions.Sign(MoveValue.Y)), ContolIx);
                else
                {
                    // use tick
                    if (steppingTick[0]) move(new Vector2(functions.Sign(MoveValue.X), 0), ContolIx);
                    if (steppingTick[1]) move(new Vector2(0, functions.Sign(MoveValue.Y)), ContolIx);

                    
                }
            }
        }

        /// <summary>
        /// Same press-then-repeat rule as the left stick, without the Sign conversion.
        /// </summary>
        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (keyDownEvent) { move(MoveValue, ContolIx); }
            else
            {
                // use tick
                if (steppingTick[0]) { move(new Vector2(MoveValue.X, 0), ContolIx); }
                if (steppingTick[1]) {move(new Vector2(0, MoveValue.Y),ContolIx);}
            }
        }

        /// <summary>
        /// Every button acts on release (bPressed false), never on press.
        /// </summary>
        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            if (!bPressed)
            {
                switch (Button)
                {
                    case numBUTTON.START:
                        this.handler.PauseGame();
                        break;
                    case numBUTTON.BACK:
                        this.handler.ShowHelp();
                        break;
                    case numBUTTON.A:
                        switch (this.lobbySection)
                        {
                            case LobbySection.Join:
                                // In the Join section, A joins this controller and B leaves, both
                                // through handler.JoinEvent.
                                this.handler.JoinEvent(ContolIx, true);
                                break;
                            case LobbySection.Character:
                                // toggle ready
                                // start when all players joind and ready
                                if (this.handler.Player(ContolIx).Joined)
                                {
                                    this.avatarControls[ContolIx].ReadyEvent(true);
                                    // startGame must run while lobbySection is still Character so
                                    // it takes the show-difficulty branch; only then is the
                                    // section set to Diff, and move(Vector2.Zero, 0) fills in
                                    // diffText for the current difficulty.
                                    if (this.handler.ReadyEvent(ContolIx, true))
                                    {
                                        startGame(ContolIx);
                                        lobbySection = LobbySection.Diff;
                                        this.move(Vector2.Zero, 0);
                                    }
                                }
                                break;

                            case LobbySection.Diff:
                                // In the Diff section, A starts the quiz, but only if this
                                // controller's player is ready.
                                startGame(ContolIx);
                                    break;
                        }
                        break;
                    case numBUTTON.B:
                        switch (this.lobbySection)
                        {
                            case LobbySection.Join:
                                this.handler.JoinEvent(ContolIx, false);
                                break;
                            case LobbySection.Character:
                                // Cancels both the control's ready marker and the handler's ready
                                // flag for this controller.
                                this.avatarControls[ContolIx].ReadyEvent(false);
                                this.handler.ReadyEvent(ContolIx, false);
                                break;
                        }
                        break;
                    case numBUTTON.X:
                        // In Join, X acts as a start request that needs two or more joined
                        // players; elsewhere X steps left and Y steps right, except on the numpad
                        // controller, index 5.
                        if (this.lobbySection == LobbySection.Join)
                            startGame(ContolIx);
                        else
                            if (ContolIx != PublicConstants.PLAYER_NUMPAD)
                                move(new Vector2(-1, 0), ContolIx);
                        break;
                    case numBUTTON.Y:
                        if (ContolIx != PublicConstants.PLAYER_NUMPAD)
                            move(new Vector2(1, 0), ContolIx);
                        break;

                    case numBUTTON.BigButton:
                        bigButtonEvent(ContolIx);
                        break;
                    case numBUTTON.RT:
                        bigButtonEvent(ContolIx);
                        break;
                    case numBUTTON.RB:
                        bigButtonEvent(ContolIx);
                        break;
                    case numBUTTON.LT:
                        bigButtonEvent(ContolIx);
                        break;
                    case numBUTTON.LB:
                        bigButtonEvent(ContolIx);
                        break;
                }
            }
        }
        private void bigButtonEvent(int ContolIx)
        {
        }
        #endregion

        #region Functions

        /// <summary>
        /// Carries out a direction step for a single controller; its meaning depends on
        /// lobbySection, and sections other than Character and Diff ignore it.
        /// </summary>
        private void move(Vector2 dir, int playerIx)
        {
            string diffString;
            int extraNr;


            switch (this.lobbySection)
            {
                case LobbySection.Character:

                    // only if player is in
                    if (this.handler.Player(playerIx).Joined)
                    {
                        // Any avatar change cancels that player's ready state, so the player has
                        // to confirm again.
                        this.avatarControls[playerIx].ReadyEvent(false);
                        this.handler.Player(playerIx).Avatar += (int)(dir.X + dir.Y * 6);
                        // The raw sum can fall outside 0–11, e.g. 8 + 6 = 14 on a step down;
                        // SetBoundsRollover with bounds 0 and AVALABLE_AVATARS − 1 brings it back
                        // into range.
                        this.handler.Player(playerIx).Avatar = (int)functions.SetBoundsRollover(this.handler.Player(playerIx).Avatar, 0, PublicConstants.AVALABLE_AVATARS - 1);
                    }
                    break;


                case LobbySection.Diff:
                    // change difficult
                    if (this.handler.Player(playerIx).Joined && this.handler.Player(playerIx).Ready)
                    {
                        // Only a joined and ready player may change the difficulty; the label
                        // below is rebuilt on every call anyway.
                        difficult.ChangeDifficult((int)dir.X, this.handler);
                    }
                        diffString = "Child's Easy";

                        extraNr = 0;
                        
                        // Difficulty 0–2 reads "Child's Easy", 3–5 "Highschool Math", and above 5
                        // "Super Nerd".
                        if (this.handler.Difficulty > 5)
                        {
                            diffString = "Super Nerd";
                            extraNr = 6;
                        }
                        else { 
                            if (this.handler.Difficulty > 2) {
                                diffString = "Highschool Math";
                            extraNr = 3;
                        }
                        }
                        

                        // Subtracting extraNr numbers each band from 1; for example, Difficulty 4
                        // gives 4 + 1 − 3 = 2, shown as "Highschool Math :2".
                        diffString += " :" + Convert.ToString(this.handler.Difficulty + 1 - extraNr);

                        this.diffText.TextString = diffString;
                        // Recentred after every text change, since the centred position depends on
                        // the new string.
                        this.diffText.Centertext(ObjCenter.CenterWidth, this);
                    break;
                
            }
        }

        /// <summary>
        /// Advances the lobby one section, or starts the quiz, depending on lobbySection; success
        /// is set only by the Join and Character branches.
        /// </summary>
        private void startGame(int ContolIx)
        {
           bool success = false;
            List<int> playerList = this.handler.joinedPlayers();

            int hideMove = (ScreenWidth);

            switch(this.lobbySection)
           {
               case LobbySection.Join:
                   // at least 2 players joined
                   if(playerList.Count>1)
                   {
                       success = true;
                       this.lobbySection = LobbySection.Character;
                   }
                   else
                   {
                       this.handler.dialog(DialogeType.Need2Players);
                   }
               break;

               case LobbySection.Character:
                   success = true;
                    this.difficult.Show(true, ScreenWidth, 600, this);

                    foreach (AvaterControl ac in avatarControls)
                        ac.ShowReady(false);

                   cImageMotion motion;
                   
                   // set challange text
                   Text chaTxt = new Text();chaTxt.InitMe(LoadedFont.TimesL, new Vector2(ScreenWidth * 0.5F, ScreenHeight * 0.15f), functions.V2(0.9f), this, ObjCenter.CenterWidth, "Change Difficulty", Color.Black, ImageLayers.Backg4); chaTxt.Transparensy = 0;
                   motion = new cImageMotion(); motion.InitMotion(MotionType.TRANSPARENSY, this, chaTxt, Vector2.One, MotionRepeate.NO_REPEATE, 1000, true);

                   // set difficult text
                    
                   this.diffText.InitMe(LoadedFont.TestFontArial, new Vector2(ScreenWidth * 0.5F, ScreenHeight * 0.35f), functions.V2(0.8f), this, ObjCenter.CenterWidth, "Childs Easy 1", Color.Black, ImageLayers.Backg0);
                   motion = new cImageMotion(); motion.InitMotion(MotionType.TRANSPARENSY, this, diffText, Vector2.One, MotionRepeate.NO_REPEATE, 1000, true);

                   Text sttQuiz = new Text(); sttQuiz.InitMe(LoadedFont.TimesS, new Vector2(ScreenWidth * 0.3f, ScreenHeight * 0.75f), functions.V2(0.8f), this,ObjCenter.CenterHeight, "Start the Quiz", Color.Black, ImageLayers.Backg4); sttQuiz.Transparensy = 0;
                   cImage startIcon = new cImage(); startIcon.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.25f, ScreenHeight * 0.75f), functions.V2(60), (int)TilePos_Tiles.fruitA, Vector2.One, this, true, ImageLayers.Backg4); startIcon.Transparensy = 0;
                   motion = new cImageMotion(); motion.InitMotion(MotionType.TRANSPARENSY, this, sttQuiz, Vector2.One, MotionRepeate.NO_REPEATE, 1000, true);
                   motion = new cImageMotion(); motion.InitMotion(MotionType.TRANSPARENSY, this, startIcon, Vector2.One, MotionRepeate.NO_REPEATE, 1000, true);
                    break;

               case LobbySection.Diff:
                    if(this.handler.Player(ContolIx).Ready)
                        this.ChangeGameState = Types.Quizz;
                    break;

               
           }

           // On success, every join control, avatar control and avatar icon gets Hide with 600 and
           // a shift of ScreenWidth.
           if (success)
           {
               // start game

               // hide Join
               foreach (JoinControl joinCtrl in this.joinControllers) { joinCtrl.Hide(this, 600, hideMove, true); }

               // hide avatar control        
               foreach(AvaterControl avCTrl in this.avatarControls)
                    avCTrl.Hide(this, 600, hideMove, true);

               // hide avatar Icon
               foreach (AvatarIcon avIcon in this.avatarIcones) { avIcon.Hide(this, 600, hideMove, true); }
           }
        }
        #endregion
    }
}
