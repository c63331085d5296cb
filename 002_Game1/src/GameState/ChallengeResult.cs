/*
 * Runs the results screen after a challenge. It reveals a score breakdown step by step in an info
 * document while a displayed score counts toward the final value. Init_GameState reads the first
 * podium, computes the final score up front and writes the heading. Time_Update steps addState
 * through states 0 to 6 on stateTimer, moves currentScore toward its target five points per frame,
 * rebuilds the document when the player's name changes, and spawns rising hearts beside the mouse.
 * Pressing A skips the reveal, then saves the score and shows the list, then returns to the head
 * menu; X renames the player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Game1.Graphics;
using Game1.Character;
using Game1.Timer;
using Game1.Quiz;
using Game1.GameState;
using Game1.Graphics.Relation;
using System.Threading;
using Game1.GamePlay;

namespace Game1.GameState
{
    class ChallengeResult : Abs
    {
        /// <summary>
        /// Pause in ms after a value line of the breakdown; heading lines use MOVE_HEAD_TIME
        /// instead.
        /// </summary>
        const int MOVE_TIME = 1500;
        const int MOVE_HEAD_TIME = 600;
        const int START_SCORE = 1000;
        cImage happyMouse;
        Text result = new Text();
        protected Timer.Basic stateTimer = new Basic();
        Timer.Basic hartTimer = new Timer.Basic();
        Timer.Basic refreshTimer = new Timer.Basic();

        Game1.Graphics.Relation.Document infoDoc;

        /// <summary>
        /// currentScore is the animated value on screen; realScore is the final score fixed in
        /// Init_GameState.
        /// </summary>
        int currentScore = START_SCORE;
        int realScore = START_SCORE;
        /// <summary>
        /// currentState is the next addState step; addScore holds the points still to be moved into
        /// currentScore.
        /// </summary>
        int currentState = 0;
        int addScore = 0;
        int seconds;
        int missed = 0;

        /// <summary>
        /// done is set once step 6 has run; showHighScore is set once the score list has replaced
        /// the breakdown; jump makes the remaining steps follow with no delay.
        /// </summary>
        bool done = false;
        bool showHighScore = false;
        bool jump = false;

        /// <summary>
        /// The last name shown, compared on every refresh to detect a rename.
        /// </summary>
        string oldName = "";
        int pIndex = 0;

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);

            DebugText = "Challenge Result";

            LoadTextures(Content, new List<LoadedTexture> { LoadedTexture.Tiles, LoadedTexture.WhiteBlock, LoadedTexture.Lobby });

            ClrColor = Color.LightGreen;

            handler.Challenge = true;

            cImage background = new cImage();
            background.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(ScreenWidth, ScreenHeight), (int)TilePos_Tiles.skygradient, Vector2.One, this, false, ImageLayers.Background, true);

            happyMouse = new cImage();
            float width = ScreenWidth * 0.15f;
            happyMouse.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.15f), functions.V2(width), (int)TilePos_Tiles.MouseHappy, functions.V2(2), this, false, ImageLayers.Lay9, true);

            hartTimer.Set(100);
            stateTimer.Set(MOVE_TIME);

            infoDoc = new Game1.Graphics.Relation.Document();
            infoDoc.InitDoc(this, new Vector2(ScreenWidth * 0.33f, ScreenHeight * 0.1f), new Vector2(ScreenWidth * 0.5f, ScreenHeight), false, ImageLayers.Lay9);

            Podium podium;
            // Without podiums, a fallback podium for player 0 is built so the screen can still
            // run.
            if(handler.podiums != null)
                podium = handler.podiums[0];
            else
                podium = new Podium(null, handler.Player(0), 0, Avatar.Cat, true);
            pIndex = podium.PlayerIx;
            missed = podium.Misses;


            //show current state:
            addState(-1, false);

            // Stored here so the first refresh does not rebuild the document.
            oldName = handler.Player(podium.PlayerIx).PublicName();
            infoDoc.GenerateDocument();

            // The initial string only sizes the Score label placed above it; Time_Update
            // overwrites it every frame.
            result.InitMe(LoadedFont.Digital, new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.6f), functions.V2(0.7f), this, ObjCenter.TopLeft, "36000", Color.Black, ImageLayers.Lay5);

            Text score = new Text();
            // The label sits 0.8 of the result text's measured height above the result.
            score.InitMe(LoadedFont.TestFontArial, result.Position + new Vector2(0, -result.MesureText(this).Y * 0.8f), functions.V2(0.6f), this, ObjCenter.TopLeft, "Score:", Color.DarkBlue, ImageLayers.Lay5);

            refreshTimer.Set(500);
                
            seconds = handler.ChallengeTime.Seconds();
            // Example: 90 seconds at difficulty 2 with 1 miss gives 1000 - 90 +
            // 2*CHALLENGE_DIFF_BONUS - CHALLENGE_MISS_DRAW. The breakdown later animates toward
            // this same value.
            realScore = START_SCORE - seconds + handler.Difficulty * PublicConstants.CHALLENGE_DIFF_BONUS - missed * PublicConstants.CHALLENGE_MISS_DRAW;
            Sound.PlayMusic(LoadedSong.Winner1, 1, false);
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            // Acts on button release only.
            if (!bPressed)
            {
                if (Button == numBUTTON.A || Button == numBUTTON.BigButton)
                {
                    // After the reveal, the first A press shows the score list and the next one
                    // saves and goes to the head menu.
                    if (done)
                    {
                        if(showHighScore)
                        {
                            handler.SaveFile(true);
                            ChangeGameState = Types.HeadMenu;
                        }
                        else
                        {
                            // In trial mode the BuyOrDie dialog is raised before the list is
                            // shown.
                            if(handler.TrialMode)
                                handler.dialog(DialogeType.BuyOrDie);
                            showScoreList();
                           
                        }
                    }
                    else
                    {
                        // Before done, A only makes later step delays zero; the step already
                        // waiting still runs out its time.
                        jump = true;
                    }
                }
                else if (Button == numBUTTON.X)
                {
                    if (done && !showHighScore)
                        handler.ChangeName(pIndex);
                }
            }
        }
        void showScoreList()
        {
            // The guard keeps the score from being recorded twice, since both the A button and
            // TextInputEvent call this method.
            if (done && !showHighScore)
            {
                handler.saveChallenge.PracticeScore(realScore, handler.Player(pIndex).PublicName());
                
                showHighScore = true;

                // Replacing File clears the breakdown before the high-score table is written into
                // the document.
                infoDoc.File = new Graphics.Relation.Doc.DocFile();

                HelpText describeText = new HelpText();
                describeText.HighScore(ref infoDoc, 2, handler);
                describeText.button(ref infoDoc, TilePos_Tiles.A, "Continue");
                infoDoc.GenerateDocument();

                handler.SaveQuizz();
                
            }

        }

        /// <summary>
        /// Any text input event shows the score list, as long as the reveal is done and the list is
        /// not shown yet.
        /// </summary>
        public override void TextInputEvent(string input)
        {
            showScoreList();
        }
        void BRIfRoom()
        {
            // Spacing breaks are added only on screens taller than 700 pixels.
            if (ScreenHeight > 700)
                infoDoc.BR();
        }
        /// <summary>
        /// Appends the document text for one step and returns the delay in ms before the next step:
        /// -1 is the heading, 0/1 time, 2/3 difficulty, 4/5 misses, and 6 adds the buttons and sets
        /// done. changeScore is true only during the timed reveal, so rebuilds after a rename add
        /// no points.
        /// </summary>
        int addState(int state, bool changeScore)
        {
            int currentTime = MOVE_TIME;

            switch (state)
            {
                case -1:
                    infoDoc.addText("Challenge Result", Align.Left, TextStyle.HeadSmall);
                    break;

                case 0:
                    infoDoc.addText("Time Score (" + handler.ChallengeTime.TimerText() + "):", Align.Left, TextStyle.ImageText);
                    currentTime = MOVE_HEAD_TIME;
                    break;
                case 1:
                    string timeText = handler.ChallengeTime.TimerText();
                    infoDoc.addText(timeText + " = -" + Convert.ToString(seconds), Align.Left, TextStyle.Body);
                    BRIfRoom();
                    // This assigns rather than adds, so the time step replaces whatever was left
                    // in addScore.
                    if (changeScore)
                        addScore = -seconds;
                    break;



                case 2:
                    // Difficulty is shown one-based, so Difficulty 0 reads lvl1.
                    infoDoc.addText("Difficulty Bonus (lvl" + Convert.ToString(handler.Difficulty + 1) + "):", Align.Left, TextStyle.ImageText);
                    currentTime = MOVE_HEAD_TIME;
                    break;
                case 3:
                    infoDoc.addText("+" + Convert.ToString(handler.Difficulty * PublicConstants.CHALLENGE_DIFF_BONUS), Align.Left, TextStyle.Body);
                    BRIfRoom();
                    if (changeScore)
                        addScore += handler.Difficulty * PublicConstants.CHALLENGE_DIFF_BONUS;
                    break;

                case 4:
                    infoDoc.addText("Missed Questions (" + Convert.ToString(missed) + "):", Align.Left, TextStyle.ImageText);
                    currentTime = MOVE_HEAD_TIME;
                    break;
                case 5:
                    infoDoc.addText("-" + Convert.ToString(missed * PublicConstants.CHALLENGE_MISS_DRAW), Align.Left, TextStyle.Body);
                    BRIfRoom();
                    if (changeScore)
                        addScore -= missed * PublicConstants.CHALLENGE_MISS_DRAW;
                    break;

                case 6:
                    HelpText help = new HelpText();
                    help.button(ref infoDoc, TilePos_Tiles.A, "Continue");

                    // Change Name is offered only when realScore qualifies as a practice high
                    // score. The !done check keeps a rebuild from creating a second Highscore!
                    // label.
                    if (handler.saveChallenge.ReachPractiseScore(realScore))
                    {
                        help.button(ref infoDoc, TilePos_Tiles.X, "Change Name ("+handler.Player(pIndex).PublicName()+")");
                        if (!done)
                        {
                            Graphics.Text highscoreText = new Graphics.Text();
                            highscoreText.InitMe(LoadedFont.Comic, result.Position + new Vector2(-10, result.MesureText(this).Y), functions.V2(1), this, ObjCenter.TopLeft, "Highscore!", Color.DarkBlue, ImageLayers.AvatarFront);
                            highscoreText.Rotation -= 0.07f;
                        }
                        
                    }
                    done = true;
                    break;
            }


            return currentTime;
        }

        public override void Time_Update(int DeltaTime_Ms)
        {
            // Once the score list is shown, the rebuilds and breakdown steps stop, but the score
            // count and hearts keep going.
            if (!showHighScore)
            {
                if (refreshTimer.TimeUpdate(DeltaTime_Ms))
                {
                    // Every 500 ms, if the name changed after done, the whole breakdown from -1 to
                    // 6 is rebuilt with changeScore false.
                    if (done && oldName != handler.Player(pIndex).PublicName())
                    {
                        oldName = handler.Player(pIndex).PublicName();

                        infoDoc.File = new Graphics.Relation.Doc.DocFile();

                        for (int i = -1; i < 7; i++)
                        {
                            addState(i, false);
                        }
                        infoDoc.GenerateDocument();

                    }

                    refreshTimer.Reset();
                }

                // After done, stateTimer is ignored, so currentState stops at 7.
                if (stateTimer.TimeUpdate(DeltaTime_Ms) && !done)
                {
                    int currentTime = addState(currentState, true);
                    infoDoc.GenerateDocument();

                    if (jump) currentTime = 0;
                    stateTimer.Set(currentTime);
                    currentState++;
                }
            }
            //update score
            if (addScore != 0)
            {
                int add = 0;
                // The score moves by at most 5 per frame and any remainder of 5 or less is applied
                // at once; e.g. addScore -12 moves by -5, -5, then -2.
                if (Math.Abs(addScore) > 5)
                    add = 5 * functions.Sign(addScore);
                else
                    add = addScore;
                addScore -= add;
                currentScore += add;
            }
            result.TextString = Convert.ToString(currentScore);

            // The heart timer gets a random 0 to 9 ms instead of the frame delta, so the 100 ms
            // spawn interval depends on frame count.
            if (hartTimer.TimeUpdate(RND.Next(10)))
            {

                cImage hart = new cImage();
                hart.QuickInit(LoadedTexture.Tiles, happyMouse.Position + new Vector2(happyMouse.Width * 0.6f * (float)RND.NextDouble() + 20, 30 * (float)RND.NextDouble()), functions.V2(happyMouse.Width * (0.2f + 0.3f * (float)RND.NextDouble())), (int)TilePos_Tiles.heart, Vector2.One, this, true, ImageLayers.Backg2, true);

                // Cases 2 and 4 both pick green, so green comes up twice as often as each other
                // color.
                switch (RND.Next(6))
                {
                    case 0: hart.ColorAndAlfa = Color.Red; break;
                    case 1: hart.ColorAndAlfa = Color.Pink; break;
                    case 2: hart.ColorAndAlfa = Color.Green; break;
                    case 3: hart.ColorAndAlfa = Color.Blue; break;
                    case 4: hart.ColorAndAlfa = Color.Green; break;
                    case 5: hart.ColorAndAlfa = Color.Yellow; break;
                }
                int time = 5000 + RND.Next(1000);
                // 0.785398 is about pi/4, so the tilt is random within plus or minus pi/8 radians.
                hart.Rotation = -0.785398f / 2 + 0.785398f * (float)RND.NextDouble();


                cImageMotion scale = new cImageMotion();
                // The scale motion is given two thirds of the full size as its target before the
                // heart is shrunk to one third of it.
                scale.InitMotion(MotionType.SCALE, this, hart, hart.Size * 0.66f, MotionRepeate.NO_REPEATE, 200, true);
                hart.Size *= 0.33f;
                cImageMotion rise = new cImageMotion();
                rise.InitMotion(MotionType.MOVE, this, hart, new Vector2(-0.2f + (float)RND.NextDouble() * 0.4f, -ScreenHeight), MotionRepeate.NO_REPEATE, time, true);

                // Uses the same duration as the rise motion.
                ImageTerminator terminator = new ImageTerminator(time, hart, this);
                hartTimer.Reset();
            }

            base.Time_Update(DeltaTime_Ms);
        }

    }
}
