/*
 * Declares Motion3D, an empty class with no fields or methods.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game1.Graphics.TreeD
{
    class Motion3D
    {


        
    }
}
