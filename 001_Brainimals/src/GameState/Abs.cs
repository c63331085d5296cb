/*
 * Base for in-game states: it holds the shared camera matrices, fonts and textures, and the lists
 * of images, text, 3D objects, particle emitters, image motions and timers that subclasses fill
 * through the Add methods. Init_GameState has to run first, because it sets the viewport, the
 * device manager and the font table that MesureString and Draw read. Each frame, Time_Update
 * advances the animated lists and timers and drops the finished ones. Draw then renders the 2D
 * images and text in one sprite batch, and the 3D objects in a second batch when there are any.
 * Images and text either use screen pixels or use world tiles scaled by tileSize and shifted by
 * camX and camY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brainimals.GamePlay;
using Brainimals.Graphics.TreeD;
using Brainimals.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Brainimals.GameState
{
    //all classes that should be in the Stack of ingame states should be subClasses of this one. 
    abstract class Abs
    {
        /// <summary>
        /// The state handler given at init; StateHandler passes itself here.
        /// </summary>
        protected StateHandler handler;
        protected GraphicsDeviceManager graphicsDeviceManager;
        protected Matrix cameraProjectionMatrix;
        protected Matrix cameraViewMatrix;
        protected Handler handler3D;
        protected Viewport defaulViewport;
        /// <summary>
        /// Indexed by LoadedTexture, and only the entries named in the LoadTextures call are
        /// filled; the rest stay null, so an image that points at an unloaded texture has nothing
        /// to draw.
        /// </summary>
        protected Texture2D[] textureList;  	
        protected SpriteFont[] fontList;
        /// <summary>
        /// Holds the image being drawn in Draw's loop; it and the destination, textPos and textSize
        /// fields below are reused for every item rather than created for each one.
        /// </summary>
        private cImage objImage;
        protected Func functions = new Func();
        /// <summary>
        /// World-to-pixel scale: Draw multiplies world image and text positions by it, and text
        /// size follows its ratio to the standard size.
        /// </summary>
        protected float tileSize = Placements.TILE_STANDARDSIZE;
        /// <summary>
        /// Camera offset in pixels, subtracted from world positions after they are scaled.
        /// </summary>
        protected int camX = 0;
        protected int camY = 0;
        protected List<Graphics.TreeD.Object> render3D = new List<Graphics.TreeD.Object>();
        /// <summary>
        /// The only image list that Draw walks; AddImageToRenderList puts every image here.
        /// </summary>
        protected List<cImage> RenderListStatic = new List<cImage>();
        protected List<Graphics.Text> renderListText = new List<Graphics.Text>();
        protected List<cImage> RenderListViewport = new List<cImage>();
        public List<cParticleEmitter> listEmitters = new List<cParticleEmitter>();
        public List<cImageMotion> listImageMotions = new List<cImageMotion>();
        public Color ClrColor = Color.Black;
        protected System.Random rnd = new System.Random();
        /// <summary>
        /// A pending request to change state, or NO_CHANGE when there is none.
        /// </summary>
        public Types mChangeGameState = Types.NO_CHANGE;
        public string DebugText = "No state";
        /// <summary>
        /// A timer stays here until its Time_Update returns true or AddTimer removes it.
        /// </summary>
        private List<Timer.abs> timersList = new List<Timer.abs>();
        private Rectangle destination = new Rectangle();
        private Vector2 textPos = Vector2.Zero;
        private float textSize = 1f;

        public System.Random RND { get { return rnd; } }
        /// <summary>
        /// Read from the viewport given to Init_GameState, so both are zero before it runs.
        /// </summary>
        public int ScreenWidth { get { return defaulViewport.Width; } }
        public int ScreenHeight { get { return defaulViewport.Height; } }

        #region general from GameState
        public virtual void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            handler = handlerLink;
            defaulViewport = defaultView;
            graphicsDeviceManager = graphics;

            // The camera sits at z 1000 looking at the origin with Y up; the projection has a 45
            // degree field of view, the device's aspect ratio and a depth range from 1 to 10000.
            Vector3 campos = new Vector3(0, 0, 1000);
            Vector3 target = Vector3.Zero;
            cameraViewMatrix = Matrix.CreateLookAt(campos, target, Vector3.Up);
            cameraProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45f), graphics.GraphicsDevice.Viewport.AspectRatio, 1.0f, 10000.0f);

            handler3D = new Handler(Content);

            // Sized by LoadedFont.NUM so each font is found by casting its enum value; the same
            // five fonts are loaded for every state.
            fontList = new SpriteFont[(int)LoadedFont.NUM];
            fontList[(int)LoadedFont.Digital] = Content.Load<SpriteFont>("Font//digital");
            fontList[(int)LoadedFont.TestFontArial] = Content.Load<SpriteFont>("Font//TestFont_Arial");
            fontList[(int)LoadedFont.TimesL] = Content.Load<SpriteFont>("Font//timesLarge");
            fontList[(int)LoadedFont.TimesS] = Content.Load<SpriteFont>("Font//timesSmall");
            fontList[(int)LoadedFont.Comic] = Content.Load<SpriteFont>("Font//comic");
        }

        public Vector2 MesureString(string text, LoadedFont font)
        {
            // A null text returns (1, 1) without reaching the font.
            if (text == null)
            {
                return Vector2.One;
            }
            else return fontList[(int)font].MeasureString(text);
        }

        /// <summary>
        /// Runs image motions, then emitters, then timers; an item's update returns true once it is
        /// finished, and that item is dropped in the same pass.
        /// </summary>
        public virtual void Time_Update(int DeltaTime_Ms)
        {
            for (int i = 0; i < listImageMotions.Count; i++)
            {
                // Removing at i shifts the next item into slot i, so i steps back to update it this
                // frame too.
                if (listImageMotions[i].TimeUpdate(DeltaTime_Ms))//if object has died;
                {
                    listImageMotions.Remove(listImageMotions[i]);
                    i--;
                }
            }
            for (int i = 0; i < listEmitters.Count; i++)
            {
                if (listEmitters[i].TimeUpdate(DeltaTime_Ms))//if object has died;
                {
                    listEmitters.Remove(listEmitters[i]);
                    i--;
                }
            }
            // A timer whose time is up leaves the list here, and AddTimer can also take it out
            // earlier.
            for (int i = 0; i < timersList.Count; i++)
            {
                if (timersList[i].Time_Update(DeltaTime_Ms))//Time is up
                {
                    timersList.Remove(timersList[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// The input handlers do nothing by default, so a subclass overrides only the ones it uses.
        /// </summary>
        public virtual void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {}

        public virtual void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
        }

        public virtual void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
        }

        public virtual void Cheat_Event(int code)
        {
        }
        #endregion

        #region load textures
        /// <summary>
        /// Allocates a fresh array on each call, so textures from an earlier call are dropped from
        /// it; any enum value with no case here stays null.
        /// </summary>
        protected void LoadTextures(ContentManager Content, List<LoadedTexture> loadThese)
        {
            textureList = new Texture2D[(int)LoadedTexture.NUM];

            foreach (LoadedTexture item in loadThese)
            {
                switch (item)
                {
                    case LoadedTexture.ClassRoom:
			    	    textureList[(int)item] = Content.Load<Texture2D>("sprites//classroom");
                        break;

                    case LoadedTexture.MainTiles:
			    	    textureList[(int)item] = Content.Load<Texture2D>("sprites//tiles_main");
                        break;

                    case LoadedTexture.NumTiles:
			    	    textureList[(int)item] = Content.Load<Texture2D>("sprites//tiles_numpad");
			    	    break;
                        
                    case LoadedTexture.Tiles:
			    	    textureList[(int)item] = Content.Load<Texture2D>("sprites//tiles");
                        break;

                    case LoadedTexture.Lobby:
			    	    textureList[(int)item] = Content.Load<Texture2D>("sprites//tiles_lobby");
                        break;

                    case LoadedTexture.Quizz:
                        textureList[(int)item] = Content.Load<Texture2D>("sprites//tiles_quizz");
                        break;
                }
            }
        }
        #endregion

        #region add methods

        /// <summary>
        /// With add true the timer is appended; with false the first match is removed, and removing
        /// one that is absent changes nothing. A timer added twice is updated twice per frame.
        /// </summary>
        public void AddTimer(Timer.abs timer, bool add)
        {
            if(add)
            {
                timersList.Add(timer);
            }
            else
            {
                timersList.Remove(timer);
            }
        }

        /// <summary>
        /// The argument is cast to cImage, so any other type throws InvalidCastException; every
        /// image goes to RenderListStatic.
        /// </summary>
        public void AddImageToRenderList(object img, bool add)
        {
            cImage image = (cImage)img;
            List<cImage> ImageList;

            ImageList = RenderListStatic;

            if (add)
            {
                ImageList.Add(image);
            }
            else
            {
                ImageList.Remove(image);
            }
        }

        /// <summary>
        /// Follows the same add/remove rule as the other lists: List.Remove drops the first match
        /// and ignores an object that is missing.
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

        public void AddTextToRenderList(Graphics.Text text, bool add)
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

        #region drawing
        /// <summary>
        /// BackToFront sorting orders sprites by PaintLayer, so list order does not decide which
        /// one is drawn on top; NonPremultiplied blending takes colours with plain alpha.
        /// </summary>
        public virtual void Draw(SpriteBatch Batch)
        {
            Batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            for (int i = 0; i < RenderListStatic.Count; i++)
            {
                objImage = RenderListStatic[i];

                if (objImage.Visible)
                {
                    // A screen-space image takes its position and size as pixels.
                    if (objImage.InStaticCam)
                    {
                        destination.X = (int)(objImage.Xpos);
                        destination.Y = (int)(objImage.Ypos);
                        destination.Width = (int)(objImage.Width);
                        destination.Height = (int)(objImage.Height);

                        Batch.Draw(textureList[objImage.Image], destination, objImage.SourcePos, objImage.ColorAndAlfa, objImage.Rotation, objImage.Center, objImage.FlipImage, objImage.PaintLayer);
                    }
                    else
                    {
                        // A world image uses tile units times tileSize, minus the camera. For
                        // example, tileSize 40, camX 100 and Xpos 3 give X 20, and Width 2 gives
                        // 80 pixels.
                        destination.X = (int)(objImage.Xpos * tileSize - camX);
                        destination.Y = (int)(objImage.Ypos * tileSize - camY);
                        destination.Width = (int)(objImage.Width * tileSize);
                        destination.Height = (int)(objImage.Height * tileSize);

                        Batch.Draw(textureList[objImage.Image], destination, objImage.SourcePos, objImage.ColorAndAlfa, objImage.Rotation, objImage.Center, SpriteEffects.None, objImage.PaintLayer);
                    }
                }
            }

            // Text scale relative to the standard tile size: 1 at the default tileSize, and 2 if
            // tileSize is doubled.
            textSize = tileSize / Placements.TILE_STANDARDSIZE;
            foreach (Graphics.Text item in renderListText)
            {
                if (item.Visible)
                {
                    if (item.InStaticCam)
                    {
                        // Screen-space text keeps its own position and size.
                        Batch.DrawString(fontList[(int)item.Font], item.TextString, item.Position, item.ColorAndAlfa, item.Rotation, item.Center, item.Size, SpriteEffects.None, item.PaintLayer);
                    }
                    else
                    {
                        // The camera offset is subtracted, as for images, so world text and images
                        // move together when camX or camY change.
                        textPos.X = item.Xpos * tileSize - camX;
                        textPos.Y = item.Ypos * tileSize - camY;
                        Batch.DrawString(fontList[(int)item.Font], item.TextString, textPos, item.ColorAndAlfa, item.Rotation, item.Center, textSize * item.Size, SpriteEffects.None, item.PaintLayer);    
                    }
                }
            }

            Batch.End();

            // 3D objects get their own batch after the 2D batch has ended, with depth testing set
            // to the default state and the camera matrices from Init_GameState.
            if (render3D.Count > 0)
            {
                Batch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                graphicsDeviceManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;

                for (int j = 0; j < render3D.Count; j++)
                {
                    render3D[j].Draw(Batch, cameraProjectionMatrix, cameraViewMatrix);
                }

                Batch.End();
            }
        }
        #endregion
    }
}
