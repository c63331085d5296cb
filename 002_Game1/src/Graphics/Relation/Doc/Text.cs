/*
 * Hides document text lines that fall outside a view window and fades lines near its top and
 * bottom edges. It works on the line children built by TextBox and changes their Visible and
 * Transparensy values.
 */
using System;

namespace Game1.Graphics.Relation.Doc
{
    class Text : TextBox
    {
        public override void ViewArea(Microsoft.Xna.Framework.Vector2 pos, Microsoft.Xna.Framework.Vector2 sz)
        {
            Game1.Graphics.Text tbox = (Game1.Graphics.Text)parentImage;
            // The line height comes from measuring "WH" scaled by Size.Y. The bottom limit leaves
            // room for one full line.
            float lheight = currentState.MesureString("WH", tbox.Font).Y * Size.Y;

            Game1.Graphics.Text t = null;
            for (int i = 0; i < children.Count; i++)
            {
                t = (Game1.Graphics.Text)children[i].Image;
                 float bottom = pos.Y + sz.Y - lheight;
                t.Visible = !(t.Ypos < pos.Y) && !(t.Ypos > bottom);

                if(t.Visible)
                {
                    // Lines in the 24-unit band at either edge fade linearly. For example, with
                    // pos.Y 100, a line at Ypos 112 gets 0.5.
                    if(t.Ypos < pos.Y + 24)
                    {
                        t.Transparensy = (t.Ypos - pos.Y) / 24f;
                    }
                    else if (t.Ypos + 24 > bottom)
                    {
                        t.Transparensy = (bottom - t.Ypos) / 24f;
                    }
                    else
                    {
                        t.Transparensy = 1;
                    }
                }
            }
        }
        public override CamObjType Type
        {
            get
            {
                return CamObjType.DocText;
            }
        }   
    }
}
