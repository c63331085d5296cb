/*
 * Runs a multi-player arithmetic quiz as a game state. It builds an ordered list of sections,
 * expands the current section into a list of steps, and walks those steps one at a time through
 * nextPart. Steps that finish at once call nextPart again recursively. Steps that must wait
 * (messages, instructions, answer display, the answer window and scoring) return, and
 * Time_Update's countdowns or Button_Event advance them later. Questions are built as text from
 * random numbers scaled by the handler's difficulty and evaluated back from that text. The result
 * becomes four ascending options or a True/False pair. Each joined player answers through a podium
 * that records presses and scores, while the option buttons and the blackboard slide on and off
 * screen by a fixed distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Brainimals.Graphics;
using Brainimals.GamePlay;

namespace Brainimals.GameState
{
    /// <summary>
    /// Keeps all quiz state in fields shared by the step driver, the update loop and the input
    /// handler; currentSection and currentSecPart are the cursor into sections and parts.
    /// </summary>
    class Quizz : Abs
    {
        /// <summary>
        /// The four answer buttons A, B, X, Y plus the buzzer; the indices follow ButtonOptions, so
        /// showingButton, options, optionShadows and optTexts all share them.
        /// </summary>
        const int BUTTON_OPTIONS = 5;
        /// <summary>
        /// Pool of question kinds drawn from in BasicQuizz, ButtonMash and TrueOrFalse;
        /// Init_GameState sets it by difficulty.
        /// </summary>
        List<Calc> calculations;
        /// <summary>
        /// Pool drawn from by basicCalcQuestion, whose switch handles Add, Sub, Multi and Div.
        /// </summary>
        List<Calc> basicCalculations;
        Image_TextBox blackBoard;
        Text_Child boardText;
        /// <summary>
        /// Think timer started by the StartTimer step; when its Time_Update returns true,
        /// Time_Update of this state advances the step.
        /// </summary>
        Clock clock;

        List<Brainimals.Quiz.Podium> podiums = new List<Brainimals.Quiz.Podium>();
        /// <summary>
        /// options, optionShadows and optTexts are parallel lists indexed by ButtonOptions: the
        /// button, its dark shadow and its text.
        /// </summary>
        List<Image_TextBox> options = new List<Image_TextBox>();
        List<cImage_Child> optionShadows = new List<cImage_Child>();
        List<Text_Child> optTexts = new List<Text_Child>();

        /// <summary>
        /// Upper bound used by addNumRow, where RND.Next(basicNumbRow + adjust) gives 0 to
        /// basicNumbRow + adjust - 1 extra terms.
        /// </summary>
        int basicNumbRow = 1;

        /// <summary>
        /// Maps a controller index to its podium index. Only joined players get an entry, so podium
        /// indices are packed: with players 0 and 2 joined, player 2 maps to podium 1.
        /// </summary>
        int[] playerIxToPod = new int[PublicConstants.MAX_PLAYERS];

        /// <summary>
        /// sections is the whole game in order; parts is the step list of the current section only,
        /// and NewSection rebuilds it.
        /// </summary>
        List<Section> sections = new List<Section>();
        List<SectionPart> parts = new List<SectionPart>();

        /// <summary>
        /// Cursor into sections; only EndSection of a section other than ShowResult advances it.
        /// </summary>
        int currentSection = 0;
        /// <summary>
        /// Cursor into parts; NewSection sets it to -1 so that the pre-increment in nextPart lands
        /// on step 0.
        /// </summary>
        int currentSecPart = 0;
        /// <summary>
        /// The generators build this as text and ShowQuestion puts it on the blackboard; its
        /// numeric value is recovered from the same text by functions.TextValue.
        /// </summary>
        string question = "";
        string buzzTexts = "";
        /// <summary>
        /// Option texts for A, B, X and Y in index order; TrueOrFalse fills and shows only the
        /// first two.
        /// </summary>
        string[] answers = new string[4];
        /// <summary>
        /// Index of the correct option: 0 to 3 for four options, while for TrueOrFalse 0 means True
        /// and 1 means False.
        /// </summary>
        int rightAnswer = 0;
        /// <summary>
        /// Message objects of the current section, deleted by NewSection; only BuzzTest creates
        /// any.
        /// </summary>
        List<cCameraObject> messages = null;
        int messageIx = 0;
        /// <summary>
        /// When set, Time_Update counts nextPartTimeLeft down in milliseconds and calls nextPart
        /// once it reaches zero; Message and TheAnswer use it.
        /// </summary>
        bool nextPartTimer = false;
        int nextPartTimeLeft = 0;

        /// <summary>
        /// Tracks which buttons are slid on screen so showButton moves a button only when its state
        /// changes.
        /// </summary>
        bool[] showingButton = new bool[BUTTON_OPTIONS];
        /// <summary>
        /// Counts how often the buzz button has been shown in the current section; NewSection
        /// resets it.
        /// </summary>
        int showingBuzzerIx = 0;
        /// <summary>
        /// Slide distance of 60% of screen width, shared by the option buttons and the blackboard.
        /// </summary>
        int moveAwayL = 0;
        
        /// <summary>
        /// Selects which buttons Button_Event forwards to podiums during a wait step; NoInput
        /// forwards none.
        /// </summary>
        ControlType ctype = ControlType.NoInput;

        /// <summary>
        /// Objects created by showInstructions(true) and deleted by showInstructions(false).
        /// </summary>
        List<cCameraObject> instructions = new List<cCameraObject>();

        /// <summary>
        /// Same role as showingButton but for the blackboard, used by showBlackBoard.
        /// </summary>
        bool showingBoard = false;

        /// <summary>
        /// Indices into the option lists; Buzz is the fifth button created in Init_GameState.
        /// </summary>
        enum ButtonOptions
        {
            A,
            B,
            X,
            Y,
            Buzz,
            All,
            NUM
        }
        /// <summary>
        /// Kinds of sections NewGame can queue; NewSection builds step lists for BuzzTest, Warmup,
        /// BasicQuizz, TrueOrFalse, ButtonMash and ShowResult.
        /// </summary>
        enum Section
        {
            BuzzTest,
            Warmup,
            BasicQuizz,
            ButtonMash,
            ReadySteady,
            Jepardy,
            Shopping,
            TheBomb,
            TheTable,
            TrueOrFalse,
            ChickenRace,
            ShowResult
        }
        /// <summary>
        /// Question kinds. addQuestion handles AddSubMix and X itself; any other kind drawn from
        /// calculations, such as To10 or Bool, goes to basicCalcQuestion, which picks again from
        /// basicCalculations.
        /// </summary>
        enum Calc
        {
            Add,
            Sub,
            AddSubMix,
            Div,
            Multi,
            AllMix,
            To10,
            X,
            Bool,
            NUM
        }
        /// <summary>
        /// Steps a section is made of, run one at a time by nextPart; Blank is -1, so Message is 0.
        /// </summary>
        enum SectionPart
        {
            Blank = -1,
            Message,
            StartTimer,
            WaitForAll,
            WaitForOne,
            Instructions,
            StartRound,
            ShowBuzzButton,
            ShowOptions,
            ShowBoolOptions,
            ShowQuestion,
            TheAnswer,
            HideAll,
            ZoomIn,
            ZoomOut,
            GiveScore,
            ResetButtons,
            EndSection,
        }
        /// <summary>
        /// Buzzer accepts any confirm button, ABXY the four face buttons and AB only A and B.
        /// </summary>
        enum ControlType
        {
            NoInput,
            Buzzer,
            ABXY,
            AB
        }
        /// <summary>
        /// Loads textures, picks the question pools by difficulty, builds one podium per joined
        /// player, creates the five option buttons and the blackboard off screen, and then starts
        /// the game with NewGame, which relies on all of these existing.
        /// </summary>
        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, Brainimals.GameState.StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "Quizz";
            List<LoadedTexture> texturesToLoad = new List<LoadedTexture>();
            texturesToLoad.Add(LoadedTexture.Tiles);
            texturesToLoad.Add(LoadedTexture.Quizz);
            LoadTextures(Content, texturesToLoad);
            clock = new Clock(this);
            ClrColor = Color.LightBlue;
            // Higher difficulty widens the pools and raises basicNumbRow; for example, difficulty
            // 4 adds AddSubMix and X equations to the quiz pool while basic questions stay at Add,
            // Sub and Multi.
            switch (handler.Difficulty)
            {
                case 0:
                    calculations = new List<Calc> { Calc.Add, Calc.To10 };
                    basicCalculations = new List<Calc> { Calc.Add };
                    break;
                case 1:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.To10 };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub };
                    break;
                case 2:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.To10 };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub };
                    basicNumbRow = 1;
                    break;
                case 3:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi };
                    basicNumbRow = 1;
                    break;
                case 4:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.AddSubMix, Calc.X };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub,  Calc.Multi};
                    basicNumbRow = 2;
                    break;
                case 5:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div, Calc.AddSubMix, Calc.X };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi };
                    basicNumbRow = 2;
                    break;
                case 6:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div, Calc.AddSubMix, Calc.AllMix,Calc.X};
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div };
                    basicNumbRow = 3;
                    break;
                case 7:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div, Calc.AddSubMix, Calc.AllMix, Calc.X, Calc.Bool};
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div};
                    basicNumbRow = 3;
                    break;
                case 8:
                    calculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div, Calc.AddSubMix, Calc.AllMix, Calc.X, Calc.Bool };
                    basicCalculations = new List<Calc> { Calc.Add, Calc.Sub, Calc.Multi, Calc.Div };
                    basicNumbRow = 4;
                    break;
            }

            // Counts podiums as they are created, so it is the packed index stored in
            // playerIxToPod.
            int podIx = 0;

            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {

                if (handler.Player(i).Joined)
                {
                    Brainimals.Quiz.Podium pod = new Brainimals.Quiz.Podium(this, handler.Player(i),podIx);
                    podiums.Add(pod);
                    playerIxToPod[i] = podIx;
                    podIx++;
                }
            }

            // Buttons and the blackboard are placed at their on-screen positions and then pushed
            // out of view by this distance, buttons to the right and the board to the left.
            moveAwayL = (int)(ScreenWidth * 0.6f);
            float butSize = ScreenWidth* 0.4f;
            Vector2 butSizeV = new Vector2(butSize, butSize / 3);
            // Buttons are stacked at 55% of width, each one button-height (a third of its width)
            // below the previous, so indices 0 to 3 give the A, B, X and Y rows.
            Vector2 firstButPos = new Vector2(0.55f * ScreenWidth, 0.05f * ScreenHeight);
            float dif = butSizeV.Y;

            numBUTTON nuBut = numBUTTON.A;
            TilePos_Tiles tile = TilePos_Tiles.A;
            FacingDir dir = FacingDir.SOUTH;
            int optionFrame = (int)TilePos_Quizz.Option;
            Vector2 optionSourceSize = new Vector2(3, 1);
            // Index 0 keeps the A values set above; the switch changes them only from index 1 on.
            for (int i = 0; i < BUTTON_OPTIONS; i++)
            {
                switch (i)
                {
                    case 1: nuBut = numBUTTON.B; tile = TilePos_Tiles.B; dir = FacingDir.EAST;
                        break;
                    case 2: nuBut = numBUTTON.X; tile = TilePos_Tiles.X; dir = FacingDir.WEST;
                        break;
                    case 3: nuBut = numBUTTON.Y; tile = TilePos_Tiles.Y; dir = FacingDir.NORTH;
                        break;
                    // The buzzer keeps the direction left by case 3, which goes unused because it
                    // gets no direction image below.
                    case 4: nuBut = numBUTTON.BigButton; tile = TilePos_Tiles.BigButtonPad;
                        break;
                }
                Image_TextBox but = new Image_TextBox();
                options.Add(but);
                but.QuickInit(LoadedTexture.Quizz, new Vector2(firstButPos.X, firstButPos.Y + dif * i), butSizeV, optionFrame, optionSourceSize, this, false, ImageLayers.Lay5, true);
                 but.ColorAndAlfa = functions.ButtonColor(nuBut);
                cImage_Parent par = new cImage_Parent();
                // Black copy of the button on a lower layer; TheAnswer makes it visible over each
                // wrong option, and showButton hides it again.
                cImage_Child shadow = new cImage_Child();
                shadow.Child_QuickInit(but, Vector2.One, Vector2.Zero, 0, LoadedTexture.Quizz, optionFrame, optionSourceSize, this,false);
                shadow.Layer = ImageLayers.Lay2;
                shadow.ColorAndAlfa = Color.Black;
                shadow.Transparensy = 0.8f;
                shadow.Visible = false;
                optionShadows.Add(shadow);
                // Face-button tile, a third of the button wide and set slightly in from its left
                // edge.
                par.Child_QuickInit(but, new Vector2(0.333f, 1), new Vector2(0.021f, 0), 0, LoadedTexture.Tiles, (int)tile, Vector2.One,this,false);
                
                par.Layer = ImageLayers.Lay4;
                // A, B, X and Y get an arrow image rotated by their facing; the buzzer gets none
                // and moves to the first row, so it shares A's slot.
                if (i != (int)ButtonOptions.Buzz)
                {
                    cImage_Child buttonPosImage = new cImage_Child();
                    buttonPosImage.Child_QuickInit(par, Vector2.One, new Vector2(0.5f, 0.5f), functions.FaceingToRotation(dir), LoadedTexture.Quizz, (int)TilePos_Quizz.ButtonPos, Vector2.One,this,true);
                }
                else
                {
                    but.Position = firstButPos;
                }
                Text_Child theText = new Text_Child();
                // The starting text is replaced by ShowOptions, ShowBoolOptions or ShowBuzzButton
                // before the button slides in.
                theText.InitMe(LoadedFont.TestFontArial, Vector2.Zero, Vector2.One, this, TextCenter.CenterHeight, "28", Color.White, ImageLayers.TopLayer);
                theText.Position_Relative = new Vector2(0.4f, 0.5f);
                theText.Size_Relative = new Vector2(0.6f, 0.6f);
                but.AddText(theText,true);
                optTexts.Add(theText);
                theText.Layer = ImageLayers.TopLayer;
                // Pushed right out of view; showButton(true) brings it back by the same distance.
                but.Xpos += moveAwayL;

            }

            Vector2 blackBoardSize = new Vector2(4, 2);
            float fitToScreen = ScreenWidth*0.5f;
            blackBoard = new Image_TextBox();
            
            // The board is half the screen width wide and a quarter of the width tall, from a
            // source area of 4 by 2 tiles.
            blackBoard.QuickInit(LoadedTexture.Quizz, new Vector2(0.05f*ScreenHeight, 0.05f * ScreenHeight), new Vector2(fitToScreen, fitToScreen / 2), (int)TilePos_Quizz.Tavla, blackBoardSize, this, false, ImageLayers.Lay5, true);
            // Starts off screen to the left; showBlackBoard(true) moves it right by moveAwayL.
            blackBoard.Xpos -= moveAwayL;
            boardText = new Text_Child();
            // ShowQuestion overwrites this text with the generated question.
            boardText.InitMe(LoadedFont.Comic, Vector2.Zero, Vector2.One, this, TextCenter.TopLeft, "1+1=?", Color.White,ImageLayers.Lay4);
            boardText.Position_Relative = Vector2.Zero;
            boardText.Size_Relative = new Vector2(0.5f, 0.5f);
            blackBoard.AddText(boardText,true);

            // Runs last because NewSection and the first steps use the podiums, buttons and board
            // created above.
            NewGame();
        }
        /// <summary>
        /// Queues six fixed sections, then five more drawn without repetition from eight, then
        /// ChickenRace, and starts the first section.
        /// </summary>
        void NewGame()
        {
            sections.Add(Section.BuzzTest);
            sections.Add(Section.Warmup);
            sections.Add(Section.BasicQuizz);
            sections.Add(Section.TrueOrFalse);
            sections.Add(Section.ButtonMash);
            sections.Add(Section.ShowResult);
            List<Section> avalibleSection = new List<Section>
            {
                Section.BasicQuizz, 
                Section.ButtonMash, 
                Section.Jepardy,
                Section.ReadySteady, 
                Section.Shopping, 
                Section.TheBomb, 
                Section.TheTable, 
                Section.TrueOrFalse,
            };
            int rand = 0;
            // Removing each pick keeps the five draws distinct, and since RND.Next(Count) is 0 to
            // Count - 1 it stays in range as the list shrinks from 8 to 4.
            for (int i = 0; i < 5; i++)
            {
                rand = RND.Next(avalibleSection.Count);
               sections.Add( avalibleSection[rand]);
               avalibleSection.Remove(avalibleSection[rand]);
            }
            sections.Add(Section.ChickenRace);
            NewSection();
        }
        /// <summary>
        /// Clears state left by the previous section, builds the step list of the section at
        /// currentSection and runs its first step.
        /// </summary>
        void NewSection()
        {
            
            ctype = ControlType.NoInput;
            // Deletes the message objects of the previous section before this one possibly creates
            // new ones.
            if (messages != null)
            {
                foreach (cCameraObject text in messages)
                {
                    text.DeleteMe(this);
                }
                messages = null;
                messageIx = 0;
            }
            // Only BuzzTest sets this again; the other step lists here contain no ShowBuzzButton
            // step.
            buzzTexts = null;
            // nextPart increments before reading, so -1 makes the first step run.
            currentSecPart = -1;
            showingBuzzerIx = 0;
            // Each case below assigns a new list; a section without a case keeps this empty one.
            parts.Clear();
            switch (sections[currentSection])
            {
                // Its EndSection step draws the end text and leaves currentSection unchanged.
                case Section.ShowResult:
                    parts = new List<SectionPart> {
                        SectionPart.ResetButtons,
                    SectionPart.ZoomIn,
                    SectionPart.EndSection,

                };
                    break;
                // Six two-option True/False rounds in which every player must answer.
                case Section.TrueOrFalse:
                    parts = new List<SectionPart>
                {
                    SectionPart.Instructions,
SectionPart.ResetButtons
                };
                    addBasicQuestions(6, true, false);
                    parts.Add(SectionPart.EndSection);
                    break;
                // Shows the buzzer and waits until every player has pressed a confirm button.
                case Section.BuzzTest:
                    parts = new List<SectionPart>{
                    SectionPart.ResetButtons,
                    SectionPart.Message,
                    SectionPart.ZoomIn,
                    SectionPart.ShowBuzzButton,
                    SectionPart.WaitForAll,
                    SectionPart.HideAll,
                    SectionPart.Message,
SectionPart.EndSection,

                };
                    buzzTexts = "Press Now!";
                    // One object for each of the two Message steps; messageIx names the one meant
                    // to be shown.
                    cImage mess1 = new cImage();
                    cImage mess2 = new cImage();
                    messages = new List<cCameraObject> { mess1, mess2 };
                    ctype = ControlType.Buzzer;
                    break;
                // Six four-option rounds waiting for all players; addQuestion gives Warmup basic
                // questions with allowDecimal off, so no bracket forms and only exact division.
                case Section.Warmup:
                    parts = new List<SectionPart>
                {
SectionPart.Instructions,
SectionPart.ResetButtons
                };
                    addBasicQuestions(6, true, true);
                    parts.Add(SectionPart.EndSection);
                    break;
                case Section.BasicQuizz:
                    parts = new List<SectionPart>
                {SectionPart.Instructions,
SectionPart.ResetButtons
                };
                    addBasicQuestions(6, true, true);
                    parts.Add(SectionPart.EndSection);
                    break;
                // Four options with WaitForOne, so a round ends on the first correct press or once
                // everyone has pressed.
                case Section.ButtonMash:
                    parts = new List<SectionPart>
                { SectionPart.Instructions,
                    SectionPart.ResetButtons
                                };
                    addBasicQuestions(6, false, true);
                    parts.Add(SectionPart.EndSection);
                    break;
                case Section.ChickenRace:
                    break;
                default:
                    break;
            }
            nextPart();
        }

        /// <summary>
        /// Appends times copies of a ten-step question round to parts. waitForAll chooses
        /// WaitForAll or WaitForOne as the answer window, and ABXY chooses four options or the
        /// True/False pair.
        /// </summary>
        void addBasicQuestions(int times, bool waitForAll, bool ABXY)
        {
            SectionPart waitPart = SectionPart.WaitForAll;
            SectionPart optionPart = SectionPart.ShowOptions;
            if (!waitForAll)
            {
                waitPart = SectionPart.WaitForOne;
            }
            if(!ABXY)
            {
                optionPart = SectionPart.ShowBoolOptions;
            }
            
            // One round: slide in the question on the board, slide in the options, start the think
            // clock, wait, show the answer, hide everything, score, then reset the podiums for the
            // next round.
            List<SectionPart> parts2 = new List<SectionPart> { SectionPart.ZoomOut,
                SectionPart.ShowQuestion,
                optionPart,SectionPart.StartTimer, waitPart, SectionPart.TheAnswer,
        SectionPart.HideAll,
        SectionPart.ZoomIn,
        SectionPart.GiveScore,
        SectionPart.ResetButtons,

           
                    };
            for (int i = 0; i < times; i++)
            {
                foreach (SectionPart part in parts2)
                {
                    parts.Add(part);
                }
            }
        }

        /// <summary>
        /// Moves to the next step and runs it. Steps that need no waiting call nextPart again, so
        /// one call can run several steps. Message, TheAnswer, Instructions, WaitForAll, WaitForOne
        /// and GiveScore return and are advanced by Time_Update or Button_Event; WaitForOne has no
        /// case and simply waits.
        /// </summary>
        void nextPart()
        {
            currentSecPart++;
            switch (parts[currentSecPart])
            {
                // Slides out every visible button and the board; showButton and showBlackBoard
                // skip any that are already hidden.
                case SectionPart.HideAll:
                    for (int i = 0; i < BUTTON_OPTIONS; i++)
                    {

                        showButton(false, i);
                    }
                    showBlackBoard(false);
                    nextPart();
                    break;
                case SectionPart.ShowBuzzButton:
                    ctype = ControlType.Buzzer;
                    // Shows buzzTexts on the fifth button; BuzzTest sets it beforehand.
                    optTexts[(int)ButtonOptions.Buzz].TextString = buzzTexts;
                    showingBuzzerIx++;
                    showButton(true, (int)ButtonOptions.Buzz);
                    nextPart();
                    break;
                // Opens input for A, B, X and Y; answers was filled by the ShowQuestion step
                // earlier in the same round.
                case SectionPart.ShowOptions:
                    ctype = ControlType.ABXY;
                    for (int i = 0; i < 4; i++)
                    {

                        optTexts[i].TextString = answers[i];
                        showButton(true, i);
                    }
                    nextPart();
                    break;
                // Same as ShowOptions but with only A and B, carrying the True and False labels.
                case SectionPart.ShowBoolOptions:
                    ctype = ControlType.AB;
                    for (int i = 0; i < 2; i++)
                    {

                        optTexts[i].TextString = answers[i];
                        showButton(true, i);
                    }
                    nextPart();
                    break;
                // Held for two seconds by the step countdown before Time_Update advances.
                case SectionPart.Message:
                    DebugText = "Show Message" + Convert.ToString(messageIx);
                    nextPartTimer = true;
                    nextPartTimeLeft = 2000;
                    break;
                // Nothing happens on entry; a press in Button_Event or the expiry of the think
                // clock ends this step.
                case SectionPart.WaitForAll:
                    DebugText = "Wait for all";
                    break;
                case SectionPart.ResetButtons:
                    resetButtons();
                    nextPart();
                    break;
                // Stays until a confirm button calls showInstructions(false), which then advances.
                case SectionPart.Instructions:
                    DebugText = "Show Instructions";
                    showInstructions(true);
                    ctype = ControlType.Buzzer;
                    break;
                case SectionPart.EndSection:
                    // ShowResult is the last stop: it draws THE END and does not call NewSection.
                    if (sections[currentSection]== Section.ShowResult)
                    {
                        Text textEnd = new Text();
                        textEnd.InitMe(LoadedFont.TimesL, new Vector2(30, 30), Vector2.One, this, TextCenter.TopLeft, "THE END", Color.Black, ImageLayers.TopLayer);
                    }
                    else
                    {
                        DebugText += ":EndSection:";
                        // NewSection runs inside this nextPart call, so the recursion continues
                        // straight into the first steps of the next section.
                        currentSection++;
                        NewSection();
                    }
                    
                    break;

                // Greys out every option except rightAnswer by showing its shadow, then holds for
                // SHOW_ANSWER_TIME before HideAll.
                case SectionPart.TheAnswer:

                    nextPartTimer = true;
                    nextPartTimeLeft = PublicConstants.SHOW_ANSWER_TIME;
                    for (int i = 0; i < 4; i++)
                    {
                        optionShadows[i].Visible = !(i == rightAnswer);
                        
                    }
                    break;
                case SectionPart.ShowQuestion:
                    // Fills question, answers and rightAnswer for this round before the board text
                    // is set.
                    addQuestion(sections[currentSection]);

                    boardText.TextString = question;
                    showBlackBoard(true);
                    nextPart();
                    break;
                // ZoomIn and ZoomOut have no effect yet beyond passing on to the next step.
                case SectionPart.ZoomIn:
                    nextPart();
                    break;
                case SectionPart.ZoomOut:
                    nextPart();
                    break;
                // The clock runs during the following wait step; if Time_Update finds it expired,
                // nextPart moves on to TheAnswer.
                case SectionPart.StartTimer:
                    clock.Start(PublicConstants.BASIC_THINK_TIME);
                    nextPart();
                    break;
                case SectionPart.GiveScore:
                    // Each podium scores against rightAnswer and is passed its own index;
                    // Time_Update advances once every podium reports Done.
                    for (int i = 0; i < podiums.Count; i++)
                    {
                        podiums[i].GiveScore(rightAnswer, i);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Slides a button by moveAwayL left to show and right to hide; the flag stops a repeated
        /// call from stacking a second move.
        /// </summary>
        void showButton(bool show, int button)
        {
            if (show != showingButton[button])
            {
                showingButton[button] = show;
                int moveTo = -moveAwayL;
                if(!show)
                {
                    moveTo = moveAwayL;
                }
                cImageMotion moveButton = new cImageMotion();
                moveButton.InitMotion(MotionType.MOVE, this, options[button], new Vector2(moveTo, 0), MotionRepeate.NO_REPEATE, 200, true);

                // Clears any shadow left by TheAnswer whether the button comes in or goes out.
                optionShadows[button].Visible = false;
            }
        }
        /// <summary>
        /// Mirror of showButton for the blackboard: the board starts to the left, so showing moves
        /// it right by moveAwayL and hiding moves it back.
        /// </summary>
        void showBlackBoard(bool show)
        {
            if (show != showingBoard)
            {
                showingBoard = show;
                int moveTo = moveAwayL;
                if (!show)
                {
                    moveTo = -moveAwayL;
                }
                cImageMotion moveButton = new cImageMotion();
                moveButton.InitMotion(MotionType.MOVE, this, blackBoard, new Vector2(moveTo, 0), MotionRepeate.NO_REPEATE, 200, true);
            }
        }
        /// <summary>
        /// Advances the time-driven steps each frame in a fixed order: podiums first, then the step
        /// countdown, then the think clock, then the GiveScore check.
        /// </summary>
        public override void Time_Update(int DeltaTime_Ms)
        {

            base.Time_Update(DeltaTime_Ms);

            foreach (Brainimals.Quiz.Podium pod in podiums)
            {
                pod.Time_Update(DeltaTime_Ms);
            }

            if (nextPartTimer)
            {
                // Only one countdown is active at a time because only Message and TheAnswer set
                // it, and each then waits for it.
                nextPartTimeLeft -= DeltaTime_Ms;
                if(nextPartTimeLeft <= 0)
                {
                    nextPartTimer = false;
                    nextPart();
                }
            }

            if (clock.On)
            {
                // A true result means the think time is up, which ends the current wait step
                // without a press.
                if (clock.Time_Update(DeltaTime_Ms))
                {
                    nextPart();
                }
            }
            // Checked after the calls above, so a GiveScore step reached earlier in this tick is
            // already the current one here.
            if (parts[currentSecPart] == SectionPart.GiveScore)
            {
                bool allDone = true;
                foreach (Brainimals.Quiz.Podium pod in podiums)
                {
                    if (!pod.Done)
                    {
                        allDone = false;
                        break;
                    }
                }
                if (allDone)
                {
                    nextPart();
                }
            }
        }
        /// <summary>
        /// Routes controller input by the current step: a confirm button closes instructions, and
        /// during a wait step allowed buttons go to the podium of the pressing player, which may
        /// end the step.
        /// </summary>
        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            SectionPart currentPart = parts[currentSecPart];
            // Any of these five counts as a confirm, which is why the buzzer accepts shoulder
            // buttons and triggers as well as the big button.
            bool confirmButton = Button == numBUTTON.BigButton || Button == numBUTTON.RB || Button == numBUTTON.LB || Button == numBUTTON.RT || Button == numBUTTON.LT; 

            if (currentPart == SectionPart.Instructions)
            {
                if (confirmButton)
                {
                    showInstructions(false);
                }
            }
            else if (currentPart == SectionPart.WaitForOne || currentPart == SectionPart.WaitForAll)
            {
                bool pressed = false;
                // Clock value at the moment of the press, passed to the podium together with the
                // button.
                int cTime = clock.CurrentValue();
 
                // Only presses count, only while input is open, and only from joined players,
                // since playerIxToPod holds entries only for them.
                if (bPressed && ctype != ControlType.NoInput && handler.Player(ContolIx).Joined)
                {
                    if (ctype == ControlType.ABXY)
                    {
                        if (Button == numBUTTON.A || Button == numBUTTON.B || Button == numBUTTON.X || Button == numBUTTON.Y)
                        {
                            podiums[playerIxToPod[ContolIx]].buttonEvent(Button, cTime);
                            pressed = true;
                        }
                    }
                    else if (ctype == ControlType.AB)
                    {
                        if (Button == numBUTTON.A || Button == numBUTTON.B)
                        {
                            podiums[playerIxToPod[ContolIx]].buttonEvent(Button, cTime);
                            pressed = true;
                        }
                    }
                    else if (ctype == ControlType.Buzzer)
                    {
                        if (confirmButton)
                        {
                            // Whichever confirm button was used, the podium always receives
                            // BigButton.
                            podiums[playerIxToPod[ContolIx]].buttonEvent(numBUTTON.BigButton, cTime);
                            pressed = true;
                        }
                        
                    }
                    
                }
                if (pressed)
                {
                    bool partDone = false;
                    if(parts[currentSecPart] == SectionPart.WaitForOne)
                    {
                        // Ends the round once everyone has pressed, or as soon as this player's
                        // podium matches rightAnswer according to CorrectButton.
                        partDone = AllHasPressed() || podiums[playerIxToPod[ContolIx]].CorrectButton(rightAnswer);
                    }
                    else if (parts[currentSecPart] == SectionPart.WaitForAll)
                    {
                        partDone = AllHasPressed();
                    }
                    // Stops the think clock and closes input before moving on to TheAnswer.
                    if (partDone)
                    {
                        clock.Stop();
                        ctype = ControlType.NoInput;
                        nextPart();
                    }
                }
            }
        }
        /// <summary>
        /// True when every podium reports a press, and also when there are no podiums at all.
        /// </summary>
        bool AllHasPressed()
        {
            bool ret = true;
            foreach(Brainimals.Quiz.Podium pod in podiums)
            {
                if(!pod.IsPressed())
                {
                    ret = false;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Clears the press state of each podium; the ResetButtons steps call it at the start of
        /// each section and after each round.
        /// </summary>
        void resetButtons()
        {

            foreach (Brainimals.Quiz.Podium pod in podiums)
            {
                pod.Reset();               
            }
            
        }
        /// <summary>
        /// With show true, it builds a scroll image and a wrapped text on screen. With show false,
        /// it deletes those objects and advances past the Instructions step.
        /// </summary>
        void showInstructions(bool show)
        {
            if (show)
            {
                // Only Warmup has its own text; every other section shows the default.
                string text = "no text";
                switch (sections[currentSection])
                {
                    case Section.Warmup:
                        text = "The Warmup!";
                        break;
                }
                // The scroll covers 60% by 90% of the screen from 20% across, and the text wraps
                // at 80% of the scroll's width.
                Vector2 scrollStartPos = new Vector2(0.2f * ScreenWidth, 0.05f * ScreenHeight);
                Vector2 insSize = new Vector2(ScreenWidth * 0.6f, ScreenHeight * 0.9f);
                float instWrapWidth = 0.8f * insSize.X;
                cImage instructionScroll = new cImage();
                instructionScroll.QuickInit(LoadedTexture.Tiles, scrollStartPos, insSize, 30, new Vector2(3, 2), this, false, ImageLayers.Lay3, true);
                TextArea instructionText = new TextArea(LoadedFont.TimesS, scrollStartPos, Vector2.One, this, text, Color.Black, ImageLayers.Lay1, instWrapWidth);
                instructions.Add(instructionScroll);
                instructions.Add(instructionText);

            }
            else
            {
                foreach(cCameraObject item in instructions)
                {
                    item.DeleteMe(this);
                }
                // Closing the instructions is what moves past the Instructions step.
                nextPart();
            }


        }

        /// <summary>
        /// Appends between 0 and basicNumbRow + numbRowAdj - 1 extra terms to question, each the
        /// sign followed by a random number; with basicNumbRow 2 and adjustment 0 it appends zero
        /// or one term.
        /// </summary>
        void addNumRow(string sign, int numbRowAdj, int diff)
        {
            int rows = RND.Next(basicNumbRow + numbRowAdj);
            for (int i = 0; i < rows; i++)
            {
                question += sign + rndNumberText(diff);
            }

        }
        /// <summary>
        /// Appends a bracketed pair such as (7+3) to question, with both numbers drawn at
        /// difficulty diff.
        /// </summary>
        void parantese(string sign, int diff)
        {
            question +=  "(" + rndNumberText(diff) + sign + rndNumberText(diff) + ")";
        }
        /// <summary>
        /// Sets question to a single operation drawn from basicCalculations, with operand ranges
        /// set by diffLevel and by the one-level-lower ranges of randomNumber.
        /// </summary>
        void basicCalcQuestion(int diffLevel, bool allowDecimal)
        {
            switch (basicCalculations[RND.Next(basicCalculations.Count)])
            {
                case Calc.Add:
                    // The second operand uses one level lower and so a smaller range: at
                    // difficulty 3 the first is 2 to 49 and the second 2 to 39.
                    question = rndNumberText(diffLevel) + "+" + rndNumberText(diffLevel - 1);
                    break;
                case Calc.Sub:
                    question = rndNumberText(diffLevel) + "-" + rndNumberText(diffLevel - 1);
                    break;
                case Calc.Multi:
                    question =rndNumberText(diffLevel - 1)+ "*";
                    int rndMulti = RND.Next(100);
                    // Bracket forms appear only at difficulty 6 and above with allowDecimal: then
                    // rndMulti 21 to 60 gives a*(b+c), 0 to 20 gives a*(b-c), and 61 to 99 the
                    // plain second factor.
                    if (!(rndMulti <= 60 && diffLevel >= 6 && allowDecimal))
                    {
                        question += rndNumberText(diffLevel - 1);
                    }
                    else if (rndMulti > 20)
                    {
                        parantese("+", diffLevel - 2);
                    }
                    else
                    {
                        parantese("-", diffLevel - 2);
                    }

                    break;
                case Calc.Div:
                    // Warmup, and any level below 5, takes this branch and gets a division that
                    // comes out exactly.
                    if(!(diffLevel>=5&&allowDecimal))
                    {
                        double quotient = randomNumber(diffLevel);
                        double divisor = randomNumber(diffLevel - 2);
                        // The dividend is built from quotient times divisor, so the result is the
                        // drawn quotient; for example, quotient 12 and divisor 4 give 48/4.
                        double dividend = quotient * divisor;
                        question = Convert.ToString(dividend) + "/" + Convert.ToString(divisor);
                    }
                    else
                    {
                        int divRnd = RND.Next(100);
                        // At difficulty 5 this always takes the plain a/b form; above 5, divRnd 0
                        // to 20 gives a/(b-c), 21 to 60 gives a/(b+c) and 61 to 99 gives plain
                        // a/b.
                        if (!(divRnd <= 60 && diffLevel != 5))
                        {
                            question = rndNumberText(diffLevel) + "/" + rndNumberText(diffLevel - 2);
                        }
                        else if (divRnd <= 20)
                        {
                            question = rndNumberText(diffLevel) + "/(" + rndNumberText(diffLevel - 2) + "-" + rndNumberText(diffLevel - 2) + ")";
                        }
                        else
                        {
                            question = rndNumberText(diffLevel) + "/(" + rndNumberText(diffLevel - 2) + "+" + rndNumberText(diffLevel - 2) + ")";
                        }
                    }
                    break;
            }

        }
        /// <summary>
        /// Returns false with text 0 or true with text 1, depending on which half RND.Next(100)
        /// falls in.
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
            {
                text = "1";
            }
            return ret;
        }
        /// <summary>
        /// Fills question and answers for one round and sets rightAnswer. rightAnswer is drawn
        /// first because fourAnswers places the correct value at that index.
        /// </summary>
        void addQuestion(Section sect)
        {
            int diffLevel = handler.Difficulty;

            

            bool specRightAnswer = true;
            rightAnswer = RND.Next(4);
            if (sect == Section.Warmup)
            {
                

                basicCalcQuestion(diffLevel, false);
            }
            else if (sect == Section.TrueOrFalse)
            {
                string extraText = "";
                answers[0] = "True";
                answers[1] = "False";
                Calc calc = calculations[RND.Next(calculations.Count)];
                if (calc == Calc.AddSubMix)
                {
                    question = rndNumberText(diffLevel) + "+" + rndNumberText(diffLevel) + "-" + rndNumberText(diffLevel);
                }
                else
                {
                    basicCalcQuestion(diffLevel, true);
                }

                if (extraText=="")
                {
                    // The shown result is the true value for draws 2 and 3 (True), and shifted up
                    // or down by answerDiff for draws 0 and 1 (False). For example, 6+3 shows as
                    // 6+3=9 for True or, after a step of 3, as 6+3=12 for False.
                    double qSum = functions.TextValue(question);
                    switch (RND.Next(4))
                    {
                        case 0:
                            answerDiff(ref qSum, qSum, 1);
                            rightAnswer = 1;

                            break;
                        case 1:
                            answerDiff(ref qSum, qSum, -1);
                            rightAnswer = 1;
                            break;
                        default:
                            rightAnswer = 0;
                            break;
                    }
                    // The shown result is cut to three decimals so decimal questions at high
                    // difficulty stay readable.
                    question = question + "=" + Convert.ToString(functions.TrimmDecimal(qSum, 3));
                }



                // The True and False labels are already set, so the numeric option step below is
                // skipped.
                specRightAnswer = false;
            }
            else if (sect == Section.BasicQuizz || sect == Section.ButtonMash)
            {

                Calc calc = calculations[RND.Next(calculations.Count)];
                switch (calc)
                {
                    case Calc.AddSubMix:
                        question = rndNumberText(diffLevel)+ "+"+rndNumberText(diffLevel)+"-"+rndNumberText(diffLevel);
                        break;
                    case Calc.X:

                        // Builds a linear equation in X from a chosen solution rightx, so the
                        // right-hand side is computed and the answer is known exactly.
                        specRightAnswer = false;
                        double rightx = randomNumber(diffLevel);
                        double simpelAddX = randomNumber(diffLevel);
                        double simpelMultiX = randomNumber(diffLevel - 1);
                        double firstAddBefX = randomNumber(diffLevel - 2);
                        double secoundAddX = randomNumber(diffLevel - 3);
                        string strSimpelAddX = Convert.ToString(simpelAddX);
                        string strSimpelMultiX = Convert.ToString(simpelMultiX);
                        string strfirstAddBefX = Convert.ToString(firstAddBefX);
                        string strSecoundAddX = Convert.ToString(secoundAddX);
                        // RND.Next(8 + diffLevel - 9) + 1 yields 1 to diffLevel - 1, so higher
                        // difficulty unlocks more equation forms; at difficulty 4 only forms 1 to
                        // 3 occur.
                        switch (RND.Next(8 + diffLevel - 9) + 1)
                        {
                            case 1:
                                question ="X+" + strSimpelAddX + "=" + Convert.ToString(rightx + simpelAddX) ;
                                break;
                            case 2:
                                question = "X-" + strSimpelAddX + "=" + Convert.ToString(rightx  - simpelAddX);
                                break;
                            case 3:
                                // For example, firstAddBefX 3 and rightx 7 give 3X=21.
                                question = strfirstAddBefX + "X=" + Convert.ToString(rightx * firstAddBefX);
                                break;
                            case 4:
                                question = strSecoundAddX + "X+" + strSimpelAddX + "=" + Convert.ToString(rightx * secoundAddX + simpelAddX);
                                break;
                            case 5:
                                question = strfirstAddBefX +"X+"+ strSecoundAddX + "X=" + Convert.ToString(rightx * firstAddBefX + rightx * secoundAddX);
                                break;
                            case 6:
                                question = strfirstAddBefX + "X-" + strSecoundAddX + "X=" + Convert.ToString(rightx * firstAddBefX - rightx * secoundAddX);
                                break;
                            case 7:
                                question = strSecoundAddX + "(X+" + strfirstAddBefX + ")=" + Convert.ToString(secoundAddX * (rightx + firstAddBefX));
                                break;
                            case 8:
                                question = strfirstAddBefX + "(" + strSecoundAddX + "X+" + strSimpelMultiX + ")=" + Convert.ToString(firstAddBefX * (secoundAddX * rightx + simpelMultiX));
                                break;

                        }
                        // The options are candidate values of X written as X=value, and no =? is
                        // appended because the equation is already complete.
                        double[] fanswers = fourAnswers(rightx);
                        for (int i = 0; i < 4; i++)
                        {
                            answers[i] = "X=" + Convert.ToString(fanswers[i]);
                        }
                        break;
                    default:
                        basicCalcQuestion(diffLevel, true);
                        break;
                }
            }
            else
            {
                question = "1+1";
            }
            // For plain expressions the correct value comes from evaluating the question text, and
            // =? is added only after that so it does not enter the evaluation.
            if (specRightAnswer)
            {
                double correctAnswer = functions.TextValue(question);
                double[] fanswers = fourAnswers(correctAnswer);
                for (int i = 0; i < 4; i++)
                {
                    answers[i] = Convert.ToString(fanswers[i]);

                }
                question += "=?";
            }

        }
        /// <summary>
        /// Moves wrongAnswer by add times a random step in [0, |answer|). The step is cut to a
        /// whole number when answer is whole, so integer questions get integer options.
        /// </summary>
        void answerDiff(ref double wrongAnswer, double answer, int add)
        {
            double diff = RND.NextDouble() * Math.Abs(answer);
            if (functions.HasDecimal(diff) && !functions.HasDecimal(answer))
            {
                diff = Convert.ToDouble((int)diff);
            }
            // A zero step would make a wrong option equal to its neighbour, so the step is at
            // least 1.
            if (diff == 0)
            {
                diff = 1;
            }
            wrongAnswer += add * diff;
        }
        /// <summary>
        /// Builds four options in ascending order with the answer at index rightAnswer. Walking
        /// left, the value drops by a new step each slot; walking right, it rises. For answer 10 at
        /// index 2, steps 3.7 and 5.2 to the left and 0.4 to the right give 2, 7, 10, 11.
        /// </summary>
        double[] fourAnswers(double answer)
        {
            // This local array shadows the answers field; callers convert its values into the
            // field.
            double[] answers = new double[4];
            double wrongAnswer = answer;

            for (int i = rightAnswer - 1; i > -1; i--)
            {
                answerDiff(ref wrongAnswer, answer, -1);
                answers[i] = functions.TrimmDecimal(wrongAnswer, 3);
            }
            answers[rightAnswer] = functions.TrimmDecimal(answer, 3);
            // Restarting from the answer makes the right-hand options grow from the correct value,
            // not from the lowest wrong one.
            wrongAnswer = answer;
            for (int i = rightAnswer + 1; i < 4; i++)
            {
                answerDiff(ref wrongAnswer, answer, 1);
                answers[i] = functions.TrimmDecimal(wrongAnswer, 3);
            }

            return answers;
        }

        /// <summary>
        /// Text form of randomNumber, used to build question strings.
        /// </summary>
        string rndNumberText( int diff)
        {
            
            return Convert.ToString(randomNumber(diff));
        }
        /// <summary>
        /// Draws a number from a range chosen by diff: min to Maxn - 1 as a whole number, or above
        /// 6 any value in [min, Maxn). For diff 0 that is 1 to 19, and for diff 7 anything from 2
        /// up to below 500; values under -3 use the default 2 to 999.
        /// </summary>
        double randomNumber(int diff)
        {
            double number = 0;

            double Maxn =1;
            double offset = 0;
            double min = 0;
            // Decimals start at level 7, which is why difficulty 7 and 8 produce fractional
            // operands while their one-level-lower operands stay whole.
            bool withDecimals = diff > 6;
            switch (diff)
            {
                case -3:
                    min = 1;
                    Maxn = 5;
                    break;
                case -2:
                    min = 1;
                    Maxn = 9;
                    break;
                case -1:
                    min = 1;
                    Maxn = 10;
                    break;
                case 0:
                    min = 1;
                    Maxn = 20;
                    break;
                case 1:
                    min = 2;
                    Maxn = 20;
                    break;
                case 2:
                    min = 2;
                    Maxn = 40;
                    break;
                case 3:
                    min = 2;
                    Maxn = 50;
                    break;
                case 4:
                    min = 2;
                    Maxn = 80;
                    break;
                case 5:
                    min = 2;
                    Maxn = 100;
                    break;
                case 6:
                    min = 2;
                    Maxn = 200;
                    break;
                case 7:
                    min = 2;
                    Maxn = 500;
                    break;
                case 8:
                    min = 2;
                    Maxn = 1000;
                    break;
                case 9:
                    min = 2;
                    Maxn = 5000;
                    break;
                default:
                    min = 2;
                    Maxn = 1000;
                    break;

            }
            if (withDecimals)
            {
                offset = RND.NextDouble() * (Maxn - min);
            }
            else
            {
                // RND.Next excludes its bound, so the whole-number result never reaches Maxn.
                offset = RND.Next((int)(Maxn - min));
            }
            number = min + offset;
            if(number == 0)
            {
                number = 2;
            }
            else if(number == 1 && diff > 2)
            {
                number = 10;
            }
            return number;
        }
    }
}
