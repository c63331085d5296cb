/*
 * Sets up the Windows user-interface game state. After the shared base setup, it gives the state
 * its debug label and a light gray clear color, and loads the Tiles texture as its only texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Game1.Graphics;

namespace Game1.GameState
{
    class WinUI : Abs
    {
        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            // Order is important, becuase some classes use others
            base.Init_GameState(Content, defaultView, graphics, handlerLink);


            DebugText = "Windows User Interface";
            ClrColor = Color.LightGray;
            List<LoadedTexture> loadThese = new List<LoadedTexture>()
        { LoadedTexture.Tiles };
            // LoadTextures rebuilds the whole texture table, so Tiles is the only texture that
            // images drawn in this state can use.
            LoadTextures(Content, loadThese);
        }
    }
}
