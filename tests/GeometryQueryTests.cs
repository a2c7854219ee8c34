/*
 * Checks geometry evaluation on BoxA's top face and one of its edges, reading back circle,
 * cylinder and cone data, and resizing the dummy box body. Entities come from
 * ReferenceTests.Entities, and each query result is compared as a flat array of numbers. On this
 * face the surface parameters equal x and y, and on the chosen edge the curve parameter equals x,
 * which is how the expected values follow.
 */
using System.Linq;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Xunit;
using static Melmedex.Study.Core.CfgMgmt.Logic.Tests.ReferenceTests;
using static Melmedex.Study.Core.ReferenceManager.Contracts.Enums.WrappedTopologyType;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Geometry queries and the primitive box update.</summary>
    public class GeometryQueryTests
    {
        [Fact]
        public void GeometryQueriesEvaluateBoxATopFaceAndAnEdgeOfIt()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var topology = configuration.ModelTopologyQuery;
            var query = configuration.ModelGeometryQuery;
            // Single requires exactly one face whose centroid lies at z 3, and exactly one edge of
            // it whose centroid has y 0.
            var top = Entities(manager, configuration, Face).Single(f => topology.GetCentroid(f).Z == 3);
            var edge = topology.GetUseReferences(top).Cast<IWrapGeometryReference>().Single(e => topology.GetCentroid(e).Y == 0);

            query.GetSurfaceParamRange(top, out var minUv, out var maxUv);
            // Projecting (0.5, 1.5, 7) drops straight down onto the top face at (0.5, 1.5, 3).
            // That gives uv (0.5, 1.5), inside the range (0, 0) to (1, 2), with normal +z.
            query.EvaluateSurfaceProjection(top, new Point3D(0.5, 1.5, 7), new Point2D(0, 0), out var uv, out var onFace);
            query.EvaluateSurfaceNormal(top, uv, out var normal);
            Assert.Equal(new double[] { 0, 0, 1, 2, 0.5, 1.5 }, new[] { minUv.X, minUv.Y, maxUv.X, maxUv.Y, uv.X, uv.Y });
            Assert.Equal(new double[] { 0.5, 1.5, 3, 0, 0, 1 }, onFace.ToArray().Concat(normal.ToArray()));

            query.GetCurveParamRange(edge, out var min, out var max);
            // Projecting (0.25, 5, 5) onto the edge gives t 0.25 and the point (0.25, 0, 3). At t
            // 0.75 the position is (0.75, 0, 3) and the tangent is +x.
            query.EvaluateCurveProjection(edge, new Point3D(0.25, 5, 5), 0, out var t, out var onEdge);
            query.EvaluateCurvePosition(edge, 0.75, out var position);
            query.EvaluateCurveTangent(edge, 0.75, out var tangent);
            Assert.Equal(new double[] { 0, 1, 0.25 }, new[] { min, max, t });
            Assert.Equal(new double[] { 0.25, 0, 3, 0.75, 0, 3, 1, 0, 0 }, new[] { onEdge, position, tangent }.SelectMany(p => p.ToArray()));
            // The edge's last vertex is its end at (1, 0, 3).
            Assert.Equal(new double[] { 1, 0, 3 }, query.GetPointData(Entities(manager, configuration, Vertex, edge).Last()).ToArray());
        }

        [Fact]
        public void GeometryQueriesReadCircleCylinderAndConeData()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var create = manager.CreateConstructionGeometry;
            var query = configuration.ModelGeometryQuery;
            // The cone row is center, axis, radius and half angle. The circle and the cylinder
            // take its first seven values, and each query returns the values in that same order.
            var cone = new double[] { 1, 2, 3, 0, 0, 1, 4, 0.5 };
            var circle = cone[..7];
            IWrapGeometryReference Get(uint id) => (IWrapGeometryReference)manager.ReferenceManager.GetReference(EntityType.Geometry, id);

            query.GetCircleData(Get(create.CreateCurve(CurveType.Circle, null, circle, configuration, out _)), out var center, out var axis, out var radius);
            Assert.Equal(circle, center.ToArray().Concat(axis.VectorToArray()).Append(radius));
            query.GetCylinderData(Get(create.CreateSurface(SurfaceType.Cylinder, null, circle, configuration, out _)), out center, out axis, out radius);
            Assert.Equal(circle, center.ToArray().Concat(axis.VectorToArray()).Append(radius));
            query.GetConeData(Get(create.CreateSurface(SurfaceType.Cone, null, cone, configuration, out _)), out center, out axis, out radius, out var halfAngle);
            Assert.Equal(cone, center.ToArray().Concat(axis.VectorToArray()).Append(radius).Append(halfAngle));
        }

        [Fact]
        public void UpdatePrimitiveBoxResizesTheDummyBox()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            configuration.CreateDummyBoxAssembly("Dummy");
            var topology = configuration.ModelTopologyQuery;
            // The dummy is the last body listed and starts with its maximum corner at (1, 1, 1).
            var dummy = Entities(manager, configuration, Body).Last();
            Assert.Equal(new double[] { 1, 1, 1 }, topology.GetBoundingBox(dummy).GetMaxCoord().VectorToArray());
            var box = new BoxMinMax();
            box.SetCoords(new[] { new Point3D(2, 0, 0), new Point3D(4, 2, 6) });

            // After the update the body spans (2, 0, 0) to (4, 2, 6), so its centroid is the
            // midpoint (3, 1, 3).
            configuration.UpdatePrimitiveBox(dummy, box);

            Assert.Equal(new double[] { 2, 0, 0 }, topology.GetBoundingBox(dummy).GetMinCoord().VectorToArray());
            Assert.Equal(new double[] { 3, 1, 3 }, topology.GetCentroid(dummy).ToArray());
        }
    }
}
