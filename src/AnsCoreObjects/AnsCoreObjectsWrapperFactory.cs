using System.Collections.Generic;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;

namespace Melmedex.Study.Core.AnsCoreObjects.Logic
{
    /// <summary>
    /// Wraps native core objects.
    /// </summary>
    public static class AnsCoreObjectsWrapperFactory
    {
        public static IManageProximityPair CreateInstance(IAnsProximityPair pair)
        {
            return pair != null ? new ProximityPairWrapper(pair) : null;
        }

        /// <summary>
        /// Copies a native id collection into a list.
        /// </summary>
        public static ICollection<uint> CreateInstance(IAnsUINTColl ids)
        {
            var list = new List<uint>();
            for (uint i = 1; i <= ids.Count; i++)
            {
                list.Add(ids[i]);
            }
            return list;
        }
    }
}
