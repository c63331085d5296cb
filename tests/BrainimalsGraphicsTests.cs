// The graphics classes of the earlier program (001_Brainimals), used on the state of the running
// game: texts, images, their children and clones, motions, animations and the particle emitter.
using System.Collections;
using System.Collections.Generic;
using Brainimals;
using Brainimals.GameState;
using Brainimals.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts the game through GameDriver, builds objects against its current state and
    /// reads private lists by name through GameDriver.Get.
    /// </summary>
    public class BrainimalsGraphicsTests
    {
        static GameDriver Start() { return new GameDriver(new BrainimalsGame()); }

        [Fact]
        public void Text_FitIntoAreaScalesEvenly_TextAreaWrapsTheLastWordToo()
        {
            using (GameDriver d = Start())
            {
                Abs state = (Abs)d.State;
                Text text = new Text();
                text.InitMe(LoadedFont.Comic, Vector2.Zero, Vector2.One, state, TextCenter.TopLeft, "1+1=?", Color.White, ImageLayers.Lay1);
                Vector2 measured = text.MesureText(state);
                // The area is 2 times as wide and 4 times as tall as the text measured at size
                // One; the expected size (2, 2) shows that the smaller factor is taken on both
                // axes.
                text.FitIntoArea(measured * new Vector2(2, 4), state);
                Assert.Equal(new Vector2(2, 2), text.Size);

                // One unit wider than "aaa bbb", so two words fit on a line and the third does
                // not; the first line keeps its trailing space.
                float lineWidth = state.MesureString("aaa bbb", LoadedFont.Comic).X + 1;
                TextArea area = new TextArea(LoadedFont.Comic, Vector2.Zero, Vector2.One, state, "aaa bbb ccc", Color.Black, ImageLayers.Lay1, lineWidth);
                List<string> lines = new List<string>();
                foreach (Text line in (IList)GameDriver.Get(area, "strings"))
                    lines.Add(line.TextString);
                Assert.Equal(new[] { "aaa bbb ", "ccc" }, lines);
            }
        }

        [Fact]
        public void Child_LetterTakesItsLayersDepth_RotatedParentKeepsALeftChildOnTheLeft()
        {
            using (GameDriver d = Start())
            {
                Abs state = (Abs)d.State;
                cImage_Parent parent = new cImage_Parent();
                parent.Position = new Vector2(100, 100);
                parent.Size = new Vector2(10, 10);

                float advance = 0;
                cImage_Child letter = new cImage_Child();
                letter.InitLetter('A', ref advance, FontStyle.Comic, Color.White, false, ImageLayers.Lay4, parent);
                Assert.Equal(0.2f, letter.PaintLayer, 5);

                cImage_Child left = new cImage_Child();
                left.Child_QuickInit(parent, Vector2.One, new Vector2(-1, 0), 0, LoadedTexture.NO_TEXTURE, 0, Vector2.One, state, false);
                // The rotation is set after the child is attached, so the child must follow later
                // parent changes: at 0.1 rad it sits 10 units from (100, 100), at about (90.05,
                // 99.00).
                parent.Rotation = 0.1f;
                Assert.Equal(100 - 10 * System.Math.Cos(0.1), left.Xpos, 3);
                Assert.Equal(100 - 10 * System.Math.Sin(0.1), left.Ypos, 3);
            }
        }

        // A clone keeps the rotation, flip and motion offset, and a parent nested in the cloned
        // parent keeps its place and size.
        [Fact]
        public void Clone_KeepsRotationFlipAndMotion_NestedParentKeepsItsPlace()
        {
            using (GameDriver d = Start())
            {
                Abs state = (Abs)d.State;
                cImage_Parent outer = new cImage_Parent();
                outer.Position = new Vector2(100, 100);
                outer.Size = new Vector2(50, 50);
                outer.Rotation = 0.5f;
                outer.FlipImage = SpriteEffects.FlipHorizontally;
                outer.ChangeMotion = 1;
                cImage_Parent inner = new cImage_Parent();
                // Inner is half the outer's size and offset 0.2 across; the clone's first entry in
                // childImages must keep the same size and position.
                inner.Child_QuickInit(outer, new Vector2(0.5f, 0.5f), new Vector2(0.2f, 0), 0, LoadedTexture.NO_TEXTURE, 0, Vector2.One, state, false);

                cImage_Parent clone = (cImage_Parent)outer.CloneImage(state);
                Assert.Equal(0.5f, clone.Rotation);
                Assert.Equal(SpriteEffects.FlipHorizontally, clone.FlipImage);
                Assert.Equal(1f, clone.ChangeMotion);
                cImage_Child innerClone = ((List<cImage_Child>)GameDriver.Get(clone, "childImages"))[0];
                Assert.Equal(inner.Size, innerClone.Size);
                Assert.Equal(inner.Position, innerClone.Position);
            }
        }

        [Fact]
        public void ImageMotion_BackToStartEndsWhereItBegan_ClonedBackAndForthKeepsItsPeriod()
        {
            using (GameDriver d = Start())
            {
                Abs state = (Abs)d.State;
                cImage image = new cImage();
                image.Position = new Vector2(10, 10);
                cImageMotion there = new cImageMotion();
                there.InitMotion(MotionType.MOVE, state, image, new Vector2(100, 0), MotionRepeate.BACK_TO_START, 200, false);
                // TimeUpdate returns false while running; halfway, x is 10 + 100 · 100/200 = 60,
                // and at 200 ms it returns true with the image back at its start.
                Assert.False(there.TimeUpdate(100));
                Assert.Equal(60f, image.Xpos, 3);
                Assert.True(there.TimeUpdate(100));
                Assert.Equal(new Vector2(10, 10), image.Position);

                // 4 a frame over 100 ms, then back: 4, 8, (turn), 4, 0.
                cImageMotion swing = new cImageMotion();
                swing.InitMotion(MotionType.MOVE, state, new cImage(), new Vector2(10, 0), MotionRepeate.BACK_N_FORWARD, 100, false);
                cImage particle = new cImage();
                // The clone moves particle, not the image swing was made for; five steps of 40 ms
                // total 200 ms, so only a clone that kept the 100 ms period ends back at 0.
                cImageMotion clone = swing.CloneThisMotion(particle, state);
                for (int i = 0; i < 5; i++)
                    clone.TimeUpdate(40);
                Assert.Equal(0f, particle.Xpos, 3);
            }
        }

        // Frames of a STANDARD sheet: the tile column the image shows after each step of 100 ms.
        static int[] Steps(cImageMotion_Animation animation, cImage image, int n)
        {
            int[] frames = new int[n];
            for (int i = 0; i < n; i++)
            {
                animation.TimeUpdate(100);
                // Dividing the source x by 128 turns it into a tile column, so each tile is 128
                // pixels wide.
                frames[i] = image.SourcePos.X / 128;
            }
            return frames;
        }

        [Fact]
        public void Animation_IsRegistered_ShowsItsFrames_BackwardFromStart_OnceOrLoopOrBackAndForth()
        {
            using (GameDriver d = Start())
            {
                Abs state = (Abs)d.State;
                cImage image = new cImage();
                image.QuickInit(LoadedTexture.NO_TEXTURE, Vector2.Zero, Vector2.One, 0, Vector2.One, state, false, ImageLayers.Lay1, true);

                cImageMotion_Animation backward = new cImageMotion_Animation();
                backward.Init_Animation(state, image, 0, 4, 2, true, false, 100, true);
                // Init_Animation adds the animation to state.listImageMotions by itself.
                Assert.Contains(backward, state.listImageMotions);
                // Columns 3, 2, then 4, 3: the range 2 to 4 is walked downward and wraps back to
                // its top.
                Assert.Equal(new[] { 3, 2, 4, 3 }, Steps(backward, image, 4));

                cImageMotion_Animation swing = new cImageMotion_Animation();
                swing.Init_Animation(state, image, 0, 2, 4, true, true, 100, false);
                // Columns bounce 3, 4, 3, 2, 3 between 2 and 4 instead of wrapping.
                Assert.Equal(new[] { 3, 4, 3, 2, 3 }, Steps(swing, image, 5));

                cImageMotion_Animation once = new cImageMotion_Animation();
                once.Init_Animation(state, image, 0, 2, 3, false, false, 100, false);
                Assert.Equal(new[] { 3 }, Steps(once, image, 1));
                // Without looping, the step after the last frame returns true and the image stays
                // on column 3.
                Assert.True(once.TimeUpdate(100));
                Assert.Equal(3, image.SourcePos.X / 128);
            }
        }

        // The podium's emitter, 4 to 8 particles a second for 4 s, spreads them over its life.
        [Fact]
        public void ParticleEmitter_LimitedLife_EmitsAtItsRateOverTheWholeLife()
        {
            using (GameDriver d = Start())
            {
                // F1 goes straight into the quiz, which holds the podiums.
                d.Press(Keys.F1);
                object podium = ((IList)GameDriver.Get(d.State, "podiums"))[0];
                cParticleEmitter emitter = (cParticleEmitter)GameDriver.Get(podium, "emotionEmitter");
                IList particles = (IList)GameDriver.Get(emitter, "listParticles");
                emitter.ResetMe(4000);
                emitter.TimeUpdate(40);
                // At 4 to 8 a second, 40 ms should yield 0.16 to 0.32 particles, so at most one
                // may appear; a burst at the start would fail here.
                Assert.InRange(particles.Count, 0, 1);
                // 60 more steps are 2.4 s, inside the 4 s life set by ResetMe, so some particles
                // must exist by then.
                for (int i = 0; i < 60; i++)
                    emitter.TimeUpdate(40);
                Assert.NotEmpty(particles);
            }
        }
    }
}
