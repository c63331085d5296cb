/*
 * Describes a sprite cut from a texture sheet laid out as a grid of equal cells. GetTileSize picks
 * the cell width, height and columns per row from TileType. NewTilePos, NewFrame, AddFrame and
 * NewFrameSize then turn tile-unit indices and sizes into the pixel SourcePos rectangle, so
 * GetTileSize must run before them. The init methods combine these steps and register the image
 * with the state's render list; DeleteMe later removes it from that list, and ChangeCamera removes
 * and re-adds it. Cloning copies fields through basicCloning or basicCloning_old.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.Xml.Schema;

using Game1.GameState;

namespace Game1.Graphics
{
    class cImage : cCameraObject
    {
        public override CamObjType Type { get { return CamObjType.Sprite; } }

        public enum numIMAGE_TILETYPE { STANDARD, WhiteBox, Background, RaceBakg, res640_480 };
        public Graphics.numIMAGE_TILETYPE TileType = Graphics.numIMAGE_TILETYPE.STANDARD;
        /// <summary>
        /// Pixel width and height of one sheet cell, and the number of cells per row; the 1, 1, 0
        /// defaults hold until GetTileSize or a subclass sets them.
        /// </summary>
        protected int MasterImage_SquareW = 1;
        protected int MasterImage_SquareH = 1;
        protected int MasterIMage_TotalTileWidth = 0;

        public int Image;
        public Rectangle SourcePos = new Rectangle();
        public float ChangeMotion = 0;

        public SpriteEffects FlipImage = SpriteEffects.None;

        /// <summary>
        /// Takes the center as a fraction of one cell: with STANDARD cells, (0.5, 0.5) gives c =
        /// (64, 64).
        /// </summary>
        public Vector2 CenterRelative
        {
            set
            {
                c = value * new Vector2(MasterImage_SquareW, MasterImage_SquareH);
            }
        }
        /// <summary>
        /// Places c 64 pixels in from one corner of the drawn area, which is Size times the cell
        /// size: 0 is the corner near the origin, 1 the one at far X, 2 the one at far X and Y, and
        /// 3 the one at far Y. Values 4 to 7 wrap to 0 to 3; any other value leaves c unchanged.
        /// </summary>
        public void SetCenterInCorner(int corner)
        {
            if (corner > 3)
                corner -= 4;
            const float pad = 64;

            switch (corner)
            {
                case 0:
                    c.X = pad;
                    c.Y = pad;
                    break;
                case 1:
                    c.X = Size.X * MasterImage_SquareW - pad;
                    c.Y = pad;
                    break;
                case 2:
                    c.X = Size.X * MasterImage_SquareW - pad;
                    c.Y = Size.Y * MasterImage_SquareH - pad;
                    break;
                case 3:
                    c.X = pad;
                    c.Y = Size.Y * MasterImage_SquareH - pad;
                    break;
            }
        }

        /// <summary>
        /// The image leaves the render list, changes its camera flag, then re-enters, so it is
        /// registered again under the new setting. An Image of 0 is never registered, so in that
        /// case only the flag flips.
        /// </summary>
        public virtual void ChangeCamera(Boolean toStatic, Abs state)
        {
            if (inStaticCam != toStatic)
            {
                if (Image != 0)
                {                    
                    state.AddImageToRenderList(this, false);
                    inStaticCam = toStatic;
                    state.AddImageToRenderList(this, true);
                }
                else inStaticCam = toStatic;
            }        
        }


        /// <summary>
        /// TileType is set before GetTileSize so the single 800 by 800 cell is used; with a null
        /// state the box is built but not registered.
        /// </summary>
        public void InitWhiteBox(Abs state, Vector2 ImagePos, Vector2 ImageSize, ImageLayers layer)
        {
            TileType = Graphics.numIMAGE_TILETYPE.WhiteBox;
            Image = (int)LoadedTexture.WhiteBlock;
            Position = ImagePos;
            Size = ImageSize;
            GetTileSize(false, Vector2.One);
            inStaticCam = true;

            if (state != null)
                state.AddImageToRenderList(this, true);
            Layer = layer;
        }

        /// <summary>
        /// GetTileSize must come before NewTilePos and NewFrameSize, which scale by the cell size
        /// it sets. NO_TEXTURE images are set up but not registered.
        /// </summary>
        public void QuickInit(LoadedTexture image, Vector2 ImagePos, Vector2 ImageSize, int tilePos, Vector2 SourceSize, Abs state, Boolean centerMidpoint, ImageLayers layer, Boolean addToStaticCam = true)
        {
            Image = (int)image;
            Position = ImagePos;
            Size = ImageSize;
            GetTileSize(centerMidpoint, SourceSize);

            NewTilePos(tilePos);
            NewFrameSize(SourceSize);
            inStaticCam = addToStaticCam;

            if (image != LoadedTexture.NO_TEXTURE)
            {
                state.AddImageToRenderList(this, true);
            }

            Layer = layer;
        }

        /// <summary>
        /// Trims pixels from the source rectangle. NORTH and WEST also move the top or left edge
        /// inward; SOUTH and the other directions only shrink the rectangle. Example: (0,0,128,128)
        /// trimmed by 10 from NORTH becomes (0,10,128,118).
        /// </summary>
        public void KillEdge(FacingDir dir, int pixels)
        {
            if (dir == FacingDir.NORTH || dir == FacingDir.SOUTH)
            {
                SourcePos.Height -= pixels;
                if (dir == FacingDir.NORTH)
                {
                    SourcePos.Y += pixels;
                }

            }
            else
            {
                SourcePos.Width -= pixels;
                if (dir == FacingDir.WEST)
                {
                    SourcePos.X += pixels;
                }
            }
        }
        /// <summary>
        /// Same sequence as QuickInit, but leaves position, size, camera and layer to the caller.
        /// </summary>
        public void ChildInit(LoadedTexture image, int tilePos, Vector2 SourceSize, Abs state, Boolean centerMidpoint)
        {
            Image = (int)image;
            GetTileSize(centerMidpoint, SourceSize);

            NewTilePos(tilePos);
            NewFrameSize(SourceSize);

            if (image != LoadedTexture.NO_TEXTURE)
                state.AddImageToRenderList(this, true);
        }

        /// <summary>
        /// SourcePos here is given in cells, not pixels, and no render-list registration is made.
        /// </summary>
        public void Particle_Init(int _Image, Vector2 SourcePos, Vector2 SourceSize, Vector2 ImageSize, float Transparensy_1isfullVisible)
        {
            Image = _Image;
            Size = ImageSize;
            GetTileSize(true, SourceSize);
            NewFrame(SourcePos);
            NewFrameSize(SourceSize);

            Transparensy = Transparensy_1isfullVisible;
        }



        public  void GetTileSize(Boolean centerMidpoint, Vector2 sourceSize)
        {
            switch (TileType)
            {
                case Graphics.numIMAGE_TILETYPE.STANDARD:
                    MasterImage_SquareW = 128;
                    MasterImage_SquareH = 128;
                    MasterIMage_TotalTileWidth = 10;
                    break;
                case Graphics.numIMAGE_TILETYPE.WhiteBox:
                    MasterImage_SquareW = 800;
                    MasterImage_SquareH = 800;
                    MasterIMage_TotalTileWidth = 1;
                    break;
                case Graphics.numIMAGE_TILETYPE.Background:
                    MasterImage_SquareW = 1024;
                    MasterImage_SquareH = 768;
                    MasterIMage_TotalTileWidth = 1;
                    break;
                case Graphics.numIMAGE_TILETYPE.RaceBakg:
                    MasterImage_SquareW = 800;
                    MasterImage_SquareH = 656;
                    MasterIMage_TotalTileWidth = 5;
                    break;
                case Graphics.numIMAGE_TILETYPE.res640_480:
                    MasterImage_SquareW = 640;
                    MasterImage_SquareH = 480;
                    MasterIMage_TotalTileWidth = 1;
                    break;
            }

            // Centers on the middle of the source area in pixels: STANDARD with sourceSize (1,1)
            // gives c = (64, 64).
            if (centerMidpoint)
            {
                this.c.X = MasterImage_SquareW * sourceSize.X / 2;
                this.c.Y = MasterImage_SquareH * sourceSize.Y / 2;
            }
        }

        /// <summary>
        /// Reads the current column by integer division of SourcePos.X and steps it by Add;
        /// NewFrame wraps any overflow. Example, STANDARD: X 256 is column 2, Add 9 gives 11, which
        /// becomes column 1 one row lower.
        /// </summary>
        public void AddFrame(int Add)
        {
            Vector2 pos = Vector2.Zero;
            pos.X = SourcePos.X / MasterImage_SquareW + Add;
            pos.Y = SourcePos.Y / MasterImage_SquareH;

            NewFrame(pos);
        }

        /// <summary>
        /// Turns a row-major cell index into pixels. Example, STANDARD with 10 columns: index 23 is
        /// row 2, column 3, so X = 384 and Y = 256. Convert.ToInt16 throws OverflowException past
        /// 32767.
        /// </summary>
        public void NewTilePos(int tilePos)
        {
            float newline = 0;
            if (tilePos >= MasterIMage_TotalTileWidth)
            {
                int newTileline = tilePos / MasterIMage_TotalTileWidth;
                newline += newTileline;
                tilePos -= (newTileline * MasterIMage_TotalTileWidth);
            }

            SourcePos.X = Convert.ToInt16(tilePos * MasterImage_SquareW);

            SourcePos.Y = Convert.ToInt16(newline * MasterImage_SquareH);
        }
        public void TilePos(int tilePos)
        {
            float newline = 0;
            if (tilePos >= MasterIMage_TotalTileWidth)
            {
                int newTileline = tilePos / MasterIMage_TotalTileWidth;
                newline += newTileline;
                tilePos -= (newTileline * MasterIMage_TotalTileWidth);
            }

            SourcePos.X = Convert.ToInt16(tilePos * MasterImage_SquareW);

            SourcePos.Y = Convert.ToInt16(newline * MasterImage_SquareH);
        }

        /// <summary>
        /// Both coordinates are in cells; an X beyond the last column carries into later rows, and
        /// then both are scaled to pixels.
        /// </summary>
        public void NewFrame(Vector2 vecSourcePos)
        {
            if (vecSourcePos.X >= MasterIMage_TotalTileWidth)
            {
                int newTileline = (int)(vecSourcePos.X / MasterIMage_TotalTileWidth);
                vecSourcePos.Y += newTileline;
                vecSourcePos.X -= (newTileline * MasterIMage_TotalTileWidth);
            }

            SourcePos.X = Convert.ToInt16(vecSourcePos.X * MasterImage_SquareW);
            SourcePos.Y = Convert.ToInt16(vecSourcePos.Y * MasterImage_SquareH);
        }
        /// <summary>
        /// Converts a size in cells to pixels: (0.5, 1) with STANDARD gives 64 by 128.
        /// </summary>
        public void NewFrameSize(Vector2 vecSourceSize)
        {
            SourcePos.Width = Convert.ToInt16(vecSourceSize.X * MasterImage_SquareW);
            SourcePos.Height = Convert.ToInt16(vecSourceSize.Y * MasterImage_SquareH);
        }

       
        /// <summary>
        /// Unregisters at once and marks the object with bDeleteMe.
        /// </summary>
        public override void DeleteMe(Abs state)
        {
            state.AddImageToRenderList(this, false);
            bDeleteMe = true;
        }

        /// <summary>
        /// A null state gives an unregistered clone.
        /// </summary>
        public override cCameraObject CloneMe(Abs state)
        {
            cImage clone = new cImage();

            cCameraObject clonedObject = clone;
            basicCloning(ref clonedObject);

            if (state != null)
                state.AddImageToRenderList(clone, true);

            return clone;
        }



        /// <summary>
        /// The cell fields copied explicitly after GetTileSize make the clone's grid match this
        /// image, whatever its own TileType would yield.
        /// </summary>
        protected override void basicCloning(ref cCameraObject clone)
        {
            base.basicCloning(ref clone);
            cImage cloneI = (cImage)clone;

            cloneI.SourcePos = SourcePos;
            cloneI.Image = Image;
            cloneI.FlipImage = FlipImage;
            cloneI.ChangeMotion = ChangeMotion;
            cloneI.GetTileSize(false, Vector2.Zero);
            cloneI.MasterImage_SquareW = this.MasterImage_SquareW;
            cloneI.MasterImage_SquareH = this.MasterImage_SquareH;
            cloneI.MasterIMage_TotalTileWidth = this.MasterIMage_TotalTileWidth;
        }


        /// <summary>
        /// Registers the clone only for a nonzero Image, in which case state must not be null.
        /// </summary>
        public virtual object CloneImage(Abs state)
        {
            cImage clone = new cImage();

            cCameraObject clonedObject = clone;
            basicCloning(ref clonedObject);

            if (clone.Image != 0)
                state.AddImageToRenderList(clone, true);
            return clone;

        }


        /// <summary>
        /// Copies fields directly onto the given instance and returns it, so subclasses pass in
        /// their own type and cast the result back.
        /// </summary>
        protected cImage basicCloning_old(cImage clone)
        {
            clone.SourcePos = SourcePos;
            clone.Image = Image;
            clone.layer = layer;
            clone.Transparensy = Transparensy;
            clone.ColorAndAlfa = ColorAndAlfa;
            clone.GetTileSize(false, Vector2.Zero);
            clone.c = this.c;
            clone.Position = Position;
            clone.Size = Size;
            clone.Rotation = Rotation;
            clone.FlipImage = FlipImage;
            clone.ChangeMotion = ChangeMotion;
            clone.Max1tileSize = max1tileSize;
            clone.inStaticCam = inStaticCam;
            clone.MasterImage_SquareW = this.MasterImage_SquareW;
            clone.MasterImage_SquareH = this.MasterImage_SquareH;
            clone.MasterIMage_TotalTileWidth = this.MasterIMage_TotalTileWidth;

            return clone;
        }
    }
}
