using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    /// <summary>
    /// Word-wraps into one Text per line, stacked downward. The area itself is never registered for
    /// drawing.
    /// </summary>
    class TextArea : Text
    {
        float lineWidth = 1f;

        List<Text> strings = new List<Text>();

        public TextArea(LoadedFont font, Vector2 pos, Vector2 scale,
            GameState.Abs state, string text, Color colorAndAlfa, ImageLayers layer, float areaLineWidth)
        {
            lineWidth = areaLineWidth;

            Font = font;
            Position = pos;
            Size = scale;

            TextString = text;
            ColorAndAlfa = colorAndAlfa;
            Layer = layer;

            string word = "";
            string line = "";

            foreach (char c in TextString) //breaks text into lines and creates Text classes from them
            {
                // Words split only on spaces, so newline characters stay inside words.
                if (c != ' ')
                    word = word + c;
                else
                {
                    
                    // Checks the scaled width of the line plus the new word against lineWidth. A
                    // first word that is already too wide has no line before it to end.
                    if (line.Length > 0 && (state.MesureString((line + word), Font).X * Size.X) >= lineWidth)
                    {
                        addTextLine(line, state);
                        line = word + " ";
                    }
                    else
                        line = line + word + " ";

                    word = "";
                }
            }

            // The last word gets the same width check, so it wraps onto a line of its own when it
            // would make the final line wider than lineWidth.
            if (line.Length > 0 && (state.MesureString((line + word), Font).X * Size.X) >= lineWidth)
            {
                addTextLine(line, state);
                line = word;
            }
            else
                line = line + word;
            if (line.Length > 0)
                addTextLine(line, state);
        }


        void addTextLine(string line, GameState.Abs state)
        {
            Text temp = new Text();
            // Line height is the height of "WW" times the scale. A 30-pixel height at scale 1
            // places lines at +0, +30, +60.
            Vector2 textPos = new Vector2(Position.X, Position.Y + strings.Count * state.MesureString("WW", Font).Y * Size.Y);
            temp.InitMe(Font, textPos, Size, state, TextCenter.TopLeft, line, ColorAndAlfa, ImageLayers.MenuText);
            // Replaces the MenuText depth set by InitMe with the area's own depth.
            temp.PaintLayer = PaintLayer;
            strings.Add(temp);
        }

        public override void DeleteMe(GameState.Abs state)
        {
            foreach (Text t in strings)
            {
                t.DeleteMe(state);
            }
        }
    }
}
