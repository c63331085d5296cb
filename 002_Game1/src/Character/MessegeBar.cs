/*
 * Declares MessegeBar, an empty class in Game1.Character with no fields or methods.
 */
using Game1.Graphics;
using Game1.GameState;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game1.Character
{
    class MessegeBar
    {


    }
}
