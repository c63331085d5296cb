/*
 * A camera object of type Point whose Initpoint sets its position and size fields directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.Graphics
{
    class Point : cCameraObject
    {
        public override CamObjType Type { get { return CamObjType.Point; } }

        public void Initpoint(Vector2 pos, Vector2 sz)
        {
            position = pos;
            size = sz;
        }
    }
}
