/*
 * Each property reads through to the held native pair on every access, so nothing is cached.
 */
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;

namespace Melmedex.Study.Core.AnsCoreObjects.Logic
{
    /// <summary>
    /// Wraps a native proximity pair.
    /// </summary>
    public class ProximityPairWrapper : IManageProximityPair
    {
        private readonly IAnsProximityPair _pair;

        /// <summary>
        /// Accepts null; the wrapper factory avoids this by returning null for a null pair.
        /// </summary>
        public ProximityPairWrapper(IAnsProximityPair pair)
        {
            _pair = pair;
        }

        public uint FirstBodyReferenceId => _pair.FirstBodyReferenceId;

        public uint SecondBodyReferenceId => _pair.SecondBodyReferenceId;

        public double Distance => _pair.Distance;
    }
}
