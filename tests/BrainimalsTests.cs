// The jobs of the earlier program (001_Brainimals), played through the real game as Program.Main
// builds it. Control 4: Space = A, D2-D4 = B/X/Y, D0 = BigButton, Enter = START, Back = BACK,
// arrows = D-pad; control 5: Q/W/E/R = A/B/X/Y, P = BigButton.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the running game by key presses through GameDriver and checks private
    /// fields, read and written by name; enum fields are compared through their names.
    /// </summary>
    public class BrainimalsTests
    {
        /// <summary>
        /// Indexed by answer number 0 to 3 (A, B, X, Y), so abxy4[right] presses control 4's button
        /// for the right answer.
        /// </summary>
        static readonly Keys[] abxy4 = { Keys.Space, Keys.D2, Keys.D3, Keys.D4 };
        static readonly Keys[] abxy5 = { Keys.Q, Keys.W, Keys.E, Keys.R };

        static GameDriver Start() { return new GameDriver(new Brainimals.BrainimalsGame()); }
        static object Get(object o, string name) { return GameDriver.Get(o, name); }
        /// <summary>
        /// ToString turns enum fields into their names, which the tests compare as strings.
        /// </summary>
        static string Str(object o, string name) { return Get(o, name).ToString(); }
        static object At(object o, string list, int i) { return ((IList)Get(o, list))[i]; }
        static object Handler(GameDriver d) { return Get(d.Game, "handler"); }
        /// <summary>
        /// Indexes 4 and 5 in the handler's players list match controls 4 and 5.
        /// </summary>
        static object Player(GameDriver d, int i) { return At(Handler(d), "players", i); }

        // Asks for a state change the way a state does, and lets Update make it.
        static void Go(GameDriver d, string type)
        {
            // The enum type is taken from the field's current value, so the name is parsed into it
            // without this code naming the type.
            GameDriver.Set(d.State, "mChangeGameState", Enum.Parse(Get(d.State, "mChangeGameState").GetType(), type));
            d.Frames(2);
        }

        static void SignAway(GameDriver d)
        {
            // Enter is START of control 4; a second later the title must have given way to the
            // main menu.
            d.Press(Keys.Enter);
            d.Seconds(1);
            Assert.Equal("Main", Str(d.State, "mainState"));
        }

        /// <summary>
        /// Both index a name list by the current position and return the entry's name, so the quiz
        /// loop can follow its progress as text.
        /// </summary>
        static string Part(object quizz) { return At(quizz, "parts", (int)Get(quizz, "currentSecPart")).ToString(); }
        static string Section(object quizz) { return At(quizz, "sections", (int)Get(quizz, "currentSection")).ToString(); }
        /// <summary>
        /// playerScore plus addScore, so points still being counted up already count.
        /// </summary>
        static int Score(object podium) { return (int)Get(podium, "playerScore") + (int)Get(podium, "addScore"); }

        [Fact]
        public void Title_IsMainStateWithTheSignMeshSwinging()
        {
            using (GameDriver d = Start())
            {
                // Two frames bring up the Main state; the sign's first mesh must hold loaded model
                // meshes, and its X rotation must differ a second later.
                d.Frames(2);
                Assert.Equal("Main", d.State.GetType().Name);
                object sign = Get(d.State, "signG");
                Assert.NotEmpty(((Model)Get(At(sign, "meshes", 0), "model")).Meshes);
                float tilt = ((Vector3)Get(sign, "Rotation")).X;
                d.Seconds(1);
                Assert.NotEqual(tilt, ((Vector3)Get(sign, "Rotation")).X);
            }
        }

        [Fact]
        public void MainMenu_ArrowMoves_PracticeChecksToggle_QuizzOpensLobby()
        {
            using (GameDriver d = Start())
            {
                SignAway(d);
                // Right moves the selection to Challenge; Left goes back and A opens Practice.
                d.Press(Keys.Right);
                Assert.Equal("Challenge", Str(d.State, "mainSel"));
                d.Press(Keys.Left);
                d.Press(Keys.Space);
                Assert.Equal("Practice", Str(d.State, "mainState"));

                // The array is the handler's own, so later presses show in it without reading it
                // again; only entry 1 of the 7 changes.
                bool[] checks = (bool[])Get(Handler(d), "PracticeChecks");
                d.Press(Keys.Right);
                d.Press(Keys.Space);
                Assert.Equal(new[] { false, true, false, false, false, false, false }, checks);
                Assert.True((bool)Get(At(d.State, "checks", 1), "Visible"));
                d.Press(Keys.Space);
                Assert.False(checks[1]);

                // BACK returns to the menu; two steps right and A pick the quiz, and two frames
                // make the switch.
                d.Press(Keys.Back);
                Assert.Equal("Main", Str(d.State, "mainState"));
                d.Press(Keys.Right);
                d.Press(Keys.Right);
                d.Press(Keys.Space);
                d.Frames(2);
                Assert.Equal("Lobby", d.State.GetType().Name);

                // A stick held on a pad whose player is not signed in repeats: its step tick
                // comes within a second of 40 ms frames.
                MethodInfo stepTick = d.Game.GetType().GetMethod("stepTick", BindingFlags.NonPublic | BindingFlags.Instance);
                // The first returned flag is checked over 25 calls with the stick held right
                // (UnitX); any true passes.
                Assert.Contains(true, Enumerable.Range(0, 25).Select(i => ((bool[])stepTick.Invoke(d.Game, new object[] { 0, 0, Vector2.UnitX }))[0]));
            }
        }

        [Fact]
        public void Lobby_OnePlayerGetsNeed2Players_TwoJoinPickReadyAndStartTheQuizz()
        {
            using (GameDriver d = Start())
            {
                // Starts in the lobby without the title; A of control 4 joins player 4, and
                // BigButton with one player opens the Need2Players dialog, which A closes.
                Go(d, "QuizzLobby");
                d.Press(Keys.Space);
                Assert.True((bool)Get(Player(d, 4), "Joined"));
                d.Press(Keys.D0);
                Assert.Equal("DialogeBox", Str(Handler(d), "activeMessage"));
                Assert.Equal("Need2Players", Str(Handler(d), "currentDialog"));
                d.Press(Keys.Space);
                Assert.Equal("No_Message", Str(Handler(d), "activeMessage"));
                Assert.Equal("Join", Str(d.State, "lobbySection"));

                // The first key of control 5 both connects and joins it; B leaves again.
                d.Press(Keys.Q);
                Assert.True((bool)Get(Player(d, 5), "Joined"));
                d.Press(Keys.W);
                Assert.False((bool)Get(Player(d, 5), "Joined"));
                d.Press(Keys.Q);
                // With two players joined, BigButton moves on to character choice.
                d.Press(Keys.D0);
                Assert.Equal("Character", Str(d.State, "lobbySection"));

                d.Press(Keys.Right);
                Assert.Equal(5, (int)Get(Player(d, 4), "Avatar"));
                // A of each control readies its player; with both ready the lobby moves on to
                // difficulty.
                d.Press(Keys.Space);
                d.Press(Keys.Q);
                Assert.Equal("Diff", Str(d.State, "lobbySection"));
                d.Press(Keys.Right);
                Assert.Equal(4, (int)Get(Handler(d), "Difficulty"));
                // P is control 5's BigButton; the quiz then has one podium per joined player.
                d.Press(Keys.P);
                d.Frames(2);
                Assert.Equal("Quizz", d.State.GetType().Name);
                Assert.Equal(2, ((IList)Get(d.State, "podiums")).Count);
            }
        }

        [Fact]
        public void F1_JoinsAndReadiesControls4And5AtDifficulty5_StraightIntoTheQuizz()
        {
            using (GameDriver d = Start())
            {
                // F1 needs no extra frames: the quiz is up as soon as the key is pressed, at
                // difficulty 5.
                d.Press(Keys.F1);
                Assert.Equal("Quizz", d.State.GetType().Name);
                Assert.Equal(5, (int)Get(Handler(d), "Difficulty"));
                foreach (int i in new[] { 4, 5 })
                    Assert.True((bool)Get(Player(d, i), "Joined") && (bool)Get(Player(d, i), "Ready"));
                Assert.Equal(2, ((IList)Get(d.State, "podiums")).Count);
            }
        }

        // Control 4 always answers right and control 5 always wrong, through every section to the
        // result.
        [Fact]
        public void Quizz_QuestionOnScreen_RightAnswerScores_WrongDoesNot_EndsOnTheResult()
        {
            using (GameDriver d = Start())
            {
                d.Press(Keys.F1);
                object quizz = d.State;
                // The answer buttons wait off screen, and their texts with them.
                Assert.True((float)Get(At(quizz, "optTexts", 0), "Xpos") >= 800f);
                bool checkedFirst = false;
                // The guard ends a loop that no longer advances and names its section and part.
                for (int guard = 0; Section(quizz) != "ShowResult"; guard++)
                {
                    Assert.True(guard < 3000, "stuck in " + Section(quizz) + " at " + Part(quizz));
                    string part = Part(quizz);
                    if (part == "Instructions" || (part.StartsWith("WaitFor") && Str(quizz, "ctype") == "Buzzer"))
                    {
                        // Both BigButtons at once, to get past instructions and buzzer waits.
                        d.Press(Keys.D0, Keys.P);
                        continue;
                    }
                    if (!part.StartsWith("WaitFor"))
                    {
                        // Any other part that is not a wait simply gets more frames.
                        d.Frames(5, 100);
                        continue;
                    }
                    // Index 0 to 3 of the right option.
                    int right = (int)Get(quizz, "rightAnswer");
                    if (!checkedFirst)
                    {
                        // The board and the four answers have slid onto the screen, and each
                        // answer's text has followed its button.
                        d.Frames(5);
                        // Checked once, on the first question, after five frames of sliding.
                        object board = Get(quizz, "blackBoard");
                        Assert.InRange((float)Get(board, "Xpos"), 0f, 800f - (float)Get(board, "Width"));
                        for (int i = 0; i < 4; i++)
                        {
                            object button = At(quizz, "options", i);
                            float x = (float)Get(button, "Xpos");
                            Assert.InRange(x, 0f, 800f - (float)Get(button, "Width"));
                            Assert.InRange((float)Get(At(quizz, "optTexts", i), "Xpos"), x, x + (float)Get(button, "Width"));
                        }
                        Assert.EndsWith("=?", Str(Get(quizz, "boardText"), "TextString"));
                    }
                    // right ^ 1 flips the lowest bit (0 and 1 swap, 2 and 3 swap), so control 5
                    // always picks a wrong option: for right 2, control 4 presses D3 and control 5
                    // presses R.
                    d.Press(abxy4[right], abxy5[right ^ 1]);
                    if (!checkedFirst)
                    {
                        // Five seconds let the first answer be scored before the podiums are
                        // compared.
                        d.Seconds(5);
                        Assert.True(Score(At(quizz, "podiums", 0)) > 0);
                        Assert.Equal(0, Score(At(quizz, "podiums", 1)));
                        checkedFirst = true;
                    }
                }
                // The loop stops when the section is ShowResult; its part must then be EndSection.
                Assert.Equal("EndSection", Part(quizz));
                Assert.True(Score(At(quizz, "podiums", 0)) > 0);
                Assert.Equal(0, Score(At(quizz, "podiums", 1)));
                // Each right answer's floating score leaves after its 5 s; the podiums' scores stay.
                d.Seconds(6);
                // Only the two podium score texts may remain outside the static camera.
                object[] scores = { Get(At(quizz, "podiums", 0), "score"), Get(At(quizz, "podiums", 1), "score") };
                foreach (object text in (IList)Get(quizz, "renderListText"))
                    if (!(bool)Get(text, "InStaticCam"))
                        Assert.Contains(text, scores);
            }
        }

        // The quiz's own question builder, seeded: for a negative answer the four options are
        // distinct and ascending, with the right one at rightAnswer.
        [Fact]
        public void Quizz_NegativeAnswer_OptionsAscendDistinct_RightOneAtItsIndex()
        {
            using (GameDriver d = Start())
            {
                d.Press(Keys.F1);
                object quizz = d.State;
                // Seeded so the 200 questions are the same on every run.
                GameDriver.Set(quizz, "rnd", new Random(1));
                MethodInfo add = quizz.GetType().GetMethod("addQuestion", BindingFlags.NonPublic | BindingFlags.Instance);
                // addQuestion's parameter enum is parsed by name, because its type is not
                // referenced here.
                object[] mash = { Enum.Parse(add.GetParameters()[0].ParameterType, "ButtonMash") };
                int negative = 0;
                for (int i = 0; i < 200; i++)
                {
                    add.Invoke(quizz, mash);
                    string question = Str(quizz, "question");
                    // Only questions ending in =? whose value, recomputed by the game's
                    // calculator, is negative are checked.
                    if (!question.EndsWith("=?") || TextValue(question.Replace("=?", "")) >= 0)
                        continue;
                    negative++;
                    // double.Parse relies on the invariant culture that TextValue has just set.
                    double[] options = Array.ConvertAll((string[])Get(quizz, "answers"), double.Parse);
                    Assert.Equal(TextValue(question.Replace("=?", "")), options[(int)Get(quizz, "rightAnswer")], 3);
                    for (int o = 1; o < 4; o++)
                        Assert.True(options[o - 1] < options[o], question + ": " + string.Join(" ", options));
                }
                // More than ten negative cases are required, so the checks above cannot pass by
                // never running.
                Assert.True(negative > 10);
            }
        }

        [Fact]
        public void PauseMenu_Resume_BackToClassroom_ExitGameNoThenYes()
        {
            using (GameDriver d = Start())
            {
                object handler = Handler(d);
                SignAway(d);
                // START pauses, and A on the first entry resumes.
                d.Press(Keys.Enter);
                Assert.True((bool)Get(handler, "Paused"));
                d.Press(Keys.Space);
                Assert.False((bool)Get(handler, "Paused"));

                Go(d, "QuizzLobby");
                d.Press(Keys.Enter);
                // In the lobby the second entry reads Back to Classroom; choosing it unpauses and
                // returns to Main.
                Assert.Equal("Back to Classroom", Str(At(handler, "pauseTexts", 1), "TextString"));
                d.Press(Keys.Down);
                d.Press(Keys.Space);
                Assert.False((bool)Get(handler, "Paused"));
                Assert.Equal("Main", d.State.GetType().Name);

                SignAway(d);
                d.Press(Keys.Enter);
                d.Press(Keys.Down);
                d.Press(Keys.Space);
                // From the main menu the second entry asks ExitGame; B (D2) answers no and the
                // game goes on, while a second A confirms and sets EndGame.
                Assert.Equal("ExitGame", Str(handler, "currentDialog"));
                d.Press(Keys.D2);
                Assert.Equal("No_Message", Str(handler, "activeMessage"));
                Assert.False((bool)Get(handler, "EndGame"));
                d.Press(Keys.Enter);
                d.Press(Keys.Down);
                d.Press(Keys.Space);
                d.Press(Keys.Space);
                Assert.True((bool)Get(handler, "EndGame"));
            }
        }

        /// <summary>
        /// The cases cover precedence, parentheses, a leading minus, decimals and left-to-right
        /// order: 12-9+4 is 7 and 20-5-3 is 12; a zero in parentheses as divisor gives 1000, a
        /// literal 0 gives infinity.
        /// </summary>
        [Theory]
        [InlineData("12+7", 19)]
        [InlineData("20-35", -15)]
        [InlineData("6*7", 42)]
        [InlineData("42/6", 7)]
        [InlineData("12+9-4", 17)]
        [InlineData("7.5*2", 15)]
        [InlineData("5*(3+2)", 25)]
        [InlineData("10/(3-2)", 10)]
        [InlineData("10/(2-2)", 1000)]
        [InlineData("3/0", double.PositiveInfinity)]
        [InlineData("(3+2)*4", 20)]
        [InlineData("-5+3", -2)]
        [InlineData("12-9+4", 7)]
        [InlineData("20-5-3", 12)]
        [InlineData("5*(3+2)-1", 24)]
        [InlineData("2*(3+4)*2", 28)]
        [InlineData("8/(2+2)/2", 1)]
        public void Calculator_EvaluatesTheQuestionExpressions(string text, double value)
        {
            Assert.Equal(value, TextValue(text), 6);
        }

        [Fact]
        public void Calculator_LetterAfterADigit_IsNoNumber()
        {
            // A letter after a digit must surface as FormatException, which TextValue unwraps from
            // the reflection call.
            Assert.Throws<FormatException>(() => TextValue("5a+1"));
        }

        [Theory]
        [InlineData(3.14159, 3, 3.141)]
        [InlineData(12.345, 2, 12.34)]
        public void TrimmDecimal_KeepsTheDecimalsAsked(double number, int decimals, double trimmed)
        {
            // The culture is fixed first; the expected values show the extra digits cut off, not
            // rounded: 3.14159 to 3 decimals gives 3.141, not 3.142.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.Equal(trimmed, new Brainimals.Func().TrimmDecimal(number, decimals));
        }

        // The equation forms of a hard quiz, seeded: each question has one '='.
        [Fact]
        public void Quizz_EquationQuestions_HaveOneEqualsSign()
        {
            using (GameDriver d = Start())
            {
                d.Press(Keys.F1);
                object quizz = d.State;
                GameDriver.Set(quizz, "rnd", new Random(1));
                // Difficulty 8 brings in the equation forms; split on '=', each question must give
                // exactly two parts.
                GameDriver.Set(Handler(d), "Difficulty", 8);
                MethodInfo add = quizz.GetType().GetMethod("addQuestion", BindingFlags.NonPublic | BindingFlags.Instance);
                object[] mash = { Enum.Parse(add.GetParameters()[0].ParameterType, "ButtonMash") };
                for (int i = 0; i < 300; i++)
                {
                    add.Invoke(quizz, mash);
                    Assert.True(Str(quizz, "question").Split('=').Length == 2, Str(quizz, "question"));
                }
            }
        }

        [Fact]
        public void Message_AtItsEnd_TakesItsTextOffTheScreen()
        {
            using (GameDriver d = Start())
            {
                Brainimals.GameState.StateHandler handler = (Brainimals.GameState.StateHandler)Handler(d);
                // A BuzzButton message for player 0 puts its text on screen within two frames; six
                // seconds later the text must be gone.
                handler.Message(Brainimals.GamePlay.MessageType.BuzzButton, 0);
                d.Frames(2);
                Func<bool> shown = () => ((IList)Get(handler, "renderListText")).Cast<object>().Any(t => Str(t, "TextString") == "view controls");
                Assert.True(shown());
                d.Seconds(6);
                Assert.False(shown());
            }
        }

        // In full game, a pause in a state other than the title or the lobby still has its menu.
        [Fact]
        public void PauseMenu_InPractise_OffersResume()
        {
            // IsTrialMode is static and shared, so the finally block sets it back to true even
            // when an assert fails, leaving later tests in trial mode.
            Guide.IsTrialMode = false;
            try
            {
                using (GameDriver d = Start())
                {
                    Go(d, "Practise");
                    ((Brainimals.GameState.StateHandler)Handler(d)).PauseGame();
                    Assert.Equal("Resume", Str(At(Handler(d), "pauseTexts", 0), "TextString"));
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        // The number pad belongs to the player who dismissed the title; the stick steps between 9,
        // Enter and 6 like the D-pad.
        [Fact]
        public void NumPad_OwnersDpadOnly_StickReachesAndLeavesEnter()
        {
            using (GameDriver d = Start())
            {
                SignAway(d);
                Go(d, "Practise");
                object numPad = Get(d.State, "numPad");
                Brainimals.GameState.Abs practise = (Brainimals.GameState.Abs)d.State;
                // Sends n stick events for control 4 and marks only the first as the start of the
                // hold, so the rest go through the stick's buffer.
                Action<float, int> stick = (x, n) => { for (int i = 0; i < n; i++) practise.Pad_Event(new Vector2(x, 0), true, 4, i == 0, new bool[3]); };
                // After NumPad6 the pointer must still read Num5: only the owner's D-pad moves it.
                d.Press(Keys.NumPad6);
                Assert.Equal("Num5", Str(numPad, "pointerPos"));
                d.Press(Keys.Down);
                d.Press(Keys.Right);
                Assert.Equal("Num9", Str(numPad, "pointerPos"));
                // The stick's first event moves at once (9 to 8); later ones go through its buffer.
                practise.Pad_Event(new Vector2(-1, 0), true, 4, true, new bool[3]);
                // Right takes the pointer from 8 back to 9 before the held stick starts.
                d.Press(Keys.Right);
                // Eleven right events, then thirteen left ones: the pointer must reach Enter and
                // then pass back to Num6.
                stick(1, 11);
                Assert.Equal("Enter", Str(numPad, "pointerPos"));
                stick(-1, 13);
                Assert.Equal("Num6", Str(numPad, "pointerPos"));
            }
        }

        /// <summary>
        /// Finds Calculator in the game's assembly by name and calls its public TextValue on a new
        /// instance; the invariant culture makes "7.5" parse with a dot.
        /// </summary>
        static double TextValue(string text)
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Type calculator = typeof(Brainimals.BrainimalsGame).Assembly.GetType("Brainimals.GamePlay.Calculator");
            try
            {
                return (double)calculator.GetMethod("TextValue").Invoke(Activator.CreateInstance(calculator), new object[] { text });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the inner exception so callers see FormatException, not
                // TargetInvocationException; throw e.InnerException resets its stack trace.
                throw e.InnerException;
            }
        }
    }
}
