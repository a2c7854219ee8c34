/*
 * Answers geometry questions about a referenced surface, curve or feature. Each method turns the
 * wrapped reference into a geometric reference and runs one call on a new GeometryQueries object.
 * It then copies the results out of fixed-size double arrays into Point2D, Point3D or Vector3D
 * values. The configuration given at construction supplies the Id passed to the evaluation and
 * data calls; the two parameter-range queries do not use it. The point, circle, cylinder and cone
 * readers share GetDoubleData, which returns one flat list of doubles that each reader slices by
 * position.
 */
using System.Collections.Generic;
using System.Linq;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Logic;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class ModelGeometryQueryWrapper : IModelGeometryQuery
    {
        /// <summary>
        /// Held only for its Id, which every query except the two parameter-range calls passes so
        /// that results are taken in this configuration.
        /// </summary>
        private IConfiguration _configuration;
        public ModelGeometryQueryWrapper(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        /// <summary>
        /// Gets the parameter bounds of the referenced surface: the query fills two 2-element
        /// arrays, and index 0 and 1 of each become X and Y of the min and max points.
        /// </summary>
        public void GetSurfaceParamRange(IWrapGeometryReference reference,out Point2D minParam, out Point2D maxParam)
        {
            var geometricReference=ReferenceManagerWrapperFactory.GetReference(reference);

            // The query fills these arrays in place, so they must already exist with room for two
            // coordinates before the call.
            double[] minCoordsArray = new double[2];
            double[] maxCoordsArray = new double[2];

            var geometryQueries = new GeometryQueries();
            geometryQueries.GetSurfaceParamRange(geometricReference, minCoordsArray, maxCoordsArray);

            minParam = new Point2D(minCoordsArray[0],minCoordsArray[1]);
            maxParam = new Point2D(maxCoordsArray[0],maxCoordsArray[1]);
        }

        /// <summary>
        /// Projects a 3D point onto the referenced surface, starting the search from guessParam;
        /// the parameter result comes back in a 2-element array and the 3D point in a 3-element
        /// array.
        /// </summary>
        public void EvaluateSurfaceProjection(IWrapGeometryReference reference, Point3D pointToProject, Point2D guessParam,
            out Point2D projectedParam, out Point3D projectedPoint)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            double[] prjParam = new double[2];
            double[] prjPoint = new double[3];

            var geometryQueries = new GeometryQueries();

            // The guess is passed as a fresh array [X, Y], and the point to project in its ToArray
            // form.
            geometryQueries.EvaluateSurfaceProjection(geometricReference, _configuration.Id, pointToProject.ToArray(), new[] { guessParam.X, guessParam.Y }, prjParam,
                prjPoint);
            projectedParam = new Point2D(prjParam[0],prjParam[1]);
            projectedPoint = new Point3D(prjPoint[0], prjPoint[1], prjPoint[2]);
        }

        /// <summary>
        /// Evaluates the surface normal at a parameter pair; the three filled components become X,
        /// Y, Z of a Point3D rather than a Vector3D.
        /// </summary>
        public void EvaluateSurfaceNormal(IWrapGeometryReference reference, Point2D projectedParam, out Point3D projectedNormal)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            double[] prjNormal = new double[3];
            var geometryQueries = new GeometryQueries();

            geometryQueries.EvaluateSurfaceNormal(geometricReference, _configuration.Id, new[] { projectedParam.X, projectedParam.Y }, prjNormal);

            projectedNormal = new Point3D(prjNormal[0], prjNormal[1], prjNormal[2]);
        }

        /// <summary>
        /// The curve range is a pair of scalars, so the query writes straight into the out
        /// parameters and no array is needed.
        /// </summary>
        public void GetCurveParamRange(IWrapGeometryReference reference, out double minParam, out double maxParam)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            var geometryQueries = new GeometryQueries();
            geometryQueries.GetCurveParamRange(geometricReference, out minParam, out maxParam);
        }

        /// <summary>
        /// Projects a point onto the referenced curve from a scalar guess; the parameter is written
        /// directly to projectedParam, and only the point goes through an array.
        /// </summary>
        public void EvaluateCurveProjection(IWrapGeometryReference reference, Point3D pointToProject, double guessParam, out double projectedParam,
            out Point3D projectedPoint)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            double[] prjPoint = new double[3];

            var geometryQueries = new GeometryQueries();

            geometryQueries.EvaluateCurveProjection(geometricReference, _configuration.Id,
                pointToProject.ToArray(), guessParam, out projectedParam, prjPoint);
            projectedPoint = new Point3D(prjPoint[0], prjPoint[1], prjPoint[2]);
        }

        public void EvaluateCurvePosition(IWrapGeometryReference reference, double param, out Point3D evaluatedPoint)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            double[] evalPoint = new double[3];

            var geometryQueries = new GeometryQueries();

            geometryQueries.EvaluateCurvePosition(geometricReference, _configuration.Id, param, evalPoint);

            evaluatedPoint = new Point3D(evalPoint[0], evalPoint[1], evalPoint[2]);
        }

        /// <summary>
        /// Works like EvaluateCurvePosition, but the array is filled with the tangent, which is
        /// returned as a Point3D in evaluatedPoint.
        /// </summary>
        public void EvaluateCurveTangent(IWrapGeometryReference reference, double param, out Point3D evaluatedPoint)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            double[] evalPoint = new double[3];

            var geometryQueries = new GeometryQueries();

            geometryQueries.EvaluateCurveTangent(geometricReference, _configuration.Id, param, evalPoint);

            evaluatedPoint = new Point3D(evalPoint[0], evalPoint[1], evalPoint[2]);
        }

        /// <summary>
        /// Builds the point from the whole data list, so the list's length decides what Point3D
        /// receives.
        /// </summary>
        public Point3D GetPointData(IWrapGeometryReference vertexReference)
        {
            return new Point3D(GetDoubleData(vertexReference).ToArray());
        }

        public void GetCircleData(IWrapGeometryReference edgeReference, out Point3D center, out Vector3D axis, out double radius)
        {
            // The flat list is read by position: 0–2 center, 3–5 axis, 6 radius. For example,
            // [1,2,3,0,0,1,5] gives center (1,2,3), axis (0,0,1) and radius 5. Fewer than seven
            // values make the indexing throw.
            var circleData = GetDoubleData(edgeReference).ToArray();
            center = new Point3D(circleData[0], circleData[1], circleData[2]);
            axis = new Vector3D(circleData[3], circleData[4], circleData[5]);
            radius = circleData[6];
        }

        public void GetCylinderData(IWrapGeometryReference faceReference, out Point3D basePoint, out Vector3D axis,
            out double radius)
        {
            // Uses the same layout as circle data, with the first three values read as the base
            // point.
            var cylinderData = GetDoubleData(faceReference).ToArray();
            basePoint = new Point3D(cylinderData[0], cylinderData[1], cylinderData[2]);
            axis = new Vector3D(cylinderData[3], cylinderData[4], cylinderData[5]);
            radius = cylinderData[6];
        }

        public void GetConeData(IWrapGeometryReference faceReference, out Point3D basePoint, out Vector3D axis,
            out double radius, out double halfAngle)
        {
            // Extends the cylinder layout with an eighth value, at index 7, read as the half
            // angle.
            var coneData = GetDoubleData(faceReference).ToArray();
            basePoint = new Point3D(coneData[0], coneData[1], coneData[2]);
            axis = new Vector3D(coneData[3], coneData[4], coneData[5]);
            radius = coneData[6];
            halfAngle = coneData[7];
        }

        /// <summary>
        /// GetData's first output is discarded; only its double list is kept and converted into a
        /// managed collection for the readers above.
        /// </summary>
        private ICollection<double> GetDoubleData(IWrapGeometryReference reference)
        {
            var geometricReference = ReferenceManagerWrapperFactory.GetReference(reference);

            var geometryQueries = new GeometryQueries();

            geometryQueries.GetData(geometricReference, _configuration.Id, out _, out var doubleList);

            return ListCppCreationFactory.CreateCollectionInstance<double>(doubleList);
        }
    }
}
