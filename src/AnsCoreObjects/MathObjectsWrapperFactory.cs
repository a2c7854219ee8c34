using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.AnsCoreObjects.Logic
{
    /// <summary>
    /// Converts between native core objects and math objects.
    /// </summary>
    public static class MathObjectsWrapperFactory
    {
        /// <summary>
        /// The box whose lowest corner is the collection's first point and highest its second.
        /// </summary>
        public static BoxMinMax CreateBoxMinMaxFromXYZCollection(IAnsXYZColl corners)
        {
            var box = new BoxMinMax();
            box.SetCoords(new[] { ConvertDoublesTo3DPoint(corners[1].xyz), ConvertDoublesTo3DPoint(corners[2].xyz) });
            return box;
        }

        public static Point3D ConvertDoublesTo3DPoint(double[] coords)
        {
            return new Point3D(coords);
        }

        public static Transform4x4 ConvertAnsTransformToTransform4x4(IAnsTransform transform)
        {
            return new Transform4x4(transform.Matrix);
        }

        public static IAnsTransform ConvertTransform4x4ToAnsTransform(Transform4x4 transform)
        {
            return new AnsTransform(transform.Values);
        }
    }
}
