/*
 * Mutable pair of integer coordinates, set by the constructor.
 */
namespace Game1 {
    public struct Point {
        public Point(int p1, int p2) {
            x = p1;
            y = p2;
        }

        public int x;
        public int y;
    }
}
