/*
 * The practice game state: on init it sets its debug text, loads the number tile textures and
 * builds a NumPad for the handler's active player, then passes every stick, button and D-pad event
 * straight to that NumPad.
 */
using Brainimals.GamePlay;
using Brainimals.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.GameState
{
    class Practise : Abs
    {
        private NumPad numPad;

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {

            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "Practice";
            LoadTextures(Content, new List<LoadedTexture>() { LoadedTexture.NumTiles });

            // Placed at (100, 100) with 60 as its third argument; the pad belongs to whichever
            // player is active when this state is initialised.
            numPad = new NumPad(this, new Vector2(100, 100), 60, handler.ActivePlayer);


        }

        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx,bool keyDownEvent, bool[] steppingTick)
        {
            numPad.Pad_Event(MoveValue, bLeftPad, ContolIx, keyDownEvent, steppingTick);
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            numPad.Button_Event(Button, bPressed, ContolIx);
        }
        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            numPad.Dpad_Event(MoveValue, ContolIx, keyDownEvent, steppingTick);
        }
    }
}
