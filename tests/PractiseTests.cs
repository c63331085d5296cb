// Practice mode (002_Game1 GameState/Practise.cs): started from the main menu's Practice entry,
// answered on the number pad (GamePlay/NumPad.cs), scored by the constants in Practise.cs.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Game1;
using Game1.GamePlay;
using Game1.GameState;
using Xunit;

namespace Tests
{
    public class PractiseTests
    {
        // The README's start up to the main menu; Right steps from The Quiz round the menu to
        // Practice, and Space (A, keyboard player 4) starts it.
        static Practise StartPractise(GameDriver d)
        {
            d.Frames(10);
            d.Press(Keys.Space);
            d.Seconds(3);
            foreach (string name in new[] { "Challenge (1p)", "Trophy Room", "Exit Game", "Practice" })
            {
                d.Press(Keys.Right);
                Assert.Equal(name, GameDriver.Get(GameDriver.Get(d.State, "describtion"), "TextString"));
            }
            // Practice is open in trial mode: only The Quiz and the Trophy Room carry a lock.
            Assert.Equal(2, ((System.Collections.IList)GameDriver.Get(d.State, "locks")).Count);
            d.Press(Keys.Space);
            return Assert.IsType<Practise>(d.State);
        }

        static StateHandler Handler(GameDriver d) { return (StateHandler)GameDriver.Get(d.Game, "handler"); }
        static NumPad Pad(Practise p) { return (NumPad)GameDriver.Get(p, "numPad"); }
        static int Score(Practise p) { return (int)GameDriver.Get(p, "score"); }
        static int Bonus(Practise p) { return (int)GameDriver.Get(p, "timeBonus"); }
        static int Multiplier(Practise p) { return (int)GameDriver.Get(p, "multiplier"); }
        static bool FirstTry(Practise p) { return (bool)GameDriver.Get(p, "firstTry"); }
        static string Input(NumPad n) { return (string)GameDriver.Get(n, "Input"); }
        static string Message(Practise p) { return ((Game1.Graphics.Relation.TextBox)((List<Game1.Graphics.cCameraObject>)GameDriver.Get(p, "activeMessage"))[1]).TextString; }
        static int Answer(Practise p) { return (int)new Func().TextValue((string)GameDriver.Get(GameDriver.Get(p, "qGenerator"), "question")); }

        // Types the digits on the keyboard (Key_Event), then presses Enter for one frame: that
        // frame's Time_Update takes 40 ms off the bonus and judges the answer. bonus, when given,
        // is the bonus to judge with. Returns the bonus the answer was judged with.
        static int Enter(GameDriver d, Practise p, string digits, int bonus = -1)
        {
            foreach (char c in digits)
                d.Press(c == '-' ? Keys.OemMinus : c == '.' ? Keys.OemPeriod : Keys.D0 + (c - '0'));
            if (bonus >= 0)
                GameDriver.Set(p, "timeBonus", bonus + 40);
            bonus = Bonus(p) - 40;
            d.Hold(Keys.Enter, true);
            d.Hold(Keys.Enter, false);
            return bonus;
        }

        [Fact]
        public void MenuPracticeStartsPractiseAndAnswersScoreByTheConstants()
        {
            TextReader stdin = Console.In;
            Console.SetIn(new StringReader(""));
            try
            {
                using (GameDriver d = new GameDriver(new Game1.Brainimals()))
                {
                    Practise p = StartPractise(d);
                    Assert.Equal(0, Handler(d).Difficulty);
                    Assert.Equal(1, Multiplier(p));

                    // Right: multiplier + multiplier * 0.01 per ms of bonus left.
                    int bonus = Enter(d, p, Answer(p).ToString());
                    Assert.Equal(1 + (int)(0.01f * bonus), Score(p));
                    Assert.Equal("Highscore!", Message(p));
                    QuizTests.WaitForKeyboard(d, () => true);
                    Assert.True(FirstTry(p));

                    // First wrong: the bonus is halved, the score stays, the entry is kept.
                    int score = Score(p);
                    string wrong = (Answer(p) + 1).ToString();
                    bonus = Enter(d, p, wrong);
                    Assert.Equal(score, Score(p));
                    Assert.Equal(bonus / 2, Bonus(p) + 40);
                    Assert.False(FirstTry(p));
                    Assert.Equal(wrong, Input(Pad(p)));

                    // Second wrong: a quarter of the score goes, the answer is shown, a new question.
                    Enter(d, p, "");
                    Assert.Equal(score - score / 4, Score(p));
                    Assert.StartsWith("No, it should be ", Message(p));
                    Assert.True(FirstTry(p));
                    Assert.Equal("", Input(Pad(p)));
                }
            }
            finally
            {
                Console.SetIn(stdin);
            }
        }

