/*
 * Keeps a list of meshes that are moved, turned and scaled together, or only one of them after
 * SelectLayer picks a layer index. Position and Rotation read the first mesh, so a mesh must be
 * added before they are used. Draw draws every mesh whatever layer is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.Graphics.TreeD
{
    class MeshGroup
    {
        /// <summary>
        /// layerIx value meaning every mesh; SelectLayer(-1) returns to it, since -1 passes the
        /// count check.
        /// </summary>
        private const int WHOLE_GROUP = -1;

        public Vector3 Rotation
        {
            get { return (meshes[0].rotation); }
        }

        List<Mesh> meshes = new List<Mesh>();
        int layerIx = WHOLE_GROUP;

        public void addMesh(Mesh newMesh)
        {
            meshes.Add(newMesh);
        }

        public void SelectLayer(int layer)
        {
            // An index at or above the count is ignored and the previous selection stays.
            if (layer < meshes.Count )
            {
                layerIx = layer;
            }
        }

        public Vector3 Position
        {
            get { return (meshes[0].position); }
            // Setting Position puts every mesh at the same point, even with a layer selected.
            set
            {
                foreach (var mesh in meshes)
                {
                    mesh.position = value;
                }
            }
         }

        public void Rotate(Vector3 rotate)
        {
            if (layerIx == WHOLE_GROUP)
            {
                foreach (var mesh in meshes)
                {
                    mesh.rotation += rotate;
                }
            }
             else
             {
                meshes[layerIx].rotation += rotate;
              }
        }

        public void Scale(float scale)
        {
            // Scale adds to each scale instead of multiplying, e.g. 1 plus 0.5 gives 1.5.
            if (layerIx == WHOLE_GROUP)
            {
                foreach (var mesh in meshes)
                {
                    mesh.scale += scale;
                }
            }
            else
            {
                meshes[layerIx].scale += scale;
            }
        }


        public void Move(Vector3 move)
        {
            if (layerIx == WHOLE_GROUP)
            {
                foreach (var mesh in meshes)
                {
                    mesh.position += move;
                }
            }
            else
            {
                meshes[layerIx].position += move;
            }
        }

        public void Draw(SpriteBatch Batch, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, Vector3 relPos)
        {
            foreach (var mesh in meshes)
            {
                mesh.Draw(Batch, cameraProjectionMatrix, cameraViewMatrix, relPos);
            }
        }

    }
}
