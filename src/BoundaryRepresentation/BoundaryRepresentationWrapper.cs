/*
 * Turns a topology id into a face or edge wrapper that shares the same native representation,
 * choosing by the cell type the native object reports.
 */
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Common.Interop.MelmedexBRepTypes;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;

namespace Melmedex.Study.Core.BoundaryRepresentation.Logic
{
    /// <summary>
    /// Wraps a native boundary representation.
    /// </summary>
    public class BoundaryRepresentationWrapper : IBoundaryRepresentation
    {
        private readonly IABrBRep _abrBRep;

        public BoundaryRepresentationWrapper(IABrBRep abrBRep)
        {
            _abrBRep = abrBRep;
        }

        public object GetCell(uint topoId)
        {
            switch (_abrBRep.get_CellType(topoId))
            {
                case eABrTopoType.eABrTopoFace:
                    return new FaceWrapper(_abrBRep, topoId);
                case eABrTopoType.eABrTopoEdge:
                    return new EdgeWrapper(_abrBRep, topoId);
                // Every other cell type yields null, so callers must test the returned object's
                // type.
                default:
                    return null;
            }
        }
    }
}
