/*
 * A game state deriving from Abs that adds nothing of its own.
 */
namespace Brainimals.GameState
{
    class Trophy : Abs
    {
    }
}
