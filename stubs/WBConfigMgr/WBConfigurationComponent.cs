// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// configuration components and the attributes, parameters, planes and selections they carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public interface IWBConfigurationComponent
    {
        ICMAttributeColl Alignments { get; }
        ICMAttributeColl Offsets { get; }
        ICMAttributeColl SheetThicknesses { get; }
        ICMAttributeColl FaceThicknesses { get; }
        ComponentType ComponentType { get; }
        IWBConfigurationComponentColl ConfigurationComponents { get; }
        IPmAssembly Assembly { get; }
        IPmPart Part { get; }
        IWBConfiguration Configuration { get; }
        uint Id { get; }
        IABrBRep BRep { get; }
        IAnsTransform Transform { get; }
        IntPtr MeshRegion { get; }
        IWBCMParameterColl Parameters { get; }
        string Name { get; set; }
        int IsSuppressed { get; set; }
        int IsDirty { get; set; }
        uint InternalId { get; }
        string get_BodyName(uint bodyReferenceId);
        ICMAttributeColl get_AttributesByName(AttributeType attributeType, string attributeName);
        int get_BodySuppressed(uint bodyReferenceId);
        void set_BodySuppressed(uint bodyReferenceId, int suppressed);
    }

    public interface IWBConfigurationComponentColl : IAnsColl<IWBConfigurationComponent>
    {
    }

    public class WBConfigurationComponentColl : AnsColl<IWBConfigurationComponent>, IWBConfigurationComponentColl
    {
        public WBConfigurationComponentColl()
        {
        }

        internal WBConfigurationComponentColl(IEnumerable<IWBConfigurationComponent> items) : base(items)
        {
        }
    }

    /// <summary>
    /// An assembly occurrence (over a part manager assembly) or a part component (over a part and
    /// its box body). A change marks it dirty.
    /// </summary>
    public class WBConfigurationComponent : IWBConfigurationComponent
    {
        private string _name;
        private int _isSuppressed;
        private double[] _transform = AnsTransform.Identity.Matrix;
        private bool _bodySuppressed;

        internal WBConfiguration Owner;
        internal WBConfigurationComponent Parent;
        internal PmAssembly PmAssembly;
        internal PmPart PmPart;
        internal uint RegionId;
        internal readonly List<WBConfigurationComponent> Children = new List<WBConfigurationComponent>();
        internal readonly List<WBCMParameter> ParameterValues = new List<WBCMParameter>();

        internal WBConfigurationComponent(WBConfiguration owner, uint id, PmAssembly assembly, PmPart part)
        {
            Owner = owner;
            Id = id;
            PmAssembly = assembly;
            PmPart = part;
            _name = part?.Body.Name ?? assembly.Name;
            foreach (var parameter in part?.Parameters ?? assembly.Parameters)
            {
                ParameterValues.Add(parameter.CopyFor(this));
            }
            IsDirty = 1;
        }

        internal IEnumerable<WBConfigurationComponent> SelfAndDescendants => new[] { this }.Concat(Children.SelectMany(c => c.SelfAndDescendants));

        internal IEnumerable<BoxBody> Bodies => SelfAndDescendants.Where(c => c.PmPart != null).Select(c => c.PmPart.Body);

        internal double[] Matrix
        {
            get => _transform;
            set
            {
                _transform = value;
                IsDirty = 1;
            }
        }

        internal bool BodySuppressed
        {
            get => _bodySuppressed;
            set
            {
                _bodySuppressed = value;
                IsDirty = 1;
            }
        }

        private List<CMAttribute> OwnAttributes => PmPart?.Attributes ?? PmAssembly.Attributes;

        internal CMAttributeColl AttributesOfKind(AttributeType kind) => new CMAttributeColl(OwnAttributes.Where(a => a.Kind == kind));

        public ICMAttributeColl Alignments => AttributesOfKind(AttributeType.Alignment);

        public ICMAttributeColl Offsets => AttributesOfKind(AttributeType.Offset);

        public ICMAttributeColl SheetThicknesses => AttributesOfKind(AttributeType.SheetThickness);

        public ICMAttributeColl FaceThicknesses => AttributesOfKind(AttributeType.FaceThickness);

        public ComponentType ComponentType => PmPart == null && RegionId == 0 ? ComponentType.AssemblyOccurrence : ComponentType.PartComponent;

        public IWBConfigurationComponentColl ConfigurationComponents => new WBConfigurationComponentColl(Children);

        public IPmAssembly Assembly => PmAssembly;

        public IPmPart Part => PmPart;

        public IWBConfiguration Configuration => Owner;

        public uint Id { get; internal set; }

        public IABrBRep BRep => new ABrBRep(Bodies);

        public IAnsTransform Transform => new AnsTransform(_transform);

        /// <summary>Components from CAD sources hold no native mesh region.</summary>
        public IntPtr MeshRegion => IntPtr.Zero;

        public IWBCMParameterColl Parameters => new WBCMParameterColl(ParameterValues);

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                IsDirty = 1;
            }
        }

        public int IsSuppressed
        {
            get => _isSuppressed;
            set
            {
                _isSuppressed = value;
                IsDirty = 1;
            }
        }

        public int IsDirty { get; set; }

        public uint InternalId => PmPart?.Id ?? PmAssembly.Id;

        private WBConfigurationComponent BodyComponent(uint bodyReferenceId) =>
            SelfAndDescendants.FirstOrDefault(c => c.PmPart != null && c.PmPart.Body.BodyCell.RefId == bodyReferenceId);

        public string get_BodyName(uint bodyReferenceId) => BodyComponent(bodyReferenceId)?.PmPart.Body.Name;

        public ICMAttributeColl get_AttributesByName(AttributeType attributeType, string attributeName) =>
            new CMAttributeColl(OwnAttributes.Where(a => a.Kind == attributeType && a.Name == attributeName));

        public int get_BodySuppressed(uint bodyReferenceId) => BodyComponent(bodyReferenceId)?.BodySuppressed == true ? 1 : 0;

        public void set_BodySuppressed(uint bodyReferenceId, int suppressed)
        {
            BodyComponent(bodyReferenceId).BodySuppressed = suppressed != 0;
        }

        /// <summary>A copy with new ids for another configuration, states and values kept.</summary>
        internal WBConfigurationComponent CopyFor(WBConfiguration owner, WBConfigurationComponent parent)
        {
            var copy = new WBConfigurationComponent(owner, owner.Manager.PartManager.NextId(), PmAssembly, PmPart)
            {
                Parent = parent, _name = _name, _isSuppressed = _isSuppressed, _transform = _transform, _bodySuppressed = _bodySuppressed, IsDirty = IsDirty
            };
            for (var i = 0; i < ParameterValues.Count; i++)
            {
                copy.ParameterValues[i].StoredValue = ParameterValues[i].StoredValue;
            }
            copy.Children.AddRange(Children.Select(c => c.CopyFor(owner, copy)));
            return copy;
        }
    }

    public interface IWBCMParameter
    {
        object Value { get; set; }
        string Name { get; }
        uint CfgComponentId { get; }
        uint AssemblyId { get; }
        int IsEditAllowed { get; }
        ParameterType Type { get; }
    }

    public interface IWBCMParameterColl : IAnsColl<IWBCMParameter>
    {
    }

    public class WBCMParameterColl : AnsColl<IWBCMParameter>, IWBCMParameterColl
    {
        internal WBCMParameterColl(IEnumerable<IWBCMParameter> items) : base(items)
        {
        }
    }

    /// <summary>A CAD parameter: its definition in the source, or its value on a component.</summary>
    public class WBCMParameter : IWBCMParameter
    {
        internal WBConfigurationComponent Component;
        internal object StoredValue;

        public object Value
        {
            get => StoredValue;
            set
            {
                StoredValue = Type == ParameterType.Double ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : value;
                if (Component != null)
                {
                    Component.IsDirty = 1;
                }
            }
        }

        public string Name { get; internal set; }

        public uint CfgComponentId => Component?.Id ?? 0;

        public uint AssemblyId { get; internal set; }

        public int IsEditAllowed => 1;

        public ParameterType Type { get; internal set; }

        internal WBCMParameter CopyFor(WBConfigurationComponent component) =>
            new WBCMParameter { Component = component, StoredValue = StoredValue, Name = Name, AssemblyId = AssemblyId, Type = Type };
    }

    public interface ICMReference
    {
        uint GeomReferenceId { get; }
    }

    public class CMReference : ICMReference
    {
        internal CMReference(uint geomReferenceId)
        {
            GeomReferenceId = geomReferenceId;
        }

        public uint GeomReferenceId { get; private set; }
    }

    public interface ICMAttribute
    {
        string Name { get; }
        AttributeTypes Type { get; }
        string XMLString { get; }
        string String { get; }
        double Double { get; }
        int Integer { get; }
        IAnsDoubleColl DoubleColl { get; }
        ICMReference Reference { get; }
        uint TopoId { get; }
    }

    public interface ICMAttributeColl : IAnsColl<ICMAttribute>
    {
    }

    public class CMAttributeColl : AnsColl<ICMAttribute>, ICMAttributeColl
    {
        internal CMAttributeColl(IEnumerable<ICMAttribute> items) : base(items)
        {
        }
    }

    /// <summary>An attribute line: its kind, name and value(s), on a body or on the root.</summary>
    public class CMAttribute : ICMAttribute
    {
        internal AttributeType Kind;
        private double[] _numbers = new double[0];

        public string Name { get; private set; }
        public AttributeTypes Type { get; private set; }
        public string XMLString => $"<{Kind} name=\"{Name}\">{(Type == AttributeTypes.String ? String : string.Join(" ", _numbers.Select(n => n.ToString(CultureInfo.InvariantCulture))))}</{Kind}>";
        public string String { get; private set; }
        public double Double => _numbers.FirstOrDefault();
        public int Integer => (int)Double;
        public IAnsDoubleColl DoubleColl => new AnsDoubleColl(_numbers);
        public ICMReference Reference { get; private set; }
        public uint TopoId { get; private set; }

        /// <summary>Numbers make an integer, double or double list; anything else is text.</summary>
        internal static CMAttribute FromValues(AttributeType kind, string name, string[] values, BoxCell body)
        {
            var attribute = new CMAttribute { Kind = kind, Name = name, Reference = new CMReference(body?.RefId ?? 0), TopoId = body?.TopoId ?? 0 };
            var numbers = values.Select(v => double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? (double?)n : null).ToArray();
            if (numbers.All(n => n.HasValue))
            {
                attribute._numbers = numbers.Select(n => n.Value).ToArray();
                attribute.Type = values.Length > 1 ? AttributeTypes.DoubleColl : int.TryParse(values[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out _) ? AttributeTypes.Integer : AttributeTypes.Double;
            }
            else
            {
                attribute.Type = AttributeTypes.String;
            }
            attribute.String = string.Join(" ", values);
            return attribute;
        }
    }

    public interface ICMPlane
    {
        string DisplayName { get; }
        IAnsXYZ Origin { get; }
        IAnsXYZ Normal { get; }
    }

    public class CMPlane : ICMPlane
    {
        internal CMPlane(string name, double[] origin, double[] normal)
        {
            DisplayName = name;
            Origin = new AnsXYZ(origin);
            Normal = new AnsXYZ(normal);
        }

        public string DisplayName { get; private set; }
        public IAnsXYZ Origin { get; private set; }
        public IAnsXYZ Normal { get; private set; }
    }

    public interface ICMSelectionSet
    {
        string Name { get; }
        IAnsColl<ICMReference> References { get; }
    }

    public class CMSelectionSet : ICMSelectionSet
    {
        private readonly uint[] _bodyReferenceIds;

        internal CMSelectionSet(string name, uint[] bodyReferenceIds)
        {
            Name = name;
            _bodyReferenceIds = bodyReferenceIds;
        }

        public string Name { get; private set; }

        public IAnsColl<ICMReference> References => new AnsColl<ICMReference>(_bodyReferenceIds.Select(id => new CMReference(id)));
    }
}
