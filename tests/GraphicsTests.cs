// Game1's graphics pieces (002_Game1/src/Graphics, Character/ControlImage.cs) used in the running
// game: children of a rotated parent, the help document, text wrapping, cloned images, motions,
// particle emitters and the controller icon.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game1;
using Game1.Character;
using Game1.GameState;
using Game1.Graphics;
using Game1.Graphics.Relation;
using Xunit;

namespace Tests
{
    public class GraphicsTests
    {
        static object Get(object o, string name) { return GameDriver.Get(o, name); }

        // The README's start: the title runs with its content loaded, and its state is returned.
        static Abs Start(GameDriver d)
        {
            d.Frames(10);
            return (Abs)d.State;
        }

        static cImage Sprite(Abs state, Vector2 pos)
        {
            cImage img = new cImage();
            img.QuickInit(LoadedTexture.Tiles, pos, Vector2.One, 0, Vector2.One, state, false, ImageLayers.Lay3, true);
            return img;
        }

        static int Registered(Abs state, cImage img)
        {
            return ((List<cImage>)Get(state, "RenderListStatic")).Count(i => i == img);
        }

        // A child left of its parent stays left when the parent turns a little.
        [Fact]
        public void ChildOfRotatedParentStaysOnItsSide()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                Parent parent = new Parent();
                parent.InitParent(Sprite(state, new Vector2(300, 300)));
                parent.Size = new Vector2(100, 100);
                cImage left = Sprite(state, Vector2.Zero), leftUp = Sprite(state, Vector2.Zero);
                parent.AddChild(left, new Vector2(-0.5f, 0), Vector2.One, 0, 0, ChildType.PositionOnly);
                parent.AddChild(leftUp, new Vector2(-0.5f, -0.5f), Vector2.One, 0, 0, ChildType.PositionOnly);

