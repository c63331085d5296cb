/*
 * Moves, rotates and scales a list of meshes together, or only the one chosen with SelectLayer,
 * and draws them all with the same offset. Rotation and Position read the first mesh, so they need
 * at least one added mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics.TreeD
{
    class MeshGroup
    {
        List<Mesh> meshes = new List<Mesh>();

        /// <summary>
        /// While layerIx holds this value, Rotate, Scale and Move act on every mesh.
        /// </summary>
        const int WHOLE_GROUP = -1;
        int layerIx = WHOLE_GROUP;

        public void addMesh(Mesh newMesh)
        {
            meshes.Add(newMesh);
        }

        public void SelectLayer(int layer)
        {
            // Only the upper bound is checked, so -1 passes and restores whole-group mode; the
            // index is not checked again when it is used.
            if (layer < meshes.Count)
                layerIx = layer;
        }

        public Vector3 Rotation { get => meshes[0].rotation; }
        public Vector3 Position
        {
            get => meshes[0].position;
            set
            {
                // The setter always moves every mesh, whatever layer is selected.
                foreach (Mesh m in meshes)
                {
                    m.position = value;
                }
            }
        }

        public void Rotate(Vector3 rotate)
        {
            if (layerIx == WHOLE_GROUP)
            {
                foreach (Mesh m in meshes)
                {
                    m.rotation += rotate;
                }
            }
            else
                meshes[layerIx].rotation += rotate;
        }

        public void Scale(float scale)
        {
            if (layerIx == WHOLE_GROUP)
            {
                foreach (Mesh m in meshes)
                {
                    // The amount is added, not multiplied: Scale(0.5f) on a mesh with scale 1
                    // gives 1.5.
                    m.scale += scale;
                }
            }
            else
                meshes[layerIx].scale += scale;
        }
        public void Move(Vector3 move)
        {
            if (layerIx == WHOLE_GROUP)
            {
                foreach (Mesh m in meshes)
                {
                    m.position += move;
                }
            }
            else
                meshes[layerIx].position += move;
        }

        public void Draw(SpriteBatch Batch, Matrix cameraProjectionMatrix, Matrix cameraViewMatrix, Vector3 relPos)
        {
            foreach (Mesh m in meshes)
            {
                m.Draw(Batch, cameraProjectionMatrix, cameraViewMatrix, relPos);
            }
        }
    }
}
