namespace Melmedex.Libraries.MathObjects
{
    /// <summary>
    /// A point in space.
    /// </summary>
    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// A point from its first three coordinates.
        /// </summary>
        public Point3D(double[] coords) : this(coords[0], coords[1], coords[2])
        {
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public double[] ToArray()
        {
            return new[] { X, Y, Z };
        }
    }
}