        // Trial off (the test's own call): a keyboard player's first high score asks for a name
        // on the keyboard stand-in; later scores go into the table under it, and leaving through
        // the pause menu's Back to Main Menu saves Practise.xml in the storage folder.
        [Fact]
        public void HighScoreAsksKeyboardPlayerForNameAndIsSavedOnTheWayBackToTheMenu()
        {
            TextReader stdin = Console.In;
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string folder = Path.Combine(Path.GetTempPath(), "practise-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            Console.SetIn(new StringReader("Anna\n"));
            Guide.IsTrialMode = false;
            try
            {
                using (GameDriver d = new GameDriver(new Game1.Brainimals()))
                {
                    Practise p = StartPractise(d);
                    Enter(d, p, Answer(p).ToString());
                    QuizTests.WaitForKeyboard(d, () => Handler(d).Player(4).Nick == "Anna");
                    Assert.Equal("Anna", Handler(d).Player(4).Nick);
                    SaveLoad table = Handler(d).Files[0];
                    Assert.Equal(0, table.data.Scores[0]);

                    Enter(d, p, Answer(p).ToString());
                    Assert.Equal(Score(p), table.data.Scores[0]);
                    Assert.Equal("Anna", table.data.Names[0]);

                    d.Press(Keys.Escape);
                    Assert.True(Handler(d).Paused);
                    for (int i = 0; i < 5; i++)
                        d.Press(Keys.Down);
                    d.Press(Keys.Space);
                    d.Press(Keys.Space);
                    d.Frames(2);
                    Assert.IsType<Main>(d.State);
                    string xml = File.ReadAllText(Path.Combine(folder, "Belvirio Math Quiz", "Practise.xml"));
                    Assert.Contains("<int>" + table.data.Scores[0] + "</int>", xml);
                    Assert.Contains("<string>Anna</string>", xml);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
                Console.SetIn(stdin);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        // A keyboard player who renamed first ([ on the terminal) has the first high score
        // stored at once under the new name, and the keyboard is not shown again.
        [Fact]
        public void RenamedKeyboardPlayerHasTheFirstHighScoreStoredAtOnce()
        {
            TextReader stdin = Console.In;
            Console.SetIn(new StringReader("Anna\n"));
            try
            {
                using (GameDriver d = new GameDriver(new Game1.Brainimals()))
                {
                    Practise p = StartPractise(d);
                    d.Press(Keys.OemOpenBrackets);
                    QuizTests.WaitForKeyboard(d, () => Handler(d).Player(4).Nick == "Anna");
                    Enter(d, p, Answer(p).ToString());
                    Assert.Equal("Highscore!", Message(p));
                    Assert.False(Guide.IsVisible);
                    SaveLoad table = Handler(d).Files[0];
                    Assert.Equal(Score(p), table.data.Scores[0]);
                    Assert.Equal("Anna", table.data.Names[0]);
                }
            }
            finally
            {
                Console.SetIn(stdin);
            }
        }

        // The number pad's rules, as the keyboard player types (digits, '-' ',' '.' and
        // Backspace through Key_Event; the arrows move the pointer) and as a pad player presses.
        [Fact]
        public void NumPadInputRules()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Practise p = StartPractise(d);
                NumPad pad = Pad(p);
                GameDriver.Set(Handler(d), "askedForName", true);
                var typed = new (Keys[] keys, string input)[]
                {
                    (new[] { Keys.OemPeriod }, "0."),
                    (new[] { Keys.OemMinus, Keys.OemPeriod }, "-0."),
                    (new[] { Keys.D1, Keys.OemComma, Keys.D2, Keys.OemPeriod }, "1.2"),
                    (new[] { Keys.D5, Keys.OemMinus }, "-5"),
                    (new[] { Keys.D5, Keys.OemMinus, Keys.OemMinus }, "5"),
                    (new[] { Keys.OemMinus, Keys.D5, Keys.Back }, "-"),
                    (new[] { Keys.OemMinus, Keys.D5, Keys.Back, Keys.OemMinus }, ""),
                    (new[] { Keys.Back, Keys.Space, Keys.D9 }, "9"),
                };
                foreach (var t in typed)
                {
                    pad.Reset(true);
                    foreach (Keys k in t.keys)
                        d.Press(k);
                    Assert.Equal(t.input, Input(pad));
                    Assert.False(Handler(d).Paused);
                }

                // Arrows step the pointer over the grid and wrap: the digit rows within
                // themselves, column 3 between Back and Enter.
                pad.QuickControl = false;
                var moves = new (NumLetter from, Keys key, NumLetter to)[]
                {
                    (NumLetter.Num5, Keys.Left, NumLetter.Num4),
                    (NumLetter.Num4, Keys.Left, NumLetter.Num6),
                    (NumLetter.Num9, Keys.Right, NumLetter.Num7),
                    (NumLetter.Num3, Keys.Right, NumLetter.Back),
                    (NumLetter.Back, Keys.Down, NumLetter.Enter),
                    (NumLetter.Enter, Keys.Right, NumLetter.Minus),
                    (NumLetter.Num1, Keys.Up, NumLetter.Minus),
                    (NumLetter.Dot, Keys.Down, NumLetter.Num3),
                };
                foreach (var m in moves)
                {
                    GameDriver.Set(pad, "pointerPos", m.from);
                    d.Press(m.key);
                    Assert.Equal(m.to, GameDriver.Get(pad, "pointerPos"));
                }

                // A pad player's A enters the key under the pointer on release; B zero, Y dot,
                // LT minus, X back. A keyboard player's buttons (index 4) do nothing,
                // since the same keys type.
                pad.Reset(true);
                GameDriver.Set(pad, "pointerPos", NumLetter.Num7);
                p.Button_Event(numBUTTON.A, true, 0);
                Assert.Equal("", Input(pad));
                p.Button_Event(numBUTTON.A, false, 0);
                p.Button_Event(numBUTTON.A, false, 4);
                foreach (numBUTTON b in new[] { numBUTTON.B, numBUTTON.Y, numBUTTON.B, numBUTTON.LT, numBUTTON.X })
                    p.Button_Event(b, false, 0);
                Assert.Equal("-70.", Input(pad));

                // With the simple (quick) control the stick points straight at a digit and
                // springs back to 5.
                pad.QuickControl = true;
                p.Pad_Event(new Vector2(0.5f, -0.5f), true, 0, true, new bool[2]);
                Assert.Equal(NumLetter.Num3, GameDriver.Get(pad, "pointerPos"));
                p.PadUp_Event(true, 0);
                Assert.Equal(NumLetter.Num5, GameDriver.Get(pad, "pointerPos"));

                // An empty entry counts as 0 and a lone minus likewise: a wrong first try.
                pad.Reset(true);
                Enter(d, p, "-");
                Assert.False(FirstTry(p));
                Assert.Equal("-", Input(pad));
            }
        }

        // A decimal entry counts the zeros that start its fraction and gives the fraction the
        // sign of the whole number; a right decimal sum is right whatever its float noise.
        [Fact]
        public void DecimalEntriesAreJudgedByTheirValue()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Practise p = StartPractise(d);
                GameDriver.Set(Handler(d), "askedForName", true);
                foreach (var t in new[] { ("1+2.05", "3.05"), ("0.5-3.55", "-3.05"), ("372.489-122", "250.489") })
                {
                    GameDriver.Set(GameDriver.Get(p, "qGenerator"), "question", t.Item1);
                    int score = Score(p);
                    Enter(d, p, t.Item2);
                    Assert.True(Score(p) > score, t.Item1);
                }
            }
        }

