using System;
using System.Collections.Generic;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Study.Core.ReferenceManager.Contracts
{
    /// <summary>
    /// The native reference behind a wrap reference: what it refers to and the queries the
    /// kernel answers on it, in the configuration given by id. Buffers are filled by the callee.
    /// </summary>
    public interface IGeometryReference
    {
        uint Id { get; }
        EntityType EntityType { get; }
        uint AssemblyId { get; }
        uint PartId { get; }
        WrappedTopologyType TopologyType { get; }
        int GeometryType { get; }
        int Dimension { get; }
        bool Contains(uint configurationId, IGeometryReference other);
        bool IsContainedIn(uint configurationId, IGeometryReference other);
        void GetBoundingBox(uint configurationId, double[] minCoords, double[] maxCoords);
        void GetCentroid(uint configurationId, double[] coords);
        void GetPrincipalAxesOfInertia(uint configurationId, double[] axes);
        void GetPrincipalMomentsOfInertia(uint configurationId, double[] moments);

        /// <summary>
        /// Display points as doubles, three values a point.
        /// </summary>
        void GetDoubleDisplayData(uint configurationId, bool withNormals, out Array points, out Array normals);
        void GetEntitiesOfType(uint configurationId, WrappedTopologyType topologyType, out IList<IGeometryReference> references);
        IList<IGeometryReference> GetBoundReferences(uint configurationId);
        IList<IGeometryReference> GetUseReferences(uint configurationId);
        void GetSurfaceParamRange(double[] minParam, double[] maxParam);
        void EvaluateSurfaceProjection(uint configurationId, double[] point, double[] guessParam, double[] projectedParam, double[] projectedPoint);
        void EvaluateSurfaceNormal(uint configurationId, double[] param, double[] normal);
        void GetCurveParamRange(out double minParam, out double maxParam);
        void EvaluateCurveProjection(uint configurationId, double[] point, double guessParam, out double projectedParam, double[] projectedPoint);
        void EvaluateCurvePosition(uint configurationId, double param, double[] point);
        void EvaluateCurveTangent(uint configurationId, double param, double[] tangent);

        /// <summary>
        /// The entity's defining numbers: a point's coordinates, a construction geometry's data.
        /// </summary>
        void GetData(uint configurationId, out int[] intData, out double[] doubleData);
    }
}
