/*
 * Declares an empty quiz-result game state that derives from Abs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brainimals.Graphics;

namespace Brainimals.GameState
{
    class QuizzResult : Abs
    {

    }
}
