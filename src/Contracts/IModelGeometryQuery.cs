/*
 * Answers every geometric query through out parameters on a reference, except GetPointData, which
 * returns a point. Surfaces use 2D parameters and curves use scalar ones: a range query gives the
 * bounds, projection maps a 3D point to a parameter from a starting guess, and evaluation turns a
 * parameter back into a position, tangent or normal.
 */
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Geometry queries on the references of one configuration.
    /// </summary>
    public interface IModelGeometryQuery
    {
        void GetSurfaceParamRange(IWrapGeometryReference reference, out Point2D minParam, out Point2D maxParam);
        void EvaluateSurfaceProjection(IWrapGeometryReference reference, Point3D pointToProject, Point2D guessParam, out Point2D projectedParam, out Point3D projectedPoint);
        void EvaluateSurfaceNormal(IWrapGeometryReference reference, Point2D projectedParam, out Point3D projectedNormal);
        void GetCurveParamRange(IWrapGeometryReference reference, out double minParam, out double maxParam);
        void EvaluateCurveProjection(IWrapGeometryReference reference, Point3D pointToProject, double guessParam, out double projectedParam, out Point3D projectedPoint);
        void EvaluateCurvePosition(IWrapGeometryReference reference, double param, out Point3D evaluatedPoint);
        /// <summary>
        /// The tangent comes back as a Point3D, not a Vector3D.
        /// </summary>
        void EvaluateCurveTangent(IWrapGeometryReference reference, double param, out Point3D evaluatedPoint);
        Point3D GetPointData(IWrapGeometryReference vertexReference);
        void GetCircleData(IWrapGeometryReference edgeReference, out Point3D center, out Vector3D axis, out double radius);
        void GetCylinderData(IWrapGeometryReference faceReference, out Point3D basePoint, out Vector3D axis, out double radius);
        /// <summary>
        /// Cones add a half angle to the base point, axis and radius outputs that cylinders also
        /// give.
        /// </summary>
        void GetConeData(IWrapGeometryReference faceReference, out Point3D basePoint, out Vector3D axis, out double radius, out double halfAngle);
    }
}
