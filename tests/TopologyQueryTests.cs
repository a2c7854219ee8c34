/*
 * Checks that the configuration's topology query answers correctly for the cells of BoxA and for
 * the whole two-box model. Each test builds a fresh manager and configuration from the two-box
 * data file through TestModel. It then picks cells with the Entities and Reference helpers from
 * ReferenceTests. The expected values are the exact geometry of an axis-aligned box and rounded
 * figures for the combined model.
 */
using System;
using System.Linq;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Xunit;
using static Melmedex.Study.Core.CfgMgmt.Logic.Tests.ReferenceTests;
using static Melmedex.Study.Core.ReferenceManager.Contracts.Enums.WrappedTopologyType;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Topology queries on BoxA (0 0 0 to 1 2 3).</summary>
    public class TopologyQueryTests
    {
        /// <summary>
        /// Flattens a bounding box into six numbers, min corner then max corner, so it can be
        /// compared with one array.
        /// </summary>
        private static double[] Corners(BoxMinMax box) => box.GetMinCoord().VectorToArray().Concat(box.GetMaxCoord().VectorToArray()).ToArray();

        [Fact]
        public void TopologyQueriesDescribeTheBoxCells()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var query = configuration.ModelTopologyQuery;
            var body = Entities(manager, configuration, Body)[0];
            // Exact comparison works because the box coordinates are whole numbers; the top face
            // is the only face whose centroid lies at z = 3.
            var top = Entities(manager, configuration, Face, body).Single(f => query.GetCentroid(f).Z == 3);
            var edges = query.GetUseReferences(top).Cast<IWrapGeometryReference>().ToList();
            // Of the top face's four edges, only the one from (0,0,3) to (1,0,3) has its centroid
            // at y = 0.
            var edge = edges.Single(e => query.GetCentroid(e).Y == 0);
            var types = new[] { Vertex, Edge, Face, Body };

            Assert.Equal(new[] { body.Id }, query.GetOwnerBodies(edge).Select(r => r.Id));
            Assert.Equal(new[] { 0, 1, 2, 3 }, types.Select(t => query.GetDimension(Entities(manager, configuration, t, body)[0])));
            // A box has 8 vertices, 12 edges, 6 faces and one body.
            Assert.Equal(new[] { 8, 12, 6, 1 }, types.Select(t => Entities(manager, configuration, t, body).Count));
            Assert.Equal(PartType.Solid, query.GetPartType(top));
            Assert.True(query.Contains(top, edge) && query.IsContainedIn(edge, top));
            Assert.False(query.Contains(edge, top) || query.IsContainedIn(top, edge));
            Assert.Equal(new double[] { 0, 0, 3, 1, 2, 3 }, Corners(query.GetBoundingBox(top)));
            // The centroid is the midpoint of the 1 by 2 by 3 box.
            Assert.Equal(new double[] { 0.5, 1, 1.5 }, query.GetCentroid(body).ToArray());
            // The principal axes are the unit x, y and z axes, in that order.
            Assert.Equal(new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, query.GetPrincipalAxesOfInertia(body).SelectMany(a => a.VectorToArray()));
            // With unit density the mass is 6, so Ixx = 6/12·(2²+3²) = 6.5, Iyy = 6/12·(1²+3²) = 5
            // and Izz = 6/12·(1²+2²) = 2.5.
            Assert.Equal(new double[] { 6.5, 5, 2.5 }, query.GetPrincipalMomentsOfInertia(body));
            // A straight edge tessellates to just its two end points.
            Assert.Equal(new double[] { 0, 0, 3, 1, 0, 3 }, query.GetEdgeTessellation(edge).SelectMany(p => p.ToArray()));
            Assert.Equal(SurfaceType.Plane, query.GetSurfaceType(top));
            Assert.Equal(new double[] { 0, 0, 1 }, query.GetNormalForFace(top, new Point3D(0.5, 1, 3)).VectorToArray());
            Assert.Equal(new double[] { 1, 0, 0 }, query.GetTangentForEdge(edge, new Point3D(0.5, 0, 3)).VectorToArray());
            // The top face is bounded by four edges, and the body is its only bound reference.
            Assert.Equal((4, body.Id), (edges.Count, query.GetBoundReferences(top).Single().Id));
            Assert.Contains(top.Id, query.GetBoundReferences(edge).Select(r => r.Id));
        }

        [Fact]
        public void CellsOfAnotherKindAndTheWholeModelGetTheirOwnAnswers()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var query = configuration.ModelTopologyQuery;
            var model = (IWrapTopologicalReference)Reference(manager, configuration, EntityType.Model, configuration.Id);
            var face = Entities(manager, configuration, Face)[0];
            var edge = Entities(manager, configuration, Edge)[0];
            var origin = new Point3D(0, 0, 0);

            // The first listed face is expected not to lie in the second body.
            Assert.False(query.Contains(Entities(manager, configuration, Body)[1], face));
            Assert.Equal(SurfaceType.Unknown, query.GetSurfaceType(edge));
            // Asking for a face normal on an edge gives the zero vector; asking for an edge
            // tangent on a face does the same.
            Assert.Equal(new double[3], query.GetNormalForFace(edge, origin).VectorToArray());
            Assert.Equal(new double[3], query.GetTangentForEdge(face, origin).VectorToArray());
            var points = query.GetEdgeTessellation(model);
            Assert.Equal(16, points.Count);
            Assert.Contains(points, p => p.ToArray().SequenceEqual(new double[] { 6, 1, 1 }));
            // The model's box spans both bodies, reaching x = 6.
            Assert.Equal(new double[] { 0, 0, 0, 6, 2, 3 }, Corners(query.GetBoundingBox(model)));
            // The centroid is rounded to four places because it is not a short decimal.
            Assert.Equal(new[] { 1.2143, 0.9286, 1.3571 }, query.GetCentroid(model).ToArray().Select(v => Math.Round(v, 4)));
            Assert.Equal(Entities(manager, configuration, Body).Select(b => b.Id), query.GetUseReferences(model).Select(r => r.Id));
            Assert.Equal(new[] { 6.468, 25.349, 27.683 }, query.GetPrincipalMomentsOfInertia(model).Select(m => Math.Round(m, 3)));
            var firstAxis = query.GetPrincipalAxesOfInertia(model).First().VectorToArray();
            // Compares the absolute dot product with a reference unit axis to four places, so the
            // test passes whichever sign the returned axis has.
            Assert.Equal(1, Math.Abs(firstAxis[0] * 0.96655 - firstAxis[1] * 0.10349 - firstAxis[2] * 0.23466), 4);
        }
    }
}
