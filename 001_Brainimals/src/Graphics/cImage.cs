/*
 * Draws one rectangle of a tiled texture: numTileType chooses the pixel size of a tile and the
 * tiles per row, and SourcePos is set from a tile index or a (column,row) frame and a size counted
 * in tiles. GetTileSize must run before NewTilePos, NewFrame, NewFrameSize and AddFrame because
 * they multiply or divide by its values, and QuickInit keeps this order. QuickInit, ChangeCamera
 * and CloneImage add the image to the game state's image render list, and DeleteMe removes it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class cImage : cCameraObject
    {
        /// <summary>
        /// Texture id; ChangeCamera does not re-register an image with value 0, and CloneImage does
        /// not register it.
        /// </summary>
        public int Image;

        public numIMAGE_TILETYPE numTileType = numIMAGE_TILETYPE.STANDARD;

        protected int MasterImage_SquareW = 1;   // Die Masterimage, das Tileset besteht aus quadratischen Tiles bzw. allen
        protected int MasterImage_SquareH = 1;   // die aus diesen Tiles bestehen. jene Tiles sozusagen im pixel.
        protected int MasterIMage_TotalTileWidth = 0; // breite einer Zeile des Tiles in Tiles

        public Rectangle SourcePos = new Rectangle();
        public float ChangeMotion = 0;//0-2PI, wird zur rotation dazuaddiert
        public SpriteEffects FlipImage = SpriteEffects.None;

        /// <summary>
        /// The fraction is of one tile, not of Size: (0.5,0.5) on a 256-pixel BOLTS tile gives
        /// (128,128).
        /// </summary>
        public Vector2 CenterRelative { set { center = value * new Vector2(MasterImage_SquareW, MasterImage_SquareH); } }

        public void SetCenterInCorner(int corner)
        {
            //corner 0:Links oben Center hat Dis
            //corner 1:Rechts oben
            //corner 2:Rechts unten
            //corner 3:Links unten
            if (corner > 3)
                corner -= 4;
            // Only corners 4 to 7 are folded back; larger or negative values match no case and
            // leave center unchanged. The origin sits 64 pixels in from the corner: corner 2 with
            // Size (2,1) on BOLTS tiles gives (512-64, 256-64) = (448,192).
            float Dis = 64;

            switch (corner)
            {
                case 0: center.X = Dis; center.Y = Dis;
                    break;
                case 1: center.X = Size.X * MasterImage_SquareW - Dis; center.Y = Dis;
                    break;
                case 2: center.X = Size.X * MasterImage_SquareW - Dis; center.Y = Size.Y * MasterImage_SquareH - Dis;
                    break;
                case 3: center.X = Dis; center.Y = Size.Y * MasterImage_SquareH - Dis;
                    break;
            }
        }
        public virtual void ChangeCamera(bool toStatic, GameState.Abs state)
        {
            
            // Nothing happens if the object is already in the requested camera.
            bool ckeck = inStaticCam == toStatic;
            if (!ckeck)
            {
                ckeck = Image == 0; //Wenn es ein Debug obj is, muss man es nicht neu reingen
                if (!ckeck)
                {
                    // The object is removed while the old flag is set and added again after the
                    // change, so each call runs with the matching flag.
                    state.AddImageToRenderList(this, false);
                    InStaticCam = toStatic;
                    state.AddImageToRenderList(this, true);
                    
                }
                else
                    inStaticCam = toStatic;
            }
        }

        #region Inits

        public void QuickInit(LoadedTexture image, Vector2 ImagePos, Vector2 ImageSize,
            int tilePos, Vector2 SourceSize, GameState.Abs state, bool centerMidpoint, ImageLayers layer, bool addToStaticCam)
        {
            Image = Convert.ToInt16(image);
            Position = ImagePos;
            Size = ImageSize;
            GetTileSize(centerMidpoint, SourceSize); //setzt SQUAERE BREITE/HÖHE
            NewTilePos(tilePos);
            NewFrameSize(SourceSize);

            inStaticCam = addToStaticCam;

            if (image != LoadedTexture.NO_TEXTURE)
                state.AddImageToRenderList(this, true);
            Layer = layer;
        }

        public void Particle_Init(int _Image, Vector2 SourcePos, Vector2 SourceSize, Vector2 ImageSize,
            float Transparensy_1isfullVisible)
        {
            Image = _Image;
            Size = ImageSize;

            // Particles are always centred on the frame's middle and are not added to any render
            // list here; SourcePos comes in tile units (column,row), not pixels.
            GetTileSize(true, SourceSize); //setzt SQUAERE BREITE/HÖHE
            NewFrame(SourcePos);
            NewFrameSize(SourceSize);

            Transparensy = Transparensy_1isfullVisible;
        }



        #endregion

        public void GetTileSize(bool centerMidpoint, Vector2 sourceSize)
        {
            // Other tile types keep the previous sizes, which start at 1, 1 and 0.
            switch (numTileType)
            {
                case numIMAGE_TILETYPE.STANDARD:
                    MasterImage_SquareW = Placements.TILE_STANDARDSIZE;//2^n evtl für optimale Geschwindigkeit?
                    MasterImage_SquareH = Placements.TILE_STANDARDSIZE;
                    MasterIMage_TotalTileWidth = 10;
                    break;
                case numIMAGE_TILETYPE.Background: //Konstanten gelten für ein Ganzes bild
                    MasterImage_SquareW = Placements.BACKG_W;
                    MasterImage_SquareH = Placements.BACKG_H;
                    MasterIMage_TotalTileWidth = 1;
                    break;
                case numIMAGE_TILETYPE.BOLTS:
                    MasterImage_SquareW = 256;
                    MasterImage_SquareH = 256;
                    MasterIMage_TotalTileWidth = 5;
                    break;
            }

            if (centerMidpoint)
            {
                // The origin is the middle of the source frame in pixels: BOLTS with sourceSize
                // (2,1) gives (256,128).
                center.X = MasterImage_SquareW * sourceSize.X / 2;
                center.Y = MasterImage_SquareH * sourceSize.Y / 2;
            }

        }
        public void AddFrame(int Add)
        {
            Vector2 pos = Vector2.Zero;

            // Integer division turns the pixel position back into tile column and row, and
            // NewFrame then wraps a column past the row end: on BOLTS, column 4 plus 1 becomes
            // column 0 of the next row.
            pos.X = (SourcePos.X / MasterImage_SquareW) + Add;
            pos.Y = SourcePos.Y / MasterImage_SquareH;

            NewFrame(pos);
        }


        public void NewTilePos(int tilePos)
        {
            float temY = 0;
            // Divides by the tiles per row, so that width must be nonzero, which needs a known
            // tile type: with 10 per row, tilePos 23 gives row 2, column 3.
            if (tilePos >= MasterIMage_TotalTileWidth)//zeileiwechsel
            {
                int Anzahl = tilePos / MasterIMage_TotalTileWidth;
                temY += Anzahl;
                tilePos -= Anzahl * MasterIMage_TotalTileWidth;
            }
            SourcePos.X = Convert.ToInt16(tilePos * MasterImage_SquareW);
            SourcePos.Y = Convert.ToInt16(temY * MasterImage_SquareH);
        }
        public void NewFrame(Vector2 vecSourcePos)
        {
            if (vecSourcePos.X >= MasterIMage_TotalTileWidth)
            {
                // Only whole rows are carried over; a fractional column stays and is scaled to
                // pixels below.
                int Anzahl = (int)(vecSourcePos.X / MasterIMage_TotalTileWidth);
                vecSourcePos.Y += Anzahl;
                vecSourcePos.X -= Anzahl * MasterIMage_TotalTileWidth;
            }

            SourcePos.X = Convert.ToInt16(vecSourcePos.X * MasterImage_SquareW);
            SourcePos.Y = Convert.ToInt16(vecSourcePos.Y * MasterImage_SquareH);
        }
        public void NewFrameSize(Vector2 vecSourceSize)
        {   
            // Width and height come in tiles and are converted to pixels.
            SourcePos.Width = Convert.ToInt16(vecSourceSize.X * MasterImage_SquareW);
            SourcePos.Height = Convert.ToInt16(vecSourceSize.Y * MasterImage_SquareH);
        }

        #region Other Methods

        public override void DeleteMe(GameState.Abs state)
        {
            state.AddImageToRenderList(this, false); bDeleteMe = true;
        }
        public virtual object CloneImage(GameState.Abs state)
        {
            cImage temp = new cImage();
            temp = basicCloning(temp);
            if (temp.Image != 0)
                state.AddImageToRenderList(temp, true);
            return temp;
        }
        protected cImage basicCloning(cImage clone)
        {
            clone.SourcePos = SourcePos;
            clone.Image = Image;
            clone.layer = layer;
            // The Transparensy setter rewrites the alpha of ColorAndAlfa, so the colour copied
            // next overrides it with the source's exact colour and alpha.
            clone.Transparensy = Transparensy;
            clone.ColorAndAlfa = ColorAndAlfa;
            // Dies setzt alle notigen Variablen neu
            clone.GetTileSize(false, Vector2.Zero);
            // Center and, further down, the tile sizes are copied after GetTileSize, so the clone
            // uses the source's values rather than those of its own numTileType.
            clone.center = center;
            clone.Position = Position;
            clone.Size = Size;
            clone.Rotation = Rotation;
            clone.FlipImage = FlipImage;
            clone.ChangeMotion = ChangeMotion;
            clone.Max1tileSize = max1tileSize;
            clone.inStaticCam = inStaticCam;
            clone.MasterImage_SquareW = MasterImage_SquareW;
            clone.MasterImage_SquareH = MasterImage_SquareH;
            clone.MasterIMage_TotalTileWidth = MasterIMage_TotalTileWidth;

            return clone;
        }

        #endregion
    }
}
