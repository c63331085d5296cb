/*
 * Provides the shared base for game states. Init_GameState must run first: it stores the state
 * handler, viewport and device, builds a fixed 3D camera, works out two safe-area rectangles and
 * loads the fonts. Derived states then call LoadTextures and register images, texts, 3D objects,
 * timers, motions and emitters through the Add methods or the public lists. Each frame,
 * Time_Update advances motions, emitters and timers and drops the ones that report they are
 * finished. Draw renders visible images and texts in one sprite batch, then any 3D objects in a
 * second. Input reaches the state through virtual event methods that do nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Game1.Timer;
using Game1.Graphics;
using Game1.Graphics.TreeD;
namespace Game1.GameState
{
    abstract class Abs
    {
        /// <summary>
        /// Set at the end of Init_GameState and true only when the viewport is wider than
        /// PublicConstants.HIGH_RES_X.
        /// </summary>
        public bool IsHighRes = false;
        #region Class Variables

        protected StateHandler handler;
        protected GraphicsDeviceManager graphicsDeviceManager;
        protected Func functions = new Func();

        /// <summary>
        /// Pixel size of one world unit. Images and texts not in the static camera are placed and
        /// scaled by it.
        /// </summary>
        protected float tileSize = Placements.TILE_STANDARDSIZE;
        /// <summary>
        /// Pixel offset of the world camera, subtracted from world positions in Draw.
        /// </summary>
        protected int camX = 0;
        protected int camY = 0;

        protected Matrix cameraProjectionMatrix;
        protected Matrix cameraViewMatrix;
        protected Graphics.TreeD.Handler handler3D;

        /// <summary>
        /// Inset rectangles derived from the viewport size in Init_GameState: Low has 5% margins
        /// and High has 10% margins.
        /// </summary>
        protected Rectangle safeAreaLow;
        protected Rectangle safeAreaHigh;

        protected Viewport defaulViewport;
        protected List<Graphics.TreeD.Object> render3D = new List<Graphics.TreeD.Object>();
        protected List<cImage> RenderListStatic = new List<cImage>();
        protected List<Text> renderListText = new List<Text>();
        protected List<cImage> RenderListViewport = new List<cImage>();

        public List<cParticleEmitter> listEmitters = new List<cParticleEmitter>();
        public List<cImageMotion> listImageMotions = new List<cImageMotion>();

        /// <summary>
        /// Indexed by LoadedTexture value, and in Draw by each cImage.Image, so that number must
        /// name a loaded slot.
        /// </summary>
        protected Texture2D[] textureList;
        protected SpriteFont[] fontList;

        protected SoundEffect[] soundList;
        protected Song[] songList;
        protected SoundEffect[] effectList;

        /// <summary>
        /// Starts black and can be changed by derived states, as WinUI does.
        /// </summary>
        public Color ClrColor = Color.Black;

        protected Random rnd = new Random();
        #endregion

        #region states

        /// <summary>
        /// Starts as NO_CHANGE. It is public so code outside the state can read a requested switch.
        /// </summary>
        public Types ChangeGameState = Types.NO_CHANGE;
        public string DebugText = "No state";

        #endregion

        #region public Update and Input
        public virtual void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            // Order is important, becuase some classes use others
            this.handler = handlerLink;

            // ScreenWidth and ScreenHeight read this viewport, so it has to be stored before the
            // safe areas and IsHighRes are worked out below.
            defaulViewport = defaultView;
            this.graphicsDeviceManager = graphics;

            // Fixed camera 1000 units out on the Z axis, looking at the origin with Y up.
            Vector3 cameraPosition = new Vector3(0, 0, 1000);
            Vector3 cameraTarget = Vector3.Zero;

            cameraViewMatrix = Matrix.CreateLookAt(cameraPosition, cameraTarget, Vector3.Up);

            // The aspect ratio comes from the device's current viewport, not from defaultView.
            // Geometry closer than 1 or farther than 10000 units from the camera is clipped.
            cameraProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                   MathHelper.ToRadians(45.0f), graphics.GraphicsDevice.Viewport.AspectRatio, 1.0f, 10000.0f);
            handler3D = new Graphics.TreeD.Handler(Content);

            // Margins of 5% on the left and top and a size of 90%. For 1280x720 this gives X 64, Y
            // 36, width 1152, height 648. The casts truncate any fraction.
            safeAreaLow = Rectangle.Empty;
            safeAreaLow.X = (int)(ScreenWidth * 0.05f);
            safeAreaLow.Y = (int)(ScreenHeight * 0.05f);
            float Factor = 0.9f;
            safeAreaLow.Width = (int)(ScreenWidth * Factor);
            safeAreaLow.Height = (int)(ScreenHeight * Factor);

            // Margins of 10% and a size of 80%. For 1280x720 this gives X 128, Y 72, width 1024,
            // height 576.
            safeAreaHigh = Rectangle.Empty;
            safeAreaHigh.X = (int)(ScreenWidth * 0.1f);
            safeAreaHigh.Y = (int)(ScreenHeight * 0.1f);
            Factor = 0.8f;
            safeAreaHigh.Width = (int)(ScreenWidth * Factor);
            safeAreaHigh.Height = (int)(ScreenHeight * Factor);

            // The array size of LoadedFont.NUM covers every LoadedFont value used as an index
            // below.
            fontList = new SpriteFont[(int)LoadedFont.NUM];
            fontList[(int)LoadedFont.Digital] = Content.Load<SpriteFont>("Font//digital");
            fontList[(int)LoadedFont.TestFontArial] = Content.Load<SpriteFont>("Font//TestFont_Arial");
            fontList[(int)LoadedFont.TimesL] = Content.Load<SpriteFont>("Font//timesLarge");
            fontList[(int)LoadedFont.TimesS] = Content.Load<SpriteFont>("Font//timesSmall");
            fontList[(int)LoadedFont.Comic] = Content.Load<SpriteFont>("Font//comic");
            fontList[(int)LoadedFont.TimesBold] = Content.Load<SpriteFont>("Font//timesBold");
            // Uses a strict comparison, so a width equal to HIGH_RES_X does not count as high
            // resolution.
            IsHighRes = ScreenWidth > PublicConstants.HIGH_RES_X;
        }
        /// <summary>
        /// Needs the fonts loaded by Init_GameState. A null text returns (1,1) rather than a zero
        /// size, so callers never get a zero size for it.
        /// </summary>
        public Vector2 MesureString(string text, LoadedFont font)
        {
            if (text == null)
                return Vector2.One;
            return (fontList[(int)font].MeasureString(text));
        }
        /// <summary>
        /// Runs once per frame with the elapsed milliseconds, in a fixed order: image motions, then
        /// emitters, then timers.
        /// </summary>
        public virtual void Time_Update(int DeltaTime_Ms)
        {
            #region motions
            // A motion whose TimeUpdate returns true is finished and leaves the list; the index
            // steps back so the motion that moves into its place is still updated this frame.
            for (int i = 0; i < listImageMotions.Count; i++)
            {
                if (listImageMotions[i].TimeUpdate(DeltaTime_Ms))
                    listImageMotions.Remove(listImageMotions[i--]);
            }

            // Same removal pattern as the motions: a true return means the emitter is finished,
            // and the index steps back.
            for (int i = 0; i < listEmitters.Count; i++)
            {
                if (listEmitters[i].TimeUpdate(DeltaTime_Ms))
                    listEmitters.Remove(listEmitters[i--]);

            }

            #endregion

            #region Time Grejer
            // A timer whose Time_Update returns true is finished and is dropped from the list,
            // without skipping the timer after it.
            for (int i = 0; i < timersList.Count; i++)
            {
                if (timersList[i].Time_Update(DeltaTime_Ms))
                    timersList.Remove(timersList[i--]);
            }
            #endregion
        }

        /// <summary>
        /// Forwards to the state handler stored by Init_GameState. Calling it before Init_GameState
        /// throws a NullReferenceException.
        /// </summary>
        public virtual void BeginKeyBoardInput(PlayerIndex player, string titel, string description, string startVal)
        {
            handler.BeginKeyBoardInput(player, titel, description, startVal);
        }

        #region set input stuff

        /// <summary>
        /// Mostly used for xbox360 controller
        /// </summary>
        /// <param name="input"></param>
        public virtual void TextInputEvent(string input)
        {
        }

        /// <summary>
        /// Does nothing here. Derived states override this and the other event methods below to
        /// react to input.
        /// </summary>
        public virtual void Key_Event(Keys key, bool bPressed, string input)
        {
        }

        /// <summary>
        /// Mostly used for xbox360 controller
        /// </summary>
        /// <param name="Button"></param>
        /// <param name="bPressed"></param>
        /// <param name="ContolIx"></param>
        public virtual void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
        }

        public virtual void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
        }

        public virtual void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
        }

        public virtual void PadUp_Event(bool bLeftPad, int ContolIx)
        {
        }

        public virtual void ExitGameState() { }

        public virtual void DpadUp_Event(int ContolIx)
        {
        }

        public virtual void Cheat_Event(int code)
        {
        }

        public virtual void OverridedControls(bool lostControl)
        {
        }

        #endregion

        #endregion
        #region private help methods

        /// <summary>
        /// One generator shared by the state, so separate callers draw from the same sequence.
        /// </summary>
        public Random RND { get { return rnd; } }

        /// <summary>
        /// Both sizes come from the viewport passed to Init_GameState, not from the device's
        /// current viewport.
        /// </summary>
        public int ScreenWidth { get { return defaulViewport.Width; } }
        public int ScreenHeight { get { return defaulViewport.Height; } }

        /// <summary>
        /// Starts a song unless music is already playing
        /// </summary>
        /// <param name="whichSong"></param>
        /// <param name="volume"></param>
        /// <returns>The length of the song in milliseconds</returns>
        public int PlayMusic(LoadedSong whichSong, float volume)
        {
            // The enum value is the index, so songList must already hold a song at that slot.
            Song song = songList[(int)whichSong];
            // If music is already playing, the requested song is not started and the volume is
            // left unchanged, but its duration is still returned.
            if (MediaPlayer.State != MediaState.Playing)
            {
                MediaPlayer.Volume = volume;
                MediaPlayer.Play(song);
            }
            return (int)song.Duration.TotalMilliseconds;
        }

        /// <summary>
        /// Returns the time the sound takes to play:: DONT USE TRY CATCH WITH THIS
        /// </summary>
        /// <param name="whichSound"></param>
        public int PlaySound(LoadedSound whichSound, float volume)
        {
            // Plays at zero pitch shift and centered pan. The returned length is truncated to
            // whole milliseconds.
            SoundEffect e = effectList[(int)whichSound];
            e.Play(volume, 0f, 0f);
            return (int)e.Duration.TotalMilliseconds;
        }
        
        /// <summary>
        /// Each call replaces the whole table, so textures from an earlier call are lost. Entries
        /// not in loadThese stay null. Every LoadedTexture value must be below LoadedTexture.NUM,
        /// because the value is the index.
        /// </summary>
        protected void LoadTextures(ContentManager Content, List<LoadedTexture> loadThese)
        {
            textureList = new Texture2D[(int)LoadedTexture.NUM];
            foreach (LoadedTexture l in loadThese)
            {
                // A value with no case here leaves its slot null, the same as a value not in the
                // list.
                switch (l)
                {
                    case LoadedTexture.Sign:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//sign");
                        break;
                    case LoadedTexture.ClassRoom:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//classroom");
                        break;
                    case LoadedTexture.MainTiles:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//tiles_main");
                        break;
                    case LoadedTexture.NumTiles:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//tiles_numpad");
                        break;
                    case LoadedTexture.Tiles:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//tiles");
                        break;
                    case LoadedTexture.Lobby:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//tiles_lobby");
                        break;
                    case LoadedTexture.Quizz:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//tiles_quizz");
                        break;
                    case LoadedTexture.StartBakg:
                        textureList[(int)l] = Content.Load<Texture2D>("sprites//startBackg");
                        break;
                    case LoadedTexture.RaceGakg:
                        textureList[(int)l] = Content.Load<Texture2D>("Texture//raceBakg");
                        break;
                    case LoadedTexture.WhiteBlock:
                        textureList[(int)l] = Content.Load<Texture2D>("Texture//whiteBlock");
                        break;
                    case LoadedTexture.PrisPall:
                        textureList[(int)l] = Content.Load<Texture2D>("Texture//prispall");
                        break;
                }
            }
        }

        /// <summary>
        /// Walked each frame by Time_Update, which drops timers that report they are finished.
        /// </summary>
        List<Timer.abs> timersList = new List<Timer.abs>();
        /// <summary>
        /// With add true the timer is appended, and adding it twice means it is updated twice per
        /// frame. With add false the first matching timer is removed, and nothing happens if it is
        /// absent.
        /// </summary>
        public void AddTimer(Timer.abs timer, bool add)
        {
            if (add)
            {
                timersList.Add(timer);
            }
            else
            {
                timersList.Remove(timer);
            }
        }

        /// <summary>
        /// Either to add or remove a image from the renderlist
        /// </summary>
        public void AddImageToRenderList(object img, bool add)
        {
            // The parameter is typed object but must be a cImage, otherwise the cast throws
            // InvalidCastException.
            cImage image = (cImage)img;
            // Images always go to the static list, which is the only image list Draw walks.
            // Whether an image follows the camera is decided per image by InStaticCam.
            List<cImage> list = RenderListStatic;
            if (add)
            {
                list.Add(image);
            }
            else
            {
                list.Remove(image);
            }
        }

        /// <summary>
        /// Adds or removes a 3Dobject
        /// </summary>
        public void AddObjectToRenderList(Graphics.TreeD.Object obj, bool add)
        {
            if (add)
            {
                render3D.Add(obj);
            }
            else
            {
                render3D.Remove(obj);
            }
        }

        /// <summary>
        /// Adds a text to the list
        /// </summary>
        public void AddTextToRenderList(Text text, bool add)
        {
            if (add)
            {
                renderListText.Add(text);
            }
            else
            {
                renderListText.Remove(text);
            }
        }

        #endregion

        #region public draw

        /// <summary>
        /// Scratch values reused for every image and text in every Draw call instead of being
        /// created per item.
        /// </summary>
        Rectangle destination = new Rectangle();
        Vector2 textPos = Vector2.Zero;
        float textSize = 1f;
        cImage objImage;
        public Vector2 HalfVector = new Vector2(0.5f, 0.5f);
        public virtual void Draw(SpriteBatch Batch)
        {
            #region Image and Motion Draw

            // BackToFront sorting lets each item's PaintLayer decide the draw order across images
            // and texts in this one batch. Non-premultiplied blending matches textures whose alpha
            // is not multiplied in.
            Batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            for (int i = 0; i < RenderListStatic.Count; i++)
            {
                objImage = RenderListStatic[i];
                if (objImage.Visible)
                {
                    // Static-camera images use their position and size directly as pixels and
                    // ignore tileSize and the camera offset.
                    if (objImage.InStaticCam)
                    {
                        destination.X = (int)(objImage.Xpos);
                        destination.Y = (int)(objImage.Ypos);
                        destination.Width = (int)(objImage.Width);
                        destination.Height = (int)(objImage.Height);
                        Batch.Draw(textureList[objImage.Image], destination, objImage.SourcePos, objImage.ColorAndAlfa, objImage.Rotation,
                                           objImage.Center, objImage.FlipImage, objImage.PaintLayer);
                    }
                    else
                    {
                        // World images are in tile units. With a tileSize of 32 and camX of 40,
                        // Xpos 3 lands at pixel 56 and Width 2 becomes 64 pixels.
                        destination.X = (int)(objImage.Xpos * tileSize - camX);
                        destination.Y = (int)(objImage.Ypos * tileSize - camY);
                        destination.Width = (int)(objImage.Width * tileSize);
                        destination.Height = (int)(objImage.Height * tileSize);
                        Batch.Draw(textureList[objImage.Image], destination, objImage.SourcePos, objImage.ColorAndAlfa, objImage.Rotation,
                                           objImage.Center, objImage.FlipImage, objImage.PaintLayer);
                    }

                }
            }
            // Scale factor for world texts: 1 while tileSize stays at the standard size, 2 if
            // tileSize doubles.
            textSize = tileSize / Placements.TILE_STANDARDSIZE;
            foreach (Text text in renderListText)
            {
                if (text.Visible)
                {
                    // Static texts use their own pixel Position and Size unchanged.
                    if (text.InStaticCam)
                    {
                        Batch.DrawString(fontList[(int)text.Font], text.TextString, text.Position, text.ColorAndAlfa, text.Rotation,
                        text.Center, text.Size, SpriteEffects.None, text.PaintLayer);
                    }
                    else
                    {
                        // World texts are placed like world images, and their Size is multiplied
                        // by textSize so text zooms with the tiles.
                        textPos.X = (text.Xpos * tileSize - camX);
                        textPos.Y = (text.Ypos * tileSize - camY);
                        Batch.DrawString(fontList[(int)text.Font], text.TextString, textPos, text.ColorAndAlfa, text.Rotation,
                        text.Center, textSize * text.Size, SpriteEffects.None, text.PaintLayer);
                    }
                }
            }
            Batch.End();

            #endregion

            #region particles and 2D
            // The second batch runs only when there are 3D objects. Each object gets the batch and
            // the fixed camera matrices built in Init_GameState.
            if (render3D.Count > 0)
            {
                Batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                // SpriteBatch turns off depth testing, so the default depth-stencil state is
                // restored before the 3D objects draw.
                graphicsDeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                foreach (Graphics.TreeD.Object obj in render3D)
                {
                    obj.Draw(Batch, cameraProjectionMatrix, cameraViewMatrix);
                }
                Batch.End();
            }
            #endregion
        }
        #endregion


        /// <summary>
        /// The base state reports NO_CHANGE. Derived states can override this to report their own
        /// type.
        /// </summary>
        public virtual Types Type
        {
            get { return Types.NO_CHANGE; }
        }
    }
}
