/*
 * A document image that is clipped vertically to a visible window. InitDocImg sizes it to a given
 * width, keeping the source rectangle's aspect ratio. It stores the unclipped y position, height
 * and source rows, and returns the height so callers can stack images. ViewArea restores those
 * stored values each time, then hides the image or trims its top and bottom. It cuts the same
 * share of source rows, so the visible part isn't stretched.
 */
using System;
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Game1.GameState;

namespace Game1.Graphics.Relation.Doc
{
    class Image : cImage
    {


        /// <summary>
        /// Unclipped values. ViewArea resets the drawn image from these before clipping, so
        /// repeated calls don't compound the cuts.
        /// </summary>
        private float basicPosY = 0;
        private int basicSourceY = 0;
        private float basicHeight = 1;
        private int basicSourceH = 1;

        public float InitDocImg(
            Abs state,
            float width,
            Rectangle source,
            int texture,
            Vector2 pos)
        {
            basicPosY = pos.Y;

            this.QuickInit((LoadedTexture)texture,
                pos,
                new Vector2(width, (float)source.Height / source.Width * width),
                0,
                Vector2.Zero,
                state,
                false,
                ImageLayers.Lay3,
                true);

            // Replaces the source chosen by QuickInit with the given rectangle, before its y and
            // height are stored.
            SourcePos = source;

            basicSourceY = SourcePos.Y;

            basicHeight = this.Height;
            basicSourceH = SourcePos.Height;

            return this.Height;
        }

        public float BasicYpos
        {
            get
            {
                return basicPosY;
            }
            // Moving the image changes only this stored value; the drawn position follows on the
            // next ViewArea.
            set
            {
                basicPosY = value;
            }
        }

        public override CamObjType Type
        {
            get
            {
                return CamObjType.DocImage;
            }
        }

        public override void ViewArea(Vector2 pos, Vector2 sz)
        {
            visible = true;

            position.Y = basicPosY;
            SourcePos.Y = basicSourceY;
            this.Height = basicHeight;
            SourcePos.Height = basicSourceH;

            // Only the vertical extent is compared. An image wholly inside the window keeps the
            // restored values.
            if ((basicPosY >= pos.Y) && //el overskriver begynndelse
                (basicPosY + basicHeight <= pos.Y + sz.Y))
            {
            }
            else if ((basicPosY + basicHeight < pos.Y) || //El er over overflade 
                (basicPosY > pos.Y + sz.Y)) //El er under overflade.
            {
                visible = false;
            }
            else //El er indenfor
            {
                if (basicPosY < pos.Y) //starter over
                {
                    // Trims the part above the window. With basicPosY 100, height 200, source
                    // height 400 and a window top of 150: length is 50 and fraction is 0.25. The
                    // image then starts at 150 with height 150, and the source skips 100 rows.
                    float length = pos.Y - basicPosY;
                    float fraction = length / basicHeight;

                    this.Height -= (length);
                    position.Y = pos.Y;

                    SourcePos.Y += (int)(basicSourceH * fraction);
                    SourcePos.Height -= (int)(basicSourceH * fraction);
                }

                if (basicPosY + basicHeight > pos.Y + sz.Y)
                {
                    // Trims the part below the window the same way, but keeps the source's start
                    // row and cuts only its height. The int casts drop fractional rows.
                    float length = (basicPosY + basicHeight) - (pos.Y + sz.Y);
                    float fraction = length / basicHeight;

                    this.Height -= (length);
                    SourcePos.Height -= (int)(basicSourceH * fraction);
                }
            }
        }
    }
}
