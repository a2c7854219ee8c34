/*
 * Checks what a loaded two-box configuration exposes for each component: name, type, transform,
 * parameters, typed attributes and the bodies they point at, root-level definitions, per-component
 * BRep contents and dirty tracking. Every test builds its model through TestModel.NewManager and
 * TwoBoxConfiguration and disposes the manager when it ends. Parts are fetched by body name. Body
 * ids are turned back into names with root.GetBodyName, which is how attribute and selection
 * references are checked.
 */
using System.Linq;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Xunit;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Tests
{
    /// <summary>Component and root details.</summary>
    public class ComponentTests
    {
        [Fact]
        public void ComponentDetailsAndParametersComeFromTheCadFile()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var boxA = TestModel.Part(root, "BoxA");

            Assert.Equal("two_boxes.txt", root.DisplayName);
            Assert.Equal(PartType.Solid, boxA.Part.PartType);
            // A component read from the file starts with the identity transform, compared here
            // against the values of a default Transform4x4.
            Assert.Equal(new Transform4x4().Values, boxA.Transform.Values);
            Assert.Equal("BoxA", configuration.GetConfigurationComponentById(boxA.Id).Name);
            Assert.Null(configuration.GetConfigurationComponentById(99999));

            // BoxA carries one parameter, Length 10. It is tagged with its component id, the root
            // assembly's internal id and the configuration id.
            var length = Assert.Single(boxA.Parameters);
            Assert.Equal(("Length", 10.0, ParameterType.Double), (length.Name, (double)length.Value, length.Type));
            Assert.Equal((boxA.Id, root.InternalId, configuration.Id), (length.ConfigurationComponentId, length.AssemblyId, length.ConfigurationId));
            // Writing Value on the returned root parameter persists, because reading the root
            // parameters again shows Depth as 4.
            Assert.Single(configuration.GetRootParameters(root.Id)).Value = 4.0;
            var depth = Assert.Single(configuration.GetRootParameters(root.Id));
            Assert.Equal(("Depth", 4.0, root.Id), (depth.Name, (double)depth.Value, depth.ConfigurationComponentId));
        }

        [Fact]
        public void AttributesOfEachKindKeepTheirValueAndResolveToTheirBody()
        {
            using var manager = TestModel.NewManager();
            TestModel.TwoBoxConfiguration(manager, out var root);
            var boxA = TestModel.Part(root, "BoxA");
            var boxB = TestModel.Part(root, "BoxB");

            var alignment = Assert.Single(boxA.Alignments);
            Assert.Equal(("alignA", AttributeTypes.DoubleColl), (alignment.Name, alignment.Type));
            Assert.Equal(new double[] { 1, 0, 0 }, alignment.DoubleColl);
            var sheet = Assert.Single(boxA.SheetThicknesses);
            Assert.Equal(("sheetA", AttributeTypes.Integer, 2), (sheet.Name, sheet.Type, sheet.Integer));
            var offset = Assert.Single(boxB.Offsets);
            Assert.Equal(("offsetB", AttributeTypes.Double, 0.5), (offset.Name, offset.Type, offset.Double));
            // Lookup by name also filters by attribute kind, so faceB is found as a face thickness
            // but not as an offset.
            var face = Assert.Single(boxB.GetAttributesByName(AttributeType.FaceThickness, "faceB"));
            Assert.Equal((AttributeTypes.String, "thick"), (face.Type, face.String));
            Assert.Equal("faceB", Assert.Single(boxB.FaceThicknesses).Name);
            Assert.Empty(boxB.GetAttributesByName(AttributeType.Offset, "faceB"));

            // The attribute's reference id is the id that the part assigns to the raw attribute's
            // topology id. Its PartId is the part's internal id, and the root maps the id back to
            // the owning body's name.
            var reference = alignment.Reference;
            var topoId = ((GeometryAttributeWrapper)alignment).RawAttribute.TopoId;
            Assert.Equal(boxA.Part.GetReferenceId(topoId), reference.Id);
            Assert.Equal((ulong)boxA.InternalId, reference.PartId);
            Assert.Equal("BoxA", root.GetBodyName((uint)reference.Id));
            Assert.Equal("BoxB", root.GetBodyName((uint)offset.Reference.Id));
        }

        [Fact]
        public void RootDefinitionsComeFromTheLinesWithoutABody()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);

            // The material has a null Reference, so it is tied to the root rather than to a body.
            var material = Assert.Single(configuration.GetRootMaterialDefinitions(root.Id));
            Assert.Equal(("steel", AttributeTypes.Integer, 7850), (material.Name, material.Type, material.Integer));
            Assert.Null(material.Reference);
            Assert.Equal(new double[] { 0, 0, 0 }, Assert.Single(configuration.GetRootCoordinateSystemDefinitions(root.Id)).DoubleColl);
            Assert.Equal(new double[] { 1, 2 }, Assert.Single(configuration.GetRootCrossSectionDefinitions(root.Id)).DoubleColl);
            var plane = Assert.Single(configuration.GetRootPlaneDefinitions(root.Id));
            Assert.Equal("Mid", plane.Name);
            Assert.Equal(new[] { 0, 0, 1.5 }, plane.Origin.ToArray());
            Assert.Equal(new double[] { 0, 0, 1 }, plane.Normal.VectorToArray());
            var selection = Assert.Single(configuration.GetRootSelectionSets(false, root.Id));
            Assert.Equal("Both", selection.Name);
            // The selection set keeps its references in order, BoxA before BoxB.
            Assert.Equal(new[] { "BoxA", "BoxB" }, selection.References.Select(r => root.GetBodyName((uint)r.Id)));
        }

        [Fact]
        public void BRepOfAComponentHoldsTheBodiesBelowIt()
        {
            using var manager = TestModel.NewManager();
            TestModel.TwoBoxConfiguration(manager, out var root);
            var boxB = TestModel.Part(root, "BoxB");
            // Scans cell ids 1 to 100 for the first one that is a face in BoxB's BRep. First
            // throws if no face lies in that range.
            var faceOfB = Enumerable.Range(1, 100).Select(i => (uint)i).First(i => boxB.BRep.GetCell(i) is IFace);

            // The root's BRep includes the face, while BoxA's BRep returns null for it. A
            // component's BRep therefore holds only the bodies below it.
            Assert.IsAssignableFrom<IFace>(root.BRep.GetCell(faceOfB));
            Assert.Null(TestModel.Part(root, "BoxA").BRep.GetCell(faceOfB));
        }

        [Fact]
        public void ChangesMarkOnlyTheChangedComponentDirty()
        {
            using var manager = TestModel.NewManager();
            var configuration = TestModel.TwoBoxConfiguration(manager, out var root);
            var boxA = TestModel.Part(root, "BoxA");
            var boxB = TestModel.Part(root, "BoxB");
            var bodyOfA = (uint)Assert.Single(boxA.Alignments).Reference.Id;

            // Dirty flags are cleared first, so the assertions see only the changes made after
            // this point.
            manager.ClearAllDirtyFlags(configuration);
            Assert.False(boxA.IsDirty || boxB.IsDirty || root.IsDirty);

            // The body id comes from BoxA's alignment reference, so a suppression addressed
            // through the root marks BoxA dirty and leaves BoxB clean.
            root.SetBodySuppressed(bodyOfA, true);
            Assert.True(root.GetBodySuppressed(bodyOfA));
            Assert.True(boxA.IsDirty);
            Assert.False(boxB.IsDirty);

            manager.ClearAllDirtyFlags(configuration);
            // A rename is visible to name lookup at once. Both a rename and a parameter write set
            // the dirty flag.
            boxB.Name = "Renamed";
            Assert.Equal("Renamed", TestModel.Part(root, "Renamed").Name);
            Assert.Single(boxA.Parameters).Value = 11.0;
            Assert.True(boxA.IsDirty && boxB.IsDirty);
        }
    }
}
