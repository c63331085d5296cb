/*
 * Lays out a string as a vertical stack of Text child lines, word-wrapped so each line stays
 * narrower than lineWidth when measured at Size.X scale. The parent image is a Text that holds the
 * full string, font and colour. Setting TextString, Center or LineWidth rebuilds every child
 * through update. ViewArea hides lines outside a window, and UpdateChildren repositions them from
 * the parent unless HoldParentsy is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game1.Graphics.Relation
{
    class TextBox : Parent
    {
            protected float lineWidth = 1.0f;
            private bool center = false;
            protected GameState.Abs currentState;

            public void InitTextBox(LoadedFont font, Vector2 pos, Vector2 scale, GameState.Abs state, string textString, Color colorAndAlfa, ImageLayers layer, float textLineWidth)
            {
                // currentState, size and the parent Text must all exist before update runs,
                // because the measuring and line placement read them.
                currentState = state;
                size = scale;

                parentImage = new Text();
                text.InitTextBoxParent(font, pos, scale, state, textString, colorAndAlfa, layer, textLineWidth);

                lineWidth = textLineWidth;
                update();
            }
            public bool Center
            {
                set
                {
                    center = value;
                    if (TextString != null) update();
                }
            }

            public float LineWidth
            {
                set
                {
                    lineWidth = value;
                    update();
                }
            }

        private bool longstring(string s)
        {
            return currentState.MesureString(s, text.Font).X * Size.X >= lineWidth;
        }
   
       
        private void update()
        {
            // Old lines are removed first. Otherwise every rebuild would stack new lines below the
            // previous ones.
            DeleteChildren(currentState);

            // Any of these characters ends a word. The character stays at the end of the line it
            // closes.
            List<char> breakpoints = new List<char>();
            breakpoints.Add(' ');
            breakpoints.Add('+');
            breakpoints.Add('-');
            breakpoints.Add('*');
            breakpoints.Add('/');

            string word = "";
            string currentLine = "";
            bool broken = false;

            
            if (TextString != null)
            {
                

                foreach (char c in text.TextString)
                {
                    broken = false;


                    foreach (char bt in breakpoints)
                    {
                        if (bt == c)
                        {
                            broken = true;
                            break;
                        }
                    }

                    if (broken)//from now use subline
                    {
                        // Wraps before the pending word when adding it would reach lineWidth; the
                        // word starts the next line, so a single word wider than the line is never
                        // split. A first word has no line before it to end.
                        if (currentLine.Length > 0 && longstring(currentLine + word))
                        {
                            addTextLine(currentLine);
                            currentLine = word + c;
                        }
                        else
                        {
                            currentLine += word + c;
                        }

                        // Breakpoints are consumed into currentLine, so word only ever holds the word
                        // after the last breakpoint.
                        word = "";
                    }
                    else
                        word = word + c;
                }

                // The last word has no following breakpoint, so it is placed here. For example, if
                // "one two " fits but "one two three" does not, the lines are "one two " and
                // "three". An empty string still produces one empty line.
                if (currentLine.Length > 0 && longstring(currentLine + word))
                {
                    addTextLine(currentLine);
                    addTextLine(word);
                }
                else
                {
                    addTextLine(currentLine + word);
                }
            }  
        }

        private float stringHeight()
        {
            // This uses "WM" for line spacing, while ViewArea measures "WH".
            return currentState.MesureString("WM", text.Font).Y * Size.Y;
        }

        private void addTextLine(string line)
        {
            Text lineText = new Text();
            ObjCenter lineCenter = ObjCenter.TopLeft;

            // Each new line sits one line height below the previous child, so lines must be added
            // in reading order after the children are cleared.
            Vector2 linePos = new Vector2(Position.X, Position.Y + children.Count * stringHeight());
            if (center)
            {
                lineCenter = ObjCenter.CenterWidth;
                // When centred, each line is anchored at the middle of the wrap width instead of
                // at its left edge.
                linePos.X += lineWidth * 0.5f;
            }

             lineText.InitMe(text.Font, linePos, Size, currentState, lineCenter, line, text.ColorAndAlfa, ImageLayers.Lay3);
             lineText.PaintLayer = PaintLayer;

             // The child is registered at its position relative to the box, so UpdateChildren can
             // move it with the parent.
             AddChild(lineText, PosToRelPos(linePos), Vector2.One, 0, 0, ChildType.PosSizeRotation);
           
        }

        public string TextString 
        { 
            get
            {
                return text.TextString;
            }
            set
            {
                text.TextString = value;
                update();
            }
        }
        public override CamObjType Type
        {
            get
            {
                return CamObjType.TextBox;
            }
        }
        private Text text
        {
            get
            {
                return (Text)parentImage;
            }
        }

        public override void ViewArea(Vector2 pos, Vector2 sz)
        {   
            Text tbox = (Text)parentImage;
            float lheight = currentState.MesureString("WH", tbox.Font).Y * Size.Y;

            Text t = null;
            for (int i = 0; i < children.Count; i++)
            {
                t = (Text)children[i].Image;
                
                // This version only toggles visibility. The Doc variant also fades lines near the
                // edges.
                t.Visible = !(t.Ypos < pos.Y) && !(t.Ypos > pos.Y + sz.Y - lheight);
            }
        }
      
        public float BoxHeight
        {
            get
            {
                if (children.Count == 0)
                    return 0;
                // This is the top of the last line minus the box top, plus one line. For example,
                // three lines at height 20 give 40 + 20 = 60.
                return children[children.Count-1].Image.Ypos - parentImage.Ypos + stringHeight();
            }
        }

        private Vector2 PosToRelPos(Vector2 childPos)
        {
            Vector2 rpos = Vector2.Zero;
            // The offset is expressed as a fraction of the box size. For example, with Xpos 100,
            // Width 200 and a child at X 150, the result is 0.25.
            rpos.X = (childPos.X - Xpos) / Width;
            rpos.Y = (childPos.Y - Ypos) / Height;
            return rpos;
        }

        public override float PaintLayer
        {
            get
            {
                return base.PaintLayer;
            }
            set
            {
                base.PaintLayer = value;
                // Existing lines take the new layer. Lines added later copy it in addTextLine.
                foreach (Child c in children)
                    c.Image.PaintLayer = value;
            }
        }

        public override void UpdateChildren()
        {
            // While HoldParentsy is set, the lines keep their current positions and do not follow
            // the parent.
            if (!HoldParentsy)
            {
                foreach (Child c in children)
                {
                    c.GetParentPos(parentImage);
                }
            }
        }
    }
}
