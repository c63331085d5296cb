/*
 * Shows a thumb image from the tiles texture that marks an answer. The constructor places it at
 * pos with a fixed size of 100. Correct tints it light green and upright, or red and flipped
 * vertically.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Game1.Graphics;
using Game1.Character;
using Game1.Timer;
using Game1.GameState;

namespace Game1.GamePlay
{
    class Thumb : cImage
    {
        public Thumb(Abs state, float scale, Vector2 pos)
        {
            QuickInit(LoadedTexture.Tiles, pos, functions.V2(100), (int)TilePos_Tiles.Thumb, Vector2.One, state, true, ImageLayers.Lay2, true);
            
        }
        public void Correct(bool corr)
        {
            if (corr)
            {
                this.ColorAndAlfa = Color.LightGreen;
                this.FlipImage = SpriteEffects.None;
            }
            else
            {
                this.ColorAndAlfa = Color.Red;
                this.FlipImage = SpriteEffects.FlipVertically;
                
            }
        }
    }
}
