/*
 * Creates references to model entities and to construction geometry and checks what they report,
 * then checks VerifyReference across configurations, reference kinds and its cache. Reference
 * creates an entity reference through the manager and looks it up again; Entities queries the
 * model topology for the entities of one type under a reference. Verification results stay cached
 * until ReferencesChangedOrRemoved, ModelChangedOrRemoved or Clear evicts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.MeshingDataContainer.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using Xunit;
using static Melmedex.Study.Core.ReferenceManager.Contracts.Enums.WrappedTopologyType;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>References.</summary>
    public class ReferenceTests
    {
        /// <summary>
        /// CreateReference returns the new id, and GetReference resolves that id to the reference
        /// object for the given entity type.
        /// </summary>
        internal static IWrapReference Reference(ConfigurationManagement manager, IConfiguration configuration, EntityType type, uint entityId) =>
            manager.ReferenceManager.GetReference(type, manager.CreateReference(type, entityId, configuration));

        /// <summary>The entities of a type in a reference, by default the whole model; BoxA's come first.</summary>
        internal static List<IWrapGeometryReference> Entities(ConfigurationManagement manager, IConfiguration configuration, WrappedTopologyType type, IWrapReference of = null) =>
            configuration.ModelTopologyQuery.GetEntitiesOfType((IWrapTopologicalReference)(of ?? Reference(manager, configuration, EntityType.Model, configuration.Id)), type)
                .Cast<IWrapGeometryReference>().ToList();

        [Fact]
        public void CreatedReferencesDescribeWhatTheyReferTo()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var bodies = Entities(manager, configuration, Body);
            Assert.NotEqual(bodies[0].PartId, bodies[1].PartId);
            // For every topology type, the first entity of that type inside the second body
            // becomes a geometry reference through its topology id and is compared field by field.
            foreach (var type in Enum.GetValues<WrappedTopologyType>())
            {
                var entity = Entities(manager, configuration, type, bodies[1])[0];
                var reference = (IWrapGeometryReference)Reference(manager, configuration, EntityType.Geometry, configuration.ModelTopologyQuery.GetTopoId(entity));
                // An edge is a line (CurveType 0); a vertex or a body has no geometry type (0).
                Assert.Equal((entity.Id, EntityType.GeometryReference, configuration.SourceIds.Single(), bodies[1].PartId, type, type == Face ? (int)SurfaceType.Plane : 0),
                    (reference.Id, reference.EntityType, (uint)reference.AssemblyId, reference.PartId, reference.TopologyType, reference.GeometryType));
            }
            // Construction geometry belongs to no part, so its PartId is 0, and a circle counts as
            // an edge with the Circle curve type.
            var circle = manager.CreateConstructionGeometry.CreateCurve(CurveType.Circle, null, new double[7], configuration, out _);
            var construction = (IWrapGeometryReference)manager.ReferenceManager.GetReference(EntityType.Geometry, circle);
            Assert.Equal((0ul, Edge, (int)CurveType.Circle), (construction.PartId, construction.TopologyType, construction.GeometryType));
        }

        [Fact]
        public void VerifyReferenceAndOffsetIdAnswerByConfigurationAndKind()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out _);
            var other = TestModel.TwoBoxConfiguration(manager, out _);
            var face = Entities(manager, configuration, Face)[0];
            // Mesh reference 1 fails verification until a meshing data container that knows region
            // 1 is attached.
            var mesh = Reference(manager, configuration, EntityType.MeshReference, 1);

            Assert.True(manager.VerifyReference(face, configuration, false));
            Assert.False(manager.VerifyReference(face, other, false));
            // In the configuration that holds the face, the offset id is the face's own id; in
            // another configuration it is 0.
            Assert.Equal((uint)face.Id, configuration.GetOffsetReferenceId(face));
            Assert.Equal(0u, other.GetOffsetReferenceId(face));
            Assert.False(manager.VerifyReference(null, configuration, false));
            Assert.False(manager.VerifyReference(face, manager.CreateEmptyConfiguration(), false));
            // A reference that is neither topological nor analytical is accepted.
            Assert.True(manager.VerifyReference(new ProjectedReference(), configuration, false));
            // An analytical reference passes only when the last argument is true.
            Assert.True(manager.VerifyReference(Reference(manager, configuration, EntityType.AnalyticalReference, 1), configuration, true));
            Assert.False(manager.VerifyReference(Reference(manager, configuration, EntityType.AnalyticalReference, 1), configuration, false));
            Assert.False(manager.VerifyReference(mesh, configuration, false));
            // The GCHandle turns the managed container into the IntPtr the configuration stores,
            // and keeps it alive until Free below.
            var handle = GCHandle.Alloc(new MeshingData { RegionId = mesh.Id });
            configuration.MeshingDataContainer = GCHandle.ToIntPtr(handle);
            // Evicts the configuration's cached results, so the next check consults the new
            // container.
            manager.ModelChangedOrRemoved(configuration);
            Assert.True(manager.VerifyReference(mesh, configuration, false));
            handle.Free();
        }

        [Fact]
        public void CachedVerificationStaysUntilEvicted()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var bodies = Entities(manager, configuration, Body);
            var face = Entities(manager, configuration, Face, bodies[0])[0];
            // Verifying all three fills the cache that the rest of the test depends on.
            Assert.True(new IWrapReference[] { bodies[0], bodies[1], face }.All(r => manager.VerifyReference(r, configuration, false)));

            configuration.RemoveComponent(TestModel.Part(root, "BoxA"));
            // Only the face's id is evicted, so BoxA's body still verifies from the cache although
            // BoxA was removed.
            manager.ReferencesChangedOrRemoved(configuration, new List<ulong> { face.Id });

            Assert.False(manager.VerifyReference(face, configuration, false));
            Assert.True(manager.VerifyReference(bodies[0], configuration, false));
            manager.ModelChangedOrRemoved(configuration);
            // Evicting the whole configuration makes the removed body fail.
            Assert.False(manager.VerifyReference(bodies[0], configuration, false));
            manager.Clear();
            // After Clear even BoxB's body, which verified before, no longer passes.
            Assert.False(manager.VerifyReference(bodies[1], configuration, false));
        }

        /// <summary>A reference made by Assign or Project: neither topological nor analytical.</summary>
        private class ProjectedReference : IWrapReference
        {
            public ulong Id => 1;

            public EntityType EntityType => EntityType.Geometry;
        }

        private class MeshingData : IMeshingDataContainer
        {
            internal ulong RegionId;

            /// <summary>
            /// Returns itself only for the one region id it was given, and null for any other id.
            /// </summary>
            public object GetMeshingRegionbyId(ulong referenceId) => referenceId == RegionId ? this : null;
        }
    }
}
