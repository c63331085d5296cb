/*
 * Groups a parent camera object with a list of Child entries, so that placement, visibility, layer
 * and deletion applied to the group reach all of them. InitParent must be called before any other
 * member, since they all delegate to parentImage. Setting position, size or rotation here moves
 * the parent and then calls UpdateChildren, which has each child recompute its placement from the
 * parent; HoldParentsy suspends that. CloneGroup copies the parent and every child image into a
 * new group, keeping relative placement and paint layers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Game1.GameState;

namespace Game1.Graphics.Relation
{
    class Parent : cCameraObject
    {
        public override CamObjType Type { get { return CamObjType.Parent; } }

        public cCameraObject parentImage;
        public bool HoldParentsy = false;

        protected List<Child> children = new List<Child>();

        public void InitParent(cCameraObject image)
        {
            parentImage = image;
        }

        public Child AddChild(cCameraObject childImage, Vector2 relPos, Vector2 relSize, float rotation, int layerStep, ChildType childType)
        {
            // Each layerStep lifts the child 0.001 above the parent's paint layer, e.g. step 3 on
            // layer 0.5 gives 0.503. The child also takes the parent's static-camera flag and is
            // placed at once.
            Child child = new Child(childImage, relPos, relSize, rotation, parentImage.PaintLayer + layerStep * 0.001f, parentImage.InStaticCam, childType);
            children.Add(child);
            child.GetParentPos(parentImage);

            return child;
        }
        public Text CreateChild_Text(LoadedFont font, Vector2 pos_rel, Vector2 scale, Abs state,
                ObjCenter centerMidpoint, string textString, Color colorAndAlfa, int layerStep, float rotation)
        {
            Text text = new Text();
            // The text starts at the origin with CenterAll; AddChild then places it at pos_rel
            // with a relative size of one.
            text.InitMe(font, Vector2.Zero, scale, state, ObjCenter.CenterAll, textString, colorAndAlfa, ImageLayers.Lay9);
            AddChild(text, pos_rel, Vector2.One, rotation, layerStep, ChildType.PosSizeRotation);

            return text;
        }
        /// <summary>
        /// Shifts the parent and every child by the same amount, so their paint order is kept.
        /// </summary>
        public void ChangeLayer(float add)
        {
            parentImage.PaintLayer += add;

            foreach (Child child in children)
            {
                child.Image.PaintLayer += add;
            }
        }
        public Parent CloneGroup(Abs state)
        {
            Parent parent = new Parent();
            parent.InitParent(this.parentImage.CloneMe(state));

            foreach (Child child in this.children)
            {
                cCameraObject obj = child.Image.CloneMe(state);
                // Layer step 0 is passed, then the source child's exact paint layer is copied
                // over.
                parent.AddChild(obj, child.Position_Relative, child.Size_Relative, child.Rotation_Relative, 0, child.Type);
                obj.PaintLayer = child.Image.PaintLayer;
            }

            return parent;
        }

        /// <summary>
        /// childIx indexes children in insertion order; an index out of range throws.
        /// </summary>
        public cCameraObject getChild(int childIx)
        {
            return children[childIx].Image;
        }

        public virtual void UpdateChildren()
        {
            // While HoldParentsy is true, children keep their current placement when the parent
            // changes.
            if (!HoldParentsy)
                foreach (Child child in this.children)
                {
                    child.GetParentPos(this.parentImage);
                }
        }

        public override bool Visible
        {
            get
            {
                return parentImage.Visible;
            }
            set
            {
                // Setting visibility reaches every child, but reading it returns only the
                // parent's.
                parentImage.Visible = value;

                foreach (Child child in children)
                {
                    child.Visible = value;
                }
            }
        }
        public override float Xpos
        {
            get
            {
                return parentImage.Xpos;
            }
            set
            {
                parentImage.Xpos = value;
                UpdateChildren();
            }
        }
        public override float Ypos
        {
            get
            {
                return parentImage.Ypos;
            }
            set
            {
                parentImage.Ypos = value;
                UpdateChildren();
            }
        }
        public override float Height
        {
            get
            {
                return parentImage.Height;
            }
            set
            {
                parentImage.Height = value;
                UpdateChildren();
            }
        }
        public override float Width
        {
            get
            {
                return parentImage.Width;
            }
            set
            {
                parentImage.Width = value;
                UpdateChildren();
            }
        }
        public override Vector2 Position { get { return parentImage.Position; } set { parentImage.Position = value; UpdateChildren(); } }
        public override Vector2 Size { get { return parentImage.Size; } set { parentImage.Size = value; UpdateChildren(); } }
        public override float Rotation
        {
            get { return parentImage.Rotation; }
            set
            {
                // Children are recomputed only when the angle actually changes.
                if (parentImage.Rotation != value)
                {
                    parentImage.Rotation = value;
                    UpdateChildren();
                }
            }
        }

        public void DeleteChildren(Abs state)
        {
            foreach (Child child in this.children)
            {
                child.DeleteMe(state);
            }
            children.Clear();
        }

        /// <summary>
        /// Unlike DeleteChildren, this leaves the children list filled after deleting the children
        /// and the parent.
        /// </summary>
        public override void DeleteMe(Abs state)
        {
            foreach (Child child in this.children)
            {
                child.DeleteMe(state);
            }
            parentImage.DeleteMe(state);
        }
    }
}
