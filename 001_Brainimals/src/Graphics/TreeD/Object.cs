/*
 * Wraps a MeshGroup as a 3D object with a position. Construction registers the object with the
 * given state's render list, Draw passes the camera matrices and position on to the mesh, and
 * DeleteMe unregisters it through the same call with false.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics.TreeD
{
    class Object
    {
        MeshGroup model;
        public Vector3 position = Vector3.Zero;

        public Object(GameState.Abs state, MeshGroup m)
        {
            state.AddObjectToRenderList(this, true);
            model = m;


        }
        public void Draw(SpriteBatch Batch,
            Matrix cameraProjectionMatrix, Matrix cameraViewMatrix )
        {
            model.Draw(Batch, cameraProjectionMatrix, cameraViewMatrix,position);

        }

        public void DeleteMe(GameState.Abs state)
        {
            state.AddObjectToRenderList(this, false);
        }
    }
}
