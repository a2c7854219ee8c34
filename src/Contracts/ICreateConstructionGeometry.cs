/*
 * Each creation method takes the target configuration and returns a uint while handing a second id
 * back through an out parameter. Journaling info and a reference family label are optional and
 * default to null and None.
 */
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Creates construction points, curves and surfaces and references to them.
    /// </summary>
    public interface ICreateConstructionGeometry
    {
        uint DuplicateConstructionGeometry(uint sourceId, IConfiguration configuration, out uint dupPrimitiveId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None);
        /// <summary>
        /// The point is passed as a raw coordinate array.
        /// </summary>
        uint CreatePoint(double[] P, IConfiguration configuration, out uint pointId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None);
        /// <summary>
        /// Curves and surfaces are described by a type plus an int array and a double array.
        /// </summary>
        uint CreateCurve(CurveType curveType, int[] intArray, double[] doubleArray, IConfiguration configuration,
            out uint curveId, IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None);
        uint CreateSurface(SurfaceType surfaceType, int[] intArray, double[] doubleArray, IConfiguration configuration, out uint surfaceId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None);
    }
}
