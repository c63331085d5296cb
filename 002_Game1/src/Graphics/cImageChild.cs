/*
 * Builds trees of sprites in which a child's position, size and rotation are derived from its
 * parent's. cImage_Child stores its placement relative to a parent and recomputes absolute values
 * in GetParentPos. cImage_Parent keeps the child list and calls GetParentPos on each child
 * whenever its own position, size or rotation changes, and passes visibility, camera, layer
 * shifts, cloning and deletion down the tree. Because a parent is itself a child, these cascades
 * recurse. InitLetter makes a child from a bitmap-font sheet for building text.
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
using Game1.GameState;



namespace Game1.Graphics
{
    class cImage_Child : cImage
    {
        /// <summary>
        /// Size_Relative multiplies the parent's size, Position_Relative is an offset in multiples
        /// of the parent's size, and Rotation_Relative is added to the parent's rotation.
        /// </summary>
        public Vector2 Size_Relative;
        public Vector2 Position_Relative;
        public float Rotation_Relative;
        /// <summary>
        /// When set, GetParentPos leaves Rotation alone, so the image keeps its own angle while
        /// still following the parent's position and size.
        /// </summary>
        protected Boolean rotationImmune = false;
        public Boolean RotationImmune
        {
            set
            {
                rotationImmune = value;
            }
        }


        /// <summary>
        /// Lets code tell parents apart from plain children without a type test; cImage_Parent
        /// overrides it to return true.
        /// </summary>
        public virtual Boolean IsParent()
        {
            return false;
        }

        /// <summary>
        /// Does nothing for plain children; cImage_Parent uses it to pause and then flush its child
        /// updates around GetParentPos.
        /// </summary>
        public virtual void HoldParenty(Boolean hold)
        {

        }

        /// <summary>
        /// Copies the relative placement but does not attach the clone to any parent;
        /// cImage_Parent.CloneImage does that through AddImage.
        /// </summary>
        public override object CloneImage(Abs state)
        {
            cImage_Child clone = new cImage_Child();
            clone = (cImage_Child)basicCloning_old(clone);

            if (clone.Image != 0)
                state.AddImageToRenderList(clone, true);

            clone.Size_Relative = this.Size_Relative;
            clone.Position_Relative = this.Position_Relative;
            clone.Rotation_Relative = this.Rotation_Relative;

            return clone;
        }


        /// <summary>
        /// The font sheet uses 73 by 68 pixel cells, 13 per row, and each FontStyle takes 12 rows:
        /// rows 0 to 5 hold plain glyphs and rows 6 to 11 their stroke versions. currentPos is the
        /// horizontal cursor in multiples of the parent's width.
        /// </summary>
        public void InitLetter(char letter,  ref float currentPos, FontStyle font, Color textColor, Boolean textStroke, ImageLayers layer, cImage_Parent parent)
        {
            float letterWid = 0;
            int tilePos_x = 0;
            int tilePos_y = 0;

            MasterImage_SquareW = 73;
            MasterImage_SquareH = 68;
            MasterIMage_TotalTileWidth = 13;

            int c = (int)letter;

            inStaticCam = parent.InStaticCam;

            // Codes 65 to 90 are 'A' to 'Z': A to M fill row 0 and N to Z row 1, and lowercase
            // uses rows 2 and 3 the same way. Each width is the fraction of one cell the cursor
            // advances.
            if (c >= 65 && c <= 90)
            {               
                if (c <= 'M')
                {
                    tilePos_x = c - 65;
                }
                else
                {
                    tilePos_x = c - 78;
                    tilePos_y = 1;
                }


                switch(letter)
                {
                    case 'I':
                        letterWid = 0.4f;
                        break;
                    case 'J':
                        letterWid = 0.5f;
                        break;
                    case 'M':
                        letterWid = 1.0f;
                        break;
                    case 'W':
                        letterWid = 1.0f;
                        break;
                    default:
                        letterWid = 0.6f;
                        break;
                }
                
            }
            else if (c >= 97 && c <= 122)
            {

                if (c <= 'm')
                {
                    tilePos_x = c - 97;
                    tilePos_y = 2;                    
                }
                else
                {
                    tilePos_x = c - 110;
                    tilePos_y = 3;
                }
                
                switch (letter)
                {
                    case 'i':
                        letterWid = 0.4f;
                        break;
                    case 'j':
                        letterWid = 0.5f;
                        break;
                    case 'l':
                        letterWid = 0.5f; 
                        break;
                    case 'm':
                        letterWid = 1.0f;
                        break;
                    case 'w':
                        letterWid = 1.0f;
                        break;
                    default:
                        letterWid = 0.6f;
                        break;
                }
            }
            else if (c >= 49 && c <= 57)
            {
                // '1' to '9' fill row 4 at columns 0 to 8, and '0' follows them in column 9.
                tilePos_x = c - 49;
                tilePos_y = 4;

                letterWid = 0.6f;
            }
            else
            {
                // Other characters map to rows 4 and 5 through this table. A character not listed
                // keeps column 0, row 0 and width 0, so it shows the first cell of the font block
                // and does not advance the cursor.
                switch (letter)
                {
                    case '0':
                        letterWid = 0.6f;
                        tilePos_x = 9;
                        tilePos_y = 4;
                        break;
                    case ' ':
                        letterWid = 0.6f;
                        tilePos_x = 12;
                        tilePos_y = 5;
                        break;
                    case '!':
                        letterWid = 0.6f;
                        tilePos_x = 0;
                        tilePos_y = 5;
                        break;
                    case '?':
                        letterWid = 0.6f;
                        tilePos_x = 1;
                        tilePos_y = 5;
                        break;
                    case '#':
                        letterWid = 0.6f;
                        tilePos_x = 2;
                        tilePos_y = 5;
                        break;
                    case '%':
                        letterWid = 0.6f;
                        tilePos_x = 3;
                        tilePos_y = 5;
                        break;
                    case '(':
                        letterWid = 0.4f;
                        tilePos_x = 4;
                        tilePos_y = 5;
                        break;
                    case ')':
                        letterWid = 0.4f;
                        tilePos_x = 5;
                        tilePos_y = 5;
                        break;
                    case '+':
                        letterWid = 0.6f;
                        tilePos_x = 6;
                        tilePos_y = 5;
                        break;
                    case '-':
                        letterWid = 0.6f;
                        tilePos_x = 7;
                        tilePos_y = 5;
                        break;
                    case '/':
                        letterWid = 0.6f;
                        tilePos_x = 8;
                        tilePos_y = 5;
                        break;
                    case '*':
                        letterWid = 0.6f;
                        tilePos_x = 9;
                        tilePos_y = 5;
                        break;
                    case '$':
                        letterWid = 0.6f;
                        tilePos_x = 10;
                        tilePos_y = 5;
                        break;
                    case '@':
                        letterWid = 1.0f;
                        tilePos_x = 11;
                        tilePos_y = 5;
                        break;

                    case '.':
                        letterWid = 0.5f;
                        tilePos_x = 10;
                        tilePos_y = 4;
                        break;
                    case ',':
                        letterWid = 0.6f;
                        tilePos_x = 11;
                        tilePos_y = 4;
                        break;
                    case '=':
                        letterWid = 0.6f;
                        tilePos_x = 12;
                        tilePos_y = 4;
                        break;
                }

            }

            // Each glyph is drawn at the parent's size and offset by currentPos parent widths: a
            // parent at (100,50) sized (16,16) with currentPos 1.2 puts the letter at (119.2, 50).
            Size_Relative = new Vector2(1, 1);
            Position_Relative = new Vector2(currentPos, 0);
          
            Image = 3;
            ColorAndAlfa = textColor;

            // The stroke copy sits 0.0001 apart in depth and moves 6 rows down to the stroke
            // glyphs. It does not advance currentPos, so it lands on the same spot as a plain
            // glyph using that cursor value.
            if (textStroke)
            {
                this.layer = (float)layer / 31 + 0.0001f;
                tilePos_y +=  6;
            }
            else
            {
                this.layer = (float)layer / 31;
                currentPos += letterWid;
            }

            // Example: 'n' with stroke in the font whose value is 1 is column 0, row 3 + 6 + 12 =
            // 21, giving SourcePos (0, 1428, 73, 68).
            tilePos_y += ((int)font) * 12;

            SourcePos = (new Rectangle((tilePos_x * MasterImage_SquareW), (tilePos_y * MasterImage_SquareH), MasterImage_SquareW, MasterImage_SquareH));

            // The letter is placed and shown or hidden to match the parent at once, so a letter
            // added to a hidden parent stays hidden.
            GetParentPos(parent);
            Visible = parent.Visible;
        }


        /// <summary>
        /// The layer ends 0.001 below the parent's so the child sorts at a distinct depth. AddImage
        /// runs last, joining the list and computing absolute placement from the relative values
        /// set just before.
        /// </summary>
        public void Child_QuickInit(cImage_Parent parent, Vector2 relSize, Vector2 relPos, float relRotation, LoadedTexture image, int tilePos, Vector2 SourceSize, Abs state, Boolean centerMidpoint)
        {
            Image = (int)image;
            GetTileSize(centerMidpoint, SourceSize);

            inStaticCam = parent.InStaticCam;

            NewTilePos(tilePos);
            NewFrameSize(SourceSize);

            if (image != LoadedTexture.NO_TEXTURE)
                state.AddImageToRenderList(this, true);

            layer = parent.layer - 0.001f;

            Size_Relative = relSize;
            Position_Relative = relPos;
            Rotation_Relative = relRotation;

            parent.AddImage(this);
        }



        /// <summary>
        /// HoldParenty brackets the update. When this child is itself a parent, its own Position,
        /// Size and Rotation setters would each refresh its children; the hold makes them refresh
        /// once, with the final values, when it is released.
        /// </summary>
        public void GetParentPos(cImage_Parent parent)
        {
            HoldParenty(true);
           
            Position = parent.Position + (parent.Size * Position_Relative);
            
            // Rotates the offset about the parent's position: the offset is turned into an angle,
            // the parent's rotation is added, and the point is rebuilt from the offset's length.
            // Example: parent at (0,0), size (10,10), Position_Relative (1,0) and Rotation pi/2
            // give offset (10,0) and angle 0, so the new Position is about (0,10).
            if (parent.Rotation != 0)
            {
                Vector2 relativeOffset = Position - parent.Position;

                if (relativeOffset != new Vector2(0, 0))
                {
                    // Atan only covers -pi/2 to pi/2. A vertical offset is therefore set to plus
                    // or minus pi/2 directly, and a negative X adds pi to reach the left half; a
                    // horizontal offset keeps angle 0 before that adjustment.
                    double angle = 0;
                    if (relativeOffset.X == 0)
                    {
                        angle = MathHelper.PiOver2;
                        if (relativeOffset.Y < 0)
                            angle *= -1;
                    }
                    else if (relativeOffset.Y != 0)
                    {
                        angle = Math.Atan(relativeOffset.Y / relativeOffset.X);
                    }
                    if (relativeOffset.X < 0)
                        angle += Math.PI;

                    angle += parent.Rotation;

                    Position = new Vector2(parent.Position.X + (relativeOffset.Length() * Convert.ToSingle(Math.Cos(angle))),
                        parent.Position.Y + (relativeOffset.Length() * Convert.ToSingle(Math.Sin(angle))));
                }
            }

            Size = parent.Size * Size_Relative;

            if (!rotationImmune)
                Rotation = parent.Rotation + Rotation_Relative;

            HoldParenty(false);
        }
    }





    /// <summary>
    /// An image that owns child images and keeps them following it; being itself a cImage_Child, it
    /// can nest under another parent.
    /// </summary>
    class cImage_Parent : cImage_Child
    {
        protected List<cImage_Child> childImages = new List<cImage_Child>();
        /// <summary>
        /// While true, upDateChildren skips the refresh; it is set only through HoldParenty.
        /// </summary>
        private Boolean holdParenty = false;

        /// <summary>
        /// Maps an ImageLayers value to the 0 to 1 depth range by dividing by 31, then shifts the
        /// whole subtree through PaintLayerHiracy.
        /// </summary>
        public ImageLayers LayerHirarcy
        {
            set
            {
                PaintLayerHiracy = (float)value / 31;
            }
        }
        public float PaintLayerHiracy
        {
            get
            {
                return base.PaintLayer;
            }
            // Moves the whole subtree by the same amount: a parent at 0.5 set to 0.6 gives rel
            // 0.1, so a child at 0.499 moves to 0.599, and nested parents pass the shift on to
            // their own children.
            set
            {
                float rel = value - base.layer; // the shift as one

                layer = value;


                foreach (cImage_Child child in childImages)
                {
                    if (child.IsParent())
                    {
                        cImage_Parent rel_child = (cImage_Parent)child;
                        rel_child.PaintLayerHiracy = rel_child.PaintLayerHiracy + rel;
                    }
                    else
                    {
                        child.PaintLayer = child.PaintLayer + rel; 
                    }
                }

            }
            
        }

        public void updateChildFlip()
        {
            foreach (cImage_Child child in childImages)
            {
                child.FlipImage = FlipImage;
            }
        }

        /// <summary>
        /// Setting the hold makes the refresh skip; releasing it runs one refresh with the current
        /// values.
        /// </summary>
        public override void HoldParenty(Boolean hold)
        {
            holdParenty = hold;
            upDateChildren();
        }

        public override Boolean IsParent()
        {
            return true;
        }

        /// <summary>
        /// Cascades only on an actual change, so repeated assignments of the same value do no work.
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
                    visible = value;

                    foreach (cImage_Child child in childImages)
                    {
                        child.Visible = value;
                    }
                }
            }
        }


        public override float Xpos
        {
            get
            {
                return base.Xpos;
            }
            set
            {
                base.Xpos = value;
                upDateChildren();
            }
        }

        public override float Ypos
        {
            get
            {
                return base.Ypos;
            }
            set
            {
                base.Ypos = value;
                upDateChildren();
            }
        }

        public override Vector2 Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                base.Position = value;
                upDateChildren();
            }
        }

        /// <summary>
        /// max1tileSize records whether both dimensions are at most 1.
        /// </summary>
        public override Vector2 Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;

                if (Size.X <= 1 && Size.Y <= 1)
                    max1tileSize = true;
                else
                    max1tileSize = false;

                upDateChildren();
            }
        }


        /// <summary>
        /// Children are refreshed only when the angle actually changes.
        /// </summary>
        public override float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                if (rotation != value)
                {
                    rotation = value;
                    upDateChildren();
                }
            }
         }


        /// <summary>
        /// Each child runs its own ChangeCamera, so a child whose flag already matches stops at its
        /// own guard.
        /// </summary>
        public override void ChangeCamera(Boolean toStatic, Abs state)
        {
            if (inStaticCam != toStatic)
            {
                base.ChangeCamera(toStatic, state);

                foreach (cImage_Child child in childImages)
                {
                    child.ChangeCamera(toStatic, state);
                }
            }
        }


        /// <summary>
        /// Makes a deep copy: each child is cloned recursively and attached with AddImage, which
        /// recomputes its placement from the clone.
        /// </summary>
        public override object CloneImage(Abs state)
        {
            cImage_Parent clone = new cImage_Parent();
            clone = (cImage_Parent)basicCloning_old(clone);

            if (clone.Image != 0)
                state.AddImageToRenderList(clone, true);

            clone.Size_Relative = this.Size_Relative;
            clone.Position_Relative = this.Position_Relative;
            clone.Rotation_Relative = this.Rotation_Relative;

            foreach(cImage_Child child in childImages)
            {
                cImage_Child child_clone = (cImage_Child)child.CloneImage(state);
                clone.AddImage(child_clone);              
            }

            return clone;
        }



        protected virtual void upDateChildren()
        {
            if (!holdParenty)
            {
                foreach (cImage_Child child in childImages)
                {
                    child.GetParentPos(this);
                }    
            }
        }


        /// <summary>
        /// The child is positioned from this parent right away.
        /// </summary>
        public void AddImage(cImage_Child NewImage)
        {
            childImages.Add(NewImage);
            NewImage.GetParentPos(this);

        }

        /// <summary>
        /// The child is dropped from the list before it is deleted, so later cascades no longer
        /// reach it.
        /// </summary>
        public void RemoveImage(cImage_Child child, Abs state)
        {
            childImages.Remove(child);
            child.DeleteMe(state);
        }

        /// <summary>
        /// Children are deleted first, then this image unregisters itself.
        /// </summary>
        public override void DeleteMe(Abs state)
        {
            for (int i = 0; i < childImages.Count; i++)
            {
                childImages[i].DeleteMe(state);
            }
            base.DeleteMe(state);
        }
       

        /// <summary>
        /// Setting Position and Size through the overriding setters refreshes any existing
        /// children.
        /// </summary>
        public void Init_TextParent(Vector2 position, Vector2 size, Abs state, Boolean centerMidpoint, ImageLayers layer, Boolean addToStaticCam)
        {
            Position = position;
            Size = size;
            inStaticCam = addToStaticCam;

            Layer = layer;
        }
    }
}
