// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// a configuration, the root components it holds and the queries on them.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IWBConfiguration
    {
        IWBConfigurationComponentColl ConfigurationComponents { get; }
        IAnsColl<string> SourceNames { get; }
        IAnsColl<uint> SourceIds { get; }
        UnitType LengthUnit { get; }
        uint Id { get; }
        IntPtr MeshDataContainer { get; set; }
        IWBConfigureControlMgr ControlManager { get; }
        bool IsMarked { get; set; }
        IWBConfigurationMgr ConfigurationMgr { get; }
        ICMAttributeColl get_RootCrossSectionDefinitions(uint rootId);
        ICMAttributeColl get_RootCoordinateSystemDefinitions(uint rootId);
        ICMAttributeColl get_RootMaterialDefinitions(uint rootId);
        IAnsColl<ICMPlane> get_RootPlaneDefinitions(uint rootId);
        IWBCMParameterColl get_RootParameters(uint rootId);
        IAnsColl<ICMSelectionSet> get_RootSelectionSets(int allowMixed, uint rootId);
        IWBConfigurationComponent get_ConfigurationComponent(uint componentId);
        IWBConfigurationComponent AddAssembly(string plugInName, string filePath);
        IAnsXYZColl get_BoundingBox(int transform, int useVisibility);
        void SetSourceCADFileName(uint sourceId, string fileName);
        void UpdateRegionCatalogSource(uint sourceId, IRegionCatalogData regionCatalogData);
        void PushState();
        void PushOriginalState();
        void RemoveComponent(IWBConfigurationComponent component);
        void UpdateGeometricSource(uint sourceId, ParameterUpdateMethod parameterUpdateMethod);
        IWBConfigurationComponent AddExistingAssembly(string assemblyName);
        IAnsColl<IAnsProximityPair> DetectProximity2(AnsProximityDetectionSettings settings, WBConfigurationComponentColl components,
            AnsUINTColl suppressedComponentIds, AnsUINTColl suppressedBodyReferenceIds, double percentDistance, ref double distMax, ref double distMin);
    }

    public interface IWBConfigurationColl : IAnsColl<IWBConfiguration>
    {
    }

    public class WBConfigurationColl : AnsColl<IWBConfiguration>, IWBConfigurationColl
    {
    }

    public partial class WBConfiguration : IWBConfiguration
    {
        private Dictionary<PmAssembly, bool> _pushedMarks = new Dictionary<PmAssembly, bool>();

        internal readonly WBConfigurationMgr Manager;
        internal readonly List<WBConfigurationComponent> Roots = new List<WBConfigurationComponent>();

        internal WBConfiguration(WBConfigurationMgr manager, uint id)
        {
            Manager = manager;
            Id = id;
        }

        internal IEnumerable<WBConfigurationComponent> AllComponents => Roots.SelectMany(r => r.SelfAndDescendants);

        private IEnumerable<PmAssembly> Sources => Roots.Select(r => r.PmAssembly).Distinct();

        private WBConfigurationComponent Root(uint rootId) => Roots.First(r => r.Id == rootId);

        /// <summary>Adds a root component for the assembly, with a part component per body.</summary>
        internal WBConfigurationComponent AddRoot(PmAssembly assembly)
        {
            var root = new WBConfigurationComponent(this, Manager.PartManager.NextId(), assembly, null);
            foreach (var part in assembly.Parts)
            {
                root.Children.Add(new WBConfigurationComponent(this, Manager.PartManager.NextId(), assembly, part) { Parent = root });
            }
            Roots.Add(root);
            return root;
        }

        public IWBConfigurationComponentColl ConfigurationComponents => new WBConfigurationComponentColl(Roots);

        public IAnsColl<string> SourceNames => new AnsColl<string>(Sources.Select(s => s.FilePath));

        public IAnsColl<uint> SourceIds => new AnsColl<uint>(Sources.Select(s => s.Id));

        public UnitType LengthUnit => Sources.Select(s => s.Unit).FirstOrDefault(u => u.HasValue) ?? Manager.DefaultUnit;

        public uint Id { get; internal set; }

        public IntPtr MeshDataContainer { get; set; }

        public bool IsMarked { get; set; }

        public IWBConfigurationMgr ConfigurationMgr => Manager;

        public ICMAttributeColl get_RootCrossSectionDefinitions(uint rootId) => Root(rootId).AttributesOfKind(AttributeType.CrossSection);

        public ICMAttributeColl get_RootCoordinateSystemDefinitions(uint rootId) => Root(rootId).AttributesOfKind(AttributeType.CoordinateSystem);

        public ICMAttributeColl get_RootMaterialDefinitions(uint rootId) => Root(rootId).AttributesOfKind(AttributeType.Material);

        public IAnsColl<ICMPlane> get_RootPlaneDefinitions(uint rootId) => new AnsColl<ICMPlane>(Root(rootId).PmAssembly.Planes);

        public IWBCMParameterColl get_RootParameters(uint rootId) => Root(rootId).Parameters;

        /// <summary>The root's selection sets; this stand-in's selections hold bodies only, so mixed or not is alike.</summary>
        public IAnsColl<ICMSelectionSet> get_RootSelectionSets(int allowMixed, uint rootId) => new AnsColl<ICMSelectionSet>(Root(rootId).PmAssembly.SelectionSets);

        public IWBConfigurationComponent get_ConfigurationComponent(uint componentId) => AllComponents.FirstOrDefault(c => c.Id == componentId);

        public IWBConfigurationComponent AddAssembly(string plugInName, string filePath) => AddRoot(Manager.PartManager.ImportFile(filePath));

        /// <summary>
        /// The box around the bodies: with transform 1 in their moved places, with useVisibility 1
        /// leaving out suppressed components and bodies. Both corners are 0 without bodies.
        /// </summary>
        public IAnsXYZColl get_BoundingBox(int transform, int useVisibility)
        {
            var points = new List<double[]>();
            foreach (var component in AllComponents.Where(c => c.PmPart != null))
            {
                var hidden = component.IsSuppressed == 1 || component.Parent.IsSuppressed == 1 || component.BodySuppressed;
                if (useVisibility == 1 && hidden)
                {
                    continue;
                }
                points.AddRange(transform == 1 ? PlacedCorners(component) : Corners(component));
            }
            var box = new AnsXYZColl();
            box.Add(new AnsXYZ(points.Count == 0 ? new double[3] : Corner(points, Enumerable.Min)));
            box.Add(new AnsXYZ(points.Count == 0 ? new double[3] : Corner(points, Enumerable.Max)));
            return box;
        }

        /// <summary>A part component's box corners, moved by its own and its parent's transforms.</summary>
        internal static IEnumerable<double[]> PlacedCorners(WBConfigurationComponent component) =>
            Corners(component).Select(p => new AnsTransform(component.Parent.Matrix).Apply(new AnsTransform(component.Matrix).Apply(p)));

        private static IEnumerable<double[]> Corners(WBConfigurationComponent component) => component.PmPart.Body.BodyCell.Vertices.Select(v => v.Min);

        public void SetSourceCADFileName(uint sourceId, string fileName)
        {
            Sources.First(s => s.Id == sourceId).FilePath = fileName;
        }

        /// <summary>Keeps the marks of this configuration's assemblies.</summary>
        public void PushState()
        {
            _pushedMarks = Sources.ToDictionary(s => s, s => s.IsMarked);
        }

        /// <summary>Gives the assemblies back the marks that <see cref="PushState"/> kept.</summary>
        public void PushOriginalState()
        {
            foreach (var mark in _pushedMarks)
            {
                mark.Key.IsMarked = mark.Value;
            }
        }

        public void RemoveComponent(IWBConfigurationComponent component)
        {
            var removed = (WBConfigurationComponent)component;
            Roots.RemoveAll(r => r.Id == removed.Id);
            foreach (var root in Roots)
            {
                root.Children.RemoveAll(c => c.Id == removed.Id);
            }
        }

        /// <summary>
        /// Reads the source's CAD file again (see <see cref="PmPartMgr.Reread"/>); every root over
        /// the source drops and gains part components as its parts did. Parameter values set in a
        /// configuration (differing from the source's) are kept or replaced by the file's.
        /// </summary>
        public void UpdateGeometricSource(uint sourceId, ParameterUpdateMethod parameterUpdateMethod)
        {
            var source = Sources.First(s => s.Id == sourceId);
            var roots = Manager.Configurations.SelectMany(c => c.Roots).Where(r => r.PmAssembly == source).ToList();
            var components = roots.SelectMany(r => r.SelfAndDescendants).ToList();
            var setValues = components.ToDictionary(c => c, c => c.ParameterValues.Where(v => !Equals(v.StoredValue, Definitions(c).FirstOrDefault(d => d.Name == v.Name)?.StoredValue)).ToList());
            var removed = Manager.PartManager.Reread(source);
            foreach (var root in roots)
            {
                root.Children.RemoveAll(c => removed.Contains(c.PmPart));
                foreach (var part in source.Parts.Where(p => root.Children.All(c => c.PmPart != p)))
                {
                    root.Children.Add(new WBConfigurationComponent(root.Owner, Manager.PartManager.NextId(), source, part) { Parent = root });
                }
            }
            foreach (var component in components.Where(c => !removed.Contains(c.PmPart)))
            {
                var kept = parameterUpdateMethod == ParameterUpdateMethod.KeepConfigurationValues ? setValues[component] : new List<WBCMParameter>();
                component.ParameterValues.Clear();
                foreach (var definition in Definitions(component))
                {
                    var value = definition.CopyFor(component);
                    value.StoredValue = kept.FirstOrDefault(k => k.Name == definition.Name)?.StoredValue ?? value.StoredValue;
                    component.ParameterValues.Add(value);
                }
                component.IsDirty = 1;
            }
        }

        private static List<WBCMParameter> Definitions(WBConfigurationComponent component) => component.PmPart?.Parameters ?? component.PmAssembly.Parameters;

        /// <summary>A new root over the part manager's assembly of that name; null when none has it.</summary>
        public IWBConfigurationComponent AddExistingAssembly(string assemblyName)
        {
            var assembly = Manager.PartManager.Assemblies.FirstOrDefault(a => a.Name == assemblyName);
            return assembly == null ? null : AddRoot(assembly);
        }
    }
}
