/*
 * Declares Pause, a game state that adds nothing to Abs.
 */
using Brainimals.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace Brainimals.GameState
{
    internal class Pause : Abs
    {

      
    }
}
