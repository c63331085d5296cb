/*
 * A mutable integer pair whose constructor assigns p1 to x and p2 to y.
 */
namespace Brainimals
{
    public struct Point
    {
        public int x;
        public int y;

        public Point(int p1, int p2)
        {
            x = p1;
            y = p2;
        }
    }
}
