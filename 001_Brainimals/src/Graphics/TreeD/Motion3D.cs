/*
 * Declares a class with only an empty parameterless constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Brainimals.Graphics;

namespace Brainimals.Graphics.TreeD
{
    class Motion3D
    {
        public Motion3D()
        {

        }
    }
}
