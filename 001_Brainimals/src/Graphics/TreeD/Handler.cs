/*
 * Loads a 3D model from the meshes content folder by mesh type and adds it, marked alive, at the
 * origin with scale 30, to the given mesh group. Only Sign is mapped, to the sign3 model.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics.TreeD
{
    class Handler
    {
        private ContentManager content;

        public Handler(ContentManager contentManager)
        {
            content = contentManager;
        }

        public void newMesh(MeshType type, MeshGroup toGroup)
        {
            string meshName="";

            switch (type)
            {
                case MeshType.Sign: meshName = "sign3";
                    break;
            }
       
            Mesh tmpMesh = new Mesh();
            tmpMesh.model = content.Load<Model>(@"meshes\" + meshName);
            tmpMesh.alive = true;
            tmpMesh.position = Vector3.Zero;
            tmpMesh.scale = 30f;

            toGroup.addMesh(tmpMesh);
            
        }

    }
}
