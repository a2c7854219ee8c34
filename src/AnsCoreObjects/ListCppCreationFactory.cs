using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.AnsCoreObjects.Logic
{
    /// <summary>
    /// Converts native value lists into managed collections.
    /// </summary>
    public static class ListCppCreationFactory
    {
        /// <summary>
        /// Points from a double list, three values a point.
        /// </summary>
        public static IEnumerable<Point3D> ConvertDoubleListCppsTo3DPoints(Array values)
        {
            var doubles = (double[])values;
            for (var i = 0; i + 2 < doubles.Length; i += 3)
            {
                yield return new Point3D(doubles[i], doubles[i + 1], doubles[i + 2]);
            }
        }

        public static ICollection<T> CreateCollectionInstance<T>(IEnumerable<T> values)
        {
            return values.ToList();
        }
    }
}
