/*
 * Gives a parent image a second, lazily created list of text children that follow it. Each added
 * text is positioned from the box, placed again whenever the box refreshes its children, shown or
 * hidden with it, and deleted along with it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.Xml.Schema;

using Game1.GameState;


namespace Game1.Graphics
{
    class Image_TextBox : cImage_Parent
    {
        /// <summary>
        /// Stays null until the first AddText call with add set, so every use checks for null
        /// first.
        /// </summary>
        private List<Text_Child> texts = null;



        /// <summary>
        /// With add false nothing happens, not even list creation; a new text is placed from this
        /// box's position as soon as it joins.
        /// </summary>
        public void AddText(Text_Child text, Boolean add)
        {
            if (texts == null && add)
                texts = new List<Text_Child>();

            if (add)
            {
                texts.Add(text);
                text.GetParentPos(this);
            }
        }

        public override void DeleteMe(Abs state)
        {
            base.DeleteMe(state);

            if (texts != null)
            {
                foreach (Text_Child text in texts)
                {
                    text.DeleteMe(state);
                }
            }
        }

        protected override void upDateChildren()
        {
            base.upDateChildren();

            if (texts != null)
            {
                foreach (Text_Child text in texts)
                {
                    text.GetParentPos(this);
                }
            }
        }

        /// <summary>
        /// Replaces the image-children cascade: a change reaches only the texts, and only when the
        /// value actually differs.
        /// </summary>
        public override Boolean Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (value != visible)
                {
                    if (texts != null)
                    {
                        foreach (Text_Child text in texts)
                        {
                            text.Visible = value;
                        }
                    }
                }
                visible = value;
            }
        }
    }
}
