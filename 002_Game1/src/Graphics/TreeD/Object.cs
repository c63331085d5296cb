/*
 * Pairs a MeshGroup with a world position. The constructor adds the object to the state's render
 * list and DeleteMe takes it off again, while Draw passes the camera matrices and the position to
 * the mesh.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Game1.GameState;

namespace Game1.Graphics.TreeD
{
    class Object
    {
        MeshGroup model;

        public Vector3 position = Vector3.Zero;

        public Object(Abs state, MeshGroup m)
        {
            state.AddObjectToRenderList(this, true);

            model = m;
        }

        public void Draw(SpriteBatch Batch, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix)
        {
            model.Draw(Batch, cameraProjectionMatrix, cameraViewMatrix, position);
        }

        public void DeleteMe( Abs state )
        {
            state.AddObjectToRenderList(this, false);
        }
    }
}
