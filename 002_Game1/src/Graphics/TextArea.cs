using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Game1.Graphics;
using Game1.Character;
using Game1.Timer;
using Game1.GameState;

namespace Game1.Graphics
{
    class TextArea : Text
    {
        public override CamObjType Type { get { return CamObjType.TextArea; } }

        float lineWidth = 1;
        List<Text> strings = new List<Text>();

        /// <summary>
        /// Wraps text into separate Text lines at spaces and + - * /. A line breaks once its scaled
        /// width reaches lineWidth.
        /// </summary>
        public TextArea(LoadedFont font, Vector2 pos, Vector2 scale, Abs state, string text, Color colorAndAlfa, ImageLayers layer, float areaLineWidth)
        {
            lineWidth = areaLineWidth;

            List<char> stopPointsChar = new List<char> { ' ', '+', '-', '*', '/' };

            Font = font;
            Position = pos;
            Size = scale;
            TextString = text;
            ColorAndAlfa = colorAndAlfa;
            Layer = layer;

            string chunk = "";
            string currentLine = "";
            bool stopPoint = false;


            for (int i = 0; i < TextString.Length; i++)
            {
                char c = TextString[i];

                stopPoint = false;
                foreach (char point in stopPointsChar)
                {
                    if (point == c)
                    {
                        stopPoint = true;
                        break;
                    }
                }

                if (stopPoint)
                {
                    if (currentLine.Length > 0 && state.MesureString(currentLine + chunk, Font).X * Size.X >= lineWidth)
                    {
                        // On a break, the word and its delimiter c start the next line. A single
                        // word wider than lineWidth still ends up on its own line.
                        addTextLine(currentLine, state);
                        currentLine = chunk + c;
                    }
                    else
                    {
                        currentLine += chunk;
                        currentLine += c;
                    }
                    chunk = "";
                }
                else
                {
                    chunk += c;
                }
            }
            // This flushes the tail so the last word is never lost; it gets the same width check,
            // so it wraps onto a line of its own when it would make the last line too wide. An
            // empty text creates no lines.
            if (currentLine.Length > 0 && state.MesureString(currentLine + chunk, Font).X * Size.X >= lineWidth)
            {
                addTextLine(currentLine, state);
                currentLine = "";
            }
            if (currentLine.Length > 0 || chunk.Length > 0)
                addTextLine(currentLine + chunk, state);
        }
        private void addTextLine(string line, Abs state)
        {

            Text textStr = new Text();
            // Each line is placed one "WW" height below the previous one.
            Vector2 pos = new Vector2(Position.X, Position.Y + strings.Count * state.MesureString("WW", Font).Y * Size.Y);
            textStr.InitMe(Font, pos, Size, state, ObjCenter.TopLeft, line, ColorAndAlfa, ImageLayers.MenuText);
            textStr.PaintLayer = this.PaintLayer;
            strings.Add(textStr);
        }

        public override void DeleteMe(Abs state)
        {
            foreach (Text textStr in strings)
                textStr.DeleteMe(state);
        }
    }
}
