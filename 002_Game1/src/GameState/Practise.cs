/*
 * Runs the practice mode, an endless run of arithmetic questions answered on an on-screen number
 * pad. Each frame, Time_Update reads the pad's entry, counts down the time bonus, and on submit
 * compares the entry with the question's value. A right answer adds difficulty-based points plus a
 * time share and draws a new question. A first wrong answer halves the bonus, and a second one
 * reveals the value and cuts the score. Init_GameState builds the pad, the star selector, the
 * board and the answer box, and must set the difficulty before asking the first question.
 * message() shows one short banner at a time for all feedback.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Game1.Graphics;
using Game1.Graphics.Relation;
using Game1.Timer;
using Game1.Quiz;
using Game1.GamePlay;

namespace Game1.GameState {
    class Practise: Abs {
        /// <summary>
        /// Milliseconds of time bonus given to each new question and counted down in Time_Update.
        /// </summary>
        const int START_TIME = 25000;
        /// <summary>
        /// Share of the multiplier earned per remaining bonus millisecond. Practise.cs
        /// </summary>
        const float TIME_SCOREVALUE = 0.01f;
        /// <summary>
        /// Share of the current score removed after a second wrong answer.
        /// </summary>
        const float SCORE_PENALTY = 0.25f;

        NumPad numPad;
        Difficult stars;
        blackBoard blackBoard;
        List<cImageMotion> activeMotions = new List<cImageMotion>();
        List<cCameraObject> activeMessage = new List<cCameraObject>();
        /// <summary>
        /// True until the first wrong entry on the current question. newQuestion sets it back to
        /// true.
        /// </summary>
        bool firstTry = true;
        Question qGenerator = new Question();
        TextBox boardText = new TextBox();
        TextBox answer = new TextBox();
        Text scoreText = new Text();
        int score = 0;
        /// <summary>
        /// Points for a right answer before the time share. newQuestion sets it from the
        /// difficulty, so a difficulty change takes effect on the next question.
        /// </summary>
        int multiplier = 0;
        /// <summary>
        /// Remaining bonus in milliseconds. It stops counting once it passes zero, so it can rest
        /// below zero by at most one frame's delta.
        /// </summary>
        int timeBonus = 0;
        bool killKeyUp = false;
        /// <summary>
        /// Set once "Highscore!" has been shown, so the banner is not repeated while the answers
        /// keep raising the record.
        /// </summary>
        bool highScore = false;

        public override Types Type {
            get { return Types.Practise; }
        }

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink) {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "Practice";
            ClrColor = Color.CornflowerBlue;
            List<LoadedTexture> texturesToLoad = new List<LoadedTexture>(){LoadedTexture.NumTiles, LoadedTexture.Lobby, LoadedTexture.Tiles};
            LoadTextures(Content, texturesToLoad);
            numPad = new NumPad(this, new Vector2(100,100),60, handler.ActivePlayer);
            stars = new Difficult(this, ScreenWidth, (int)(ScreenHeight * 0.5f), handler);
            stars.SetPosition(new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.7f));

            // Both components derive from the screen width: the board is half as wide as the
            // screen and its height is a quarter of the screen width.
            Vector2 wideBoardLimit = new Vector2(ScreenWidth * 0.5f, ScreenWidth * 0.25f);
            
            Vector2 boardPos = new Vector2(ScreenWidth * 0.45f, ScreenHeight * 0.2f);
            blackBoard = new blackBoard(this, boardPos, wideBoardLimit);
            boardText.InitTextBox(LoadedFont.TestFontArial, new Vector2(100,100), functions.V2(1), this, "1+1=?", Color.White, ImageLayers.TopLayer, 300);
            // Ties the question text to the board image, so the text keeps its place when the
            // board moves.
            blackBoard.Image.AddChild(boardText, new Vector2(0.1f, 0.1f), new Vector2(0.8f, 0.8f), 0f, -1, ChildType.PositionOnly);
            cImage answerBack = new cImage();
            // The answer backdrop sits below the board's top by half the board width. It is
            // hidden, but its position and width still place and size the answer box.
            answerBack.QuickInit(LoadedTexture.Tiles, new Vector2(boardPos.X, boardPos.Y + wideBoardLimit.X / 2), new Vector2(wideBoardLimit.X, wideBoardLimit.X / 2), 29, Vector2.One, this, false, ImageLayers.PointerBack, true);
            answerBack.Visible = false;
            answer.InitTextBox(LoadedFont.TestFontArial, new Vector2(3, 3) + answerBack.Position , Vector2.One, this, "0", Color.White, ImageLayers.PointerFront, answerBack.Width * 0.9f);
            // The difficulty is lowered by eight steps before newQuestion runs, so the first
            // question and its multiplier use the lowered level.
            changeDifficulty(-8);
            newQuestion();
            message("Current Highscore: " + Convert.ToString(handler.getPracHighScore()));
            scoreText.InitMe(LoadedFont.Digital, new Vector2(ScreenWidth * 0.1f, ScreenHeight * 0.1f), HalfVector, this, ObjCenter.TopLeft, "0", Color.Black, ImageLayers.Lay7);
            // Copies the handler's control setting into the pad. OverridedControls copies it again
            // after control is regained.
            numPad.QuickControl = handler.AdvancedControl;
        }

        /// <summary>
        /// Adds points and clamps the total at zero, so a penalty can never make the score
        /// negative. Returns the handler's PracticeScore answer, which Time_Update treats as "this
        /// is a new high score".
        /// </summary>
        public bool changeScore(int add) {
            score += add;
            if (score < 0) {
                score = 0;
            }
            scoreText.TextString = Convert.ToString(score);
            return handler.PracticeScore(score);
        }

        public override void ExitGameState() {
            handler.SaveFile(true);
        }

        public override void Key_Event(Microsoft.Xna.Framework.Input.Keys key, bool bPressed, string input) {
            // Escape pauses the game on release only. Every other key, both press and release,
            // goes to the number pad.
            if (key == Keys.Escape) {
                if (!bPressed) {
                    handler.PauseGame();
                }
            }
            else {
                numPad.Key_Event(key, bPressed, input);
            }
        }

            /// <summary>
            /// Shows one banner: the earlier banner's objects and motions are deleted first, so a
            /// new message cuts off the old one. The backdrop spans the full width, its height is
            /// 20% of the screen width, and it is centred vertically. Over 200 ms it fades in by
            /// 0.7 while the text slides in from one screen width to the left. At 1700 ms both
            /// start leaving, and at 1900 ms the text fades out over 100 ms, so a banner lasts
            /// about two seconds.
            /// </summary>
            void message(string text) {
            foreach (cCameraObject obj in activeMessage) {
                obj.DeleteMe(this);
            }
            cImage messageBack = new cImage();
            TextBox messageText = new TextBox();
            float backSize = ScreenWidth * 0.2f;
            messageBack.QuickInit(LoadedTexture.Tiles, new Vector2(0, (ScreenHeight - backSize) / 2), new Vector2(ScreenWidth, backSize), 0, Vector2.One, this, false, ImageLayers.Lay2, true);
            messageBack.Transparensy = 0f;
            messageText.InitTextBox(LoadedFont.TestFontArial, new Vector2(ScreenWidth * 0.5f, messageBack.Ypos + messageBack.Height * 0.1f), functions.V2(1), this, "", Color.Black, ImageLayers.Lay1, ScreenWidth * 0.7f);
            activeMessage = new List<cCameraObject>(){messageBack, messageText};
            messageBack.Transparensy = 0f;
            messageText.Xpos = ScreenWidth * 0.5f;

            cImageMotion backFadeIN = new cImageMotion();
            cImageMotion backFadeOUT = new cImageMotion();
            foreach (cImageMotion element in activeMotions) {
                element.DeleteMe(this);
            }
            activeMotions.Clear();
            activeMotions = new List<cImageMotion>(){backFadeIN, backFadeOUT, new cImageMotion(), new cImageMotion(), new cImageMotion()};
            messageText.Transparensy = 1f;
            messageText.TextString = text;
            // Motions created with false are the ones handed to a MotionTrigger. They run at the
            // trigger's delay rather than at once.
            backFadeIN.InitMotion(MotionType.TRANSPARENSY, this, messageBack, new Vector2(0.7f, 0), MotionRepeate.NO_REPEATE, 200, true);
            backFadeOUT.InitMotion(MotionType.TRANSPARENSY, this, messageBack, new Vector2(-0.7f, 0), MotionRepeate.NO_REPEATE, 200, false);
            MotionTrigger backFade = new MotionTrigger(this, 1700, backFadeOUT);
            
            messageText.Center = true;
            messageText.Position = new Vector2(ScreenWidth * 0.15f, messageBack.Ypos + messageBack.Height * 0.1f);
            // The text starts a full screen width to the left, so the +ScreenWidth move brings it
            // back to its set position.
            messageText.Xpos -= ScreenWidth;
            activeMotions[2].InitMotion(MotionType.MOVE, this, messageText, new Vector2(ScreenWidth, 0), MotionRepeate.NO_REPEATE, 200, true);
            activeMotions[3].InitMotion(MotionType.MOVE, this, messageText, new Vector2(ScreenWidth, 0), MotionRepeate.NO_REPEATE, 200, false);
            MotionTrigger messageMove = new MotionTrigger(this, 1700, activeMotions[3]);
            activeMotions[4].InitMotion(MotionType.TRANSPARENSY, this, messageText, new Vector2(-1, 0), MotionRepeate.NO_REPEATE, 100, false);
            MotionTrigger messageFade = new MotionTrigger(this, 1900, activeMotions[4]);
        }

        public override void Time_Update(int DeltaTime_Ms) {
            bool nextQuestion = false;
            string userEntry = "";
            // The pad reports both whether the entry was submitted this frame and the entry so
            // far. The answer box mirrors the entry every frame.
            numPad.UpdateMe(ref nextQuestion, ref userEntry);
            answer.TextString = userEntry;
            base.Time_Update(DeltaTime_Ms);
            bool newHighScore;
            if (timeBonus > 0) {
                timeBonus -= DeltaTime_Ms;
            }
            if (nextQuestion) {
                // Both sides are rounded to 6 decimals (the most a product of two 3-decimal numbers
                // has), so float noise such as 250.48899999999998 for 372.489-122 does not make a
                // right entry wrong.
                if (Math.Round(functions.UnsafeTextVal(userEntry), 6) == Math.Round(functions.TextValue(qGenerator.question), 6)) {
                    // The gain is the multiplier plus multiplier × 0.01 × remaining ms, truncated.
                    // For example, a multiplier of 6 with 20000 ms left gives about 6 + 1200
                    // points, and a bonus at or below zero leaves about the multiplier alone.
                    newHighScore = changeScore(multiplier + (int)((multiplier * TIME_SCOREVALUE) * timeBonus));
                    if (newHighScore && highScore == false) {
                        message("Highscore!");
                        highScore = true;
                    }
                    else {
                        // A new question starts with 25000 ms, so "Great" needs an answer within
                        // about 5 s and "Good" within about 12.5 s. After a wrong first try the
                        // bonus is at most 12500, so neither message can show.
                        if (timeBonus > 20000) {
                            message("Great, Time bonus!");
                        }
                        else if (timeBonus > 12500) {
                            message("Good, Fast thinking!");
                        }
                        else {
                            message("Correct!");
                        }
                        // A right answer that is not a record clears the flag, so the next record
                        // announces "Highscore!" again.
                        if (!newHighScore) {
                            highScore = false;
                        }
                    }
                    newQuestion();
                }
                else {
                    if (firstTry) {
                        message("Wrong! try again..");
                        firstTry = false;
                        // Clears the entry for a retry on the same question. newQuestion passes
                        // true to Reset instead.
                        numPad.Reset(false);
                        timeBonus = timeBonus / 2;
                    }
                    else {
                        message("No, it should be " + Convert.ToString(Math.Round(functions.TextValue(qGenerator.question), 6)));
                        newQuestion();
                        // Removes a quarter of the score, truncated. For example, 150 loses 37 and
                        // becomes 113. At 0 there is nothing to lose.
                        changeScore(-(int)(score * SCORE_PENALTY));

                    }

                }
            }
        }

        /// <summary>
        /// Resets the bonus and the first-try flag, then draws a question. If the draw matches the
        /// text already on the board, it redraws up to twice more, so a repeat is less likely but
        /// still possible.
        /// </summary>
        void newQuestion() {
            timeBonus = START_TIME;
            firstTry = true;
            qGenerator.basicCalcQuestion(handler.Difficulty, true);
            string text = qGenerator.question;
            if (boardText.TextString == text) {
                qGenerator.basicCalcQuestion(handler.Difficulty, true);
                text = qGenerator.question;
                if (boardText.TextString == text) {
                    qGenerator.basicCalcQuestion(handler.Difficulty, true);
                    text = qGenerator.question;
                }
            }
            boardText.TextString = text;
            numPad.Reset(true);
            // Multiplier per difficulty level 0 to 8. Any other value gives 0, so right answers
            // would then score nothing.
            switch (handler.Difficulty) {
                case 0: multiplier = 1; break;
                case 1: multiplier = 2; break;
                case 2: multiplier = 3; break;
                case 3: multiplier = 6; break;
                case 4: multiplier = 10; break;
                case 5: multiplier = 14; break;
                case 6: multiplier = 22; break;
                case 7: multiplier = 34; break;
                case 8: multiplier = 50; break;
                default: multiplier = 0; break;
            }
        }

        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick) {
            numPad.Pad_Event(MoveValue, bLeftPad, ContolIx, keyDownEvent, steppingTick);
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx) {
            // A release is swallowed once while killKeyUp is set, and the flag is cleared.
            if (!bPressed && killKeyUp) {
                killKeyUp = false;
            }
            else {
                // Only controller indices below 4 are handled. The pad gets both press and
                // release, while the actions below run on release only.
                if (ContolIx < 4) {
                    numPad.Button_Event(Button, bPressed, ContolIx);
                    if (!bPressed) {
                        switch (Button) {
                            case numBUTTON.BACK:
                                handler.ShowHelp();
                                break;
                            case numBUTTON.LB:
                                // The shoulder buttons step the difficulty down or up by one.
                                changeDifficulty(-1);
                                break;
                            case numBUTTON.RB:
                                changeDifficulty(1);
                                break;
                            case numBUTTON.START:
                                handler.PauseGame();
                                break;
                        }
                    }

                }
            }
        }

        public override void OverridedControls(bool lostControl) {
            if (!lostControl) {
                numPad.QuickControl = handler.AdvancedControl;
            }
        }

        public override void Cheat_Event(int code) {
            if (code == 1) {
                changeDifficulty(-1);
            }
            else if (code == 2) {
                changeDifficulty(1);
            }
            else if (code == 3) {
                handler.SaveFile(true);
            }

        }

        /// <summary>
        /// Updates the star selector first, then has the generator read the difficulty from the
        /// same handler. The current question and its multiplier stay as they are until newQuestion
        /// runs.
        /// </summary>
        private void changeDifficulty(int dir) {
            stars.ChangeDifficult(dir, handler);
            qGenerator.ChangeDiff(handler);
        }

        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick) {
            numPad.Dpad_Event(MoveValue, ContolIx, keyDownEvent, steppingTick);
        }

        public override void DpadUp_Event(int ContolIx) {
            numPad.padUpEvent();
        }

        public override void PadUp_Event(bool bLeftPad, int ContolIx) {
            // Only the left stick's release reaches the pad. A D-pad release always does.
            if (bLeftPad) {
                numPad.padUpEvent();
            }
        }

    }
}
