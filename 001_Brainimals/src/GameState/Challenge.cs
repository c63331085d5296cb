/*
 * A challenge game state whose only behaviour of its own is answering any cheat key with a
 * press-start message through the handler.
 */
using Brainimals.GamePlay;
using Brainimals.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.GameState
{
    class Challenge : Abs
    {



        public override void Cheat_Event(int code)
        {
            handler.Message(GamePlay.MessageType.PressStart, 0);
        }



    }
}
