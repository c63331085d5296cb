/*
 * Runs a quiz game state: it builds a podium for each joined player, lays out answer panels, a
 * blackboard and a classroom backdrop, then plays a list of sections, each expanded into a list of
 * SectionPart steps. nextPart is the step driver: it advances currentSecPart and either chains
 * straight on or stops at a step that waits. Time_Update (timers, clock, zoom, shopping countdown,
 * podium scoring) or Button_Event (instructions, buzzes, answer buttons) calls it again to resume.
 * addQuestion and addJepardy fill the shared answers, AnswerQty and rightAnswer that fourAnswers,
 * shuffleAnswers and the scoring steps read.
 */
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


using Game1.GamePlay;
using Game1.Graphics;
using Game1.Graphics.Relation;

using Game1.Timer;
using Game1.Quiz;
namespace Game1.GameState
{
    /// <summary>
    /// The section list, the step list and the two cursors into them are the state that every event
    /// handler reads, so a handler always acts on whatever step is current when it fires.
    /// </summary>
    class Quizz:Abs
    {
        /// <summary>
        /// Holds the current question text in its question field; addQuestion builds it and the
        /// ShowQuestion step copies it onto the blackboard.
        /// </summary>
        private Question qGenerator = new Question();
        /// <summary>
        /// Parallel lists filled in Init_GameState, indexed by ButtonOptions: entries 0 to 3 are
        /// the A, B, X and Y answer panels and entry 4 is the buzz panel.
        /// </summary>
        List<Image_TextBox> options = new List<Image_TextBox>();
        List<cImage_Child> optionShadows = new List<cImage_Child>();
        List<Text_Child> optTexts = new List<Text_Child>();
        /// <summary>
        /// Number of decimals fourAnswers keeps when it trims each answer value.
        /// </summary>
        const int DECIMALS = 2;
        /// <summary>
        /// Base for the random count of extra terms that addNumRow appends.
        /// </summary>
        int basicNumbRow = 1;

        /// <summary>
        /// Values that NewGame appends to sections; NewSection builds the step list for each one.
        /// </summary>
        public enum Section { BuzzTest,Warmup, BasicQuizz, ButtonMash, ReadySteady, Jepardy, Shopping, TrueOrFalse,ChickenRace,ShowResult};
        /// <summary>
        /// Blank is -1, so the other steps count from 0.
        /// </summary>
        private enum SectionPart {Blank=-1,Message,StartTimer, WaitForAll, WaitForOne, Instructions, StartRound, ShowBuzzButton, ShowOptions,ShowBoolOptions, ShowQuestion,ShowFlipAnswer, StartShopping, RevealShopping, Pause, TheAnswer, HideAll,ZoomIn,ZoomOut, GiveScore, ResetButtons, EndSection,StartChickenRace };
        /// <summary>
        /// A to Y and Buzz match the indexes of options, optionShadows and optTexts; All (5) equals
        /// BUTTON_OPTIONS and selects the flip-answer panel in showButton; NUM (6) sizes
        /// showingButton.
        /// </summary>
        enum ButtonOptions { A, B, X, Y, Buzz, All, NUM };
        /// <summary>
        /// Chooses which buttons Button_Event accepts while a wait step is current: none, the big
        /// button only, all four face buttons, or only A and B.
        /// </summary>
        private enum ControlType { NoInput,Buzzer, ABXY,AB};
        /// <summary>
        /// The session's section order, set once by NewGame; currentSection indexes it.
        /// </summary>
        List <Section> sections= new List<Section>();
        /// <summary>
        /// Steps of the current section, rebuilt by NewSection; currentSecPart indexes it.
        /// </summary>
        List<SectionPart> parts = new List<SectionPart>();

        /// <summary>
        /// currentSecPart is -1 between NewSection and its first nextPart call, so the increment in
        /// nextPart lands on step 0.
        /// </summary>
        private int currentSection = 0;
        private int currentSecPart = 0;

        /// <summary>
        /// Text put on the buzz panel when ShowBuzzButton runs; NewSection sets it to null and then
        /// sets it again for the buzz sections.
        /// </summary>
        string buzzTexts = "";
        /// <summary>
        /// Holds ten answer strings, but addJepardy swaps in a six-slot array, so its length
        /// depends on the last section that ran.
        /// </summary>
        string[] answers = new string[10];
        /// <summary>
        /// How many answer slots are in use: 4, or FLIP_ANSWER_QTY for ReadySteady questions;
        /// uniqeAnswers compares only this many.
        /// </summary>
        int AnswerQty = 4;
        /// <summary>
        /// Index into answers of the correct entry; TheAnswer, GiveScore and the buzz checks all
        /// read it.
        /// </summary>
        int rightAnswer = 0;

        List<cCameraObject> messages = null;
        int messageIx = 0;
        /// <summary>
        /// When set, Time_Update counts nextPartTimeLeft down by the frame time and calls nextPart
        /// once it reaches zero.
        /// </summary>
        bool nextPartTimer = false;
        int nextPartTimeLeft = 0;
        const int BUTTON_OPTIONS = 5;
        const int FLIP_ANSWER_QTY = 6;

        /// <summary>
        /// Tracks whether each panel is currently slid onto the screen, so showButton only starts a
        /// move when the state really changes.
        /// </summary>
        bool[] showingButton = new bool[(int)ButtonOptions.NUM];
        int showingBuzzerIx = 0;
        /// <summary>
        /// Horizontal distance in pixels that panels and the blackboard are shifted off screen and
        /// slid back; 60% of the screen width.
        /// </summary>
        int moveAwayL = 0;

        ControlType ctype = ControlType.NoInput;
        List <cCameraObject> instructions= new List<cCameraObject>();

        blackBoard blackBoard_new;
        TextBox boardText = new TextBox();
        bool showingBoard = false;
        /// <summary>
        /// Think-time clock; while it runs, its expiry in Time_Update advances past the current
        /// wait step.
        /// </summary>
        GamePlay.Clock clock;
        cImage flipAnswer = new cImage();
        TextBox flipAnswerText = new TextBox();
        /// <summary>
        /// The flip panel changes to the next answer every flipAnswerTime ms (2100), cycling
        /// through FLIP_ANSWER_QTY entries; flipAnswerTimePass accumulates frame time toward that.
        /// </summary>
        int flipAnswerTimePass = 0;
        int flipAnswerTime = 2100;
        int currentFlipAnswer = 0;
        const float ZOOM_SPEED = 0.5f;
        /// <summary>
        /// Fires every 500 ms so Time_Update can check for a disconnected controller.
        /// </summary>
        Timer.Basic checkLostCtrl = new Timer.Basic();

        /// <summary>
        /// zoomInTile and zoomOutTile are the tile sizes at the two zoom ends, zoomOutCamY is the
        /// camera Y at full zoom-out, and zoomCamAdd is the extra camera Y added at full zoom-in.
        /// </summary>
        float zoomInTile = 1, zoomOutTile = 1,zoomCamAdd=0,zoomOutCamY=0;
        /// <summary>
        /// Zoom direction read by Time_Update: 1 grows tileSize toward zoomInTile, -1 shrinks it
        /// toward zoomOutTile, 0 leaves it still.
        /// </summary>
        int zoom = 0;

        List<cCameraObject> shoppingList = new List<cCameraObject>();
        /// <summary>
        /// shoppingCorrectVal is the true cost of the list, shoppingCurrentSum the falling
        /// displayed price, dollarPerMS its drop rate, and shoppingFistPress the price at the first
        /// buzz of a round.
        /// </summary>
        double shoppingCorrectVal=0;
        double shoppingCurrentSum = 0;
        double dollarPerMS=0;
        double shoppingFistPress=0;
        /// <summary>
        /// Time in ms the displayed price would take to fall all the way to zero at dollarPerMS; it
        /// reaches the correct value sooner.
        /// </summary>
        int SHOPPING_TIME_LIMIT = 50000;
        Document instructionText = new Document();
        cImage instructionBakg = new cImage();
        /// <summary>
        /// Countdown for the Pause step; nextPart runs when it passes zero.
        /// </summary>
        int pauseTimer = 0;
        Text shoppingMoney;
        cImage shoppingMoneyBakg;

