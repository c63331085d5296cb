/*
 * Builds a blackboard out of four copies of the same tile. The main image is given half the
 * requested size, and three child copies are placed at relative offsets around it. One is flipped
 * horizontally, one vertically, and one is turned by PI. Each copy gets a paint layer slightly
 * above the previous one, and Bottom reads its edge from the parent's child 3.
 */
using Microsoft.Xna.Framework;
using Game1.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Game1.Graphics.Relation;
using Game1.GameState;

namespace Game1.GamePlay
{
    class blackBoard
    {
        public Parent Image = new Parent();

        public blackBoard(Abs state, Vector2 pos, Vector2 size)
        {
            Vector2 spriteCount = new Vector2(4, 2);
            // Halving the requested size here is what lets the main image and its three copies
            // together build the board.
            Vector2 centerImage = new Vector2(size.X / 2, size.Y / 2);

            cImage mainImage = new cImage();
            mainImage.QuickInit(LoadedTexture.Tiles, pos, centerImage, (int)TilePos_Tiles.BlackBoard, spriteCount, state, false, ImageLayers.Lay8, true);
            Image.InitParent(mainImage);

            Vector2 sidePlacePosition = Vector2.Zero;
            float sideImageRotation = 0;
            SpriteEffects sideSpriteEffects = SpriteEffects.None;
            for (int side = 0; side < 3; side++)
            {
                switch (side)
                {
                    case 0:
                        sidePlacePosition = new Vector2(0.9f, 0);
                        sideSpriteEffects = SpriteEffects.FlipHorizontally;
                        break;

                    case 1:
                        sidePlacePosition = new Vector2(0, 0.9f);
                        sideSpriteEffects = SpriteEffects.FlipVertically;
                        break;

                    case 2:
                        sidePlacePosition = new Vector2(1.9f, 1.9f);
                        sideSpriteEffects = SpriteEffects.None;
                        sideImageRotation = (float)System.Math.PI;
                        break;
                }

                cImage sideImage = new cImage();
                sideImage.ChildInit(LoadedTexture.Tiles, (int)TilePos_Tiles.BlackBoard, spriteCount, state, false);
                Child sideChild = Image.AddChild(sideImage, sidePlacePosition, Vector2.One, sideImageRotation, side * 2, ChildType.PosSizeRotation);
                // The layers step up by 0.001 per side, so the three copies stack in a fixed order
                // above the main image.
                sideImage.PaintLayer = Image.parentImage.PaintLayer + (side + 1) * 0.001f;
                sideImage.FlipImage = sideSpriteEffects;

                if (side == 0)
                    sideChild.Size_Relative.Y *= 1.02f;
            }

            // Grows the main image by 2 by 4 after the children are attached.
            mainImage.Size += new Vector2(2, 4);
        }

        public float Bottom { get { return Image.getChild(3).Bottom; }
        }
    }
}
