using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.Graphics.TreeD
{
    class Mesh
    {
        public Model model = null;
        public Vector3 position = Vector3.Zero;
        public Vector3 rotation = Vector3.Zero;
        public float scale = 1.0f;
        public Vector3 velocity = Vector3.Zero;
        public bool alive = false;

        /// <summary>
        /// model must be set. Every effect must be a BasicEffect, or the cast throws
        /// InvalidCastException. The world matrix applies rotation (yaw from rotation.Y, pitch X,
        /// roll Z), then scale, then translation to position plus relPos.
        /// </summary>
        public virtual void Draw(SpriteBatch Batch, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, Vector3 relPos)
        {
            foreach (var mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.PreferPerPixelLighting = true;

                    effect.World = Matrix.CreateFromYawPitchRoll(rotation.Y, rotation.X, rotation.Z) * Matrix.CreateScale(scale) * Matrix.CreateTranslation(position+relPos);
                    effect.Projection = cameraProjectionMatrix;
                    effect.View = cameraViewMatrix;
                }
                mesh.Draw();
            }
        }
    }
    
}
