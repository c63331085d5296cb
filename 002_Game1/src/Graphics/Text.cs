/*
 * Draws a string in a loaded font as a camera object, with Size acting as a scale on the font's
 * measured size. InitMe sets its appearance, adds the text to the state's render list unless the
 * font is NoFont, and applies a center. DeleteMe removes it from that list again. Measuring,
 * fitting and centering all go through state.MesureString.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Game1.GameState;
using System;
using Game1.Graphics;

namespace Game1.Graphics
{
    class Text : cCameraObject
    {
        public override CamObjType Type { get { return CamObjType.TextSting; } }

        public LoadedFont Font
        {
            get { return this.font; }
            set { this.font = value; }
        }
        public string TextString
        {
            get { return this.textString; }
            set { this.textString = value; }
        }
        LoadedFont font;
        string textString;

        public override cCameraObject CloneMe(Abs state)
        {

            Text obj = new Text();
            cCameraObject instanse = obj as cCameraObject;
            basicCloning(ref instanse);

            // A clone is added to the render list only when a state is given.
            if (state != null)
                state.AddTextToRenderList(obj, true);
            return obj;
        }

        protected override void basicCloning(ref cCameraObject clone)
        {
            // The base copy runs first; font and string are then copied on top of it.
            base.basicCloning(ref clone);
            Text cloneText = clone as Text;
            cloneText.Font = this.Font;
            cloneText.TextString = this.TextString;
        }

        public void ChangeStringAndCenter(string text, ObjCenter center, Abs state)
        {
            this.TextString = text;
            this.Centertext(center, state);
        }
        /// <summary>
        /// Scales both axes by the smaller ratio so the text fits both ways. Example: text
        /// measuring 200x40 in a 100x40 area gives ratios 0.5 and 1, so the size is halved.
        /// </summary>
        public void FitIntoArea(Vector2 area, Abs state)
        {
            Vector2 textSize = MesureText(state);

            float ratioX = (area.X / textSize.X);
            float ratioY = (area.Y / textSize.Y);


            if (ratioY < ratioX)
                ratioX = ratioY;
            this.size.X *= ratioX;
            this.size.Y *= ratioX;

        }

        public Vector2 MesureText(Abs state)
        {
            // Returns scaled units: the unscaled measurement times Size.
            return state.MesureString(TextString, Font) * this.Size;
        }

        public void Centertext(ObjCenter newCenter, Abs state)
        {
            // The center is a fraction of the unscaled measured string; TopLeft and unlisted
            // values leave it at zero.
            Vector2 center = Vector2.Zero;

            switch (newCenter)
            {
                case ObjCenter.CenterAll: center.X = 0.5f; center.Y = 0.5f; break;
                case ObjCenter.CenterHeight: center.Y = 0.5f; break;
                case ObjCenter.CenterWidth: center.X = 0.5f; break;
                case ObjCenter.TopRight: center.X = 1f; break;
                    
            }
            // Depends on the current string, so it must be redone after the string changes, as
            // ChangeStringAndCenter does.
            this.customCenter = state.MesureString(TextString, Font) * center;
        }
        /// <summary>
        /// Sets the same fields as InitMe but neither adds the text to the render list nor centers
        /// it.
        /// </summary>
        public void InitTextBoxParent(LoadedFont font, Vector2 pos, Vector2 scale, Abs state, string text, Color colorAndAlfa, ImageLayers layer, float lineWidth)
        {
            ColorAndAlfa = colorAndAlfa;

            TextString = text;
            Visible = true;

            Font = font;
            Position = pos;
            Size = scale;

            Layer = layer;
        }

        public virtual void InitMe(LoadedFont font, Vector2 pos, Vector2 scale, Abs state, ObjCenter centerMidpoint, string text, Color colorAndAlfa, ImageLayers layer)
        {
            ColorAndAlfa = colorAndAlfa;

            TextString = text;
            Visible = true;

            Font = font;
            Position = pos;

            Size = scale;
            Layer = layer;

            if (font!=LoadedFont.NoFont)
                state.AddTextToRenderList(this, true);

            // TopLeft keeps the default zero center, so Centertext runs only for other values.
            if (centerMidpoint != ObjCenter.TopLeft)
                Centertext(centerMidpoint, state);
        }
        public override void DeleteMe(Abs state)
        {
            state.AddTextToRenderList(this, false);
        }
    }
}
