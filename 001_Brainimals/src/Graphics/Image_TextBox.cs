/*
 * Extends the parent image with a list of text children, created on first add, that follow the
 * box's position, visibility and deletion alongside its image children.
 */
namespace Brainimals.Graphics
{
    using System.Collections.Generic;

    class Image_TextBox : cImage_Parent
    {
        /// <summary>
        /// When add is false nothing happens; when true, the list is created if needed and the text
        /// is positioned at once from this box.
        /// </summary>
        public void AddText(Text_Child text, bool add)
        {
            if ((texts == null) && add) texts = new List<Text_Child>();
            if (add)
            {
                texts.Add(text);
                text.GetParentPos(this);
            }
        }

        private List<Text_Child> texts = null;

        public override void DeleteMe(Brainimals.GameState.Abs state)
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

        /// <summary>
        /// After the base class repositions image children, each text is realigned; the base hold
        /// flag does not suspend this step.
        /// </summary>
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

        public override bool Visible
        {
            get { return visible; }
            // Texts are only updated when visibility really changes.
            set {
                if ((value != visible) && (texts != null))
                {
                    foreach (Text_Child text in texts)
                    {
                        text.Visible = value;
                    }
                }
                visible = value;
            }
        }
    }
}
