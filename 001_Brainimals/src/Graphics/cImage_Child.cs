/*
 * Positions an image relative to a parent image and builds text glyphs from a tile sheet. The
 * child stores relative size, position and rotation. GetParentPos turns them into absolute values
 * by scaling with the parent's size and rotating around the parent's position. Child_QuickInit and
 * InitLetter both set up a child and end by linking it to the parent. CloneImage copies the
 * relative values onto a new child.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class cImage_Child : cImage
    {
        /// <summary>
        /// GetParentPos multiplies this component-wise by the parent's size, so (1,1) matches the
        /// parent's size.
        /// </summary>
        public Vector2 Size_Relative;
        public Vector2 Position_Relative;
        public float Rotation_Relative;
        /// <summary>
        /// When set, GetParentPos leaves Rotation alone instead of following the parent.
        /// </summary>
        protected bool rotationImmune = false;
        public bool RotationImmune { set { rotationImmune = value; }}

        /// <summary>
        /// Returns false here, and HoldParenty does nothing here, so both take effect only in
        /// subclasses that override them.
        /// </summary>
        public virtual bool IsParent() { return false; }
        public virtual void HoldParenty(bool hold) { }

        public override object CloneImage(GameState.Abs state )
        {
            cImage_Child newObject = new cImage_Child();

            newObject = (cImage_Child)basicCloning(newObject);          //call base function

            // Only textured clones are added to the render list; the relative fields are copied
            // after the base copy.
            if (newObject.Image != (int)LoadedTexture.NO_TEXTURE)
                state.AddImageToRenderList(newObject, true);      //if an image - add to draw
            newObject.Size_Relative = Size_Relative;
            newObject.Position_Relative = Position_Relative;
            newObject.Rotation_Relative = Rotation_Relative;

            return newObject;
   
        }


        /// <summary>
        /// Picks one glyph tile from a 13-column sheet of 73x68 cells and places it at currentPos
        /// along the parent. currentPos then advances by the glyph's width, measured in units of
        /// the parent's size.
        /// </summary>
        public void InitLetter(char letter, ref float currentPos, FontStyle font, Color textColor, bool textStroke, 
            ImageLayers layer, cImage_Parent parent)
        {

            float deltaX = 0f;
            int Col = 0;
            int Row = 0;

            MasterImage_SquareW = 73;
            MasterImage_SquareH = 68;
            MasterIMage_TotalTileWidth = 13;

            int newLetter = letter;
            inStaticCam = parent.InStaticCam;
            if ((newLetter >= 65) && (newLetter <= 90))
            {
                if (newLetter <= 77)
                    Col = newLetter - 65;
                else
                {
                    Col = newLetter - 78;
                    Row = 1;
                }
                switch (letter)
                {
                    case 'I': deltaX = 0.4f; break;
                    case 'J': deltaX = 0.5f; break;
                    case 'M': deltaX = 1; break;
                    case 'W': deltaX = 1; break;
                    default: deltaX = 0.6f; break;
                }
            }
            else
            {
                // Lowercase a to m go on row 2 and n to z on row 3.
                if ((newLetter >= 97) && (newLetter <= 122))
                {
                    if (newLetter <= 109)
                    {
                        Col = newLetter - 97;
                        Row = 2;
                    }
                    else
                    {
                        Col = newLetter - 110;
                        Row = 3;
                    }
                    switch (letter)
                    {
                        case 'i': deltaX = 0.4f; break;
                        case 'j': deltaX = 0.5f; break;
                        case 'l': deltaX = 0.5f; break;
                        case 'm': deltaX = 1; break;
                        case 'w': deltaX = 1; break;
                        default: deltaX = 0.6f; break;
                    }
                }
                else
                {
                    // Digits 1 to 9 fill row 4 at columns 0 to 8, and '0' follows at column 9.
                    if ((newLetter >= 49) && (newLetter <= 57))
                    {
                        Col = newLetter - 49;
                        Row = 4;
                        deltaX = 0.6f;
                    }
                    else
                    {
                        // Any character not listed keeps Col 0, Row 0 and deltaX 0, so it shows
                        // the 'A' tile without advancing.
                        switch (letter)
                        {
                            case '0':
                                {deltaX = 0.6f; Col = 9; Row = 4;};
                                break;
                            case ' ':
                                { deltaX = 0.6f; Col = 12; Row = 5; }
                                break;
                            case '!':
                                { deltaX = 0.6f; Col = 0; Row = 5; }
                                break;
                            case '?':
                                { deltaX = 0.6f; Col = 1; Row = 5; }
                                break;
                            case '#':
                                { deltaX = 0.6f; Col = 2; Row = 5; }
                                break;
                            case '%':
                                { deltaX = 0.6f; Col = 3;  Row = 5; }
                                break;
                            case '(':
                                { deltaX = 0.4f; Col = 4;  Row = 5; }
                                break;
                            case ')':
                                { deltaX = 0.4f; Col = 5;  Row = 5; }
                                break;
                            case '+':
                                { deltaX = 0.6f; Col = 6;  Row = 5; }
                                break;
                            case '-':
                                { deltaX = 0.6f; Col = 7;  Row = 5; }
                                break;
                            case '/':
                                { deltaX = 0.6f; Col = 8;  Row = 5; }
                                break;
                            case '*':
                                { deltaX = 0.6f; Col = 9;  Row = 5; }
                                break;
                            case '$':
                                { deltaX = 0.6f; Col = 10;  Row = 5; }
                                break;
                            case '@':
                                { deltaX = 1; Col = 11;  Row = 5; }
                                break;
                            case '.':
                                { deltaX = 0.5f; Col = 10;  Row = 4; }
                                break;
                            case ',':
                                { deltaX = 0.6f; Col = 11;  Row = 4; }
                                break;
                            case '=':
                                { deltaX = 0.6f; Col = 12;  Row = 4; }
                                break;

                        }

                    }
                }
            }



            Size_Relative = new Vector2(1, 1);
            Position_Relative = new Vector2(currentPos, 0);
            Image = (int)LoadedTexture.MainTiles;
            ColorAndAlfa = textColor;

            // A stroke glyph gets a slightly higher layer value, uses the outline rows six below
            // the fill rows and leaves currentPos unchanged, so only fill glyphs advance the text.
            if (textStroke)
            {
                this.layer = (int)layer/20f + 0.0001f ;
                Row += 6;
            }
            else
            {
                this.layer = (int)layer/20f;
                currentPos += deltaX;
            }

            // Each font takes 12 rows: six fill and six stroke. For 'P' (80) in font 1 without
            // stroke, Col is 2 and Row is 1 + 12 = 13, giving a 73x68 source rectangle at (146,
            // 884).
            Row += (int)font*12;


            SourcePos = new Rectangle(Col * MasterImage_SquareW,
                   Row * MasterImage_SquareH, MasterImage_SquareW, MasterImage_SquareH);
            // Takes the absolute position, size and rotation from the parent right away, then
            // copies the parent's visibility.
            GetParentPos(parent);
            Visible = parent.Visible;

        }

        /// <summary>
        /// Registers the child for drawing unless it has no texture, gives it a layer value 0.001
        /// below the parent's, and adds it to the parent's image list.
        /// </summary>
        public void Child_QuickInit(cImage_Parent parent, Vector2 relSize, Vector2 relPos, float relRotation, LoadedTexture image,
            int tilePos, Vector2 SourceSize, GameState.Abs state, bool centerMidpoint)
        {
            Image = (int)image;
            
            GetTileSize(centerMidpoint, SourceSize);

            inStaticCam = parent.InStaticCam;
            NewTilePos(tilePos);
            NewFrameSize(SourceSize);
            if (image != LoadedTexture.NO_TEXTURE)
                state.AddImageToRenderList(this, true);
            this.layer = parent.layer - 0.001f;
            Size_Relative = relSize;
            Position_Relative = relPos;
            Rotation_Relative = relRotation;
            parent.AddImage(this);

        }
        public void GetParentPos(cImage_Parent parent)
        {
            // The HoldParenty(true) and HoldParenty(false) calls bracket the updates so that an
            // override can act around them.
            HoldParenty(true);
            // Works component-wise: a parent at (1,1) with size (2,2) and a Position_Relative of
            // (0.5,0) puts the child at (2,1) before rotation.
            Position = parent.Position + parent.Size * Position_Relative;


            //calculate position & rotation with gradians
            if (parent.Rotation != 0)                      //gradians needed
            {
                Vector2 vOfRelPos = Position - parent.Position;             //The vector from the parent to the child
                if (vOfRelPos != new Vector2(0, 0))
                {
                    // Rebuilds the offset's angle with Atan and handles a zero X separately,
                    // because Y/X would be undefined there; a zero Y with a nonzero X keeps the
                    // angle at 0.
                    double angle = 0;
                    if (vOfRelPos.X == 0)
                    {
                        angle = MathHelper.PiOver2;
                        if (vOfRelPos.Y < 0)
                            angle *= -1;
                    }
                    else
                    {
                        if (vOfRelPos.Y != 0)
                            angle = Math.Atan(vOfRelPos.Y / vOfRelPos.X);         //Angle of vectoe in start position
                    }
                    // Atan only covers -pi/2..pi/2, so a negative X adds pi.
                    if (vOfRelPos.X < 0)
                        angle += Math.PI;
                    // Rotates the offset around the parent while keeping its length, so the (1,0)
                    // offset above with a parent Rotation of pi/2 ends at about (1,2).
                    angle += parent.Rotation;                     //angle is parnet Angle + child Angle
                    Position = new Vector2(parent.Position.X + vOfRelPos.Length() * Convert.ToSingle(Math.Cos(angle)),
                        parent.Position.Y + vOfRelPos.Length() * Convert.ToSingle(Math.Sin(angle)));
                }
            }



            // Size follows the parent even for rotation-immune children.
            Size = parent.Size * Size_Relative;
            if (!rotationImmune)
                Rotation = parent.Rotation + Rotation_Relative;
            HoldParenty( false);
        }
    }
}
