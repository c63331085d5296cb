/*
 * Declares an empty Teacher class in the Game1.Character namespace. Its parameterless constructor
 * does nothing, and the class holds no state or behavior.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Game1.Graphics;
using Game1.Timer;
using Game1.GameState;

namespace Game1.Character
{
    class Teacher
    {

        public Teacher()
        {

        }
    }
}
