using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    public class TitleTests
    {
        // The README's start: the title state runs with its content loaded, and Space (A) sends
        // the signs away to the main menu.
        [Fact]
        public void Game1TitleGoesToMainMenu()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                d.Frames(10);
                Assert.IsType<Game1.GameState.Main>(d.State);
                Assert.Equal("SwingSign", GameDriver.Get(d.State, "mainState").ToString());
                foreach (SpriteFont font in (SpriteFont[])GameDriver.Get(d.State, "fontList"))
                    Assert.NotNull(font);

                d.Press(Keys.Space);
                d.Seconds(3);
                Assert.Equal("Main", GameDriver.Get(d.State, "mainState").ToString());
                Assert.Equal("The Quiz (2-6p)", GameDriver.Get(GameDriver.Get(d.State, "describtion"), "TextString"));
            }
        }

        // A held arrow repeats: the press moves the menu once, and then a step follows about
        // every 0.35 s (nine 40 ms frames) while it stays down.
        [Fact]
        public void Game1HeldArrowRepeatsOnTheMainMenu()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                d.Frames(10);
                d.Press(Keys.Space);
                d.Seconds(3);
                d.Hold(Keys.Right, true);
                d.Frames(29);
                d.Hold(Keys.Right, false);
                Assert.Equal("Practice", GameDriver.Get(GameDriver.Get(d.State, "describtion"), "TextString"));
            }
        }
    }
}
