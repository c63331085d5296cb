/*
 * Declares the Teacher class, which has no fields or methods.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Brainimals.Character
{
    class Teacher
    {

    }
}
