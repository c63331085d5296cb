/*
 * An image that owns child images and passes its changes down to them. Position, Size and Rotation
 * setters call upDateChildren, which makes each child recompute its place via GetParentPos unless
 * HoldParenty(true) has suspended it; HoldParenty(false) reapplies at once. Visibility, camera
 * changes, paint layer, deletion and cloning cascade to the children, recursing through nested
 * parents, while flip is copied only when updateChildFlip is called.
 */
namespace Brainimals.Graphics
{
    using Microsoft.Xna.Framework;
    using System;
    using System.Collections.Generic;

    internal class cImage_Parent : cImage_Child
    {
        /// <summary>
        /// Turns the layer enum's numeric value into a paint layer by dividing by 20; a value of 4
        /// gives 0.2.
        /// </summary>
        public ImageLayers LayerHirarcy { set { PaintLayerHiracy = Convert.ToSingle(value) / 20f; } }

        /// <summary>
        /// Setting shifts this layer and adds the same difference to every child, recursing into
        /// nested parents. Moving a parent from 0.2 to 0.3 moves a child at 0.25 to 0.35, keeping
        /// relative order.
        /// </summary>
        public float PaintLayerHiracy { get { return PaintLayer; } set { float diference = value - layer; layer = value; foreach (cImage_Child child in childImages) { if (child.IsParent()) { cImage_Parent cast_Parent = (cImage_Parent)child; cast_Parent.PaintLayerHiracy += diference; } else { child.PaintLayer += diference; } } } }
        /// <summary>
        /// Copies this flip to direct children only, and only when called.
        /// </summary>
        public void updateChildFlip()
        {
            foreach (cImage_Child child in childImages)
            {
                child.FlipImage = FlipImage;
            }
        }

        /// <summary>
        /// With hold true, the upDateChildren call returns without moving anything; releasing the
        /// hold repositions children immediately.
        /// </summary>
        public override void HoldParenty(bool hold)
        {
            holdParenty = hold;
            upDateChildren();
        }

        private bool holdParenty = false;
        protected List<cImage_Child> childImages = new List<cImage_Child>();

        public override bool IsParent() { return true; }

        public override bool Visible
        {
            get { return visible; }
            set { if (value != visible) { visible = value; foreach (cImage_Child child in childImages) { child.Visible = value; } } }
        }

        public override Vector2 Position
        {
            get { return base.Position; }
            set
            {
                base.Position = value;
                upDateChildren();
            }
        }

        public override Vector2 Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
                // True only when both width and height are at most 1.
                max1tileSize = ((Size.X <= 1f) && (Size.Y <= 1f));
                upDateChildren();
            }
        }

        public override float Rotation
        {
            get { return rotation; }
            set
            {
                // Children are repositioned only when the rotation actually changes.
                if (rotation != value)
                {
                    rotation = value;
                    upDateChildren();
                }
            }
        }

        public override void ChangeCamera(bool toStatic, GameState.Abs state)
        {
            // Does nothing if already in the requested camera; otherwise this image switches
            // first, then each child.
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
        /// The clone joins the render list only when Image is nonzero. Relative size, position and
        /// rotation are copied so it keeps its offsets if used as a child, and each child is cloned
        /// recursively and attached through AddImage, which positions it.
        /// </summary>
        public override object CloneImage(GameState.Abs state)
        {
            cImage_Parent clonedImage = new cImage_Parent();
            clonedImage = (cImage_Parent)basicCloning(clonedImage);
            if (clonedImage.Image != 0)
            {
                state.AddImageToRenderList(clonedImage, true);
            }
            clonedImage.Size_Relative = Size_Relative;
            clonedImage.Position_Relative = Position_Relative;
            clonedImage.Rotation_Relative = Rotation_Relative;
            foreach (cImage_Child child in childImages)
            {
                object childClone = child.CloneImage(state);
                cImage_Child cast_Image = (cImage_Child)childClone;
                clonedImage.AddImage(cast_Image);
            }
            return clonedImage;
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

        public void AddImage(cImage_Child NewImage)
        {
            childImages.Add(NewImage);
            NewImage.GetParentPos(this);
        }

        /// <summary>
        /// Detaches the child, then deletes it.
        /// </summary>
        public void RemoveImage(cImage_Child child, GameState.Abs state)
        {
            childImages.Remove(child);
            child.DeleteMe(state);
        }

        /// <summary>
        /// Children are deleted before this image itself.
        /// </summary>
        public override void DeleteMe(GameState.Abs state)
        {
            for (int i = 0; i < childImages.Count; i++)
            {
                childImages[i].DeleteMe(state);
            }
            base.DeleteMe(state);
        }

        /// <summary>
        /// Position and Size go through their setters, so any children already added are
        /// repositioned.
        /// </summary>
        public void Init_TextParent(Vector2 position, Vector2 size, GameState.Abs state, bool centerMidpoint, ImageLayers layer, bool addToStaticCam)
        {
            Position = position;
            Size = size;
            inStaticCam = addToStaticCam;
            Layer = layer;
        }
    }
}
