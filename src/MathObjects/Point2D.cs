namespace Melmedex.Libraries.MathObjects
{
    /// <summary>
    /// A point in a surface's (u, v) parameter space.
    /// </summary>
    public class Point2D
    {
        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }
}
