/*
 * Holds a Model with a position, Euler rotation and uniform scale, and draws each of its meshes
 * under the given camera matrices with default per-pixel lighting.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics.TreeD
{
    class Mesh
    {
        public Model model = null;
        public Vector3 position = Vector3.Zero;
        public Vector3 rotation = Vector3.Zero;
        public float scale = 1;

        public Vector3 velocity = Vector3.Zero;
        public bool alive = false;

        public virtual void Draw(SpriteBatch Batch, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, Vector3 relPos)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The foreach casts every effect to BasicEffect, so a model with another effect
                // type throws here; model must be set before Draw.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;
                    // With XNA's row vectors, vertices are rotated first, then scaled, then moved
                    // to position plus relPos.
                    effect.World = Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z)
                                * Matrix.CreateScale(scale)
                                * Matrix.CreateTranslation(position + relPos);
                    effect.Projection = cameraProjectionMatrix;
                    effect.View = cameraViewMatrix;
                }
                mesh.Draw();
            }
        }


    }
}
