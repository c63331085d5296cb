using System;

namespace Game1.Graphics.Relation
{
    /// <summary>Werden die Position, Rotation, Skalierung von cImage/cText oder einer Textbox relativ zu einer bestimmten cImage eingestellt? Dann muss die Objekte child von der Objekt parent sein.</summary>  
    class Child
    {
        #region Fields + Properties
        cCameraObject childImage;
        ChildType type;
        public ChildType Type { get { return type; } set { type = value; } }
        public Microsoft.Xna.Framework.Vector2 Size_Relative;
        public Microsoft.Xna.Framework.Vector2 Position_Relative;
        public float Rotation_Relative;
        #endregion

        #region init
        public Child(cCameraObject image, Microsoft.Xna.Framework.Vector2 relPos, Microsoft.Xna.Framework.Vector2 relSize,float rotation, float paintlayer, bool staticCam, ChildType type)
        {
            childImage = image;
            Position_Relative = relPos;
            Size_Relative = relSize;
            Rotation_Relative = rotation;
            childImage.InStaticCam = staticCam;
            childImage.PaintLayer = paintlayer;
            Type = type;
        }

        /// <summary>Wenn man bei den Parents den Hold Parent nicht setzt, kann es sein, dass man diesen/sein child in die locale ins Menschenleben setzt ohne die Childs (MenuButtons)
        /// Ein True/False ist ein Notbehelf, es wäre eleganter, dass wird auf andere Weise lösen, falls ich es mal machen werden muss, dass ein child von child eines Parents ist.</summary>
        void HoldParentsy(bool hold)
        {
            if (childImage.Type == CamObjType.Parent)
            {
                Parent parent = (Parent)childImage;
                parent.HoldParentsy = hold;
            }
        }
        #endregion

        #region Get

        public cCameraObject Image
        {
            get
            {
                return childImage;
            }
        }

        public cImage GetAsImage
        {
            get
            {
                return (cImage)childImage;
            }
        }

        public Text GetAsText
        {
            get
            {
                return (Text)childImage;
            }
        }
        #endregion

        #region Child init after getting parentInfo
        /// <summary>Wird die Childs angelegt, werden die Informationen der aktuellen Parents abgeholt, daraufhin wird die Child auf der Basis von Parents-Info & die Relationsbasis neu skaliert, etc.</summary>
        public void GetParentPos(cCameraObject parent)
        {
            // Holding is switched on before the child is moved and off again at the end; a child
            // that is itself a Parent is held for the whole update.
            HoldParentsy(true);
            // Position_Relative is a fraction of the parent's size. Example: parent at (100,50)
            // with size (200,40) and relPos (0.5,0.5) gives (200,70).
            childImage.Position = parent.Position + parent.Size * Position_Relative;
            //Rotiert
            if (parent.Rotation != 0)
            {
                Microsoft.Xna.Framework.Vector2 differenz;
                double angle;
                differenz = childImage.Position - parent.Position;
                // A child sitting exactly on the parent's position has no angle to rotate and
                // keeps its place.
                if (differenz != new Microsoft.Xna.Framework.Vector2(0,0))
                {
                    angle = 0.0f;
                    // A zero X sets the angle directly to +Pi/2 or -Pi/2 from the sign of Y.
                    if (differenz.X == 0)
                    {
                        angle = Microsoft.Xna.Framework.MathHelper.PiOver2;
                        if (differenz.Y < 0)
                            angle *= -1;
                    }
                    else
                    {
                        // Atan2 keeps the quadrant, so a child left of the parent stays on its side.
                        angle = Math.Atan2(differenz.Y, differenz.X);
                    }
                    angle += parent.Rotation;
                    // Orbit step: the child is placed on a circle around the parent's position
                    // whose radius is the offset length, at the offset's angle plus the parent's
                    // rotation. Example: offset (10,0) and rotation Pi/2 put the child at
                    // parent.Position + (0,10).
                    childImage.Position = new Microsoft.Xna.Framework.Vector2(parent.Position.X + differenz.Length() * Convert.ToSingle(Math.Cos(angle)), parent.Position.Y + differenz.Length() * Convert.ToSingle(Math.Sin(angle)));
                    
                }
            }
            //Größe und Drehung, falls zutreffend
            if (Type != ChildType.PositionOnly && Type != ChildType.PositionRotation && childImage.Type != Game1.Graphics.CamObjType.TextSting)
                childImage.Size = parent.Size * Size_Relative;

            if (Type == ChildType.PosSizeRotation)
                childImage.Rotation = parent.Rotation + Rotation_Relative;
            if (childImage.Type == CamObjType.TextBox)
            {
                TextBox textBox = (TextBox)childImage;
                // A text box wraps at the parent's width scaled by Size_Relative.X.
                textBox.LineWidth = parent.Width * Size_Relative.X;
            }

            HoldParentsy(false);
        }
        #endregion

        public bool Visible { set { childImage.Visible = value; } }

        public void DeleteMe(Game1.GameState.Abs state)
        {
            childImage.DeleteMe(state);
        }
    }
}
