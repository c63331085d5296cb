/*
 * Text that keeps its own relative position, size and rotation and lays itself out inside a
 * parent. InitMe must run before GetParentPos, because GetParentPos fits the text using the state
 * that InitMe stores.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Game1.GameState;

namespace Game1.Graphics
{
    class Text_Child : Text
    {
        Abs currentState;
        public Vector2 Size_Relative;
        public Vector2 Position_Relative;
        public float Rotation_Relative;

        public void GetParentPos(cImage_Parent parent)
        {
            // Fits the text to the parent size times Size_Relative, then places it at the parent
            // position plus the parent size times Position_Relative.
            FitIntoArea(parent.Size * Size_Relative, currentState);
            Position = parent.Position + parent.Size * Position_Relative;
        }

        public override void InitMe(LoadedFont font, Vector2 pos, Vector2 scale, Abs state, ObjCenter centerMidpoint, string text, Color colorAndAlfa, ImageLayers layer)
        {
            base.InitMe(font, pos, scale, state, centerMidpoint, text, colorAndAlfa, layer);
            currentState = state;
        }
    }
}