        // LB/RB set the difficulty (0..8) and with it the multiplier; a right answer that is no
        // new record is praised by the bonus left; a score below the table clears the record
        // flag, so the next record is announced again.
        [Fact]
        public void DifficultyAndRightAnswerBranches()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Practise p = StartPractise(d);
                StateHandler h = Handler(d);
                GameDriver.Set(h, "askedForName", true);
                for (int i = 0; i < 9; i++)
                    p.Button_Event(numBUTTON.RB, false, 0);
                Assert.Equal(8, h.Difficulty);
                for (int i = 0; i < 4; i++)
                    p.Button_Event(numBUTTON.LB, false, 0);
                p.Button_Event(numBUTTON.RB, false, 4);
                Assert.Equal(4, h.Difficulty);
                Enter(d, p, Answer(p).ToString());
                Assert.Equal(10, Multiplier(p));

                GameDriver.Set(p, "highScore", true);
                foreach (var t in new (int bonus, string message)[] { (25000, "Great, Time bonus!"), (20000, "Good, Fast thinking!"), (12501, "Good, Fast thinking!"), (12500, "Correct!") })
                {
                    int score = Score(p);
                    Enter(d, p, Answer(p).ToString(), t.bonus);
                    Assert.Equal(score + 10 + (int)(10 * 0.01f * t.bonus), Score(p));
                    Assert.Equal(t.message, Message(p));
                }

                int[] table = h.Files[0].data.Scores;
                for (int i = 0; i < table.Length; i++)
                    table[i] = int.MaxValue;
                Enter(d, p, Answer(p).ToString(), 0);
                Assert.Equal("Correct!", Message(p));
                Assert.False((bool)GameDriver.Get(p, "highScore"));
                Array.Clear(table, 0, table.Length);
                Enter(d, p, Answer(p).ToString());
                Assert.Equal("Highscore!", Message(p));
            }
        }
    }
}
