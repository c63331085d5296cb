// Game1's first jobs (main menu, the one-player Challenge to its result, the pause menu, help)
// played through the real game, and the rules they rest on: Calculator, Question, SaveLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Game1.GamePlay;
using Game1.GameState;
using Game1.Quiz;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests that drive a real Brainimals game through GameDriver and read its private state by
    /// reflection. Some tests also check the rule classes directly. The game-level tests share
    /// static state such as Guide, MediaPlayer, the sound mute flag and Console.In, so a test that
    /// changes any of these puts it back in a finally block.
    /// </summary>
    public class ChallengeTests
    {
        /// <summary>
        /// Answer index n is tapped as abxy[n], in the order A, B, X, Y that the tests' own
        /// comments use (Space is A, D2 is No, D3 is X, D4 is Y).
        /// </summary>
        static readonly Keys[] abxy = { Keys.Space, Keys.D2, Keys.D3, Keys.D4 };

        // Draws only once a game second, as software GL renders slowly (the driver presents
        // what it draws).
        static void Run(GameDriver d, int frames)
        {
            // Counts from 1 so that the 25th, 50th and later frames are the ones that draw.
            for (int i = 1; i <= frames; i++)
            {
                // GameDriver.Frames draws only when its private frame counter, once incremented,
                // is a multiple of 4. Setting it to 3 makes the next frame draw, and setting it to
                // 0 makes the next frame skip. For example, at i = 25 the counter goes from 3 to 4
                // and draws, and at i = 26 it goes from 0 to 1 and does not. At 40 ms a frame,
                // that is one draw per 25 frames, or one per game second.
                GameDriver.Set(d, "frame", i % 25 == 0 ? 3 : 0);
                // Each step advances game time by GameDriver's default of 40 ms.
                d.Frames(1);
            }
        }

        /// <summary>
        /// GameDriver.Hold runs one frame itself, so the key is down for three frames and then up
        /// for three. One Tap costs six frames, or 240 ms of game time, and includes the release
        /// that some menus act on.
        /// </summary>
        static void Tap(GameDriver d, Keys key)
        {
            d.Hold(key, true);
            Run(d, 2);
            d.Hold(key, false);
            Run(d, 2);
        }

        /// <summary>
        /// The game's private handler field; later tests cast it to StateHandler.
        /// </summary>
        static object Handler(GameDriver d) { return GameDriver.Get(d.Game, "handler"); }
        static object Get(object o, string name) { return GameDriver.Get(o, name); }
        /// <summary>
        /// The handler's activeMessage as text, such as "No_Message", "DialogeBox", "PauseMeny" or
        /// "HelpMeny".
        /// </summary>
        static string Message(GameDriver d) { return Get(Handler(d), "activeMessage").ToString(); }
        static IEnumerable<string> Texts(object state)
        {
            // The TextString of each entry in the object's renderListText, used to look for a line
            // of text on screen.
            return ((IEnumerable)Get(state, "renderListText")).Cast<object>().Select(t => (string)Get(t, "TextString"));
        }
        static string[] PauseLines(GameDriver d)
        {
            // The pause menu's lines in their shown order, which the tests compare whole.
            return ((IEnumerable)Get(Handler(d), "pauseTexts")).Cast<object>().Select(t => (string)Get(t, "TextString")).ToArray();
        }

        // Title and signs gone: the main menu takes input.
        static GameDriver Start(Keys dismiss)
        {
            // Every test starts from a new game, so no menu position or dialog carries over
            // between tests.
            GameDriver d = new GameDriver(new Game1.Brainimals());
            // A few frames let the title screen come up before the dismissing key is tapped.
            Run(d, 10);
            Tap(d, dismiss);
            // 60 frames, 2.4 game seconds, give the title and signs time to leave before the menu
            // state is checked.
            Run(d, 60);
            Assert.Equal("Main", Get(d.State, "mainState").ToString());
            return d;
        }

        [Fact]
        public void MainMenuMovesLocksInTrialAndExitDialogAnswersYesAndNo()
        {
            using (GameDriver d = Start(Keys.Escape))
            {
                // The game runs in trial mode, which is why the locks are shown and buying fails
                // later.
                Assert.True(Guide.IsTrialMode);
                // Every lock image on the main menu starts visible.
                Assert.All((IEnumerable<Game1.Graphics.cImage>)Get(d.State, "locks"), l => Assert.True(l.Visible));
                object main = d.State;
                Tap(d, Keys.Space);                       // The Quiz: locked
                Tap(d, Keys.Right); Tap(d, Keys.Right);   // Trophy Room: locked
                Assert.Equal("Trophy Room", Get(Get(main, "describtion"), "TextString"));
                Tap(d, Keys.Space);
                Run(d, 5);
                // Choosing a locked entry leaves the very same state object in place, so no new
                // screen was opened.
                Assert.Same(main, d.State);
                Tap(d, Keys.D4); Tap(d, Keys.D4);         // Y past Exit wraps to the first entry
                // Two Y taps from Trophy Room pass Exit Game and land on entry 0.
                Assert.Equal(0, (int)Get(main, "mainSel"));
                Tap(d, Keys.D3);                          // and X wraps back
                Assert.Equal("Exit Game", Get(Get(main, "describtion"), "TextString"));
                Tap(d, Keys.Space);
                // Choosing Exit Game opens the exit dialog, not the pause menu.
                Assert.Equal("DialogeBox", Message(d));
                Tap(d, Keys.D2);                          // No: closed, no pause menu
                Assert.Equal("No_Message", Message(d));
                Tap(d, Keys.Escape);                      // START now pauses
                // The main menu's pause list has no "Back to Main Menu" entry, which the quiz's
                // list adds.
                Assert.Equal(new[] { "Resume", "Sound: On", "Music: On", "Exit to Game Library", "Buy Game" }, PauseLines(d));
                // Escape closes the pause menu again, then A chooses Exit Game to open the dialog
                // and a second A answers it.
                Tap(d, Keys.Escape);
                Tap(d, Keys.Space);
                Tap(d, Keys.Space);                       // Yes
                // Answering Yes sets both the handler's EndGame and the game's _shouldExit flag.
                Assert.True((bool)Get(Handler(d), "EndGame"));
                Assert.True((bool)Get(d.Game, "_shouldExit"));
            }
        }

        // Plays the challenge as a player would: right answers except the first, Jepardy buzzed on
        // the right flip answer, the chicken race buzzed on true sums.
        static void PlayChallenge(GameDriver d)
        {
            // Only the first WaitForAll answer is shifted by one, so the round ends with exactly
            // one miss, which the caller checks.
            int misses = 0;
            // The cap counts loop turns, not frames, because a turn runs either one frame or a
            // six-frame Tap. It stops an endless loop if ChallengeResult never comes.
            for (int f = 0; f < 25 * 400 && d.State is not ChallengeResult; f++)
            {
                object st = d.State;
                if (st is Quizz)
                {
                    // Section and part are looked up by index in the state's own name lists and
                    // compared as text.
                    string section = ((IList)Get(st, "sections"))[(int)Get(st, "currentSection")].ToString();
                    string part = ((IList)Get(st, "parts"))[(int)Get(st, "currentSecPart")].ToString();
                    int right = (int)Get(st, "rightAnswer");
                    if (part == "Instructions")
                        Tap(d, Keys.Space);
                    else if (part == "WaitForAll")
                        Tap(d, abxy[(right + (misses++ == 0 ? 1 : 0)) % 4]);
                    else if (section == "Jepardy" && part == "WaitForOne" && (int)Get(st, "currentFlipAnswer") == right)
                        Tap(d, Keys.Space);
                    else
                        Run(d, 1);
                }
                else if (((IList)Get(st, "parts"))[(int)Get(st, "currentPart")].ToString() == "WaitForOne" && (bool)Get(st, "correctQuestion"))
                    Tap(d, Keys.Space);
                else
                    Run(d, 1);
            }
            // Fails if the turn cap ran out before the result screen appeared.
            Assert.IsType<ChallengeResult>(d.State);
        }

        [Fact]
        public void ChallengeIsPlayedToItsScoreAndTrialResultReturnsToMenu()
        {
            using (GameDriver d = Start(Keys.D0))
            {
                StateHandler h = (StateHandler)Handler(d);
                // Y and then A choose the Challenge entry from the menu.
                Tap(d, Keys.D4);
                Tap(d, Keys.Space);
                Assert.IsType<Challenge>(d.State);
                Tap(d, Keys.D3); Tap(d, Keys.D3); Tap(d, Keys.D4); Tap(d, Keys.Up);   // 3 +1 +1 -1 +1
                // The difficulty starts at 3, as the comment above traces, and ends at 5.
                Assert.Equal(5, h.Difficulty);
                Tap(d, Keys.Space);
                Assert.IsType<Quizz>(d.State);
                // The challenge quiz runs its sections in this order.
                Assert.Equal(new[] { "Warmup", "Jepardy", "BasicQuizz", "ChickenRace" }, ((IList)Get(d.State, "sections")).Cast<object>().Select(s => s.ToString()));

                PlayChallenge(d);
                object result = d.State;
                // The single deliberate wrong answer is counted on player 1's podium.
                Assert.Equal(1, h.podiums[0].Misses);
                int seconds = h.ChallengeTime.Seconds();
                // The round's duration is only bounded here, so the score has to be worked out
                // from it.
                Assert.InRange(seconds, 60, 300);
                // The score is 1000 minus the seconds taken, plus 100 per difficulty level (5),
                // minus 100 per miss (1). For example, 120 seconds gives 1000 - 120 + 500 - 100 =
                // 1280.
                int score = 1000 - seconds + 5 * 100 - 1 * 100;
                Assert.Equal(score, (int)Get(result, "realScore"));
                Tap(d, Keys.Space);                       // A skips the summary's pauses
                // After the summary is skipped, 200 frames (8 game seconds) let it finish before
                // done is checked.
                Run(d, 200);
                Assert.True((bool)Get(result, "done"));
                Assert.Equal(score.ToString(), Get(Get(result, "result"), "TextString"));

                Tap(d, Keys.Space);                       // first A: buy-or-die, then the list
                Assert.Equal("BuyOrDie", Get(h, "currentDialog").ToString());
                // The score is already saved in slot 0 of the challenge table when the buy-or-die
                // dialog appears.
                Assert.Equal(score, h.saveChallenge.data.Scores[0]);
                Assert.Equal("Player5", h.saveChallenge.data.Names[0]);
                Assert.Contains("Challenge high score", Texts(result));
                // X chooses Buy. In trial mode without Live this leads to the NoLive dialog and
                // the game stays a trial.
                Tap(d, Keys.D3);                          // Buy: the marketplace stays unpaid
                Assert.Equal("NoLive", Get(h, "currentDialog").ToString());
                Assert.True(Guide.IsTrialMode);
                Tap(d, Keys.Space);
                Assert.Equal("No_Message", Message(d));
                // Closing the dialog stays on the same result screen; only the second A leaves it.
                Assert.Same(result, d.State);
                Tap(d, Keys.Space);                       // second A
                Assert.IsType<Main>(d.State);
            }
        }

        // Runs the stand-in keyboard's read and its callback here, after the frames, so the name
        // comes back between two frames as on the console.
        sealed class Here : TaskScheduler
        {
            /// <summary>
            /// Tasks given to this scheduler wait here until Run drains them.
            /// </summary>
            readonly Queue<Task> tasks = new Queue<Task>();
            protected override void QueueTask(Task task) { tasks.Enqueue(task); }
            /// <summary>
            /// Refusing to inline means every task, including ones queued from inside the frames,
            /// runs only from the drain loop in Run.
            /// </summary>
            protected override bool TryExecuteTaskInline(Task task, bool queued) { return false; }
            protected override IEnumerable<Task> GetScheduledTasks() { return tasks; }
            /// <summary>
            /// Starts the frames as a task on this scheduler and then runs queued tasks on the
            /// calling thread in FIFO order until none are left. Tasks queued while the frames run
            /// are appended behind them, so they run after the frames finish.
            /// </summary>
            public void Run(Action frames)
            {
                Task t = Task.Factory.StartNew(frames, CancellationToken.None, TaskCreationOptions.None, this);
                while (tasks.Count > 0)
                    TryExecuteTask(tasks.Dequeue());
                // Rethrows a failure inside the frames, such as a failed Assert, as the original
                // exception rather than an AggregateException.
                t.GetAwaiter().GetResult();
            }
        }

        [Theory]
        [InlineData(null, "Player1", false)]   // cancelled: nothing changes
        [InlineData("", "Player1", true)]      // empty: the default name stays
        [InlineData("Ann", "Ann", true)]
        public void ChallengeResultRenamesWithX(string typed, string saved, bool listShown)
        {
            TextReader oldIn = Console.In;
            // A null name gives an empty reader, and any other name is given as one line ending in
            // a newline.
            Console.SetIn(new StringReader(typed == null ? "" : typed + "\n"));
            try
            {
                using (GameDriver d = Start(Keys.Space))
                {
                    // Player names are read back through the handler after the rename.
                    StateHandler h = (StateHandler)Handler(d);
                    // The result screen is asked for as a finished round asks for it; with no
                    // round played it stands for player 1.
                    GameDriver.Set(d.State, "ChangeGameState", Types.ChallengeResult);
                    Run(d, 1);
                    object result = d.State;
                    // A skips the summary, and 60 frames let it reach done before X is tried.
                    Tap(d, Keys.Space);
                    Run(d, 60);
                    Assert.True((bool)Get(result, "done"));
                    new Here().Run(() =>
                    {
                        Tap(d, Keys.D3);
                        // X opens the Guide's text entry, which stays visible while the other keys
                        // are tapped.
                        Assert.True(Guide.IsVisible);
                        Tap(d, Keys.D4);                  // keys meanwhile go nowhere
                        Tap(d, Keys.Back);
                    });
                    // The Guide is closed only after the queued read and callback have run behind
                    // the frames.
                    Assert.False(Guide.IsVisible);
                    // Whether the high-score list is shown depends only on whether a name came
                    // back, even an empty one.
                    Assert.Equal(listShown, (bool)Get(result, "showHighScore"));
                    // 25 frames, one game second, let the result screen act on the returned name.
                    Run(d, 25);
                    Assert.Equal(saved, h.Player(0).PublicName());
                    // With no name returned, slot 0 of the table stays empty (null).
                    Assert.Equal(listShown ? saved : null, h.saveChallenge.data.Names[0]);
                    Assert.Equal("No_Message", Message(d));
                    Assert.Same(result, d.State);
                }
            }
            finally
            {
                // Console.In is process-wide, so it is put back even when an assert fails.
                Console.SetIn(oldIn);
            }
        }

        [Fact]
        public void PauseMenuEntriesDoWhatTheySayInChallengeAndQuiz()
        {
            try
            {
                using (GameDriver d = Start(Keys.Space))
                {
                    // Y and A enter Challenge, and Escape pauses on its setup screen.
                    Tap(d, Keys.D4);
                    Tap(d, Keys.Space);
                    Tap(d, Keys.Escape);
                    Assert.Equal(new[] { "Resume", "Back to Main Menu", "Exit to Game Library", "Buy Game" }, PauseLines(d));
                    Tap(d, Keys.Space);                   // Resume
                    Assert.Equal("No_Message", Message(d));
                    // A on the Challenge screen starts the quiz.
                    Tap(d, Keys.Space);
                    Assert.IsType<Quizz>(d.State);

                    Tap(d, Keys.Escape);                  // stays open after the release
                    Assert.Equal(new[] { "Resume", "Sound: On", "Music: On", "Back to Main Menu", "Exit to Game Library", "Buy Game" }, PauseLines(d));
                    // Each Down-then-A pair moves one line and toggles that line, first Sound and
                    // then Music.
                    Tap(d, Keys.Down); Tap(d, Keys.Space);
                    Tap(d, Keys.Down); Tap(d, Keys.Space);
                    Assert.Equal(new[] { "Sound: Off", "Music: Off" }, PauseLines(d).Skip(1).Take(2));
                    // The toggles reach the game's sound flag and MediaPlayer's global mute, not
                    // only the menu text.
                    Assert.True(Game1.Sound.MuteSoundEffect);
                    Assert.True(MediaPlayer.IsMuted);
                    // Two more Downs from Music reach "Exit to Game Library".
                    Tap(d, Keys.Down); Tap(d, Keys.Down); Tap(d, Keys.Space);
                    Assert.Equal("ExitGame", Get(Handler(d), "currentDialog").ToString());
                    Tap(d, Keys.D2);                      // No: back to the pause menu
                    Assert.Equal("PauseMeny", Message(d));
                    Tap(d, Keys.Up); Tap(d, Keys.Space);  // Buy Game needs Live
                    Assert.Equal("NoLive", Get(Handler(d), "currentDialog").ToString());
                    Tap(d, Keys.Space);
                    Assert.Equal("PauseMeny", Message(d));
                    Tap(d, Keys.Space);                   // Resume
                    Assert.Equal("No_Message", Message(d));

                    Tap(d, Keys.Back);                    // help stays open after the release too
                    // Back opens the help menu while the quiz runs, and a second Back closes it
                    // before Escape pauses again.
                    Assert.Equal("HelpMeny", Message(d));
                    Tap(d, Keys.Back);
                    Tap(d, Keys.Escape);
                    // Three Downs from Resume, past Sound and Music, reach "Back to Main Menu".
                    Tap(d, Keys.Down); Tap(d, Keys.Down); Tap(d, Keys.Down); Tap(d, Keys.Space);
                    Assert.Equal("ExitMain", Get(Handler(d), "currentDialog").ToString());
                    Tap(d, Keys.Space);
                    // Two frames after Yes let the handler switch to the main menu.
                    Run(d, 2);
                    Assert.IsType<Main>(d.State);
                }
            }
            finally
            {
                // Both mute flags are global, so they are cleared here to keep later tests from
                // starting muted.
                Game1.Sound.MuteSoundEffect = false;
                MediaPlayer.IsMuted = false;
            }
        }

        /// <summary>
        /// Enters Challenge and starts the quiz at the difficulty it starts with, without changing
        /// it.
        /// </summary>
        static Quizz StartChallengeQuiz(GameDriver d)
        {
            Tap(d, Keys.D4);
            Tap(d, Keys.Space);
            Tap(d, Keys.Space);
            return Assert.IsType<Quizz>(d.State);
        }

        // The quiz clock ends on a frame that overshoots the time left, and a shopping stop right
        // on the true total gets the highest score.
        [Fact]
        public void ClockEndsOnAnOvershootingFrameAndAShoppingStopOnTheTotalScores()
        {
            using (GameDriver d = Start(Keys.D0))
            {
                // The quiz's private Clock is taken before any frames run, so the test watches the
                // same instance the quiz updates.
                Clock clock = (Clock)Get(StartChallengeQuiz(d), "clock");
                Tap(d, Keys.Space);                       // past the instructions
                // Waits at most 750 one-frame turns (30 game seconds) for the clock to start.
                for (int f = 0; f < 25 * 30 && !clock.On; f++)
                    Run(d, 1);
                Assert.True(clock.On);
                GameDriver.Set(clock, "timerTime", 1);    // 1 ms left, then a 40 ms frame
                Run(d, 1);
                Assert.False(clock.On);
                Podium pod = ((StateHandler)Handler(d)).podiums[0];
                // The buzz comes before the shopping score on player 1's podium.
                pod.buzzEvent(4);
                pod.ShoppingScore(4, 4, 0, 40);
                // The expected value works out to 65535 + 20 = 65555.
                Assert.Equal(ushort.MaxValue + 20, (int)Get(pod, "playingScore"));
            }
        }

        // A hen buzzed wrong in mid-hop falls, lies and sits on its floor line, not in the air.
        [Fact]
        public void HenKnockedDownInMidHopLandsOnItsFloor()
        {
            using (GameDriver d = Start(Keys.D0))
            {
                // Setting ChangeGameState jumps from the quiz straight to the chicken race.
                GameDriver.Set(StartChallengeQuiz(d), "ChangeGameState", Types.ChickenRace);
                // Waits at most 1500 frames (one game minute) for the race to wait for a buzz.
                for (int f = 0; f < 25 * 60 && !(d.State is ChickenRace && ((IList)Get(d.State, "parts"))[(int)Get(d.State, "currentPart")].ToString() == "WaitForOne"); f++)
                    Run(d, 1);
                // Takes the first chicken in the race's list.
                Game1.Character.Chicken hen = (Game1.Character.Chicken)((IList)Get(d.State, "chickens"))[0];
                // The floor line is read before the hen moves, as the level it must come back to.
                float floor = (float)Get(hen, "floorY");
                GameDriver.Set(hen, "speed", 0.5f);   // a few right answers
                // Runs until the hen is in its Jumping part and its Y is more than 10 below the
                // floor, that is, high in the air in screen coordinates.
                while (!(Get(hen, "currentMovePart").ToString() == "Jumping" && hen.Ypos < floor - 10))
                    Run(d, 1);
                // Forcing the shown sum to be false makes the next buzz a wrong one.
                GameDriver.Set(d.State, "correctQuestion", false);
                Tap(d, Keys.Space);
                // Five game seconds give the fall and the lying-down time to finish.
                Run(d, 25 * 5);
                Assert.Equal("Idle", Get(hen, "currentMovePart").ToString());
                // Allows for float rounding only; the hen must not stop in mid-air.
                Assert.InRange(hen.Ypos, floor - 0.01f, floor + 0.01f);
            }
        }

        [Fact]
        public void HelpOpensScrollsAndClosesOnBack()
        {
            using (GameDriver d = Start(Keys.Space))
            {
                // The help document object is taken once and checked again after it closes.
                object help = Get(Handler(d), "helpDoc");
                Tap(d, Keys.Back);
                Assert.Equal("HelpMeny", Message(d));
                Assert.True((bool)Get(help, "Visible"));
                // The manual's title appears among the handler's render texts.
                Assert.Contains("Game Manual", Texts(Handler(d)));
                d.Hold(Keys.Down, true);                  // before the auto scroll starts
                Run(d, 10);
                d.Hold(Keys.Down, false);
                // Holding Down for ten frames has moved the page.
                Assert.True((float)Get(help, "ScrollValue") > 0);
                Tap(d, Keys.Back);
                Assert.Equal("No_Message", Message(d));
                Assert.False((bool)Get(help, "Visible"));
                // Closing help resets the scroll to the top.
                Assert.Equal(0f, (float)Get(help, "ScrollValue"));
            }
        }

        // ---- rules ----

        [Theory]
        [InlineData("3+4", 7)]
        [InlineData("3-38", -35)]
        [InlineData("6*7", 42)]
        [InlineData("36/3", 12)]
        [InlineData("2.5*2", 5)]
        [InlineData("1,5+1", 2.5)]
        [InlineData("2+3-4", 1)]          // the quiz's add-sub mix
        [InlineData("4*(2+3)", 20)]
        [InlineData("20/(7-3)", 5)]
        [InlineData("-35", -35)]          // a leading '-' is a sign
        [InlineData("7*-2", -14)]
        [InlineData("5-2+1", 4)]          // '+' and '-' go left to right
        [InlineData("10-2-3", 5)]
        [InlineData("(2+3)*4", 20)]       // a bracket first, and an operator after its ')'
        [InlineData("10-(2+3)", 5)]
        [InlineData("2+(3+4)*5", 37)]
        [InlineData("12/(2+4)/2-1", 0)]
        [InlineData("", 0)]
        [InlineData("-", 0)]              // nothing to read: 0
        public void CalculatorValuesQuestionText(string text, double value)
        {
            CultureInfo old = CultureInfo.CurrentCulture;
            // Invariant culture fixes the number format for the test. With it, "1,5+1" still gives
            // 2.5, as the data shows.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The tolerance absorbs float error in results such as 2.5*2.
            try { Assert.Equal(value, new Calculator().TextValue(text), 1e-9); }
            finally { CultureInfo.CurrentCulture = old; }
        }

        [Theory]
        [InlineData(-3, 1, 5)] [InlineData(0, 1, 10)] [InlineData(1, 2, 20)]
        [InlineData(3, 2, 50)] [InlineData(6, 2, 200)] [InlineData(7, 2, 500)] [InlineData(8, 2, 1000)]
        [InlineData(9, 2, 5000)] [InlineData(20, 2, 1000)]
        public void QuestionNumbersStayInTheirDifficultyRange(int diff, double min, double max)
        {
            // Each difficulty is drawn 300 times. The number must fall in [min, max], must be
            // strictly below max, and must be whole up to difficulty 6. For example, difficulty 3
            // must give whole numbers from 2 to 49.
            Question q = new Question();
            for (int i = 0; i < 300; i++)
            {
                double n = q.randomNumber(diff);
                Assert.InRange(n, min, max);
                Assert.True(n < max);
                if (diff <= 6)
                    Assert.Equal(Math.Floor(n), n);
            }
        }

        [Theory]
        [InlineData(0, "+")] [InlineData(1, "+-")] [InlineData(2, "+-")] [InlineData(3, "+-*")]
        [InlineData(4, "+-*")] [InlineData(5, "+-*")] [InlineData(6, "+-*/")] [InlineData(8, "+-*/")]
        public void QuestionsAtEachDifficultyHaveTheirKindsAndRightAnswers(int difficulty, string ops)
        {
            CultureInfo old = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // ChangeDiff reads the difficulty from a new StateHandler rather than from the
                // argument alone.
                StateHandler h = new StateHandler();
                h.Difficulty = difficulty;
                Question q = new Question();
                q.ChangeDiff(h);
                for (int i = 0; i < 400; i++)
                {
                    // Even turns ask for decimals and odd turns do not, so both kinds are drawn
                    // 200 times.
                    bool decimals = i % 2 == 0;
                    q.basicCalcQuestion(difficulty, decimals);
                    // Accepts "a op b", optionally with a bracketed "(b+c)" or "(b-c)" after the
                    // operator.
                    Match m = Regex.Match(q.question, @"^([\d.]+)([-+*/])\(?([\d.]+)([-+])?([\d.]+)?\)?$");
                    Assert.True(m.Success, q.question);
                    Assert.Contains(m.Groups[2].Value, ops);
                    // Brackets appear only in questions asked with decimals.
                    Assert.True(decimals || !q.question.Contains("("), q.question);
                    double value = new Calculator().TextValue(q.question);
                    Assert.False(double.IsInfinity(value), q.question);
                    // DataTable.Compute gives a second value to compare with. Dividing through
                    // "*1.0/" keeps each division in that expression from being taken as whole
                    // numbers.
                    object expected = new DataTable().Compute(q.question.Replace("/", "*1.0/"), "");
                    // The tolerance is relative, 1e-6 of the value, but never below 1e-6.
                    Assert.Equal(Convert.ToDouble(expected), value, 1e-6 * Math.Max(1, Math.Abs(value)));
                    // Below difficulty 3, a subtraction never gives a negative answer.
                    if (m.Groups[2].Value == "-" && difficulty < 3)
                        Assert.True(value >= 0, q.question);
                    // These quotients come out to at most three decimals.
                    if (m.Groups[2].Value == "/" && (difficulty < 5 || !decimals))
                        Assert.Equal(Math.Round(value, 3), value, 1e-6 * value);   // the drawn quotient
                }
            }
            finally { CultureInfo.CurrentCulture = old; }
        }

        [Fact]
        public void DivisionByABracketNeverDividesByZero()
        {
            StateHandler h = new StateHandler();
            h.Difficulty = 6;
            Question q = new Question();
            // Difficulty 6 allows division, and asking with decimals allows the bracketed divisor.
            q.ChangeDiff(h);
            for (int i = 0; i < 40000; i++)           // about 2000 of them divide by (a-b)
            {
                q.basicCalcQuestion(6, true);
                // A zero divisor would give infinity.
                Assert.False(double.IsInfinity(new Calculator().TextValue(q.question)), q.question);
            }
        }

        [Theory]
        [InlineData(7, 1)] [InlineData(7, -1)] [InlineData(250, 1)] [InlineData(250, -1)]
        public void WrongAnswersMoveAWholeStepCappedAtHundred(double answer, int dir)
        {
            // Each case moves the wrong answer 200 times from the same true answer in the given
            // direction.
            Question q = new Question();
            for (int i = 0; i < 200; i++)
            {
                double wrong = answer;
                q.AnswerDiff(ref wrong, answer, dir);
                // The step is the signed distance in the direction dir. It must be whole and
                // between 1 and the smaller of the answer and 100. For example, answer 7 allows 1
                // to 7, and answer 250 allows 1 to 100.
                double step = (wrong - answer) * dir;
                Assert.InRange(step, 1, Math.Min(answer, 100));
                Assert.Equal(Math.Floor(step), step);
            }
        }

        [Fact]
        public void ScoreTableKeepsTenInDescendingOrder()
        {
            SaveLoad s = new SaveLoad();
            // A fresh table compares as if every slot held 0, so a score must be above 0 to get
            // in.
            s.Init("Challenge");
            Assert.False(s.ReachPractiseScore(0));
            Assert.True(s.ReachPractiseScore(1));
            s.PracticeScore(500, "A");
            s.PracticeScore(700, "B");
            s.PracticeScore(600, "C");
            s.PracticeScore(600, "D");            // a tie goes above the older entry
            s.PracticeScore(750, "B");            // the same name in that slot is raised in place
            s.PracticeScore(800, "A");            // a lower entry of the same name stays
            Assert.Equal(new[] { 800, 750, 600, 600, 500 }, s.data.Scores.Take(5));
            // By these calls, the table reads A 800, B 750, D 600, C 600, A 500.
            Assert.Equal(new[] { "A", "B", "D", "C", "A" }, s.data.Names.Take(5));
            for (int i = 0; i < 5; i++)
                s.PracticeScore(100 + i, "x" + i);
            Assert.Equal(100, s.data.Scores[9]);
            // A score equal to the lowest entry does not get in; it must be higher.
            Assert.False(s.ReachPractiseScore(100));
            Assert.True(s.ReachPractiseScore(101));
            s.PracticeScore(900, "E");            // the last one drops out
            Assert.Equal(new[] { 900, 800, 750 }, s.data.Scores.Take(3));
            // Putting 900 at the top pushes 100 out, leaving 101 last.
            Assert.Equal(101, s.data.Scores[9]);
            s.PracticeScore(50, "F");             // below the table: not kept
            Assert.DoesNotContain("F", s.data.Names);
        }
    }
}
