/*
 * Holds the ContentManager passed to its constructor and keeps no other state.
 */
using Microsoft.Xna.Framework.Content;

namespace Game1.Graphics.TreeD
{
    class Handler
    {
        ContentManager content;

        public Handler(ContentManager contentManager)
        {
            this.content = contentManager;
        }
    }
}