        /// <summary>
        /// Places one wall tile column at the given horizontal tile position behind the scene; the
        /// image is created and left to the state to draw.
        /// </summary>
        void wall(float xpos)
        {
            cImage wallImage = new cImage();
            wallImage.QuickInit(LoadedTexture.Tiles, new Vector2(xpos, -10), new Vector2(4, 15), (int)TilePos_Tiles.Wall, new Vector2(1, 2), this, false, ImageLayers.Backg0, false);
        }
        public override void Init_GameState(Microsoft.Xna.Framework.Content.ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            // The base call runs first so the state is set up before textures, sprites and the
            // camera values below are created.
            base.Init_GameState(Content, defaultView, graphics, handlerLink);

            DebugText = "Quiz";

            List<LoadedTexture> loadList = new List<LoadedTexture>();
            loadList.Add(LoadedTexture.Tiles);
            loadList.Add(LoadedTexture.Quizz);
            loadList.Add(LoadedTexture.WhiteBlock);
            LoadTextures(Content, loadList);
            // The clock is built with the handler's difficulty, which NewSection and the
            // StartTimer step rely on later.
            clock = new GamePlay.Clock(this,handler.Difficulty);
            handler.ChallengeTime.InitText(this);

            ClrColor = Color.LightBlue;
            qGenerator.ChangeDiff(handler);

            // Controller loss is checked twice a second from Time_Update.
            checkLostCtrl.Set( 500);

            // podiums hold only joined players, numbered without gaps; playerIxToPod maps a
            // controller index to its podium index. Entries for players not joined stay 0, so
            // Button_Event checks Joined before using the map.
            handler.podiums = new List<Podium>();
            handler.playerIxToPod = new int[PublicConstants.MAX_PLAYERS];
            
            for (int p=0, podId=0; p < PublicConstants.MAX_PLAYERS;p++ )
            {
                if (handler.Player(p).Joined)
                {
                    Podium podium = new Podium(this, handler.Player(p), podId, (Avatar)handler.Player(p).Avatar,handler.Challenge);
                    handler.podiums.Add(podium);
                    handler.playerIxToPod[p] = podId;
                    podId++;
                }
            }

            Sound.PlayMusic(LoadedSong.Start, 1f, false);

            // Panels and the blackboard start shifted by this distance and slide back when shown;
            // showButton and showBlackBoard use the same value.
            moveAwayL = (int)(ScreenWidth * 0.6f);
            float imageSize = ScreenWidth * 0.45f;
            Vector2 pSize = new Vector2(imageSize, imageSize / 4);
            Vector2 butPos = new Vector2(ScreenWidth * 0.55f, ScreenHeight * 0.05f);
            float vertAdjust = pSize.Y;
            numBUTTON nButt = numBUTTON.A;
            TilePos_Tiles tTile = TilePos_Tiles.A;
            int buttonTilePos = 0;
            Vector2 buttonTileSize = new Vector2(4, 1);
            // Builds five panels stacked pSize.Y apart: i 0 to 3 get the A, B, X and Y colours and
            // icons, and i 4 (the buzz panel) keeps the A style set before the switch.
            for (int  i = 0; i < 5; i++)
            {
                switch (i)
                {
                    case 1: nButt = numBUTTON.B; tTile = TilePos_Tiles.B; break;
                    case 2: nButt = numBUTTON.X; tTile = TilePos_Tiles.X; break;
                    case 3: nButt = numBUTTON.Y; tTile = TilePos_Tiles.Y; break;
                    case 4: nButt = numBUTTON.A; tTile = TilePos_Tiles.A; break;
                }
                Image_TextBox option = new Image_TextBox();
                options.Add(option);
                // Panel i is placed at butPos plus i times the panel height, so A is at the top
                // and Y fourth.
                option.QuickInit(LoadedTexture.Quizz, butPos + new Vector2(0, vertAdjust * i), pSize, buttonTilePos, buttonTileSize, this, false,ImageLayers.Lay5);
                option.ColorAndAlfa = functions.ButtonColor(nButt);

                cImage_Parent folded = new cImage_Parent();
                cImage_Child shadowPlane = new cImage_Child();                
                // The shadow is a black, 80% transparent copy of the panel on a lower layer,
                // hidden until the TheAnswer step shows it over the wrong answers.
                shadowPlane.Child_QuickInit(option, Vector2.One, Vector2.Zero, 0, LoadedTexture.Quizz, buttonTilePos, buttonTileSize, this, false);
                shadowPlane.Layer = ImageLayers.Lay2;
                shadowPlane.ColorAndAlfa = Color.Black;
                shadowPlane.Transparensy = 0.8f;
                shadowPlane.Visible = false;
                optionShadows.Add(shadowPlane);

                // The folded image is a child showing the button icon at the left quarter of the
                // panel.
                folded.Child_QuickInit(option, new Vector2(0.25f, 1), new Vector2(0.011f, 0), 0, LoadedTexture.Tiles, (int)tTile, Vector2.One, this, false);
                folded.Layer = ImageLayers.Lay4;
                // The buzz panel is moved back onto the A slot, so it and the A panel share a
                // position and never show at the same time.
                if (i == 4)
                {
                    option.Position = butPos;
                }

                // Each panel gets a text child; ShowOptions, ShowBoolOptions and ShowBuzzButton
                // later replace its placeholder string.
                Text_Child optText = new Text_Child();
                optText.InitMe(LoadedFont.TestFontArial, Vector2.Zero, Vector2.One, this, ObjCenter.CenterHeight, "28", Color.White,ImageLayers.TopLayer);
                optText.Position_Relative = new Vector2(0.23f, 0.5f);
                optText.Size_Relative = new Vector2(0.6f, 0.6f);
                option.AddText(optText,true);                
                optTexts.Add(optText);
                optText.Layer = ImageLayers.TopLayer;

                // Every panel starts moveAwayL to the right; showButton moves it left by the same
                // amount to bring it into view.
                option.Xpos += moveAwayL;
            }

            Vector2 boardSize = new Vector2(4, 2);
            float boardWidth = 0.5f * ScreenWidth;
            blackBoard_new = new GamePlay.blackBoard(this, new Vector2(0.05f * ScreenHeight   , 0.05f * ScreenHeight), new Vector2(boardWidth, boardWidth / 2));
            // The blackboard starts moveAwayL to the left; showBlackBoard slides it right to show
            // it.
            blackBoard_new.Image.Xpos -= moveAwayL; 

                // The starting board text is only filler; the ShowQuestion step overwrites it
                // before the board is shown.
                boardText.InitTextBox(LoadedFont.TestFontArial, new Vector2(100), functions.V2(ScreenHeight * 0.0013f), this, "forsta andra tredje fjarde femte sjaette 7ksldk 8pakdf 9ijlfd",
                    Color.White, ImageLayers.TopLayer, 300);
                blackBoard_new.Image.AddChild(boardText, new Vector2(0.11f,0.14f),new Vector2(0.8f,0.8f),0,-1, ChildType.PositionOnly);

                // The flip-answer panel is built with clone false, so it sits at its home spot on
                // the front layers, then both parts are moved one screen width to the right until
                // ShowFlipAnswer slides them in.
                createFlipAnswer(ref flipAnswer,ref flipAnswerText,"TEST",false);
                flipAnswer.Xpos += ScreenWidth;
                flipAnswerText.Xpos += ScreenWidth;

            // Zoomed-in tile size is the safe-area width divided by this. Podium count is used,
            // Challenge mode forces 2, and 2 is then raised to 3: one podium gives 1, two or three
            // give 3, four give 4.
            int zoomInDenominator=handler.podiums.Count;

            if (handler.Challenge)
            {
                zoomInDenominator = 2;
            }
            if(zoomInDenominator==2)
            {
                zoomInDenominator=3;
            }

            zoomInTile = safeAreaHigh.Width / zoomInDenominator;
            // Zoomed out, each tile is half the zoomed-in size, which shows twice as much of the
            // scene.
            zoomOutTile = zoomInTile * 0.5f;


            // The scene starts fully zoomed in, matching camY below.
            tileSize = zoomInTile;
            int zoomOutDenominator = 3;

            // Both camera Y values are three tile heights minus the safe area's bottom edge, one
            // for each tile size; Time_Update blends between them as the zoom changes.
            float zoomInPos =( zoomOutDenominator*zoomInTile) - safeAreaHigh.Bottom; 
            zoomOutCamY = (zoomOutDenominator * zoomOutTile) - safeAreaHigh.Bottom;
                        
            camX = -safeAreaHigh.X;
            camY = (int)(zoomInPos);
            // zoomCamAdd is the distance between the two camera Y values, so camY = zoomOutCamY +
            // zoomCamAdd equals zoomInPos at full zoom-in.
            zoomCamAdd = zoomInPos - zoomOutCamY;

            // The green box and the walls, floor, pens, desks and balloons below are background
            // sprites in tile units that follow the camera and zoom.
            cImage background = new cImage();
            background.InitWhiteBox(this, new Vector2(-5, 2.7f), new Vector2(20, 6), ImageLayers.Backg1);
            background.InStaticCam = false;
            background.ColorAndAlfa = new Color(51, 161, 8);

            wall(-4.8f);
            wall(11.5f);

            Vector2 brickSize = new Vector2(6, 2.8f);
            Vector2 floorSize = brickSize * 0.7f;
            Vector2 penSize = new Vector2(10, 1);
            Vector2 penSize2 = penSize * 1;

            float floorXposAdj = -0.8f;

            // Three floor segments, each with six pen images that shrink by 5% every step because
            // penSize2 is scaled cumulatively across both loops; the first segment's floor and
            // pens are mirrored.
            for (int i2 = 0; i2 < 3; i2++)
            {
                cImage floor = new cImage();
                floor.QuickInit(LoadedTexture.Quizz, new Vector2((floorSize.X - 0.01f) * i2 + floorXposAdj, 1.8f), floorSize, 14, brickSize, this, false, ImageLayers.Backg2, false);

                for (int i = 0; i < 6; i++)
                {
                    penSize2 *= 0.95f;
                    cImage pen = new cImage();
                    pen.QuickInit(LoadedTexture.Quizz, new Vector2(penSize2.X * i2 + floorXposAdj - (float)(RND.NextDouble() * 0.1), (floor.Ypos + 0.6f)-0.2f*i), penSize2, 150, penSize, this, false, ImageLayers.Backg3, false);
                    pen.KillEdge(FacingDir.NORTH, 1);
                    if (i2 == 0)
                        pen.FlipImage = SpriteEffects.FlipHorizontally;
                    // Each later pen is nudged up in paint order so the stack draws in a fixed
                    // sequence.
                    pen.PaintLayer += i * 0.001f * 10;
                }

                if (i2 == 0)
                    floor.FlipImage = SpriteEffects.FlipHorizontally;
            }

            cImage whitePen = new cImage();
            whitePen.QuickInit(LoadedTexture.Quizz, new Vector2(0, 4), new Vector2(10, 3), 150, penSize, this, false, ImageLayers.Lay2, false);

            cImage desk1 = new cImage();
            Vector2 deskSize = new Vector2(4, 2);
            desk1.QuickInit(LoadedTexture.Tiles, new Vector2(0, 1.5f), deskSize * 0.6f, 50, deskSize, this, false, ImageLayers.Backg1, false);

            cImage desk0 = new cImage();
            desk0.QuickInit(LoadedTexture.Tiles, new Vector2(3, 1.5f), deskSize * 0.6f, 50, deskSize, this, false, ImageLayers.Backg1, false);

            // Three balloons, each given a back-and-forth rotation about a centre placed low in
            // its image with a 6000 ms period.
            for (int balP = 0; balP < 3; balP++)
            {
                //Balloon
                cImage balloon = new cImage();
                Vector2 balloonSize = new Vector2(1, 3);
                balloon.QuickInit(LoadedTexture.Quizz, new Vector2(0.3f + 0.4f * balP, 2.6f), balloonSize * 0.5f, 129, balloonSize, this, false, ImageLayers.Backg2, false);
                balloon.CenterRelative = new Vector2(0.5f, 3);
                cImageMotion balloonSwing = new cImageMotion();
                balloonSwing.InitMotion(MotionType.ROTATE, this, balloon, new Vector2(0.05f, 0), MotionRepeate.BACK_N_FORWARD, 6000, true);
                balloon.KillEdge(FacingDir.NORTH, 2);
                balloon.PaintLayer += 0.001f;
            }
            // The instruction document and its backing box start hidden; showInstructions toggles
            // both together.
            instructionText.InitDoc(this, new Vector2(ScreenWidth * 0.2f, ScreenHeight * 0.15f), new Vector2(ScreenWidth * 0.6f, ScreenHeight * 0.7f),true,ImageLayers.Lay1);
            instructionText.Visible = false;
            // The backing box is 14 pixels larger than the document on each side.
            Vector2 bakgAdjust = functions.V2(14);
            instructionBakg.QuickInit(LoadedTexture.WhiteBlock, instructionText.Position - bakgAdjust, instructionText.Size + bakgAdjust * 2, 0, Vector2.One, this, false, 
                ImageLayers.Lay5);
            instructionBakg.Transparensy = 0.9f;
            instructionBakg.Visible = false;
            // NewGame must run last, because its first step reads the podiums, panels and document
            // set up above.
            NewGame();
        }

