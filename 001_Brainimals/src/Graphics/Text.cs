/*
 * Draws a string in a loaded font as a camera object listed in the game state's text render list.
 * InitMe sets the fields and registers the object, and DeleteMe unregisters it. The measuring
 * methods use state.MesureString to set the origin (center) or to shrink the scale so the text
 * fits an area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class Text : cCameraObject
    {

        LoadedFont _Font;
        string _text;

        public LoadedFont Font { get => _Font; set => _Font = value; }
        public string TextString { get => _text; set => _text = value; }

        /// <summary>
        /// The string is set first because Centertext measures TextString.
        /// </summary>
        public void ChangeStringAndCenter(string text, TextCenter center, GameState.Abs state)
        {
            TextString = text;
            Centertext(center, state);
        }

        /// <summary>
        /// Skaliert den Text gleichmäßig, so dass er in einen Bereich passt.
        /// </summary>
        public void FitIntoArea(Vector2 area, GameState.Abs state)
        {
            Vector2 textSize = MesureText(state);
            // Both axis ratios are computed and the smaller one wins, so the text keeps its
            // proportions: area (200,50) and a measured size of (400,50) give 0.5 and 1, so Size
            // is halved.
            float scale = area.X / textSize.X;
            float scaleY = area.Y / textSize.Y;

            if (scaleY < scale)
                scale = scaleY;
            this.size.X = this.size.X*scale;
            this.size.Y = this.size.Y*scale;
        }

        public Vector2 MesureText(GameState.Abs state)
        {
            // Unlike Centertext, this multiplies the measurement by Size, so the result is in
            // scaled units.
            return state.MesureString(TextString, Font) * Size;
        }

        public void Centertext(TextCenter newCenter, GameState.Abs state)
        {
            Vector2 fraction = Vector2.Zero;
            switch (newCenter)
            {
                case TextCenter.CenterAll: fraction.X = 0.5f;
                    fraction.Y = 0.5f;
                    break;
                case TextCenter.CenterHeight:
                    fraction.Y = 0.5f;
                    break;
                case TextCenter.TopRight:
                    fraction.X = 1;
                    break;
            }
            // TopLeft and any other value keep fraction zero, and TopRight gives (1,0); the
            // measurement here is unscaled because Size is not applied.
            center = state.MesureString(TextString, Font) * fraction;
        }

        public virtual void InitMe(LoadedFont font, Vector2 pos, Vector2 scale, GameState.Abs state,
            TextCenter centerMidpoint, string text, Color colorAndAlfa, ImageLayers layer)
        {
            ColorAndAlfa = colorAndAlfa;
            TextString = text;
            Visible = true;
            //Init Daten
            Font = font;
            Position = pos;
            Size = scale;
            Layer = layer;

            // NoFont objects are initialised but not added to the render list.
            if (font != LoadedFont.NoFont)
                state.AddTextToRenderList(this, true);

            // TopLeft skips measuring and keeps the current center.
            if (centerMidpoint != TextCenter.TopLeft)
                Centertext(centerMidpoint, state);
        }
        public override void DeleteMe(GameState.Abs state) { state.AddTextToRenderList(this, false); }
    }


}
