// The multi-player Quiz of 002_Game1: the lobby (GameState/Lobby.cs), the quiz (GameState/Quizz.cs),
// the chicken race (GameState/ChickenRace.cs), the result (GameState/QuizzResult.cs), the Trophy
// room (GameState/Trophy.cs), saving and loading (Brainimals.PreSave) and name entry
// (StateHandler.ChangeName, Brainimals.returnTextInput). The Quiz and the Trophy room are locked in
// trial mode: the tests that go behind the lock set the marketplace stand-in to paid by their own
// call and set it back afterwards. Saves go to a temporary folder per test (XDG_DATA_HOME).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Game1;
using Game1.GameState;
using Game1.Quiz;
using Xunit;

namespace Tests
{
    public class QuizTests : IDisposable
    {
        // A, B, X, Y of keyboard player 4 (digit row) and keyboard player 5 (numpad).
        static readonly Keys[] P4 = { Keys.D1, Keys.D2, Keys.D3, Keys.D4 };
        static readonly Keys[] P5 = { Keys.NumPad1, Keys.NumPad2, Keys.NumPad3, Keys.NumPad4 };

        readonly string data = Path.Combine(Path.GetTempPath(), "quiztests-" + Guid.NewGuid().ToString("N"));
        readonly string oldData = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        readonly TextReader stdin = Console.In;

        public QuizTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            Console.SetIn(new StringReader(""));
        }

