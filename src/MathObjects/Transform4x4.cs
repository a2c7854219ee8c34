namespace Melmedex.Libraries.MathObjects
{
    /// <summary>
    /// A 4x4 transform, row by row, the translation in the last column; identity when made
    /// without values.
    /// </summary>
    public class Transform4x4
    {
        public Transform4x4() : this(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
        {
        }

        public Transform4x4(double[] values)
        {
            Values = (double[])values.Clone();
        }

        /// <summary>
        /// The sixteen values, row by row.
        /// </summary>
        public double[] Values { get; private set; }
    }
}
