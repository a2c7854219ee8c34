// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the configuration manager, one in-memory model of configurations, references and geometry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Common.Interop.WBKernel;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public enum cm_ReferencedEntityType
    {
        cm_Construction
    }

    /// <summary>A native indexed property: the item with an id, null for an unknown id.</summary>
    public class CMLookup<T> where T : class
    {
        private readonly Func<uint, T> _find;

        internal CMLookup(Func<uint, T> find)
        {
            _find = find;
        }

        public T this[uint id] => _find(id);
    }

    public interface IWBConfigurationMgr
    {
        IWBMeshManager MeshManager { get; set; }
        IPmPartMgr PartMgr { get; }
        IPersistenceMgr PersistenceMgr { get; }
        UnitType DefaultUnitSystem { set; }
        IABrConstructionGeometry ConstructionGeometry { get; }
        object Kernel { get; }
        CMLookup<IWBConfiguration> Configuration { get; }
        CMLookup<IWBConfigurationComponent> ConfigurationComponent { get; }
        CMLookup<ICMMeshImport> MeshImportData { get; }
        uint CreateReference(EntityType entityType, uint entityId);
        uint CreateReference(cm_ReferencedEntityType entityType, uint entityId);
        IGeometryReference GetReference(uint referenceId);
        IWBConfigurationColl ConfigurationsFromPmdb(string fileName);
        IWBConfiguration SynchFromPartManager(IPmPartMgr partMgr, out IAnsUINTUINTPairColl idPairs);
        IWBConfiguration DuplicateConfiguration(IWBConfiguration configuration);
        IWBConfiguration CreateConfiguration(IWBConfigurationColl configurations);
        void SaveToFile(string filePath, int flag);
        void LoadFromFile(string filePath);
        void DestroyConfigurationById(uint configurationId);
        IWBConfiguration ImportRegionCatalog(IRegionCatalogData regionCatalogData);
        void ClearDatabase();
        int VerifyReference(uint configurationId, uint[] referenceParameters);
        IWBConfiguration AttachAssembly(string plugInName, string filePath);
        IWBConfigurationComponent CreateDummyBoxAssembly(uint configurationId, string assemblyName);
        uint GetOffsetReferenceId(uint configurationId, uint[] referenceIds);
    }

    public partial class WBConfigurationMgr : IWBConfigurationMgr
    {
        private readonly Dictionary<uint, WBReference> _references = new Dictionary<uint, WBReference>();
        private readonly ABrConstructionGeometry _constructionGeometry;

        internal readonly PmPartMgr PartManager = new PmPartMgr();
        internal readonly List<WBConfiguration> Configurations = new List<WBConfiguration>();
        internal UnitType DefaultUnit = UnitType.Meter;

        public WBConfigurationMgr()
        {
            _constructionGeometry = new ABrConstructionGeometry(PartManager.NextId);
            PersistenceMgr = new PersistenceMgr();
        }

        public IWBMeshManager MeshManager { get; set; }

        public IPmPartMgr PartMgr => PartManager;

        public IPersistenceMgr PersistenceMgr { get; private set; }

        public UnitType DefaultUnitSystem { set => DefaultUnit = value; }

        public IABrConstructionGeometry ConstructionGeometry => _constructionGeometry;

        public object Kernel => new WBKernelDispatch();

        public CMLookup<IWBConfiguration> Configuration => new CMLookup<IWBConfiguration>(id => Configurations.FirstOrDefault(c => c.Id == id));

        public CMLookup<IWBConfigurationComponent> ConfigurationComponent =>
            new CMLookup<IWBConfigurationComponent>(id => Configurations.SelectMany(c => c.AllComponents).FirstOrDefault(c => c.Id == id));

        internal ConstructionItem Construction(uint id) => _constructionGeometry.Items.TryGetValue(id, out var item) ? item : null;

        internal BoxCell Cell(Func<BoxCell, bool> match) => PartManager.Parts.SelectMany(p => p.Body.Cells).FirstOrDefault(match);

        /// <summary>The part holding the cell, null once the part is gone (e.g. after ClearDatabase).</summary>
        internal PmPart PartOf(BoxCell cell) => PartManager.Parts.FirstOrDefault(p => p.Body == cell.Body);

        /// <summary>
        /// Registers a reference: a box cell (by topology id; its own reference id comes back) or
        /// a construction geometry, a mesh region, an analytical entity or a whole configuration.
        /// 0 when there is nothing with that id to refer to.
        /// </summary>
        public uint CreateReference(EntityType entityType, uint entityId)
        {
            switch (entityType)
            {
                case EntityType.MeshReference:
                case EntityType.AnalyticalReference:
                case EntityType.Model:
                    return Register(new WBReference(this, PartManager.NextId(), entityType) { TargetId = entityId });
                default:
                    var cell = Cell(c => c.TopoId == entityId);
                    if (cell != null)
                    {
                        return cell.RefId;
                    }
                    return Construction(entityId) == null ? 0 : CreateReference(cm_ReferencedEntityType.cm_Construction, entityId);
            }
        }

        public uint CreateReference(cm_ReferencedEntityType entityType, uint entityId) =>
            Register(new WBReference(this, PartManager.NextId(), EntityType.GeometryReference) { TargetId = entityId, Construction = Construction(entityId) });

        private uint Register(WBReference reference)
        {
            _references[reference.Id] = reference;
            return reference.Id;
        }

        public IGeometryReference GetReference(uint referenceId)
        {
            if (!_references.TryGetValue(referenceId, out var reference))
            {
                var cell = Cell(c => c.RefId == referenceId);
                if (cell == null)
                {
                    return null;
                }
                reference = new WBReference(this, referenceId, EntityType.GeometryReference) { Cell = cell };
                _references[referenceId] = reference;
            }
            return reference;
        }

        /// <summary>Reads a pmdb: a configuration for each assembly in it.</summary>
        public IWBConfigurationColl ConfigurationsFromPmdb(string fileName)
        {
            var configurations = new WBConfigurationColl();
            using (var reader = new StreamReader(fileName))
            {
                foreach (var assembly in PmPartMgr.ReadAssemblies(reader))
                {
                    var configuration = NewConfiguration();
                    configuration.AddRoot(PartManager.Import(assembly.Item2, assembly.Item3, assembly.Item4));
                    configurations.Add(configuration);
                }
            }
            return configurations;
        }

        /// <summary>
        /// A new configuration holding the modelling task's assemblies; the pairs map the task's
        /// assembly and part ids to the ids of the components made for them.
        /// </summary>
        public IWBConfiguration SynchFromPartManager(IPmPartMgr partMgr, out IAnsUINTUINTPairColl idPairs)
        {
            var pairs = new AnsUINTUINTPairColl();
            var configuration = NewConfiguration();
            foreach (var source in ((PmPartMgr)partMgr).Assemblies.ToList())
            {
                var root = configuration.AddRoot(PartManager.Import(source.Name, source.FilePath, source.Lines));
                pairs.Add(new KeyValuePair<uint, uint>(source.Id, root.Id));
                for (var i = 0; i < source.Parts.Count && i < root.Children.Count; i++)
                {
                    pairs.Add(new KeyValuePair<uint, uint>(source.Parts[i].Id, root.Children[i].Id));
                }
            }
            idPairs = pairs;
            return configuration;
        }

        internal WBConfiguration NewConfiguration()
        {
            var configuration = new WBConfiguration(this, PartManager.NextId());
            Configurations.Add(configuration);
            return configuration;
        }

        public IWBConfiguration DuplicateConfiguration(IWBConfiguration configuration) => CreateConfiguration(new AnsColl<IWBConfiguration>(new[] { configuration }));

        private IWBConfiguration CreateConfiguration(IAnsColl<IWBConfiguration> configurations)
        {
            var result = NewConfiguration();
            for (uint i = 1; i <= configurations.Count; i++)
            {
                result.Roots.AddRange(((WBConfiguration)configurations[i]).Roots.Select(r => r.CopyFor(result, null)));
            }
            return result;
        }

        public IWBConfiguration CreateConfiguration(IWBConfigurationColl configurations) => CreateConfiguration((IAnsColl<IWBConfiguration>)configurations);

        /// <summary>
        /// Writes the whole model as text: the id counter, each assembly with its source lines,
        /// each configuration, and each component's state and parameter values.
        /// </summary>
        public void SaveToFile(string filePath, int flag)
        {
            using (var writer = new StreamWriter(filePath))
            {
                writer.WriteLine("lastid\t" + PartManager.LastId);
                foreach (var assembly in PartManager.Assemblies)
                {
                    PmPartMgr.WriteAssembly(writer, assembly);
                }
                foreach (var configuration in Configurations)
                {
                    writer.WriteLine(string.Join("\t", "configuration", configuration.Id, configuration.IsMarked ? 1 : 0));
                    foreach (var c in configuration.AllComponents)
                    {
                        writer.WriteLine(string.Join("\t", "component", configuration.Id, c.Id, c.Parent?.Id ?? 0, c.PmAssembly.Id, c.PmPart?.Id ?? 0,
                            c.IsSuppressed, c.IsDirty, c.BodySuppressed ? 1 : 0, string.Join(",", c.Matrix.Select(v => v.ToString("R", CultureInfo.InvariantCulture))), c.Name));
                        foreach (var parameter in c.ParameterValues)
                        {
                            writer.WriteLine(string.Join("\t", "value", c.Id, parameter.Name, Convert.ToString(parameter.StoredValue, CultureInfo.InvariantCulture)));
                        }
                    }
                }
            }
        }

        /// <summary>Replaces the model with the one <see cref="SaveToFile"/> wrote.</summary>
        public void LoadFromFile(string filePath)
        {
            ClearDatabase();
            uint lastId = 0;
            var records = new List<string[]>();
            List<Tuple<uint, string, string, string[]>> assemblies;
            using (var reader = new StreamReader(filePath))
            {
                assemblies = PmPartMgr.ReadAssemblies(reader, fields =>
                {
                    if (fields[0] == "lastid") lastId = uint.Parse(fields[1], CultureInfo.InvariantCulture);
                    else records.Add(fields);
                    return true;
                });
            }
            foreach (var assembly in assemblies)
            {
                PartManager.LastId = assembly.Item1 - 1;
                PartManager.Import(assembly.Item2, assembly.Item3, assembly.Item4);
            }
            PartManager.LastId = lastId;
            var components = new Dictionary<uint, WBConfigurationComponent>();
            foreach (var fields in records)
            {
                var numbers = fields.Skip(1).Take(8).Select(f => uint.TryParse(f, out var n) ? n : 0).ToArray();
                switch (fields[0])
                {
                    case "configuration":
                        Configurations.Add(new WBConfiguration(this, numbers[0]) { IsMarked = numbers[1] == 1 });
                        break;
                    case "component":
                        var owner = Configurations.First(c => c.Id == numbers[0]);
                        var assembly = PartManager.Assemblies.First(a => a.Id == numbers[3]);
                        var component = new WBConfigurationComponent(owner, numbers[1], assembly, assembly.Parts.FirstOrDefault(p => p.Id == numbers[4]))
                        {
                            IsSuppressed = (int)numbers[5], BodySuppressed = numbers[7] == 1,
                            Matrix = fields[9].Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray(), Name = fields[10]
                        };
                        component.IsDirty = (int)numbers[6];
                        components[component.Id] = component;
                        if (numbers[2] == 0)
                        {
                            owner.Roots.Add(component);
                        }
                        else
                        {
                            component.Parent = components[numbers[2]];
                            component.Parent.Children.Add(component);
                        }
                        break;
                    case "value":
                        var parameter = components[numbers[0]].ParameterValues.First(p => p.Name == fields[2]);
                        parameter.StoredValue = parameter.Type == ParameterType.Double ? double.Parse(fields[3], CultureInfo.InvariantCulture) : fields[3];
                        break;
                }
            }
        }

        public void DestroyConfigurationById(uint configurationId)
        {
            Configurations.RemoveAll(c => c.Id == configurationId);
        }

        /// <summary>Empties the model: configurations, assemblies, references and construction geometry.</summary>
        public void ClearDatabase()
        {
            Configurations.Clear();
            _references.Clear();
            _constructionGeometry.Items.Clear();
            PartManager.Clear();
        }

        /// <summary>
        /// Nonzero when the configuration holds the assembly and part of slots 1 and 2 and the part
        /// holds the reference of slot 3.
        /// </summary>
        public int VerifyReference(uint configurationId, uint[] referenceParameters)
        {
            var configuration = Configurations.FirstOrDefault(c => c.Id == configurationId);
            var held = configuration != null && configuration.AllComponents.Any(c =>
                c.PmAssembly.Id == referenceParameters[1] && c.PmPart?.Id == referenceParameters[2] && c.PmPart.get_TopoId(referenceParameters[3]) != 0);
            return held ? 1 : 0;
        }

        public IWBConfiguration AttachAssembly(string plugInName, string filePath)
        {
            var configuration = NewConfiguration();
            configuration.AddAssembly(plugInName, filePath);
            return configuration;
        }

        /// <summary>Adds an assembly holding one unit box body to the configuration.</summary>
        public IWBConfigurationComponent CreateDummyBoxAssembly(uint configurationId, string assemblyName)
        {
            var assembly = PartManager.Import(assemblyName, string.Empty, new[] { $"body {assemblyName} 0 0 0 1 1 1" });
            return Configurations.First(c => c.Id == configurationId).AddRoot(assembly);
        }

        /// <summary>
        /// The id of [assembly, part, entity] in the configuration: the entity's id where the
        /// configuration holds it, else 0. A mesh entity (no assembly or part) is a mesh region.
        /// </summary>
        public uint GetOffsetReferenceId(uint configurationId, uint[] referenceIds)
        {
            var configuration = Configurations.FirstOrDefault(c => c.Id == configurationId);
            if (configuration == null)
            {
                return 0;
            }
            if (referenceIds[0] == 0 && referenceIds[1] == 0)
            {
                var region = _references.TryGetValue(referenceIds[2], out var reference) && reference.EntityType == EntityType.MeshReference ? reference.TargetId : 0;
                return region != 0 && HoldsMeshRegion(configuration, region) ? referenceIds[2] : 0;
            }
            return VerifyReference(configurationId, new uint[] { 0, referenceIds[0], referenceIds[1], referenceIds[2] }) != 0 ? referenceIds[2] : 0;
        }
    }
}