        public void Dispose()
        {
            Guide.IsTrialMode = true;
            Console.SetIn(stdin);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldData);
            if (Directory.Exists(data))
                Directory.Delete(data, true);
        }

        string Save(string file) { return Path.Combine(data, "Belvirio Math Quiz", file); }
        static StateHandler Handler(GameDriver d) { return (StateHandler)GameDriver.Get(d.Game, "handler"); }
        static string MenuEntry(GameDriver d) { return (string)GameDriver.Get(GameDriver.Get(d.State, "describtion"), "TextString"); }
        static object Field(GameDriver d, string name) { return GameDriver.Get(d.State, name); }

        // Game time in steps of 800 ms: the game's timers run on, and fewer frames are drawn.
        static void Run(GameDriver d, double seconds) { d.Frames(Math.Max(1, (int)(seconds * 1.25)), 800); }

        // Presses the keys together for one frame and lets them go the next.
        static void Tap(GameDriver d, params Keys[] keys)
        {
            List<Keys> held = (List<Keys>)typeof(Keyboard).GetField("_keys", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            held.AddRange(keys);
            d.Frames(1);
            foreach (Keys k in keys) held.Remove(k);
            d.Frames(1);
        }

        // The README's start up to the main menu, and A on the entry of that name.
        static void Menu(GameDriver d, string entry)
        {
            d.Frames(10);
            Tap(d, Keys.Space);
            Run(d, 2.5);
            Assert.Equal("Main", Field(d, "mainState").ToString());
            for (int i = 0; i < 6 && MenuEntry(d) != entry; i++)
                Tap(d, Keys.Right);
            Assert.Equal(entry, MenuEntry(d));
            Tap(d, Keys.Space);
        }

        // Players 4 and 5 join, start, and ready: the lobby is left at its difficulty step.
        static void Ready(GameDriver d)
        {
            Menu(d, "The Quiz (2-6p)");
            Tap(d, P4[0], P5[0]);
            Tap(d, P4[2]);
            Tap(d, P4[0]);
            Tap(d, P5[0]);
            Assert.Equal("Diff", Field(d, "lobbySection").ToString());
        }

        string Section(GameDriver d) { return ((IList)Field(d, "sections"))[(int)Field(d, "currentSection")].ToString(); }
        string Part(GameDriver d) { return ((IList)Field(d, "parts"))[(int)Field(d, "currentSecPart")].ToString(); }

        // Plays the quiz as a player who knows every answer (5, numpad) against one who always
        // misses (4), until it hands over to the chicken race. Returns the sections as played.
        List<string> PlayQuiz(GameDriver d)
        {
            List<string> played = new List<string>();
            for (int i = 0; i < 3000 && d.State is Quizz; i++)
            {
                string part = Part(d), section = Section(d), ctype = Field(d, "ctype").ToString();
                int right = (int)Field(d, "rightAnswer");
                if (played.Count == 0 || played[played.Count - 1] != section)
                    played.Add(section);
                bool waiting = (part == "WaitForAll" || part == "WaitForOne") && ctype != "NoInput";
                if (part == "Instructions")
                    Tap(d, Keys.Space);
                else if (waiting && ctype == "Buzzer" && (section == "ReadySteady" || section == "Jepardy"))
                {
                    if ((int)Field(d, "currentFlipAnswer") == right)
                        Tap(d, Keys.NumPad0);
                    else
                        d.Frames(1, 400);
                }
                else if (waiting && ctype == "Buzzer")
                    Tap(d, Keys.D0, Keys.NumPad0);
                else if (waiting)
                    Tap(d, P5[right], P4[ctype == "AB" ? 1 - right : (right + 1) % 4]);
                else
                    d.Frames(1, 800);
            }
            return played;
        }

        // Writes a score file in the game's own format, as an earlier save left it.
        void Seed(string file, int[] scores, string[] names)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Save(file)));
            using (FileStream f = File.Create(Save(file)))
                new XmlSerializer(typeof(SaveGameData)).Serialize(f, new SaveGameData { Scores = scores, Names = names });
        }

        static List<string> TrophyTexts(GameDriver d)
        {
            return ((Game1.Graphics.Relation.Doc.DocFile)GameDriver.Get(Field(d, "text"), "file")).texts;
        }

        // Steps the game while the keyboard stand-in reads its line on a worker thread (the thread
        // pool may take a while to start it).
        internal static void WaitForKeyboard(GameDriver d, Func<bool> done)
        {
            for (int i = 0; i < 5000 && (Guide.IsVisible || (bool)GameDriver.Get(Handler(d), "waitingKeyInput") || !done()); i++)
                d.Frames(1);
            Assert.False(Guide.IsVisible);
        }

        [Fact]
        public void QuizAndTrophyRoomStayLockedInTrialMode()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "The Quiz (2-6p)");
                Run(d, 1);
                Assert.IsType<Main>(d.State);
                Assert.All((IEnumerable<Game1.Graphics.cImage>)Field(d, "locks"), l => Assert.True(l.Visible));
                for (int i = 0; i < 6 && MenuEntry(d) != "Trophy Room"; i++)
                    Tap(d, Keys.Right);
                Tap(d, Keys.Space);
                Run(d, 1);
                Assert.IsType<Main>(d.State);
                // Storage is skipped in trial mode: dismissing the title loaded nothing and made no
                // container.
                Assert.False(Directory.Exists(Path.Combine(data, "Belvirio Math Quiz")));
            }
        }

        [Fact]
        public void LobbyJoinsTwoPlayersPicksAvatarsReadiesAndStartsTheQuiz()
        {
            Guide.IsTrialMode = false;
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "The Quiz (2-6p)");
                Assert.IsType<Lobby>(d.State);
                StateHandler h = Handler(d);

                // X starts: with nobody, then with one player joined, the Need2Players dialog.
                foreach (Keys[] join in new[] { new Keys[0], new[] { P4[0] } })
                {
                    Tap(d, join);
                    Tap(d, P4[2]);
                    Assert.Equal(DialogeType.Need2Players, GameDriver.Get(h, "currentDialog"));
                    Assert.Equal(MessageType.DialogeBox, GameDriver.Get(h, "activeMessage"));
                    Tap(d, P4[0]);
                    Assert.Equal(MessageType.No_Message, GameDriver.Get(h, "activeMessage"));
                    Assert.Equal("Join", Field(d, "lobbySection").ToString());
                }
                Assert.Equal(new[] { 4 }, h.joinedPlayers());
                Tap(d, P5[0]);
                Assert.Equal(new[] { 4, 5 }, h.joinedPlayers());
                Tap(d, P5[1]);
                Assert.Equal(new[] { 4 }, h.joinedPlayers());
                Tap(d, P5[0]);
                Tap(d, P4[2]);
                Assert.Equal("Character", Field(d, "lobbySection").ToString());

                // Avatars: player 4 steps right with the arrow, player 5 with numpad 6; A readies.
                int a4 = h.Player(4).Avatar, a5 = h.Player(5).Avatar;
                Tap(d, Keys.Right);
                Tap(d, Keys.NumPad6);
                Tap(d, P4[0]);
                Assert.True(h.Player(4).Ready);
                Assert.Equal("Character", Field(d, "lobbySection").ToString());
                Tap(d, P5[0]);
                Assert.Equal("Diff", Field(d, "lobbySection").ToString());
                Tap(d, P4[0]);
                Assert.IsType<Quizz>(d.State);
                Assert.Equal(new[] { 4, 5 }, h.podiums.Select(p => p.PlayerIx));
                Assert.Equal(new[] { (a4 + 1) % 12, (a5 + 1) % 12 }, h.podiums.Select(p => (int)GameDriver.Get(p, "playerAvatar")));
            }
        }

        // The lobby's difficulty (3 at the start) is kept within 0..8 and named by tiers of
        // three; the quiz adds the Shopping section only above 2.
        [Theory]
        [InlineData(-5, 0, "Child's Easy :1")]
        [InlineData(-1, 2, "Child's Easy :3")]
        [InlineData(3, 6, "Super Nerd :1")]
        [InlineData(7, 8, "Super Nerd :3")]
        public void DifficultyIsClampedNamedByTierAndAddsShoppingAboveTwo(int steps, int difficulty, string name)
        {
            Guide.IsTrialMode = false;
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Ready(d);
                for (int i = 0; i < Math.Abs(steps); i++)
                    Tap(d, steps < 0 ? Keys.Left : Keys.Right);
                Assert.Equal(difficulty, Handler(d).Difficulty);
                Assert.Equal(name, GameDriver.Get(Field(d, "diffText"), "TextString"));
                Tap(d, P5[0]);
                Assert.IsType<Quizz>(d.State);
                Assert.Equal(difficulty > 2, ((IList)Field(d, "sections")).Contains(Quizz.Section.Shopping));
            }
        }

        // The whole quiz with players 4 and 5: the sections, the chicken race, the ranking, the
        // save, and after a new start the Trophy room reads the scores back. The earlier save
        // holds ten scores under long names, so the new file is shorter than the one it replaces.
        [Fact]
        public void QuizPlaysToTheRankingAndItsHighScoresSurviveARestart()
        {
            Guide.IsTrialMode = false;
            Seed("Quiz.xml", Enumerable.Range(1, 10).Select(i => 11 - i).ToArray(),
                Enumerable.Range(1, 10).Select(i => "Grandmaster of Sums " + i).ToArray());
            int best;
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Ready(d);
                Tap(d, P4[0]);
                StateHandler h = Handler(d);
                List<string> played = PlayQuiz(d);
                Assert.Equal(new[] { "BuzzTest", "Warmup" }, played.Take(2));
                Assert.Equal(3, played.Skip(2).Take(3).Intersect(new[] { "BasicQuizz", "ButtonMash", "Jepardy", "ReadySteady", "TrueOrFalse" }).Count());
                Assert.Equal(new[] { "Shopping", "ChickenRace" }, played.Skip(5));
                Assert.IsType<ChickenRace>(d.State);
                Assert.True(h.podiums[1].PlayerScore > h.podiums[0].PlayerScore);

                // Chicken race: player 5 buzzes on every true sum, player 4 never. Once it has won,
                // its chicken is put further over the line, as a long last hop leaves it: the
                // winner is scored and saved once, not again while it dances back over the line.
                bool over = false;
                for (int i = 0; i < 2000 && d.State is ChickenRace; i++)
                {
                    string part = ((IList)Field(d, "parts"))[(int)Field(d, "currentPart")].ToString();
                    if (part == "WaitForOne" && (bool)Field(d, "correctQuestion"))
                        Tap(d, P5[0]);
                    else if (part == "Winner" && !over)
                    {
                        object winner = ((IList)Field(d, "chickens"))[1];
                        GameDriver.Set(winner, "Xpos", (float)GameDriver.Get(winner, "Xpos") + 200);
                        over = true;
                    }
                    else
                        d.Frames(5);
                }
                Assert.IsType<QuizzResult>(d.State);
                Assert.Equal(new[] { 5, 4 }, h.podiums.Select(p => p.PlayerIx));
                best = h.podiums[0].PlayerScore;
                Assert.True(best > h.podiums[1].PlayerScore && h.podiums[0].GotHighScore);
                Run(d, 4);
                Assert.Contains(((List<Game1.Graphics.Text>)Field(d, "renderListText")).Select(t => t.TextString), t => t == "1. " + best + "p - Player6");
                Tap(d, P4[0]);
                Assert.IsType<Main>(d.State);
            }
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "Trophy Room");
                Assert.IsType<Trophy>(d.State);
                List<string> texts = TrophyTexts(d);
                int at = texts.IndexOf("Quizz high score");
                Assert.Equal(new[] { "1.", best.ToString(), "Player6" }, texts.Skip(at + 1).Take(3));
                Assert.Contains("Grandmaster of Sums 8", texts);
                Assert.DoesNotContain("Grandmaster of Sums 9", texts);
            }
        }

        // The room lists the saved high scores (a broken file is skipped, the others and the
        // player settings still load), scrolls, Y brags (nobody is signed in to Live) and B leaves.
        [Fact]
        public void TrophyRoomShowsSavedScoresScrollsBragsAndReturns()
        {
            Guide.IsTrialMode = false;
            Seed("Challenge.xml", new[] { 250, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, new[] { "Ana", null, null, null, null, null, null, null, null, null });
            File.WriteAllText(Save("Quiz.xml"), "<?xml version=\"1.0\"?><SaveGameData><Scores><int>7</int>");
            using (FileStream f = File.Create(Save("PlayerSettings")))
                new XmlSerializer(typeof(SavePlayerSetting)).Serialize(f, new SavePlayerSetting { StandardPractiseCtrl = true, AdvancedPractiseCtrl = new List<bool> { true }, Player = new List<string> { "Ana" } });
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "Trophy Room");
                Assert.IsType<Trophy>(d.State);
                StateHandler h = Handler(d);
                Assert.True(h.PlayerSettings.StandardPractiseCtrl);
                Assert.Equal(new[] { "Ana" }, h.PlayerSettings.Player);
                List<string> texts = TrophyTexts(d);
                Assert.Contains("No Quizz score", texts);
                int at = texts.IndexOf("Challenge high score");
                Assert.Equal(new[] { "1.", "250", "Ana" }, texts.Skip(at + 1).Take(3));
                Assert.Contains("Send your high score to a friend", texts);
                Assert.Contains("Credits", texts);

                Assert.Equal(0f, (float)GameDriver.Get(Field(d, "text"), "ScrollValue"));
                d.Hold(Keys.Down, true);
                d.Frames(10);
                d.Hold(Keys.Down, false);
                Assert.True((float)GameDriver.Get(Field(d, "text"), "ScrollValue") > 0);

                Tap(d, P4[3]);
                Assert.Equal(DialogeType.NoLive, GameDriver.Get(h, "currentDialog"));
                Assert.Equal(MessageType.DialogeBox, GameDriver.Get(h, "activeMessage"));
                Tap(d, P4[0]);
                Assert.Equal(MessageType.No_Message, GameDriver.Get(h, "activeMessage"));
                Assert.IsType<Trophy>(d.State);
                Tap(d, P4[1]);
                Assert.IsType<Main>(d.State);
            }
        }

        // Practice's pause menu switches the control type three times, each switch saving the
        // settings; the last save ("true" for "false") is shorter than the file it replaces, and
        // after a new start the settings still load.
        [Fact]
        public void ControlTypeSwitchedInPracticeIsKeptAfterARestart()
        {
            Guide.IsTrialMode = false;
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "Practice");
                Assert.IsType<Practise>(d.State);
                Tap(d, Keys.Escape);
                Tap(d, Keys.Down); Tap(d, Keys.Down); Tap(d, Keys.Down);
                Tap(d, Keys.Space); Tap(d, Keys.Space); Tap(d, Keys.Space);
                Assert.True(Handler(d).AdvancedControl);
            }
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "Trophy Room");
                Assert.True(Handler(d).PlayerSettings.StandardPractiseCtrl);
                Assert.Equal(new[] { "Player5" }, Handler(d).PlayerSettings.Player);
            }
        }

        // A terminal on which each line is typed only once the test lets it.
        sealed class Terminal : StringReader
        {
            public readonly SemaphoreSlim Typed = new SemaphoreSlim(0);
            public Terminal(string lines) : base(lines) { }
            public override string ReadLine() { Typed.Wait(); return base.ReadLine(); }
        }

        // '[' renames keyboard player 4 and Left Shift with ' player 5: the keyboard stand-in reads
        // the line, a character the font cannot draw becomes '*', and the lobby shows the name.
        // Keys pressed while the keyboard waits reach no state; end of input cancels the keyboard
        // and leaves the name as it was.
        [Fact]
        public void NameEntryReplacesUndrawableCharactersAndACancelKeepsTheName()
        {
            Guide.IsTrialMode = false;
            Terminal terminal = new Terminal("Bj\u00f8rn\u20ac\nAna\n");
            Console.SetIn(terminal);
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Menu(d, "The Quiz (2-6p)");
                StateHandler h = Handler(d);
                Tap(d, P4[0], P5[0]);
                Tap(d, Keys.OemOpenBrackets);
                Assert.True(Guide.IsVisible);
                Tap(d, P4[1], P4[3], P5[3]);
                Assert.Equal(new[] { 4, 5 }, h.joinedPlayers());
                terminal.Typed.Release(3);
                WaitForKeyboard(d, () => h.Player(4).PublicName() != "Player5");
                Assert.Equal("Bj\u00f8rn*", h.Player(4).PublicName());
                Tap(d, Keys.LeftShift, Keys.OemQuotes);
                WaitForKeyboard(d, () => h.Player(5).PublicName() != "Player6");
                Assert.Equal("Ana", h.Player(5).PublicName());
                Tap(d, Keys.OemOpenBrackets);
                WaitForKeyboard(d, () => true);
                d.Frames(10);
                Assert.Equal("Bj\u00f8rn*", h.Player(4).PublicName());
                JoinControl[] panels = (JoinControl[])Field(d, "joinControllers");
                Assert.Equal(new[] { "Bj\u00f8rn*", "Ana" }, panels.Skip(4).Select(p => (string)GameDriver.Get(GameDriver.Get(p, "nameText"), "TextString")));
            }
        }
    }
}
