/*
 * Runs a quiz race as a scripted list of parts that nextPart steps through one at a time, moved on
 * by the changePart timer, by button presses or by conditions checked in Time_Update. Each podium
 * player first appears as a chicken that slides in and drops with bounces onto its own lane.
 * Outside challenge mode the chicken then walks forward in proportion to its podium score. Next,
 * true-or-false arithmetic statements are shown in a cycle that keeps appending itself, and a buzz
 * accepted by one of the chickens ends each wait. When any chicken reports it has finished, the
 * script is replaced with the winner sequence, which writes each chicken's score back to its
 * podium and switches to a result state.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Game1.Graphics;
using Game1.Graphics.Relation;
using Game1.Character;
using Game1.Quiz;
using Game1.GamePlay;

namespace Game1.GameState
{
	class ChickenRace : Abs
    {
        /// <summary>
        /// Steps of the race script; parts holds them in run order and currentPart indexes into it,
        /// so the order of this enum does not decide what runs.
        /// </summary>
        private enum Part
        {
            ShowPlayer,
            RealeaseChicken,
            AddScore,
            HidePlayer,
            StartRace,
            ShowQuestion,
            WaitForOne,
            ShowResult,
            HideQuestion,
            Winner,
            EndState
        }
        /// <summary>
        /// Duration in ms of every slide in and out of players and the question, and also the pause
        /// before the next question.
        /// </summary>
        private const int MOVE_Q_TIME = 1000;
        /// <summary>
        /// Multiplied by ScreenWidth before it is passed to each chicken, so the value follows the
        /// resolution; on a 1000 px wide screen it becomes 0.1.
        /// </summary>
        private const float SPEED_REL_ADD = 0.0001f;

        /// <summary>
        /// Stays true unless a chicken accepts a buzz during WaitForOne; ShowResult shows the thumb
        /// only when it is false, then sets it back to true for the next question.
        /// </summary>
        private bool timeRanOut = true;
        /// <summary>
        /// Whether the shown value is the real result; chosen anew in each ShowQuestion and handed
        /// to the chickens on a buzz.
        /// </summary>
        private bool correctQuestion = false;
        private Question qGenerator = new Question();

        /// <summary>
        /// Both start at -1 because nextPart and ShowPlayer increment before use, so the first step
        /// reads index 0.
        /// </summary>
        private int currentPart = -1;
        private int currentPod = -1;
        List<Part> parts;
        /// <summary>
        /// Holds the current player's name and score texts; index 0 must be the score text, which
        /// AddScore casts and counts down.
        /// </summary>
        List<cCameraObject> trashcan = new List<cCameraObject>();
        Timer.Basic changePart = new Timer.Basic();

        /// <summary>
        /// Vertical speed of the dropping chicken in pixels per update, grown by 0.03 per ms and
        /// reversed at 40% on each floor hit.
        /// </summary>
        float fallSpeed = 0;
        private List<Character.Chicken> chickens = new List<Character.Chicken>();

        /// <summary>
        /// Score that maps onto the full trackLength; recomputed in newRace.
        /// </summary>
        private int trackScore = 200;
        int floorY = 0;
        float chickenDistY = 0;
        float startPos = 0;
        float trackLength = 1;
        int bounces = 0;
        /// <summary>
        /// Polls handler.LostControl every 500 ms while the game is not paused.
        /// </summary>
        Timer.Basic checkLostCtrl = new Timer.Basic();


        //Backgrounds
        Game1.Graphics.cImage bakg = new Game1.Graphics.cImage();
        Game1.Graphics.Relation.TextBox question = new Game1.Graphics.Relation.TextBox();
        Game1.Graphics.cImage questionBakg = new Game1.Graphics.cImage();
        GamePlay.Thumb isCorrect;
        /// <summary>
        /// Vertical distance the question slides; set to half the screen height in newRace, and the
        /// question starts that far above its shown spot.
        /// </summary>
        int questionMoveL = 0;


        public override void Init_GameState(Microsoft.Xna.Framework.Content.ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "Chicken Race";
            LoadTextures(
              Content,
              new List<LoadedTexture>
              {
                LoadedTexture.Tiles,
                LoadedTexture.RaceGakg,
                LoadedTexture.Lobby,
                LoadedTexture.WhiteBlock,
              });

            ClrColor = Color.LightBlue;

            // The first chicken lands at half the screen height and each later one chickenDistY
            // (5% of height) lower, e.g. a 720 px high screen gives floors 360, 396 and 432.
            floorY = (int)(ScreenHeight * 0.5f);
            chickenDistY = ScreenHeight * 0.05f;

            qGenerator.ChangeDiff(handler);

            handler.ChallengeTime.InitText(this);

            //Set backg
            bakg.TileType = numIMAGE_TILETYPE.RaceBakg;
            bakg.QuickInit(LoadedTexture.RaceGakg,
                new Vector2(0, 0),
                new Vector2(ScreenWidth, ScreenHeight),
                0, 
                Vector2.One, 
                this, 
                false, ImageLayers.Background);
            var questionPad = new cImage();
            questionPad.QuickInit(LoadedTexture.Tiles,
                new Vector2(ScreenWidth * 0.3f, ScreenHeight * 0.87f),
                functions.V2(80), 
                (int)TilePos_Tiles.A, 
                Vector2.One, this, true, ImageLayers.Backg0);
            var pressHint = new Game1.Graphics.Text();
            pressHint.InitMe(LoadedFont.TimesS, questionPad.Position + new Vector2(50,0), functions.V2(0.9f), this, ObjCenter.CenterHeight, "Press when it's true", Color.Black, ImageLayers.Backg0);

            handler.ChallengeTime.InitText(this);
            handler.ChallengeTime.FadeTimer(this);

            checkLostCtrl.Set(500);

            // newRace must build parts before nextPart runs the first ShowPlayer.
            newRace();
            nextPart();

            Sound.PlayMusic(LoadedSong.ChickenRace, 1f, true);

        }



        /// <summary>
        /// Deletes the previous player's name and score texts after they have slid off screen;
        /// called at the start of each ShowPlayer.
        /// </summary>
        private void emptyTrash()
        {
            foreach (var i in trashcan)
            {
                i.DeleteMe(this);
            }
            trashcan.Clear();
        }
        //Race Rules.
        private void newRace()
        {
            //Track length in score is three times the highest score, at least 100.
            trackScore = 100;
            foreach (var i in handler.podiums)
            {

                if (i.PlayerScore > trackScore)
                {
                    trackScore = i.PlayerScore;
                }
            }

            // E.g. a top score of 250 gives trackScore 750; with no score above 100 it becomes
            // 300.
            trackScore *= 3;

            // Start line at 12% of the width and finish 80% further on, e.g. 120 and 920 on a 1000
            // px wide screen.
            startPos = ScreenWidth * 0.12f;
            trackLength = ScreenWidth * 0.8f;

            parts = new List<Part>();

            //Plcae players.
            for (int i = 0; i < handler.podiums.Count; i++)
            {
                // Four parts per podium, or three in challenge mode, where the score text is
                // transparent and AddScore is left out.
                parts.Add(Part.ShowPlayer);
                parts.Add(Part.RealeaseChicken);
                if (!handler.Challenge)
                {
                parts.Add(Part.AddScore);
                }
                parts.Add(Part.HidePlayer);
            }


            parts.Add(Part.StartRace);

            // One question cycle; each HideQuestion appends the next, so questions repeat until a
            // chicken finishes.
            parts.Add(Part.ShowQuestion);
            parts.Add(Part.WaitForOne);
            parts.Add(Part.ShowResult);
            parts.Add(Part.HideQuestion);

            questionMoveL = (int)(ScreenHeight * 0.5f);
            question.InitTextBox(LoadedFont.TestFontArial, new Vector2(ScreenWidth * 0.25f, ScreenHeight * 0.1f - questionMoveL), functions.V2(1f),this, "question", Color.Black, ImageLayers.Lay3, ScreenWidth * 0.5f);

            questionBakg.TileType = numIMAGE_TILETYPE.WhiteBox;
            questionBakg.QuickInit(LoadedTexture.WhiteBlock,
                new Vector2(ScreenWidth * 0.25f, 10), 
                new Vector2(ScreenWidth*.5f, ScreenHeight*0.3f), 
                0, Vector2.One, 
                this , 
                false,
                ImageLayers.Backg4);
            questionBakg.Transparensy = 0.5f;
            // Thumb that marks an answered question; kept hidden until ShowResult.
            isCorrect = new Thumb(this, 100, new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.2f));
            isCorrect.Visible = false;

        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            
            // Only presses of A or the big button during WaitForOne count; the first chicken whose
            // BuzzEvent accepts the controller index ends the wait before the 5 s timer, and later
            // chickens are not asked.
            if ((Button == numBUTTON.A || Button == numBUTTON.BigButton) && bPressed == true && parts[currentPart] == Part.WaitForOne)
            {
                foreach (var chicken in chickens)
                {
                    if (chicken.BuzzEvent(ContolIx, correctQuestion, this))
                    {
                        timeRanOut = false;
                        nextPart();
                        break;
                    }
                }
            }
            else if (!bPressed)
            {
                // Back and Start act on release, in any part.
                if (Button == numBUTTON.BACK)
                {
                    handler.ShowHelp();
                }
                else if (Button == numBUTTON.START)
                {
                    handler.PauseGame();
                }
            }

        }


        /// <summary>
        /// Advances currentPart by one and runs the entry action of that part. StartRace,
        /// ShowQuestion and ShowResult call nextPart again at once; the other parts wait for
        /// changePart, a button or a condition in Time_Update.
        /// </summary>
        private void nextPart()
        {
            currentPart++;

        

            // Chicken size and slide distance both follow the screen width, e.g. 170 and 1000 px
            // on a 1000 px wide screen.
            float ChickSize = ScreenWidth * 0.17f;
            float slideDist = ScreenWidth;

            switch (parts[currentPart])
            {
                case Part.ShowPlayer:
                    {

                        // currentPod walks the podiums in order, so chickens holds one chicken per
                        // podium in podium order, which Winner relies on.
                        currentPod++;
                        emptyTrash();
                        // Starts one screen width left of the start line; the MOVE by slideDist
                        // (also the screen width) puts it at startPos.
                        var positon = new Vector2(-(ScreenWidth) + startPos, ScreenHeight * 0.15f);

                        //Add Chicken;
                        var NewChick = new Character.Chicken();
                        // The finish line passed in is startPos + trackLength.
                        NewChick.initChicken(this, positon
                            , ChickSize
                            , slideDist, MOVE_Q_TIME
                            , handler.podiums[currentPod].PlayerIx
                            , startPos + trackLength
                            , currentPod
                             , ScreenWidth * SPEED_REL_ADD);
                        chickens.Add(NewChick);

                        var playerName = new Game1.Graphics.Text();
                        playerName.InitMe( LoadedFont.TestFontArial, NewChick.Position + new Vector2(ChickSize * 1.2f, -ChickSize * 0.11f), functions.V2((ScreenWidth * 1.0f / 1000f)), this, ObjCenter.TopLeft, handler.Player(handler.podiums[currentPod].PlayerIx).PublicName(), Color.Black, ImageLayers.Lay5);
                        var playerScore = new Game1.Graphics.Text();
                        playerScore.InitMe(LoadedFont.Digital, NewChick.Position + new Vector2(ChickSize * 1.2f, ChickSize * 0.2f), functions.V2((ScreenWidth * 1.0f / 1000f)), this, ObjCenter.TopLeft, Convert.ToString(handler.podiums[currentPod].PlayerScore), Color.Black, ImageLayers.Lay5);

                        if (handler.Challenge)
                        {
                        playerScore.Transparensy = 0;
                        }

                        // Gives the chicken, name and score the same slide so they arrive
                        // together.
                        for (int i = 0; i < 3; i++)
                        {
                            cCameraObject currentImage = null;
                            switch (i)
                            {
                                case 0:
                                    currentImage = NewChick;
                                    break;
                                case 1:
                                    currentImage = playerName;
                                    break;
                                case 2:
                                    currentImage = playerScore;
                                    break;
                            }

                            var motion = new Game1.Graphics.cImageMotion();
                            motion.InitMotion(MotionType.MOVE, this, currentImage,
                              new Vector2(slideDist, 0),
                              MotionRepeate.NO_REPEATE, MOVE_Q_TIME, true);
                        }


                        // After 1200 ms, 200 ms after the slide ends, the timer moves on to
                        // RealeaseChicken.
                        changePart.Set(1200);
                        // Score first: AddScore casts trashcan[0] to Text and reads it as the
                        // score.
                        trashcan = new List<cCameraObject>() { playerScore, playerName };

                        break;
                    }
                case Part.HidePlayer:
                    {
                        // Slides only the name and score off to the right; the chicken stays on
                        // its lane.
                        foreach (var i in trashcan)
                        {
                            var motion = new Game1.Graphics.cImageMotion();
                            motion.InitMotion(MotionType.MOVE, this, i,
                              new Vector2(slideDist, 0),
                              MotionRepeate.NO_REPEATE, MOVE_Q_TIME, true);
                        }
                        // HidePlayer does not advance itself; it waits on changePart to move on to
                        // the next ShowPlayer or to StartRace.
                        changePart.Reset();
                        break;
                    }
                case Part.RealeaseChicken:
                    {
                        // Starts a fresh drop; Time_Update then does the falling and bouncing.
                        bounces = 0;
                        fallSpeed = 0;
                        break;
                    }

                case Part.StartRace:
                    {
                        nextPart();
                        break;
                    }
                case Part.ShowQuestion:
                    {
                        qGenerator.basicCalcQuestion(handler.Difficulty - 1, true);
                        var QuestionString = qGenerator.question;
                        var Calc = functions.TextValue(QuestionString);

                        //Generate False Answer.
                        var chance = RND.NextDouble();
                        // Shows the real value with probability 0.65 (1 - 0.25 - 0.10); otherwise
                        // AnswerDiff moves it up or down, picked at random.
                        correctQuestion = chance < (1.0 - 0.25 - 0.10);

                        if (!correctQuestion)
                        {
                            var modDir = ((RND.NextDouble() < 0.5) ? 1 : -1);
                            qGenerator.AnswerDiff(ref Calc, Calc, modDir);
                           
                        }
                        // The value is trimmed to 3 decimals and framed as a statement ending in "
                        // ??".
                        QuestionString = QuestionString + " = " + Convert.ToString(functions.TrimmDecimal(Calc, 3)) + " ??";
                        question.TextString = QuestionString;

                        var motion = new Game1.Graphics.cImageMotion();
                        motion.InitMotion(MotionType.MOVE, this, question,
                          new Vector2(0, questionMoveL),
                          MotionRepeate.NO_REPEATE, MOVE_Q_TIME, true);
                        isCorrect.Visible = false;
                        // The wait starts while the question is still sliding in.
                        nextPart();
                        break;
                    }
                case Part.WaitForOne:
                    {
                        // If no buzz is accepted within 5 s, changePart moves on to ShowResult
                        // with timeRanOut still true.
                        changePart.Set(5000);

                        break;
                    }
                case Part.ShowResult:
                    {
                        // Thumb and sound follow only an accepted buzz; a timeout shows nothing.
                        if (!timeRanOut)
                        {
                            isCorrect.Visible = true;
                            isCorrect.Size = functions.V2(50);
                            var motion = new Game1.Graphics.cImageMotion();
                            motion.InitMotion(MotionType.SCALE, this, isCorrect,
                              functions.V2(50),
                              MotionRepeate.NO_REPEATE, 100, true);

                            isCorrect.Correct(correctQuestion);

                            if (correctQuestion)
                            {
                                Sound.PlaySterioSound(LoadedSound.AnswerRight, 1f, 0f);
                            }
                            else
                            {
                                Sound.PlaySterioSound(LoadedSound.AnswerWrong, 0.8f,0f);

                            }

                            
                        }
                        nextPart();
                        timeRanOut = true;
                        break;
                    }
                case Part.HideQuestion:
                    {
                        // Appends the next cycle before sliding up, so parts keeps growing until a
                        // finish replaces it.
                        parts.Add(Part.ShowQuestion);
                        parts.Add(Part.WaitForOne);
                        parts.Add(Part.ShowResult);
                        parts.Add(Part.HideQuestion);

                        var motion = new Game1.Graphics.cImageMotion();
                        motion.InitMotion(MotionType.MOVE, this, question,
                          new Vector2(0, -questionMoveL),
                          MotionRepeate.NO_REPEATE, MOVE_Q_TIME, true);
                        // The next ShowQuestion begins once the question has slid back up; setting
                        // the timer here also replaces what was left of the 5 s wait after an
                        // early buzz.
                        changePart.Set(MOVE_Q_TIME);
                        break; 
                    }
                case Part.Winner:
                    {
                       
                        Character.Chicken winner = null;
                        bakg.ColorAndAlfa = Color.DarkGray;
                        currentPod= 0;
                        foreach (var chicken in chickens)
                        {

                            // TimeUpdate with 0 ms reports whether this chicken has finished
                            // without moving it on.
                            bool isWinner = chicken.TimeUpdate(0);
                            if (isWinner)
                            {
                                winner = chicken;
                            }
                            var MovePos = new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.5f);
                            chicken.WinnerDance(isWinner, MovePos, this);
                            ClrColor = Color.Black;
                            // Writes the chicken's CurrentScore from its track position to the
                            // podium with the same index.
                            handler.podiums[currentPod].PlayerScore = chicken.CurrentScore(startPos, trackLength, trackScore);
                            currentPod++;
                        }
                        // Leaves 4 s for the dance before EndState.
                        changePart.Set(4000);
                        if (!handler.Challenge)
                        {
                            handler.SaveQuizz();
                        }
                             break;
                    }
                case Part.EndState:
                    {
                        if (handler.Challenge)
                        {
                            ChangeGameState = Types.ChallengeResult;
                        }
                        else
                        {
                            ChangeGameState = Types.QuizzResult;
                        }
                        break;
                    }
            }
        }


        public override void Time_Update(int DeltaTime_Ms)
        {

            // Runs when not paused, and in challenge mode even when paused, so the challenge clock
            // keeps counting through a pause.
            if(!(handler.Paused && !handler.Challenge))
            {
                if (handler.Challenge)
                {
                    handler.ChallengeTime.TimeUpdate(DeltaTime_Ms, false);
                }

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
                base.Time_Update(DeltaTime_Ms);

                // The timer is checked before the part checks below, so a part entered by the
                // timer gets its first update in the same frame.
                if (changePart.TimeUpdate(DeltaTime_Ms))
                {
                    nextPart();
                }

                // Only the newest chicken drops, since RealeaseChicken comes right after its
                // ShowPlayer.
                if (parts[currentPart] == Part.RealeaseChicken)
                {

                    // Speed grows by 0.03 per ms but is added to Ypos once per update, e.g. 0.48
                    // more per 16 ms update.
                    fallSpeed += (0.03f * DeltaTime_Ms);
                    chickens[chickens.Count - 1].Ypos += fallSpeed;
                    chickens[chickens.Count - 1].UpdateChildren();

                    float floor = floorY + chickenDistY * (chickens.Count - 1);

                    if (chickens[chickens.Count - 1].Ypos > floor)
                    {
                        bounces++;

                        // Bounces back at 40% of the speed; the fourth floor hit places the
                        // chicken with StartPos and moves on.
                        fallSpeed = -fallSpeed * 0.4f;
                        if (bounces > 3)
                        {
                            chickens[chickens.Count - 1].StartPos();

                            nextPart();
                        }

                    }
                }
                else if (parts[currentPart] == Part.AddScore)
                {


                    //scores to add...
                    float calcXpos = startPos + trackLength * ((float)handler.podiums[currentPod].PlayerScore / (float)trackScore);
                    // The score text counts down by 1 per ms while the chicken walks right at 0.25
                    // px per ms to calcXpos, e.g. score 250 of trackScore 750 with startPos 120
                    // and trackLength 800 gives about 386.7; on arrival the text is set to 0.
                    var textScore = (Text)trashcan[0];
                    int add = Convert.ToInt32(textScore.TextString);
                    add -= (int)(1f * DeltaTime_Ms);

                    chickens[chickens.Count - 1].Xpos += (0.25f * DeltaTime_Ms);
                    if (chickens[chickens.Count - 1].Xpos >= calcXpos)
                    {
                        chickens[chickens.Count - 1].Xpos = calcXpos;
                        add = 0;
                        nextPart();
                    }

                    if (add < 0)
                    {
                        add = 0;
                    }
                    textScore.TextString = Convert.ToString(add);

                }


                // Every chicken is updated each frame, and a true return is taken as that chicken
                // having finished.
                foreach (var chick in chickens)
                {
                    if (chick.TimeUpdate(DeltaTime_Ms) && !parts.Contains(Part.Winner))
                    {
                        // A finished chicken resets the script to hide the question, show the
                        // winner and end; currentPart 0 then nextPart starts at Winner, and
                        // HideQuestion is never run. Only once: the winner still over the line
                        // while it dances would be scored and saved again.
                        currentPart = 0;
                        //Winner!!

                        parts = new List<Part>();
                        parts.Add(Part.HideQuestion);
                        parts.Add(Part.Winner);
                        parts.Add(Part.EndState);
                        nextPart();

                    }
                }
            }
        }



        public override Types Type
        {
            get { return Types.ChickenRace; }
        }


    }
}
