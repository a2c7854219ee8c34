namespace Melmedex.Libraries.MathObjects
{
    /// <summary>
    /// A vector in space; the zero vector when made without values.
    /// </summary>
    public class Vector3D
    {
        public Vector3D()
        {
        }

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// A vector from its first three components.
        /// </summary>
        public Vector3D(double[] components) : this(components[0], components[1], components[2])
        {
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public double[] VectorToArray()
        {
            return new[] { X, Y, Z };
        }
    }
}
