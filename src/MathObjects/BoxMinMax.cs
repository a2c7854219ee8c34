namespace Melmedex.Libraries.MathObjects
{
    /// <summary>
    /// An axis-aligned box given by its lowest and highest corners.
    /// </summary>
    public class BoxMinMax
    {
        private Point3D _min = new Point3D(0, 0, 0);
        private Point3D _max = new Point3D(0, 0, 0);

        /// <summary>
        /// Sets the corners: the lowest first, then the highest.
        /// </summary>
        public void SetCoords(Point3D[] corners)
        {
            _min = corners[0];
            _max = corners[1];
        }

        public Vector3D GetMinCoord()
        {
            return new Vector3D(_min.ToArray());
        }

        public Vector3D GetMaxCoord()
        {
            return new Vector3D(_max.ToArray());
        }
    }
}
