/*
 * Text that sizes and places itself inside a parent image by fractions of the parent's size, using
 * the state saved by InitMe, so InitMe must run before GetParentPos.
 */
using Brainimals.GameState;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class Text_Child : Text
    {
        Abs currentState;

        public Vector2 Size_Relative;
        public Vector2 Position_Relative;
        public float Rotation_Relative;

        public void GetParentPos(cImage_Parent parent)
        {
            FitIntoArea(parent.Size * Size_Relative, currentState);
            // For a parent at (100, 100) sized 200x50 with Position_Relative (0.5, 0), the text
            // goes to (200, 100).
            this.Position = parent.Position + parent.Size * Position_Relative;
        }

        public override void InitMe(LoadedFont font, Vector2 pos, Vector2 scale, Abs state, TextCenter centerMidpoint, 
            string text, Color colorAndAlfa, ImageLayers layer)
        {
            base.InitMe(font, pos, scale, state, centerMidpoint, text, colorAndAlfa, layer);
            currentState = state;
        }

    }
}
