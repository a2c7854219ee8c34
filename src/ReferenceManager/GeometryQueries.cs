/*
 * Passes each geometry query straight to the native reference it is given. The class holds no
 * state, so one instance serves any reference and configuration, and a null reference throws
 * NullReferenceException.
 */
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.ReferenceManager.Logic
{
    /// <summary>
    /// Geometry queries, answered by the native reference in the configuration given by id.
    /// </summary>
    public class GeometryQueries
    {
        /// <summary>
        /// Unlike the evaluations below, the parameter ranges take no configuration id and are read
        /// from the reference alone.
        /// </summary>
        public void GetSurfaceParamRange(IGeometryReference reference, double[] minParam, double[] maxParam)
        {
            reference.GetSurfaceParamRange(minParam, maxParam);
        }

        /// <summary>
        /// The caller allocates the point, guess and result arrays; the projected parameters and
        /// point arrive in projectedParam and projectedPoint, and the method itself returns
        /// nothing.
        /// </summary>
        public void EvaluateSurfaceProjection(IGeometryReference reference, uint configurationId, double[] point, double[] guessParam, double[] projectedParam, double[] projectedPoint)
        {
            reference.EvaluateSurfaceProjection(configurationId, point, guessParam, projectedParam, projectedPoint);
        }

        public void EvaluateSurfaceNormal(IGeometryReference reference, uint configurationId, double[] param, double[] normal)
        {
            reference.EvaluateSurfaceNormal(configurationId, param, normal);
        }

        public void GetCurveParamRange(IGeometryReference reference, out double minParam, out double maxParam)
        {
            reference.GetCurveParamRange(out minParam, out maxParam);
        }

        /// <summary>
        /// A curve has a single parameter, so the guess is one double and the projected parameter
        /// comes back through an out value rather than an array.
        /// </summary>
        public void EvaluateCurveProjection(IGeometryReference reference, uint configurationId, double[] point, double guessParam, out double projectedParam, double[] projectedPoint)
        {
            reference.EvaluateCurveProjection(configurationId, point, guessParam, out projectedParam, projectedPoint);
        }

        public void EvaluateCurvePosition(IGeometryReference reference, uint configurationId, double param, double[] point)
        {
            reference.EvaluateCurvePosition(configurationId, param, point);
        }

        public void EvaluateCurveTangent(IGeometryReference reference, uint configurationId, double param, double[] tangent)
        {
            reference.EvaluateCurveTangent(configurationId, param, tangent);
        }

        public void GetData(IGeometryReference reference, uint configurationId, out int[] intData, out double[] doubleData)
        {
            reference.GetData(configurationId, out intData, out doubleData);
        }
    }
}
