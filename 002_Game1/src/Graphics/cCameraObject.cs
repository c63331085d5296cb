/*
 * Keeps the shared drawing state of a camera object: position, size, a center built from two
 * offsets, rotation, draw depth, visibility and a colour whose alpha mirrors the transparency.
 * Derived types override the virtual accessors, Type, DeleteMe, ViewArea and CloneMe. Xpos, Ypos,
 * Right and Bottom go through the virtual Position, Width and Height, while the Square accessors
 * read and write the fields directly. Rotation is wrapped into one turn, and Facing reads and
 * writes it in quarter turns. Copies come either shallowly from CloneMe or from basicCloning,
 * which pushes this object's state onto a clone made elsewhere.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.Graphics
{
    abstract class cCameraObject
    {
        #region Standards

        protected Func functions = new Func();
        protected Rectangle renderPos = new Rectangle();
        public bool bDeleteMe = false;
        protected bool inStaticCam = true;
        protected bool max1tileSize = false;
        public Color ColorAndAlfa = Color.White;//Transaparenz und color müssen in einem gemeinsamen Integer gespeichert werden, weil man nur einen Übergeben kann

        protected float transparensy = 1;//100%
        protected float rotation = 0;//0-2xPi
        /// <summary>
        /// Center returns c plus customCenter, but its setter writes only c, so a Center that has
        /// been set reads back shifted by customCenter.
        /// </summary>
        protected Vector2 c;
        protected Vector2 customCenter;
        protected Vector2 position;
        protected Vector2 size;
        protected bool visible = true;

        // z-Ebene
        protected float layer = 1;


        #endregion

        #region Properties

        public virtual CamObjType Type { get { return CamObjType.NotSet; } }

        public virtual bool Visible { get { return visible; } set { this.visible = value; } }

        public float Transparensy
        {
            get
            {
                return transparensy;
            }
            set
            {
                transparensy = functions.SetBounds(value, 0, 1);
                // Only the alpha byte is rebuilt and RGB is kept; Convert.ToByte rounds, so a
                // transparency of 0.5 gives 127.5 and then 128.
                ColorAndAlfa = new Color(ColorAndAlfa.R, ColorAndAlfa.G, ColorAndAlfa.B, Convert.ToByte(255 * transparensy));
            }
        }
        public virtual float Rotation
        {
            get { return rotation; }
            // Wrapped into 0..2π by whole turns, not clamped, so -0.1 stays the same tilt.
            set { rotation = value - 2 * (float)Math.PI * (float)Math.Floor(value / (2 * Math.PI)); }
        }
        public FacingDir Facing
        {
            get
            {
                // Adding 0.49 and truncating rounds to the nearest quarter turn: 1.0 rad is 0.64
                // quarters, plus 0.49 gives 1; 6.2 rad gives 4.44, so 4, which wraps to 0.
                float quarterTurns = (int)((rotation / (float)(Math.PI / 2)) + 0.49f);
                if (quarterTurns > 3)
                    quarterTurns -= 4;
                return (FacingDir)(int)quarterTurns;
            }
            set { Rotation = (int)value * (float)(Math.PI / 2); }
        }
        public bool InStaticCam { set { inStaticCam = value; } get { return inStaticCam; } }
        public bool Max1tileSize { set { max1tileSize = value; } get { return max1tileSize; } }

        public virtual Vector2 Center { get { return c + customCenter; } set { c = value; } }

        public virtual float Width { get { return size.X; } set { size.X = value; } }
        public virtual float Height { get { return size.Y; } set { size.Y = value; } }
        public virtual float Xpos { get { return Position.X; } set { Position = new Vector2(value, Position.Y); } }
        public virtual float Ypos { get { return Position.Y; } set { Position = new Vector2(Position.X, value); } }
        public float Right { get { return Xpos + Width; } }
        public float Bottom { get { return Ypos + Height; } }

        /// <summary>
        /// Convert.ToInt16 rounds half to even (2.5 gives 2) and throws OverflowException outside
        /// -32768 to 32767; the setter writes the field and skips the virtual Position.
        /// </summary>
        public virtual int SquareX { get { return Convert.ToInt16(position.X); } set { position.X = value; } }
        public virtual int SquareY { get { return Convert.ToInt16(position.Y); } set { position.Y = value; } }
        public virtual int SquareW { get { return Convert.ToInt16(size.X); } set { size.X = value; } }
        public virtual int SquareH { get { return Convert.ToInt16(size.Y); } set { size.Y = value; } }

        public virtual Vector2 Position { get { return position; } set { position = value; } }
        public virtual Vector2 Size { set { size = value; } get { return size; } }

        /// <summary>
        /// Write-only; read the depth back through PaintLayer. Enum values are divided by 31, so
        /// 10 gives about 0.3226.
        /// </summary>
        public ImageLayers Layer { set { layer = Convert.ToSingle(value) / 31f; } }

        public virtual float PaintLayer { get { return layer; } set { layer = value; } }

        // Setzt den Center auf die Mitte der Textur
        public void CenterToStandardTile()
        {
            // Only c changes, so Center then reads (64, 64) plus customCenter.
            c.X = 64;
            c.Y = c.X;
        }
        #endregion


        public virtual void DeleteMe(GameState.Abs state) { }

        public virtual void ViewArea(Vector2 pos, Vector2 sz) { }

        public virtual cCameraObject CloneMe(GameState.Abs state)
        {
            // MemberwiseClone is shallow: reference fields such as functions are shared with the
            // clone.
            return (cCameraObject)MemberwiseClone();
        }

        protected virtual void basicCloning(ref cCameraObject clone)
        {
            // Transparensy is set before ColorAndAlfa, so the source colour, alpha included,
            // overwrites the one that setter rebuilt; Position, Size and Rotation go through the
            // clone's possibly overridden setters.
            clone.layer = layer;
            clone.Transparensy = Transparensy;
            clone.ColorAndAlfa = ColorAndAlfa;
            clone.c = c;
            clone.customCenter = customCenter;
            clone.Position = Position;
            clone.Size = Size;
            clone.Rotation = Rotation;
            clone.Max1tileSize = max1tileSize;
            clone.inStaticCam = inStaticCam;
        }
    }
}