        /// <summary>
        /// Fills sections and starts the first one. Challenge mode uses a fixed four-section order.
        /// Otherwise it is BuzzTest, Warmup, three different quiz types drawn at random from five,
        /// Shopping only when difficulty is above 2, and ChickenRace last.
        /// </summary>
        private void NewGame()
        {
            if (handler.Challenge)
            {
                sections.Add(Section.Warmup);
                sections.Add(Section.Jepardy);
                sections.Add(Section.BasicQuizz);
                sections.Add(Section.ChickenRace);
            }
            else
            {
                sections.Add(Section.BuzzTest);

                sections.Add(Section.Warmup);

                //Create Random quiz order
                List<Section> quizzOrder = new List<Section>();
                quizzOrder.Add(Section.BasicQuizz);
                quizzOrder.Add(Section.ButtonMash);
                quizzOrder.Add(Section.Jepardy);
                quizzOrder.Add(Section.ReadySteady);
                quizzOrder.Add(Section.TrueOrFalse);
                {
                    int RndIx = 0;
                    // Each draw removes the chosen section from quizzOrder, so the three picks
                    // never repeat.
                    for (int i = 0; i < 3; i++)
                    {
                        RndIx = RND.Next(quizzOrder.Count);
                        sections.Add(quizzOrder[RndIx]);
                        quizzOrder.Remove(quizzOrder[RndIx]);
                    }
                }
                if (handler.Difficulty > 2)
                {
                    sections.Add(Section.Shopping);
                }

                sections.Add(Section.ChickenRace);
            }
            NewSection();
        }

        /// <summary>
        /// Rebuilds the step list for sections[currentSection] and then starts it with nextPart.
        /// Input is switched off and the buzz text, step cursor and buzz counter are cleared first,
        /// so nothing from the previous section leaks into the new one.
        /// </summary>
        private void NewSection()
        {
            ctype = ControlType.NoInput;
            // Deletes any message objects left by a previous section before the list is dropped.
            if (messages != null)
            {
                foreach (cCameraObject obj in messages)
                {
                    obj.DeleteMe(this);
                }
                messages = null;
                messageIx = 0;
            }
            buzzTexts = null;
            currentSecPart = -1;
            showingBuzzerIx = 0;
            parts.Clear();
            int z = 0;
            // Most sections begin with Instructions then ResetButtons, followed by repeated
            // question cycles and a final EndSection. ChickenRace instead ends with
            // StartChickenRace, which leaves the state.
            switch (sections[currentSection])
            {
                case Section.ShowResult:
                    parts = new List<SectionPart> { SectionPart.ResetButtons,SectionPart.ZoomIn,SectionPart.EndSection };
                    break;
                case Section.TrueOrFalse:
                    // TrueOrFalse appends six question cycles that wait for all players and show
                    // the A and B buttons only.
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons };
                    addBasicQuestions(6, true, false);
                    parts.Add(SectionPart.EndSection);
                    break;

                case Section.BuzzTest:
                    parts = new List<SectionPart> { SectionPart.ResetButtons, SectionPart.Message,SectionPart.ZoomIn, SectionPart.ShowBuzzButton, SectionPart.WaitForAll, SectionPart.HideAll, SectionPart.Message, SectionPart.EndSection };
                    buzzTexts = "Press Now!";
                    cImage image = new cImage();
                    cImage star = new cImage();
                    messages = new List<cCameraObject>();
                    messages.Add(image);
                    messages.Add(star);
                    ctype = ControlType.Buzzer;
                    break;

                case Section.Warmup:
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons };
                    addBasicQuestions(6,true, true);
                    parts.Add(SectionPart.EndSection);
                    break;

                case Section.BasicQuizz:
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons };
                    addBasicQuestions(6, true, true);
                    parts.Add(SectionPart.EndSection);
                    break;

