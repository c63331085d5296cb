/*
 * Runs one player's quiz stand: a podium with an animal avatar, a buzzer lamp, score text, a
 * pressed-button sign and a particle emitter for reactions. buttonEvent records the first button
 * pressed in each round and lights the lamp, and Reset clears it for the next question. GiveScore
 * judges the press and starts a timed sequence that Time_Update advances one stage at a time. The
 * stages show the button, show a check or fail mark, float the points and count them onto the
 * score, play the emotion, then restore the avatar and raise Done.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brainimals.Graphics;

namespace Brainimals.Quiz
{
    class Podium
    {
        /// <summary>
        /// Stages run in declaration order because Time_Update advances them with ++, so reordering
        /// the enum changes the sequence.
        /// </summary>
        private enum GiveScorePart { NoScorePart,Start,ShowSigns, ShowIfCorrect, GetScore, Emotion, StopEmotion, NextPart};

        private Brainimals.GameState.Quizz currentState;
        
        //Parts of podium
        Image_TextBox pod = new Image_TextBox();
        cImage_Child avatar = new cImage_Child();
        /// <summary>
        /// Avatar frame indices: entry 0 is restored at StopEmotion, 1 is shown after a correct
        /// answer and 2 after a wrong one.
        /// </summary>
        int[] emotions = new int[3];
        Text_Child score = new Text_Child();
        cImage_Parent lamp = new cImage_Parent();
        cImage_Child lampLight = new cImage_Child();
        cImage_Parent buttonSign = new cImage_Parent();
        cImage_Child signCheck = new cImage_Child();

        //variables
        private GiveScorePart giveScorePart = GiveScorePart.NoScorePart;
        private int scorePartTime = 0;
        private numBUTTON pressed = numBUTTON.UNNOWN;
        private int playerScore = 0;
        /// <summary>
        /// playingScore holds the points offered this round; during scoring, addScore counts down
        /// while playerScore counts up.
        /// </summary>
        private int playingScore = 0;
        private int addScore = 0;
        private bool wasCorrect = false;

        //emotion
        cParticle emotionParticle = new cParticle();
        cParticleEmitter emotionEmitter = new cParticleEmitter();

        //public
        private bool done = false;
        public bool Done { get { return done; } }

        public Podium(Brainimals.GameState.Abs state, Brainimals.GamePlay.Player player, int posIndex)
        {
            currentState = (Brainimals.GameState.Quizz)state;

            //The stand for the podium
            pod.QuickInit(LoadedTexture.Quizz, new Vector2(posIndex, 2),
                Vector2.One, (int)TilePos_Quizz.Pod, new Vector2(2, 2), state, false, ImageLayers.Lay8, false);
            avatar.Child_QuickInit(pod, Vector2.One, new Vector2(0, -1), 0, LoadedTexture.Quizz,
                (int)TilePos_Quizz.Animal1, new Vector2(2, 2), state, false);

            emotions[0] = 30;
            emotions[1] = 32;
            emotions[2] = 34;

            emotionParticle.QuickInit(LoadedTexture.Quizz, Vector2.Zero, new Vector2(0.35f, 0.35f),
                (int)TilePos_Quizz.Star, Vector2.One, state, true, ImageLayers.PointerBack, false);

            // Centres the emitter on the avatar.
            Vector2 emotionEmitterPos = avatar.Position + new Vector2(avatar.Size.X * 0.5f, avatar.Size.Y * 0.5f);
            float particleRandom = 0.004f;
            emotionEmitter.Init_Emitter(emotionParticle, 0, state, emotionEmitterPos, new Vector2(0.01f, 0.01f), 4, 8, true, 4000,
                new Vector2(-particleRandom, -particleRandom), new Vector2(particleRandom, particleRandom), false, Vector2.Zero, 200, 300, 
                20, new Vector2(0.2f, 0.2f), 0.2f, 0.5f, 0, ImageLayers.PointerBack, ImageLayers.Lay9, true);
            // Takes the emitter out of the state's emitter list right after setup; the Emotion
            // stage later calls ResetMe(4000) on it.
            currentState.listEmitters.Remove(emotionEmitter);

            lamp.Child_QuickInit(pod, new Vector2(0.4f, 0.4f), new Vector2(0.1f, -0.36f), 0, LoadedTexture.Quizz,
                (int)TilePos_Quizz.Buzz, Vector2.One, state, false);
            // Lamp and light layers are set after Child_QuickInit, which replaces the
            // parent-derived layer it assigned.
            lamp.Layer = ImageLayers.Lay9;
            lampLight.Child_QuickInit(lamp, Vector2.One, Vector2.Zero, 0, LoadedTexture.Quizz,
                (int)TilePos_Quizz.BuzzLight, Vector2.One, state, false);
            lampLight.Layer = ImageLayers.Lay8;

            score.InitMe(LoadedFont.Digital, new Vector2(posIndex + 0.88f, 2.18f), new Vector2(0.4f, 0.4f),
                state, TextCenter.TopRight, "0", Color.LightGreen, ImageLayers.Lay7);
            score.InStaticCam = false;

            buttonSign.QuickInit(LoadedTexture.Tiles, pod.Position + new Vector2(0.8f, -0.8f), new Vector2(0.25f, 0.25f),
                0, Vector2.One, state, false, ImageLayers.Lay2, false);
            buttonSign.Visible = false;
            signCheck.Child_QuickInit(buttonSign, Vector2.One, new Vector2(.5f, 0.5f), 0, LoadedTexture.Quizz,
                (int)TilePos_Quizz.Star, Vector2.One, state, false);
            signCheck.Visible = false;
        }
        public void Time_Update(int DeltaTime_Ms)
        {
            TilePos_Tiles sign;
            // Adds one point per call, not per millisecond, so 10 points take 10 updates.
            if (addScore > 0)
            {
                addScore--;
                playerScore++;
                score.TextString = Convert.ToString(playerScore);
                score.Centertext( TextCenter.TopRight,currentState);
            }
            if (giveScorePart != GiveScorePart.NoScorePart)
            {
                scorePartTime -= DeltaTime_Ms;
                // The check is strictly below zero, so a stage with 0 ms still waits for one
                // update that has elapsed time.
                if (scorePartTime < 0)
                {
                    // Moves to the next stage before acting on it, so each case sets the wait
                    // before the stage after it.
                    giveScorePart++;
                    switch (giveScorePart)
                    {
                        case GiveScorePart.ShowSigns:
                            scorePartTime = 500;
                            // A player who never pressed gets no sign and no mark.
                            if (pressed != numBUTTON.UNNOWN)
                            {
                                buttonSign.Visible = true;
                                signCheck.Visible = false;
                                // A is the default and B, X and Y override it; the enum value
                                // doubles as the tile frame column.
                                sign = TilePos_Tiles.A;
                                switch (pressed)
                                {
                                    case numBUTTON.B: sign = TilePos_Tiles.B; break;
                                    case numBUTTON.X: sign = TilePos_Tiles.X; break;
                                    case numBUTTON.Y: sign = TilePos_Tiles.Y; break;
                                }
                                buttonSign.NewFrame(new Vector2((int)sign, 0));
                            }
                            break;

                        case GiveScorePart.ShowIfCorrect:
                            scorePartTime = 500;
                            if (pressed != numBUTTON.UNNOWN)
                            {
                                signCheck.Visible = true;
                                if (wasCorrect)
                                    signCheck.NewFrame(new Vector2((int)TilePos_Quizz.Star, 0));
                                else
                                    signCheck.NewFrame(new Vector2((int)TilePos_Quizz.Fail, 0));
                            }
                            break;

                        case GiveScorePart.GetScore:
                            scorePartTime = 500;
                            // Floats the earned points upward by 2 over 5000 ms while swaying 0.1
                            // sideways every 800 ms, and gives an ImageTerminator the same 5000
                            // ms. Setting addScore starts the count-up.
                            if (wasCorrect)
                            {
                                Vector2 textPos = avatar.Position + new Vector2(avatar.Size.X * 0.5f, avatar.Size.Y * 0.5f);
                                addScore = playingScore;
                                Text text = new Text();
                                text.InitMe(LoadedFont.Comic, textPos, Vector2.One, currentState,
                                    TextCenter.CenterAll, Convert.ToString(playingScore), Color.DarkGray, ImageLayers.Lay1);
                                text.InStaticCam = false;
                                cImageMotion textMoveFront = new cImageMotion();
                                textMoveFront.InitMotion(MotionType.MOVE, currentState, text, new Vector2(0, -2),
                                    MotionRepeate.LOOP, 5000, true);
                                cImageMotion textMoveSide = new cImageMotion();
                                textMoveSide.InitMotion(MotionType.MOVE, currentState, text, new Vector2(.1f, 0),
                                    MotionRepeate.BACK_N_FORWARD, 800, true);
                                Timer.ImageTerminator textTimer = new Brainimals.Timer.ImageTerminator(5000, text, 
                                    currentState);
                            }
                            break;

                        case GiveScorePart.Emotion:
                            scorePartTime = 1000;
                            if (wasCorrect)
                            {
                                avatar.NewFrame(new Vector2(emotions[1], 0));
                                emotionParticle.NewFrame(new Vector2((int)TilePos_Quizz.Star, 0));
                            }
                            else
                            {
                                avatar.NewFrame(new Vector2(emotions[2], 0));
                                emotionParticle.NewFrame(new Vector2((int)TilePos_Quizz.Fail, 0));

                            }
                            emotionEmitter.ResetMe(4000);
                            break;

                        case GiveScorePart.StopEmotion:
                            scorePartTime = 100;
                            buttonSign.Visible = false;
                            avatar.NewFrame(new Vector2(emotions[0], 0));
                            break;

                        // scorePartTime is not reset here and stays negative, so the next update
                        // steps past NextPart into default and returns to NoScorePart.
                        case GiveScorePart.NextPart:
                            pressed = numBUTTON.UNNOWN;
                            done = true;
                            break;

                        default:
                            giveScorePart = GiveScorePart.NoScorePart;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Staggers podiums by 500 ms per position, so position 2 starts its sequence after 1000
        /// ms. Correctness is fixed at this call from the button already pressed.
        /// </summary>
        public void GiveScore(int rightAnswer, int posIndex)
        {
            done = false;
            giveScorePart = GiveScorePart.Start;
            scorePartTime = 500 * posIndex;
            wasCorrect = CorrectButton(rightAnswer);
        }
        /// <summary>
        /// Maps answer index 0 to 3 onto A, B, X and Y and compares the result with the recorded
        /// press.
        /// </summary>
        public bool CorrectButton(int rightAnswer)
        {
            numBUTTON rightPressedButton = numBUTTON.UNNOWN;
            switch (rightAnswer)
            {
                case 0: rightPressedButton = numBUTTON.A; break;
                case 1: rightPressedButton = numBUTTON.B; break;
                case 2: rightPressedButton = numBUTTON.X; break;
                case 3: rightPressedButton = numBUTTON.Y; break;
            }
            return (pressed == rightPressedButton);
        }

        /// <summary>
        /// Only the first press of a round is kept and lights the lamp, but playingScore is
        /// overwritten on every call.
        /// </summary>
        public void buttonEvent(numBUTTON button, int score)
        {
            playingScore = score;
            if (pressed == numBUTTON.UNNOWN)
            {
                pressed = button;
                lampLight.Visible = true;
            }
        }
        /// <summary>
        /// Clears the press and the lamp, and leaves the scoring sequence untouched.
        /// </summary>
        public void Reset()
        {
            pressed = numBUTTON.UNNOWN;
            lampLight.Visible = false;
        }

        public bool IsPressed()
        {
            if (pressed == numBUTTON.UNNOWN)
                return false;
            return true;
        }
    }
}