                parent.Rotation = 0.1f;
                Assert.Equal(300 + 50 * Math.Cos(Math.PI + 0.1), left.Xpos, 2);
                Assert.Equal(300 + 50 * Math.Sin(Math.PI + 0.1), left.Ypos, 2);
                Assert.Equal(300 + Math.Sqrt(5000) * Math.Cos(-0.75 * Math.PI + 0.1), leftUp.Xpos, 2);
                Assert.Equal(300 + Math.Sqrt(5000) * Math.Sin(-0.75 * Math.PI + 0.1), leftUp.Ypos, 2);
            }
        }

        // The help document: rebuilding keeps one set of objects, a zoom rescales the text, and
        // centred and right-aligned images sit inside the document.
        [Fact]
        public void HelpDocumentRebuildsZoomsAndPlacesImages()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Start(d);
                Document doc = (Document)Get(Get(d.Game, "handler"), "helpDoc");
                // The last text has the style of the first, so the zoom alone must rescale it.
                doc.addText("end", Align.Left, TextStyle.ImageText);
                doc.addImage(LoadedTexture.Tiles, 0.5f, 0, Vector2.One, Align.CenterX);
                doc.addImage(LoadedTexture.Tiles, 0.25f, 0, Vector2.One, Align.Right);
                doc.GenerateDocument();
                List<cCameraObject> objects = (List<cCameraObject>)Get(doc, "generatedObjects");
                int count = objects.Count;
                Assert.True(doc.Xpos > 0);
                Assert.Equal(doc.Xpos + doc.Width * 0.25f, objects[count - 2].Xpos, 2);
                Assert.Equal(doc.Xpos + doc.Width * 0.75f, objects[count - 1].Xpos, 2);

                Vector2 textSize = objects[0].Size;
                doc.TextZoom = 2;
                Assert.Equal(count, objects.Count);
                Assert.Equal(textSize * 2, objects[0].Size);
            }
        }

        // Wrapped words keep the spaces between them, so the lines read as the text.
        [Fact]
        public void TextAreaWrapsWithoutGluingWords()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                string text = "one two three four five six seven";
                float width = state.MesureString("one two three", LoadedFont.TestFontArial).X;
                TextArea area = new TextArea(LoadedFont.TestFontArial, Vector2.Zero, Vector2.One, state, text, Color.White, ImageLayers.Lay3, width);
                string[] lines = ((List<Text>)Get(area, "strings")).Select(t => t.TextString).ToArray();
                Assert.True(lines.Length > 1);
                Assert.Equal(text, string.Concat(lines));
                TextArea tail = new TextArea(LoadedFont.TestFontArial, Vector2.Zero, Vector2.One, state, "one two three", Color.White, ImageLayers.Lay3, state.MesureString("one two", LoadedFont.TestFontArial).X + 1);
                Assert.Equal(new[] { "one two ", "three" }, ((List<Text>)Get(tail, "strings")).Select(t => t.TextString));
            }
        }

        // A cloned image, child or parent is drawn; the original is not registered twice. A clone
        // keeps its rotation and flip, and a parent nested in a cloned parent keeps its place.
        [Fact]
        public void ClonedImagesAreRegisteredOnceAndKeepTheirLook()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                cImage img = Sprite(state, Vector2.Zero);
                img.Rotation = 0.5f;
                img.FlipImage = SpriteEffects.FlipHorizontally;
                cImage clone = (cImage)img.CloneImage(state);
                Assert.Equal(1, Registered(state, img));
                Assert.Equal(1, Registered(state, clone));
                Assert.Equal(0.5f, clone.Rotation);
                Assert.Equal(SpriteEffects.FlipHorizontally, clone.FlipImage);

                cImage_Parent parent = new cImage_Parent();
                parent.QuickInit(LoadedTexture.Tiles, Vector2.Zero, Vector2.One, 0, Vector2.One, state, false, ImageLayers.Lay3, true);
                cImage_Child child = new cImage_Child();
                child.Child_QuickInit(parent, Vector2.One, Vector2.Zero, 0, LoadedTexture.Tiles, 0, Vector2.One, state, false);
                cImage_Parent parentClone = (cImage_Parent)parent.CloneImage(state);
                cImage childClone = ((List<cImage_Child>)Get(parentClone, "childImages"))[0];
                Assert.Equal(1, Registered(state, parent));
                Assert.Equal(1, Registered(state, child));
                Assert.Equal(1, Registered(state, parentClone));
                Assert.Equal(1, Registered(state, childClone));

                cImage_Parent outer = new cImage_Parent();
                outer.Position = new Vector2(100, 100);
                outer.Size = new Vector2(50, 50);
                outer.Rotation = 0.5f;
                outer.FlipImage = SpriteEffects.FlipVertically;
                cImage_Parent inner = new cImage_Parent();
                inner.Child_QuickInit(outer, new Vector2(0.5f, 0.5f), new Vector2(0.2f, 0), 0, LoadedTexture.NO_TEXTURE, 0, Vector2.One, state, false);
                cImage_Parent outerClone = (cImage_Parent)outer.CloneImage(state);
                Assert.Equal(0.5f, outerClone.Rotation);
                Assert.Equal(SpriteEffects.FlipVertically, outerClone.FlipImage);
                cImage_Child innerClone = ((List<cImage_Child>)Get(outerClone, "childImages"))[0];
                Assert.Equal(inner.Size, innerClone.Size);
                Assert.Equal(inner.Position, innerClone.Position);
            }
        }

        // The tile column an animated image shows after each of n steps of 100 ms.
        static int[] Steps(cImageMotion_Animation animation, cImage image, int n)
        {
            int[] frames = new int[n];
            for (int i = 0; i < n; i++)
            {
                animation.TimeUpdate(100);
                frames[i] = image.SourcePos.X / (int)Get(image, "MasterImage_SquareW");
            }
            return frames;
        }

        // A back-to-start move returns and ends, a cloned loop keeps moving after its first
        // period, and an animation is kept with its image in the update list and shows its
        // frames: backward from its start frame, looping, swinging or once.
        [Fact]
        public void MotionsReturnRepeatAndRegister()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                cImage img = Sprite(state, new Vector2(10, 20));
                cImageMotion back = new cImageMotion();
                back.InitMotion(MotionType.MOVE, state, img, new Vector2(100, 0), MotionRepeate.BACK_TO_START, 200, false);
                Assert.False(back.TimeUpdate(100));
                Assert.Equal(60, img.Xpos, 2);
                Assert.True(back.TimeUpdate(150));
                Assert.Equal(new Vector2(10, 20), img.Position);

                cImageMotion loop = new cImageMotion();
                loop.InitMotion(MotionType.MOVE, state, img, new Vector2(100, 0), MotionRepeate.LOOP, 100, false);
                cImage other = Sprite(state, Vector2.Zero);
                cImageMotion clone = loop.CloneThisMotion(other, state);
                clone.DeleteMe(state);
                clone.TimeUpdate(100);
                clone.TimeUpdate(40);
                Assert.Equal(40, other.Xpos, 2);

                cImageMotion_Animation anim = new cImageMotion_Animation();
                anim.Init_Animation(state, img, 0, 0, 3, true, false, 100, true);
                Assert.Contains(anim, state.listImageMotions);
                Assert.Same(img, Get(anim, "imageInMotion"));
                d.Frames(5);

                cImage sheet = Sprite(state, Vector2.Zero);
                cImageMotion_Animation backward = new cImageMotion_Animation();
                backward.Init_Animation(state, sheet, 0, 4, 2, true, false, 100, false);
                Assert.Equal(new[] { 3, 2, 4, 3 }, Steps(backward, sheet, 4));
                cImageMotion_Animation swing = new cImageMotion_Animation();
                swing.Init_Animation(state, sheet, 0, 2, 4, true, true, 100, false);
                Assert.Equal(new[] { 3, 4, 3, 2, 3 }, Steps(swing, sheet, 5));
                cImageMotion_Animation once = new cImageMotion_Animation();
                once.Init_Animation(state, sheet, 0, 2, 3, false, false, 100, false);
                Assert.Equal(new[] { 3 }, Steps(once, sheet, 1));
                Assert.True(once.TimeUpdate(100));
                Assert.Equal(3, sheet.SourcePos.X / (int)Get(sheet, "MasterImage_SquareW"));
            }
        }

        static cParticleEmitter Emitter(Abs state, float perSecond, int life)
        {
            cParticle particle = new cParticle();
            particle.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(0.35f, 0.35f), 31, Vector2.One, state, true, ImageLayers.PointerBack, false);
            cParticleEmitter emitter = new cParticleEmitter();
            emitter.Init_Emitter(particle, 0, state, new Vector2(2, 2), new Vector2(0.01f, 0.01f), perSecond, perSecond, true, life, Vector2.Zero, Vector2.Zero, false, Vector2.Zero, 200, 300, 20, Vector2.Zero, 0.2f, 0.5f, 0, ImageLayers.PointerBack, ImageLayers.Lay9, true);
            state.listEmitters.Remove(emitter);
            return emitter;
        }

        // A limited emitter spreads its particles over its life (the podium's emotion emitter:
        // 6 a second for 4 s), a long high-rate life does not overflow the count, and a reset
        // takes its time and keeps the emitter in the list once.
        [Fact]
        public void LimitedEmitterEmitsAtItsRateAndResets()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                cParticleEmitter emotion = Emitter(state, 6, 4000);
                emotion.TimeUpdate(40);
                Assert.True(((IList)Get(emotion, "listParticles")).Count <= 1);

                cParticleEmitter rain = Emitter(state, 1000, 60000);
                rain.TimeUpdate(40);
                Assert.Equal(40, ((IList)Get(rain, "listParticles")).Count);

                emotion.ResetMe(2000);
                emotion.ResetMe(2000);
                Assert.Equal(2000, Get(emotion, "TimeLeftOver"));
                Assert.Equal(1, state.listEmitters.Count(e => e == emotion));
            }
        }

        // The guide arrow's colour and back point the same way for players 1 to 3.
        [Fact]
        public void ControlIconArrowTurnsAsOne()
        {
            using (GameDriver d = new GameDriver(new Game1.Brainimals()))
            {
                Abs state = Start(d);
                ControlImage icon = new ControlImage(state, new Vector2(100, 100), 1, true);
                for (int player = 1; player <= 3; player++)
                {
                    icon.Update(true, false, player);
                    cImage col = (cImage)Get(icon, "guideCol"), back = (cImage)Get(icon, "guideBack");
                    Assert.NotEqual(0, col.Rotation);
                    Assert.Equal(col.Rotation, back.Rotation);
                }
            }
        }
    }
}
