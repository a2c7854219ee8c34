/*
 * Checks that the construction-geometry service creates points, curves and surfaces, copies them
 * and rejects bad input. Items are read back through the reference manager and
 * GeometryQueries.GetData, and their dimension through the configuration's topology query. Each
 * Create call returns a reference id and puts a geometry id in its out argument, and
 * DuplicateConstructionGeometry takes that geometry id.
 */
using System;
using System.IO;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Logic;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Construction geometry.</summary>
    public class ConstructionGeometryTests
    {
        [Fact]
        public void GeometryIsCreatedDuplicatedByDimensionAndReadBack()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var create = manager.CreateConstructionGeometry;
            var line = new double[] { 0, 0, 0, 1, 0, 0 };
            var circle = new double[] { 1, 1, 0, 0, 0, 1, 2 };
            // The array keeps the returned reference ids in creation order, so its entries line up
            // with the rows of the expected table.
            var references = new[]
            {
                create.CreatePoint(new double[] { 1, 2, 3, 4 }, configuration, out var point),
                create.CreateCurve(CurveType.Line, null, line, configuration, out _),
                create.CreateCurve(CurveType.Circle, null, circle, configuration, out var curve),
                create.CreateSurface(SurfaceType.Plane, null, null, configuration, out var surface),
                create.DuplicateConstructionGeometry(point, configuration, out _),
                create.DuplicateConstructionGeometry(curve, configuration, out _),
                create.DuplicateConstructionGeometry(surface, configuration, out var copy)
            };
            var xyz = new double[] { 1, 2, 3 };
            // The point is given four numbers but reads back only the first three. The plane has
            // no data and reads back empty. Each copy reads back the same data and dimension as
            // its source.
            var expected = new (double[] Data, int Dimension)[] { (xyz, 0), (line, 1), (circle, 1), (new double[0], 2), (xyz, 0), (circle, 1), (new double[0], 2) };

            Assert.NotEqual(surface, copy);
            for (var i = 0; i < references.Length; i++)
            {
                var reference = (IWrapGeometryReference)manager.ReferenceManager.GetReference(EntityType.Geometry, references[i]);
                new GeometryQueries().GetData(ReferenceManagerWrapperFactory.GetReference(reference), configuration.Id, out _, out var data);
                Assert.Equal(expected[i].Data, data);
                Assert.Equal(expected[i].Dimension, configuration.ModelTopologyQuery.GetDimension(reference));
            }
        }

        [Fact]
        public void TooFewNumbersAnotherCurveTypeOrAnUnknownSourceCreateNothing()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var create = manager.CreateConstructionGeometry;

            // Two numbers are too few for a point, and an unknown source id cannot be copied. Both
            // calls return 0 and set 0 in the out argument.
            Assert.Equal((0u, 0u), (create.CreatePoint(new double[2], configuration, out var point), point));
            Assert.Equal((0u, 0u), (create.DuplicateConstructionGeometry(99999, configuration, out var copy), copy));
            // Too few numbers for a line (5) or a circle (6) throw InvalidDataException. A curve
            // type the service does not handle throws NotImplementedException.
            Assert.Throws<InvalidDataException>(() => create.CreateCurve(CurveType.Line, null, new double[5], configuration, out _));
            Assert.Throws<InvalidDataException>(() => create.CreateCurve(CurveType.Circle, null, new double[6], configuration, out _));
            Assert.Throws<NotImplementedException>(() => create.CreateCurve((CurveType)2, null, new double[7], configuration, out _));
        }
    }
}
