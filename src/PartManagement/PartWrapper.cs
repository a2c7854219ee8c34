/*
 * Exposes a native part's type, bodies and id mapping, forwarding each call to the native part
 * without caching any result.
 */
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.BoundaryRepresentation.Logic;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Logic
{
    /// <summary>
    /// Wraps a native part.
    /// </summary>
    public class PartWrapper : IPart
    {
        private readonly IPmPart _pmPart;

        public PartWrapper(IPmPart pmPart)
        {
            _pmPart = pmPart;
        }

        public PartType PartType => _pmPart.PartType;

        /// <summary>
        /// Reads the native BRep twice and builds a fresh wrapper on every access, so two reads
        /// give different wrapper objects; a part without one yields null.
        /// </summary>
        public IBoundaryRepresentation BRep => _pmPart.BRep != null ? new BoundaryRepresentationWrapper(_pmPart.BRep) : null;

        public uint GetReferenceId(uint topoId)
        {
            return _pmPart.get_ReferenceId(topoId);
        }

        public uint GetTopoId(uint referenceId)
        {
            return _pmPart.get_TopoId(referenceId);
        }
    }
}
