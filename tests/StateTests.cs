// The overlays of 002_Game1's state handler (GameState/StateHandler.cs): help, the pause menu and
// the queued messages (GamePlay/Message.cs), over the main menu.
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Game1.GameState;
using Xunit;

namespace Tests
{
    public class StateTests
    {
        static StateHandler Handler(GameDriver d) { return (StateHandler)GameDriver.Get(d.Game, "handler"); }
        static bool Shows(StateHandler h, string text)
        {
            return ((IEnumerable)GameDriver.Get(h, "renderListText")).Cast<object>().Any(t => (string)GameDriver.Get(t, "TextString") == text);
        }

        static GameDriver MainMenu()
        {
            GameDriver d = new GameDriver(new Game1.Brainimals());
            d.Frames(10);
            d.Press(Keys.Space);
            d.Seconds(3);
            Assert.Equal("Main", GameDriver.Get(d.State, "mainState").ToString());
            return d;
        }

        // A button-prompt message opens, shows its text, closes and takes its text with it.
        [Fact]
        public void MessageTextLeavesWithTheMessage()
        {
            using (GameDriver d = MainMenu())
            {
                StateHandler h = Handler(d);
                h.Message(Game1.GamePlay.MessageType.BuzzButton, 0);
                d.Seconds(1);
                Assert.True(Shows(h, "view controls"));
                d.Seconds(6);
                Assert.Null(GameDriver.Get(h, "currentMessage"));
                Assert.False(Shows(h, "view controls"));
            }
        }

        // A state change while help is open (as a challenge round, whose time runs on under help,
        // ends) closes help and opens no pause menu.
        [Fact]
        public void StateChangeClosesHelpWithoutPausing()
        {
            using (GameDriver d = MainMenu())
            {
                StateHandler h = Handler(d);
                d.Press(Keys.Back);
                Assert.Equal(MessageType.HelpMeny, GameDriver.Get(h, "activeMessage"));
                GameDriver.Set(d.State, "ChangeGameState", Types.Challenge);
                d.Frames(2);
                Assert.IsType<Challenge>(d.State);
                Assert.Equal(MessageType.No_Message, GameDriver.Get(h, "activeMessage"));
                Assert.False((bool)GameDriver.Get(GameDriver.Get(h, "helpDoc"), "Visible"));
                Assert.False(((Game1.Graphics.cImage)GameDriver.Get(h, "pauseBack")).Visible);
            }
        }
    }
}