                case Section.ButtonMash:
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons };
                    // ButtonMash uses the same cycle as BasicQuizz but ends each question when the
                    // first correct press arrives or everyone has pressed.
                    addBasicQuestions(6,false, true);
                    parts.Add(SectionPart.EndSection);
                    break;

                // ReadySteady and Jepardy run four rounds. The question is shown, the buzz and
                // flip panels appear, and the clock runs while answers flip; the round ends on the
                // first buzz at the right answer, when all have buzzed, or on timeout.
                case Section.ReadySteady:
                    buzzTexts = "Correct";
                    flipAnswerTimePass = 0;
                    // Placeholder; the ShowQuestion step sets rightAnswer again before any buzz
                    // can be checked.
                    rightAnswer = 4;
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons};
                    for(z=0;z<4;z++)
                    {
                        parts.Add(SectionPart.ZoomOut);
                        parts.Add(SectionPart.ShowQuestion);
                        parts.Add(SectionPart.ShowBuzzButton);
                        parts.Add(SectionPart.ShowFlipAnswer);
                        parts.Add(SectionPart.StartTimer);
                        parts.Add(SectionPart.WaitForOne);
                        parts.Add(SectionPart.HideAll);
                        parts.Add(SectionPart.ZoomIn);
                        parts.Add(SectionPart.GiveScore);
                        parts.Add(SectionPart.ResetButtons);
                    }
                    parts.Add(SectionPart.EndSection);
                    break;

                    case Section.Jepardy:
                    buzzTexts = "Correct";
                    flipAnswerTimePass = 0;
                    rightAnswer = 4;
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons};
                    for(z=0;z<4;z++)
                    {
                        parts.Add(SectionPart.ZoomOut);
                        parts.Add(SectionPart.ShowQuestion);
                        parts.Add(SectionPart.ShowBuzzButton);
                        parts.Add(SectionPart.ShowFlipAnswer);
                        parts.Add(SectionPart.StartTimer);
                        parts.Add(SectionPart.WaitForOne);
                        parts.Add(SectionPart.HideAll);
                        parts.Add(SectionPart.ZoomIn);
                        parts.Add(SectionPart.GiveScore);
                        parts.Add(SectionPart.ResetButtons);
                    }
                    parts.Add(SectionPart.EndSection);
                    break;

                // Shopping runs two rounds: the list and falling price appear, all players buzz,
                // the true total is revealed, then a one-second pause before scoring.
                case Section.Shopping:
                    buzzTexts = "Stop!";
                    flipAnswerTimePass = 0;
                    rightAnswer = 4;
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.ResetButtons};
                    for(z=0;z<2;z++)
                    {
                        parts.Add(SectionPart.ZoomOut);
                        parts.Add(SectionPart.ShowBuzzButton);
                        parts.Add(SectionPart.StartShopping);
                        parts.Add(SectionPart.WaitForAll);
                        parts.Add(SectionPart.RevealShopping);
                        parts.Add(SectionPart.Pause);
                        parts.Add(SectionPart.HideAll);
                        parts.Add(SectionPart.ZoomIn);
                        parts.Add(SectionPart.GiveScore);
                        parts.Add(SectionPart.ResetButtons);
                    }
                    parts.Add(SectionPart.EndSection);
                    break;

                case Section.ChickenRace:
                    parts = new List<SectionPart> { SectionPart.Instructions, SectionPart.StartChickenRace };
                    break;

            }
            nextPart();
        }

        /// <summary>
        /// Compares the first AnswerQty answer strings pairwise and returns false on any exact text
        /// match. ShowQuestion uses it to retry a question up to 30 times.
        /// </summary>
        private bool uniqeAnswers()
        {
            for (int i = 0; i < AnswerQty; i++)
            {
                for (int i2 = 0; i2 < AnswerQty; i2++)
                {
                    if (i != i2)
                    {
                        if (answers[i] == answers[i2])
                            return false;
                    }
                }
            }
            return true;
        }

       
        /// <summary>
        /// Appends times copies of one question cycle to parts. waitForAll picks WaitForAll over
        /// WaitForOne, and ABXY picks four answer panels over two; the cycle zooms out, shows the
        /// question and answers, times it, reveals the answer, then zooms in and scores.
        /// </summary>
        private void addBasicQuestions(int times,bool waitForAll, bool ABXY)
        {
            SectionPart wait=SectionPart.WaitForAll;
            SectionPart choice=SectionPart.ShowOptions;
            if (!waitForAll)
            {
                wait=SectionPart.WaitForOne;
            }
            if (!ABXY)
            {
                    choice=SectionPart.ShowBoolOptions;
            }
            List<SectionPart> qParts = new List<SectionPart> { SectionPart.ZoomOut, SectionPart.ShowQuestion,
                choice, SectionPart.StartTimer, wait, SectionPart.TheAnswer, SectionPart.HideAll,SectionPart.ZoomIn ,SectionPart.GiveScore, SectionPart.ResetButtons };
            for (int i = 0; i < times; i++)
            {
                foreach (SectionPart part in qParts)
                {
                    parts.Add(part);
                }
            }
        }

        /// <summary>
        /// Advances to the next step and runs it. Steps that need no waiting call nextPart again at
        /// once, so one call can run several steps in a row. Waiting steps return and are resumed
        /// by a timer, the clock, the podiums or a button in Time_Update and Button_Event.
        /// </summary>
        private void nextPart()
        {
            currentSecPart++;
            switch (parts[currentSecPart])
            {
                // Slides away all six panels (the five answer panels and the flip panel), the
                // board and the clock, and tears down shopping items; startShopping(false) also
                // stops the music each time.
                case SectionPart.HideAll:
                    for (int i = 0; i < (int)ButtonOptions.NUM; i++)
                    {
                        showButton(false, i);
                    }
                    showBlackBoard(false);
                    startShopping(false);



                    clock.Show(false,this);
                    nextPart();
                    break;
                    

                case SectionPart.ShowBuzzButton:
                    ctype = ControlType.Buzzer;

                    optTexts[(int)ButtonOptions.Buzz].TextString = buzzTexts;
                    // Counts how many times the buzz panel has been shown in this section;
                    // NewSection resets it.
                    showingBuzzerIx++;
                    showButton(true, (int)ButtonOptions.Buzz);
                    nextPart();
                    break;

                case SectionPart.ShowOptions:
                    ctype = ControlType.ABXY;
                    // Shows panels 0 to 3 with the first four answers and accepts A, B, X or Y.
                    for (int i = 0; i < 4; i++)
                    {
                        optTexts[i].TextString = answers[i];
                        showButton(true, i);
                    }

                    nextPart();
                    break;

                case SectionPart.ShowFlipAnswer:
                    // Index 5 (All) makes showButton slide in the flip-answer panel.
                    showButton(true, (int)ButtonOptions.All);
                    nextPart();
                    break;

                case SectionPart.ShowBoolOptions:
                    ctype = ControlType.AB;
                    // Shows only the A and B panels, which TrueOrFalse fills with "True" and
                    // "False".
                    for (int i = 0; i < 2; i++)
                    {
                        optTexts[i].TextString = answers[i];
                        showButton(true, i);
                    }
                    nextPart();
                    break;

                // Waits two seconds through nextPartTimer before continuing.
                case SectionPart.Message:
                    DebugText = "Show Message" + Convert.ToString(messageIx);
                    nextPartTimer = true;
                    nextPartTimeLeft = 2000;
                    break;

                // Stays here until Button_Event sees every podium pressed, the clock runs out, or
                // the shopping price reaches its true value.
                case SectionPart.WaitForAll:
                    DebugText = "Wait for all";
                    break;

                case SectionPart.ResetButtons:
                    resetButtons();
                    nextPart();
                    break;

                // Waits until Button_Event sees the big button, which hides the instructions and
                // calls nextPart.
                case SectionPart.Instructions:
                    DebugText = "Show Instructions";
                    showInstructions(true);
                    ctype = ControlType.Buzzer;
                    break;

                // A ShowResult section shows a closing text and stops stepping. Any other section
                // moves to the next entry in sections and rebuilds the steps.
                case SectionPart.EndSection:
                    if (sections[currentSection] == Section.ShowResult)
                    {
                        Text endMessage = new Text();
                        endMessage.InitMe(LoadedFont.TimesL, new Vector2(30, 30), Vector2.One, this, ObjCenter.TopLeft, "THE END", Color.Black,ImageLayers.TopLayer);
                    }
                    else
                    {
                        DebugText += ":EndSection:";
                        currentSection++;
                        NewSection();
                    }
                    break;

                // Waits PublicConstants.SHOW_ANSWER_TIME ms and shades the first four panels
                // except the correct one.
                case SectionPart.TheAnswer:
                    nextPartTimer = true;
                    nextPartTimeLeft = PublicConstants.SHOW_ANSWER_TIME;
                    for (int i = 0; i < 4; i++)
                    {
                        optionShadows[i].Visible = !(i == rightAnswer);
                    }
                    break;


                case SectionPart.ShowQuestion:
                    // Jepardy fills the six flip slots with expressions and puts the numeric
                    // answer on the board. Other sections try up to 30 questions until the answer
                    // strings differ, keeping the last one if none do.
                    if (sections[currentSection] == Section.Jepardy)
                    {
                        addJepardy();
                    }
                    else
                    {
                        for (int i = 0; i < 30; i++)
                        {
                            addQuestion(sections[currentSection]);
                            if (uniqeAnswers())
                            {
                                break;
                            }
                        }
                    }
                    boardText.TextString = qGenerator.question;
                    showBlackBoard(true);
                    nextPart();

                    break;
                // ZoomIn and ZoomOut only set the direction and move on; Time_Update carries out
                // the zoom over the following frames while later steps run.
                case SectionPart.ZoomIn:
                    zoom = 1;
                    nextPart();

                    break;

                case SectionPart.ZoomOut:
                    zoom = -1;
                    nextPart();

                    break;
               
                case SectionPart.StartTimer:
                    clock.Start(PublicConstants.BASIC_THINK_TIME);
                    clock.Show(true,this);
                    nextPart();
                    break;

                // Scores every podium with the rule of the current section, then stays here until
                // Time_Update finds every podium Done.
                case SectionPart.GiveScore:
                    for(int i=0;i<handler.podiums.Count;i++)
                    {
                        if (sections[currentSection] == Section.ReadySteady || sections[currentSection] == Section.Jepardy)
                        {
                             handler.podiums[i].ReadySteadyScore(500,i);
                        }
                        else if (sections[currentSection] == Section.Shopping)
                        {
                            handler.podiums[i].ShoppingScore(shoppingCorrectVal, shoppingFistPress, i,clock.Multiplier());
                        }
                        else
                        {
                            handler.podiums[i].GiveScore(rightAnswer, i);
                        }
                    }

                    break;

                case SectionPart.StartShopping:
                    startShopping(true);
                    nextPart();
                    break;

                case SectionPart.RevealShopping:
                    // Jumps the displayed price to the true total in green.
                    shoppingCurrentSum = shoppingCorrectVal;
                    shoppingMoney.TextString = "=$" + Convert.ToString(functions.TrimmDecimal(shoppingCurrentSum, 3));
                    shoppingMoney.ColorAndAlfa = Color.Green;
                    nextPart();
                    break;

                case SectionPart.Pause:
                    pauseTimer = 1000;
                    
                    break;

                // Hands over to the ChickenRace state; this is the last step of that section.
                case SectionPart.StartChickenRace:
                    ChangeGameState = Types.ChickenRace;
                    break;
            }
        }

        /// <summary>
        /// Slides one panel on or off screen over 200 ms, doing nothing if it is already in the
        /// asked state. Showing moves it left by moveAwayL, hiding moves it right. Index
        /// BUTTON_OPTIONS moves the flip panel and its text instead, and any other index also hides
        /// that panel's answer shadow.
        /// </summary>
        private void showButton(bool show, int button)
        {
            if (show != showingButton[button])
            {
                showingButton[button] = show;
                int moveX = moveAwayL;
                if (show)
                    moveX = -moveAwayL;

                cImageMotion curtain = new cImageMotion();

                cCameraObject option=null;
                if (button == BUTTON_OPTIONS)
                {
                    option = null;
                    cImageMotion motion = new cImageMotion();
                    cImageMotion moText = new cImageMotion();
                    // The panel moves a full screen width the way moveX points, or stays when
                    // moveX is 0.
                    motion.InitMotion(MotionType.MOVE, this, flipAnswer, new Vector2(ScreenWidth * functions.Sign(moveX), 0), MotionRepeate.NO_REPEATE, 200, true);
                    moText.InitMotion(MotionType.MOVE, this, flipAnswerText, new Vector2(ScreenWidth * functions.Sign(moveX), 0), MotionRepeate.NO_REPEATE, 200, true);
                }
                else
                {
                    option = options[button];
                    optionShadows[button].Visible = false;
                }
                if (option != null)
                {
                    curtain.InitMotion(MotionType.MOVE, this, option, new Vector2(moveX, 0), MotionRepeate.NO_REPEATE, 200, true);
                }
            }
        }

        /// <summary>
        /// Slides the blackboard right by moveAwayL to show it or left to hide it over 200 ms, only
        /// when the state changes.
        /// </summary>
        private void showBlackBoard(bool show)
        {
            if (show != showingBoard)
            {
                showingBoard = show;
                int moveX = -moveAwayL;
                if (show)
                    moveX = moveAwayL;

                cImageMotion curtain = new cImageMotion();
                curtain.InitMotion(MotionType.MOVE, this, blackBoard_new.Image, new Vector2(moveX, 0), MotionRepeate.NO_REPEATE, 200, true);
            }
        }

        /// <summary>
        /// Builds a dark answer card with a text box sized to 90% of its width. With clone set, it
        /// copies the live flip panel's position on other layers, so Time_Update can leave a
        /// falling copy behind when the answer changes.
        /// </summary>
        void createFlipAnswer(ref cImage img,ref TextBox txt,string textString, bool clone)
        {
            Vector2 imgPos= new Vector2(ScreenWidth * 0.6f, ScreenHeight * 0.5f);
            ImageLayers imgLay=ImageLayers.Lay5;
            ImageLayers txtLay=ImageLayers.Lay4;

            if (clone)
            {
                imgPos = flipAnswer.Position;
                imgLay = ImageLayers.Lay3;
                txtLay = ImageLayers.Lay2;
            }

            img.TileType = numIMAGE_TILETYPE.WhiteBox;
            img.QuickInit(LoadedTexture.WhiteBlock, imgPos, new Vector2(ScreenWidth * 0.35f, ScreenWidth * 0.25f), 0, Vector2.One, this, false, imgLay);
            img.ColorAndAlfa = new Color(26, 25, 36);
                txt.InitTextBox(LoadedFont.TestFontArial, imgPos + new Vector2(5,5), functions.V2(0.9f), this, textString,
                   Color.White, txtLay, img.Width*0.9f);
        }

        /// <summary>
        /// Per-frame update. It runs when not paused, and always in Challenge mode. Up to six
        /// sources can call nextPart in one frame: the message timer, the clock, the pause timer,
        /// the shopping countdown, the podium score check, and Button_Event between frames.
        /// </summary>
        public override void Time_Update(int DeltaTime_Ms)
        {
            if (!handler.Paused ||handler.Challenge)
            {
                base.Time_Update(DeltaTime_Ms);
                foreach (Podium podium in handler.podiums)
                {
                    podium.Time_Update(DeltaTime_Ms);
                }

                // Counts down the delay set by the Message and TheAnswer steps and advances once
                // it reaches zero.
                if (nextPartTimer)
                {
                    nextPartTimeLeft -= DeltaTime_Ms;
                    if (nextPartTimeLeft <= 0)
                    {
                        nextPartTimer = false;
                        nextPart();
                    }
                }
                if (clock.On)
                {
                    // A true return from the clock means its time ran out; the wait step is ended
                    // without the input that would normally end it.
                    if (clock.Time_Update(DeltaTime_Ms))
                    {
                        nextPart();
                    }
                }
                if (pauseTimer > 0)
                {
                    pauseTimer -= DeltaTime_Ms;
                    if (pauseTimer <= 0)
                        nextPart();
                }

                if (handler.Challenge)
                {
                    // The challenge timer is told whether the instructions step is current.
                    handler.ChallengeTime.TimeUpdate(DeltaTime_Ms,parts[currentSecPart] == SectionPart.Instructions);
                }
                // In ReadySteady and Jepardy the flip panel moves to the next answer every 2100
                // ms, wrapping after six. This runs for the whole section, instructions included.
                if (sections[currentSection] == Section.ReadySteady || sections[currentSection] == Section.Jepardy)
                {
                    flipAnswerTimePass += DeltaTime_Ms;
                    if (flipAnswerTimePass >= flipAnswerTime)
                    {
                        flipAnswerTimePass = 0;
                        currentFlipAnswer++;
                        if (currentFlipAnswer == FLIP_ANSWER_QTY)
                        {
                            currentFlipAnswer = 0;

                        }

                        // A copy of the outgoing answer is made in place, turned, then dropped one
                        // screen height and deleted after 2300 ms, while the live panel takes the
                        // next answer.
                        cImage flipSetPast = new cImage();
                        TextBox flipSetPastText = new TextBox();
                        createFlipAnswer(ref flipSetPast, ref flipSetPastText, flipAnswerText.TextString,true);

                        List<cCameraObject> objMe = new List<cCameraObject>(new cCameraObject[2] { flipSetPast, flipSetPastText });
                        foreach (cCameraObject obj in objMe)
                        {
                            cImageMotion imageTurn = new cImageMotion();
                            imageTurn.InitMotion(MotionType.ROTATE, this, obj, new Vector2(0.5f, 0), MotionRepeate.NO_REPEATE, 200, true);
                            cImageMotion imageMove = new cImageMotion();
                            imageMove.InitMotion(MotionType.MOVE, this, obj, new Vector2(0, ScreenHeight), MotionRepeate.NO_REPEATE, 2000, false);
                            MotionTrigger moTrig = new MotionTrigger(this, 300, imageMove);
                            ImageTerminator killImg = new ImageTerminator(2300, obj, this);

                        }
                    }
                    // Skipped when the slot is empty, which leaves the previous text showing.
                    if (answers[currentFlipAnswer] != null)
                    {
                        flipAnswerText.TextString = answers[currentFlipAnswer];
                    }
                }
                else if (sections[currentSection] == Section.Shopping && shoppingMoney != null)
                {
                    // The displayed price falls by dollarPerMS per ms. Example: a true total of 10
                    // shown at 40 drops 40/50000 = 0.0008 per ms, so it takes 30/0.0008 = 37500 ms
                    // to reach 10, and then the wait step ends.
                    if (shoppingCurrentSum > shoppingCorrectVal)
                    {
                        shoppingCurrentSum -= dollarPerMS * DeltaTime_Ms;
                        if (shoppingCurrentSum <= shoppingCorrectVal)
                        {
                            nextPart();
                        }
                    }
                    else
                        shoppingCurrentSum = shoppingCorrectVal;
                    
                        shoppingMoney.TextString = "$" + Convert.ToString(functions.TrimmDecimal(shoppingCurrentSum, 3));
                }

                if (zoom != 0)
                {
                    // Tile size changes by ZOOM_SPEED per ms in the zoom direction. Example: from
                    // 100 to 50 at 0.5 per ms takes 100 ms; the size is then clamped to the range
                    // and the zoom stops.
                    tileSize += ZOOM_SPEED * DeltaTime_Ms * zoom;
                    bool StopIt = false;
                    if (zoom == 1)
                    {
                        StopIt = tileSize >= zoomInTile;
                    }
                    else
                    {
                        StopIt = tileSize <= zoomOutTile;
                    }

                    if (StopIt)
                        {
                            tileSize = functions.SetBounds(tileSize, zoomOutTile, zoomInTile);
                            zoom = 0;

                        }

                    // outInDif is 0 at full zoom-out and 1 at full zoom-in. Example: tiles at 75
                    // between 50 and 100 give 0.5, so camY sits halfway between zoomOutCamY and
                    // zoomInPos.
                    float outInDif = (tileSize - zoomOutTile) / (zoomInTile - zoomOutTile);
                    camY = (int)(zoomOutCamY + (outInDif * zoomCamAdd)); 
                    }

                // GiveScore ends only when every podium reports it has finished its scoring.
                if (parts[currentSecPart] == SectionPart.GiveScore)
                {

                    bool doneWithPoints = true;
                    foreach (Podium pod in handler.podiums)
                    {
                        if (!pod.Done)
                        {
                            doneWithPoints = false;
                            break;
                        }
                    }
                    if (doneWithPoints)
                    {
                        nextPart();
                    }
                }

                 // Every 500 ms a lost controller pauses the game; this check runs only while
                 // unpaused, even in Challenge mode.
                 if (!handler.Paused)
                 {
                     if (checkLostCtrl.TimeUpdate(DeltaTime_Ms))
                     {
                         if (handler.LostControl())
                         {
                             handler.PauseGame();
                         }
                         checkLostCtrl.Reset();

                     }
                 
                 }
            }
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            // Start and Back act on release: once the menu is open the handler takes the
            // controls, and a menu opened on the press would be closed by the same release.
            if (Button == numBUTTON.START && !bPressed)
            {
                handler.PauseGame();
            }
            else if (Button == numBUTTON.BACK && !bPressed)
            {
                handler.ShowHelp();
            }
            else
            {
                // Other buttons are read against the current step; steps other than Instructions
                // and the two waits ignore them.
                SectionPart CurrentPartI = parts[currentSecPart];
                // A counts as the big button as well as BigButton itself.
                bool isBigButton = Button == numBUTTON.BigButton || Button == numBUTTON.A;

                if (CurrentPartI == SectionPart.Instructions)
                {
                    if (isBigButton)
                    {
                        showInstructions(false);
                    }
                }
                else if (CurrentPartI == SectionPart.WaitForOne || CurrentPartI == SectionPart.WaitForAll)
                {
                    bool Activation = false;
                    int currentClock = clock.CurrentValue();

                    // Only presses from joined players count, and only while a control type is
                    // active; releases are ignored here.
                    if (bPressed && ctype != ControlType.NoInput && handler.Player(ContolIx).Joined)
                    {

                        if (ctype == ControlType.ABXY)
                        {
                            if (Button == numBUTTON.A || Button == numBUTTON.B ||
                                       Button == numBUTTON.X || Button == numBUTTON.Y)
                            {
                                // The press goes to the podium of this controller with the clock's
                                // current value.
                                handler.podiums[handler.playerIxToPod[ContolIx]].buttonEvent(Button,currentClock);
                                Activation = true;
                            }
                        }
                        else if (ctype == ControlType.AB)
                        {
                            if (Button == numBUTTON.A || Button == numBUTTON.B)
                            {
                                handler.podiums[handler.playerIxToPod[ContolIx]].buttonEvent(Button, currentClock);
                                Activation = true;
                            }
                        }
                        else if (ctype == ControlType.Buzzer)
                        {
                            if (isBigButton)
                            {
                                // Each big-button press is passed to the podium, but buzzEvent
                                // below runs only for a podium that has not buzzed yet, so each
                                // player buzzes once per round.
                                handler.podiums[handler.playerIxToPod[ContolIx]].buttonEvent(numBUTTON.BigButton, currentClock);
                                double buzzVal = 0;
                                // In ReadySteady and Jepardy a buzz scores +1 if the answer
                                // showing at that moment is the right one, otherwise -1.
                                if (sections[currentSection] == Section.ReadySteady || sections[currentSection] == Section.Jepardy)
                                {
                                    if (currentFlipAnswer == rightAnswer)
                                    {
                                        buzzVal = 1;
                                    }
                                    else
                                    {
                                        buzzVal = -1;
                                    }
                                }
                                else if (sections[currentSection] == Section.Shopping)
                                {
                                    buzzVal = shoppingCurrentSum;
                                    if (shoppingFistPress == 0)
                                        shoppingFistPress = shoppingCurrentSum;
                                }

                                if (handler.podiums[handler.playerIxToPod[ContolIx]].Buzzing == 0)
                                {
                                    handler.podiums[handler.playerIxToPod[ContolIx]].buzzEvent(buzzVal);
                                    Activation = true;
                                }
                            }
                        }
                    }

                    // A counted press may end the wait step; clock.Stop and the NoInput control
                    // type then block further input until the next step sets its own.
                    if (Activation)
                    {
                        bool PartFinished = false;
                        if (parts[currentSecPart] == SectionPart.WaitForOne)
                        {
                            // For the flip sections the round ends when someone buzzes on the
                            // right answer or every podium has buzzed.
                            if (sections[currentSection] == Section.ReadySteady || sections[currentSection] == Section.Jepardy)
                            {
                                bool allAnwsered = true;
                                foreach (Podium pod in handler.podiums)
                                {
                                    if (pod.Buzzing == 0)
                                    {
                                        allAnwsered = false;
                                        break;
                                    }
                                }
                                PartFinished = currentFlipAnswer == rightAnswer || allAnwsered;
                            }
                            else
                            {
                                // ButtonMash ends when everyone has pressed or this player pressed
                                // the right button.
                                PartFinished = AllHasPressed() || handler.podiums[handler.playerIxToPod[ContolIx]].CorrectButton(rightAnswer);
                            }
                        }
                        else if (parts[currentSecPart] == SectionPart.WaitForAll)
                        {
                            PartFinished = AllHasPressed();
                        }
                        if (PartFinished)
                        {
                            clock.Stop();
                            ctype = ControlType.NoInput;
                            nextPart();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns true when every podium reports a press, and also when there are no podiums.
        /// </summary>
        bool AllHasPressed()
        {
            bool allAnwsered = true;
            foreach (Podium pod in handler.podiums)
            {
                if (!pod.IsPressed())
                {
                    allAnwsered = false;
                    break;
                }
            }
            return allAnwsered;
        }

        /// <summary>
        /// While instructions are shown, the left stick scrolls them and turns off automatic
        /// scrolling.
        /// </summary>
        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (bLeftPad && parts[currentSecPart] == SectionPart.Instructions)
            {
                instructionText.MoveScroller(MoveValue.Y);
                instructionText.autoScroll = false;
            }
        }

        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (parts[currentSecPart] == SectionPart.Instructions)
            {
                instructionText.MoveScroller(MoveValue.Y);
                instructionText.autoScroll = false;
            }
        }

        /// <summary>
        /// Clears every podium's press and buzz state before a new question or round.
        /// </summary>
        void resetButtons()
        {
            foreach(Podium pod in handler.podiums)
            {
                pod.Reset();
            }
        }

        /// <summary>
        /// Shows or hides the instruction text and its backing box together. Showing loads the help
        /// for the current section and starts automatic scrolling. Hiding calls nextPart, which
        /// ends the Instructions step.
        /// </summary>
        void showInstructions(bool show)
        {
            instructionText.Visible = show;
            instructionBakg.Visible = show;
            if (show)
            {
                HelpText instructionTextInit = new HelpText();
                instructionTextInit.Instructions(ref instructionText, sections[currentSection], true, handler.Challenge);
                AutoScroller autoInstruction = new AutoScroller(this, instructionText);

            }
            else
                nextPart();
        }



        /// <summary>
        /// Appends a random number of extra terms, from 0 to basicNumbRow + numbRowAdj - 1, each
        /// made of sign followed by a random number at the given difficulty.
        /// </summary>
        void addNumRow(string sign, int numbRowAdj, int diff)
        {
            int extraTerms = RND.Next(basicNumbRow + numbRowAdj);
            for (int i = 0; i < extraTerms; i++)
            {
                qGenerator.question += sign + qGenerator.rndNumberText(diff);
            }
        }

        /// <summary>
        /// Even chance either way: false sets text to "0", true sets it to "1".
        /// </summary>
        bool rndBool(ref string text)
        {
            bool ret = true;
            if (RND.Next(100) < 50)
            {
                ret = false;
                text = "0";
            }
            else
                text = "1";
            return ret;
        }

        /// <summary>
        /// Builds a Jepardy round in reverse: the board shows a numeric answer and the six flip
        /// slots hold expressions, one of which evaluates to it. The real question goes to a random
        /// slot.
        /// </summary>
        void addJepardy()
        {
            addQuestion(Section.Warmup);

            string quest = qGenerator.question;
            string ans = answers[rightAnswer];
            double val = functions.TextValue(ans);

            string[] Ans = new string[FLIP_ANSWER_QTY];
            int placement = RND.Next(FLIP_ANSWER_QTY);
            for (int i = 0; i < FLIP_ANSWER_QTY; i++)
            {
                if (i == placement)
                {
                    Ans[i] = quest;
                }
                else
                {
                    // A filler expression with the same answer value is regenerated, up to three
                    // more times, so most fillers differ from the correct value.
                    addQuestion(Section.Warmup);
                    Ans[i] = qGenerator.question;
                    if (val == Convert.ToDouble(answers[rightAnswer]))
                    {
                        addQuestion(Section.Warmup);
                        Ans[i] = qGenerator.question;
                        if (val == Convert.ToDouble(answers[rightAnswer]))
                        {
                            addQuestion(Section.Warmup);
                            Ans[i] = qGenerator.question;

                            if (val == Convert.ToDouble(answers[rightAnswer]))
                            {
                                addQuestion(Section.Warmup);
                                Ans[i] = qGenerator.question;
                            }
                        }
                    }
                }
            }
            // answers now holds the six expressions, and the numeric answer becomes the board
            // text.
            answers = Ans;

            qGenerator.question = ans;
            // Must be set last, because each addQuestion call overwrites rightAnswer.
            rightAnswer = placement;
        }
        /// <summary>
        /// Builds one question into qGenerator.question and fills answers and rightAnswer.
        /// AnswerQty is 4, or 6 for ReadySteady. rightAnswer is drawn first because fourAnswers
        /// places the correct value at that index.
        /// </summary>
        void addQuestion(Section sect)
        {
            AnswerQty = 4;
            if (sect == Section.ReadySteady)
            {
                AnswerQty = FLIP_ANSWER_QTY;
            }
            int diff = handler.Difficulty;

            bool addFourAnswers = true;
            rightAnswer = RND.Next(AnswerQty);
            if (sect == Section.Warmup)
            {
                // Warmup takes a generated calculation and leaves answer building to the block
                // below.
                qGenerator.basicCalcQuestion(diff,false);
            }
            else if (sect == Section.TrueOrFalse)
            {
                // text stays empty here, so the block below always runs.
                string text = "";
                answers[0] = "True";
                answers[1] = "False";
                Calc calc = qGenerator.calculations[RND.Next(qGenerator.calculations.Count)];
                if (calc == Calc.AddSubMix)
                {
                    qGenerator.question = qGenerator.rndNumberText(diff) + "+" + qGenerator.rndNumberText(diff) + "-" + qGenerator.rndNumberText(diff);

                }
                else
                {
                    qGenerator.basicCalcQuestion(diff, true);
                }
                if (text == "")
                {
                    double Ansval = functions.TextValue(qGenerator.question);
                    // Of four equal cases, two shift the shown result by AnswerDiff so the
                    // statement is false (answer 1, "False"), and two keep it true (answer 0).
                    switch (RND.Next(4))
                    {
                        case 0:
                            qGenerator.AnswerDiff(ref Ansval,Ansval, 1);
                            rightAnswer = 1;
                            break;
                        case 1:
                            qGenerator.AnswerDiff(ref Ansval, Ansval, -1);
                            rightAnswer = 1;
                            break;
                        case 2:
                            rightAnswer = 0;
                            break;
                        default:
                            rightAnswer = 0;
                            break;
                    }
                    // The statement shown is the expression, "=" and the value trimmed to three
                    // decimals.
                    qGenerator.question += "=" + Convert.ToString(functions.TrimmDecimal(Ansval, 3));
                    
                }

                addFourAnswers = false;
            }
            else if (sect == Section.BasicQuizz || sect == Section.ButtonMash || sect == Section.ReadySteady)
            {
                Calc calc = qGenerator.calculations[RND.Next(qGenerator.calculations.Count)];
                switch (calc)
                {
                    case Calc.AddSubMix:
                        qGenerator.question = qGenerator.rndNumberText(diff) + "+" + qGenerator.rndNumberText(diff) + "-" + qGenerator.rndNumberText(diff);
                        break;
                    // Builds an equation in X whose solution is OrgNum and gives the answers as
                    // "X=value". Example for case 1: OrgNum 3 and rndNum1 5 give "X+5=8" with
                    // right answer "X=3".
                    case Calc.X:
                        addFourAnswers = false;
                        double OrgNum = qGenerator.randomNumber(diff);
                        double rndNum1 = qGenerator.randomNumber(diff);
                        double rndNum2 = qGenerator.randomNumber(diff - 1);
                        double rndNum3 = qGenerator.randomNumber(diff - 2);
                        double rndNum4 = qGenerator.randomNumber(diff - 3);

                        string sRndNum1 = Convert.ToString(rndNum1);
                        string sRndNum2 = Convert.ToString(rndNum2);
                        string sRndNum3 = Convert.ToString(rndNum3);
                        string sRndNum4 = Convert.ToString(rndNum4);

                        // This simplifies to RND.Next(diff - 1) + 1, so for diff of 2 or more the
                        // kind runs from 1 to diff - 1; cases 1 to 8 exist.
                        int xKind = (RND.Next(8+diff-9)) + 1;
                        switch (xKind)
                        {
                            case 1:
                                qGenerator.question = "X+" + sRndNum1 + "=" + Convert.ToString(OrgNum + rndNum1);
                                break;
                            case 2:
                                qGenerator.question = "X-" + sRndNum1 + "=" + Convert.ToString(OrgNum - rndNum1);
                                break;
                            case 3:
                                qGenerator.question = sRndNum3 + "X=" + Convert.ToString(OrgNum * rndNum3);
                                break;
                            case 4:
                                qGenerator.question = sRndNum4 + "X+" + sRndNum1 + "=" + Convert.ToString((OrgNum * rndNum4) + rndNum1);
                                break;
                            case 5:
                                qGenerator.question = sRndNum3 + "X+" + sRndNum4 + "X=" + Convert.ToString((OrgNum * rndNum3) + (OrgNum * rndNum4));
                                break;
                            case 6:
                                qGenerator.question = sRndNum3 + "X-" + sRndNum4 + "X=" + Convert.ToString((OrgNum * rndNum3) - (OrgNum * rndNum4));
                                break;                                
                            case 7:
                                qGenerator.question = sRndNum4 + "(X+" + sRndNum3 + ")=" + Convert.ToString((rndNum4) * (OrgNum + rndNum3));
                                break;
                            case 8:
                                qGenerator.question = sRndNum3 + "(" + sRndNum4 + "X+" + sRndNum2 + ")=" + Convert.ToString((rndNum3) * (rndNum4 * OrgNum + rndNum2));
                                break;
                        }
                        double[] ansNums = fourAnswers(OrgNum, AnswerQty);
                        for (int i = 0; i < AnswerQty; i++)
                        {
                            answers[i] = "X=" + Convert.ToString(ansNums[i]);
                        }
                        break;
                    default:
                        qGenerator.basicCalcQuestion(diff, true);
                        break;
                }
            }
            else
            {
                qGenerator.question = "1+1";
            }

            // For plain calculations the question text is evaluated to get the correct value, the
            // answers are spread around it, and "=?" is appended so the board asks for the result.
            if (addFourAnswers)
            {
                double rightAn = functions.TextValue(qGenerator.question);
                double[] fourAns = fourAnswers(rightAn, AnswerQty);
                for (int i = 0; i < AnswerQty; i++)
                {
                    answers[i] = Convert.ToString(fourAns[i]);
                }
                qGenerator.question += "=?";

                // For ReadySteady the answers are shuffled and the flip panel shows the slot
                // currently selected.
                if (sect == Section.ReadySteady)
                {
                    shuffleAnswers(AnswerQty);
                    flipAnswerText.TextString = answers[currentFlipAnswer];
                }

            }

        }


        /// <summary>
        /// Starting a round plays the wait music, draws three fruit rows (up to five above
        /// difficulty 3), each with 1 to difficulty+2 icons and a random unit price. The true total
        /// is the sum of price times count, and the opening price is 2 to 10 times that total.
        /// </summary>
        void startShopping(bool start)
        {
            if (start)
            {
                Sound.PlayMusic(LoadedSong.WaitLoop, 1f, false);
                shoppingFistPress = 0;
                shoppingCorrectVal = 0;
                int maxOrder = handler.Difficulty + 2;
                int fruitQty = 3;
                if (handler.Difficulty > 3)
                {
                    fruitQty += RND.Next(3);
                }
                Vector2 shoppingListPos = new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.1f);
                Vector2 listXadjust = new Vector2(25, 50);
                Vector2 lastPos = Vector2.Zero;
                for (int i = 0; i < fruitQty; i++)
                {
                    // Row i uses the fruit tile matching its index, so rows 0 to 4 each get a
                    // different fruit.
                    TilePos_Quizz fruitTile = TilePos_Quizz.Fruit1;
                    switch (i)
                    {
                        case 1:
                            fruitTile = TilePos_Quizz.Fruit2;
                            break;
                        case 2:
                            fruitTile = TilePos_Quizz.Fruit3;
                            break;
                        case 3:
                            fruitTile = TilePos_Quizz.Fruit4;
                            break;
                        case 4:
                            fruitTile = TilePos_Quizz.Fruit5;
                            break;
                    }

                    int order = RND.Next(maxOrder) + 1;
                    for (int q = 0; q < order; q++)
                    {
                        cImage icon = new cImage();
                        shoppingList.Add(icon);
                        // Icons in a row are 25 pixels apart and rows 50 pixels apart; the price
                        // text goes just right of the row's last icon.
                        lastPos = new Vector2(shoppingListPos.X + listXadjust.X * q, shoppingListPos.Y + listXadjust.Y * i);
                        icon.QuickInit(LoadedTexture.Quizz, lastPos, new Vector2(50, 50), (int)fruitTile, Vector2.One, this, false, ImageLayers.Lay5);
                        icon.PaintLayer += q * 0.001f;
                    }
                    Text localPrice = new Text();
                    shoppingList.Add(localPrice);
                    double priceVal = qGenerator.randomNumber(handler.Difficulty - 1);
                    shoppingCorrectVal += priceVal * order;
                    localPrice.InitMe(LoadedFont.TestFontArial, lastPos + new Vector2(35, 10), HalfVector, this, ObjCenter.TopLeft, "*" + priceVal.ToString() + "$", Color.Black, ImageLayers.Lay5);

                }

                // The factor (9 - 1) * r + 2 with r in [0, 1) lies between 2 and 10. Example: a
                // total of 12 and r = 0.5 give 12 * 6 = 72.
                shoppingCurrentSum = shoppingCorrectVal * ((9 - 1) * RND.NextDouble() + 2);
                // At this rate the whole opening price would drain in SHOPPING_TIME_LIMIT ms, so
                // the true total is reached before that.
                dollarPerMS = shoppingCurrentSum / (SHOPPING_TIME_LIMIT);

                shoppingMoney = new Text();
                shoppingMoney.InitMe(LoadedFont.TestFontArial, new Vector2(ScreenWidth * 0.9f, ScreenHeight * 0.6f), Vector2.One, this, ObjCenter.TopRight, "$100", Color.White, ImageLayers.Lay3);
                shoppingMoney.TextString = "$" + Convert.ToString(functions.TrimmDecimal(shoppingCurrentSum, 3));
                shoppingMoney.Centertext(ObjCenter.TopRight, this);
                shoppingMoneyBakg = new cImage();
                shoppingMoneyBakg.TileType = numIMAGE_TILETYPE.WhiteBox;
                shoppingMoneyBakg.QuickInit(LoadedTexture.WhiteBlock, new Vector2(ScreenWidth * 0.55f, shoppingMoney.Ypos), new Vector2(ScreenWidth * 0.4f, ScreenWidth * 0.1f), 0, Vector2.One, this, false, ImageLayers.Lay4);
                shoppingMoneyBakg.ColorAndAlfa = Color.Black;
            }
            else
            {
                // Stopping removes the list icons and price texts, and the money display with its
                // box only when the list has items.
                Sound.StopMusic();

                if (shoppingList.Count > 0)
                {
                    foreach (cCameraObject obj in shoppingList)
                    {
                        obj.DeleteMe(this);
                    }
                    if (shoppingMoney != null)
                    {
                        shoppingMoney.DeleteMe(this);
                        shoppingMoneyBakg.DeleteMe(this);
                        shoppingMoney = null;
                        shoppingMoneyBakg = null;
                    }
                }

            }
        }

        /// <summary>
        /// Deals the first answerQty answers into a random order by drawing from a shrinking list,
        /// and moves rightAnswer to wherever the correct text lands, found by comparing text.
        /// </summary>
        void shuffleAnswers(int answerQty)
        {
            List<string> createNewOrder = new List<string>();
            for (int i = 0; i < answerQty; i++)
            {
                createNewOrder.Add(answers[i]);
            }
            string rightAn = answers[rightAnswer];
            for (int i = 0; i < answerQty; i++)
            {
                int rInt = RND.Next(createNewOrder.Count);
                if (createNewOrder[rInt] == rightAn)
                {
                    rightAnswer = i;
                }
                answers[i] = createNewOrder[rInt];
                createNewOrder.Remove(createNewOrder[rInt]);
            }

        }

        /// <summary>
        /// Builds answerQty values with the correct one at index rightAnswer, so rightAnswer must
        /// be set before the call. Values below it step down from the answer by repeated AnswerDiff
        /// calls, and values above it step up. Example: rightAnswer 2 fills 1 then 0 with smaller
        /// values and 3 with a larger one.
        /// </summary>
        double[] fourAnswers(double answer, int answerQty)
        {
            double[] answers = new double[answerQty];
            double plusDiff=answer;
            for (int i = (rightAnswer-1); i > -1; i--)
            {
                qGenerator.AnswerDiff(ref plusDiff, answer, -1);
                answers[i] = functions.TrimmDecimal( plusDiff , DECIMALS);
            }
            answers[rightAnswer] = functions.TrimmDecimal(answer, DECIMALS);
            plusDiff = answer;

            for (int i = (rightAnswer + 1); i < answerQty; i++)
            {
                qGenerator.AnswerDiff(ref plusDiff, answer, 1);
                answers[i] = functions.TrimmDecimal(plusDiff, DECIMALS);
            }
            return answers;
        }

        /// <summary>
        /// Identifies this state to the state handler.
        /// </summary>
        public override Types Type
        {
            get { return Types.Quizz; }
        }
    }
}
