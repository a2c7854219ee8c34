// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the part manager, which imports the plain-text CAD format the README describes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Common.Interop.DSPartMgr
{
    public interface IPmPartMgrEventArgs
    {
        int TotalProgress { get; }
        string Message { get; }
    }

    public class PmPartMgrEventArgs : IPmPartMgrEventArgs
    {
        public int TotalProgress { get; internal set; }
        public string Message { get; internal set; }
    }

    public interface IPmAssembly
    {
        CADSourceType CADSource { get; set; }
        bool IsMarked { get; set; }
    }

    public interface IPmPart
    {
        PartType PartType { get; }
        IABrBRep BRep { get; }
        uint get_ReferenceId(uint topoId);
        uint get_TopoId(uint referenceId);
    }

    public interface IPmPartMgr
    {
        INoMarshalAnsDelegate OnProgress { get; }
        int ReleaseHold { get; set; }
        void CancelOperation();
        object GetPref(PreferenceType preferenceType);
        void SetPref(PreferenceType preferenceType, object value);
        uint NumberErrorMessages();
        string GetErrorMessage(int index);
        uint NumberWarningMessages();
        string GetWarningMessage(int index);
        IPmAssembly get_Assembly(uint assemblyId);
        IPmPart get_Part(uint partId);
        void SaveToFile(string filePath, bool markedOnly);
    }

    /// <summary>An imported CAD file: its source lines and what they define.</summary>
    public class PmAssembly : IPmAssembly
    {
        internal uint Id;
        internal string Name;
        internal string FilePath;
        internal string[] Lines;
        internal UnitType? Unit;
        internal readonly List<PmPart> Parts = new List<PmPart>();
        internal readonly List<WBCMParameter> Parameters = new List<WBCMParameter>();
        internal readonly List<CMAttribute> Attributes = new List<CMAttribute>();
        internal readonly List<CMPlane> Planes = new List<CMPlane>();
        internal readonly List<CMSelectionSet> SelectionSets = new List<CMSelectionSet>();

        public CADSourceType CADSource { get; set; }
        public bool IsMarked { get; set; }
    }

    /// <summary>A part of an assembly holding one box body.</summary>
    public class PmPart : IPmPart
    {
        internal uint Id;
        internal PmAssembly Assembly;
        internal BoxBody Body;
        internal readonly List<WBCMParameter> Parameters = new List<WBCMParameter>();
        internal readonly List<CMAttribute> Attributes = new List<CMAttribute>();

        public PartType PartType => PartType.Solid;

        public IABrBRep BRep => new ABrBRep(new[] { Body });

        public uint get_ReferenceId(uint topoId) => Body.Cells.FirstOrDefault(c => c.TopoId == topoId)?.RefId ?? 0;

        public uint get_TopoId(uint referenceId) => Body.Cells.FirstOrDefault(c => c.RefId == referenceId)?.TopoId ?? 0;
    }

    public class PmPartMgr : IPmPartMgr
    {
        private readonly List<string> _errors = new List<string>();
        private readonly List<string> _warnings = new List<string>();
        private readonly Dictionary<PreferenceType, object> _preferences = new Dictionary<PreferenceType, object> { { PreferenceType.ImportParameters, true } };
        private readonly NoMarshalAnsDelegate _onProgress = new NoMarshalAnsDelegate();
        private bool _cancelled;
        private uint _lastId;

        internal readonly List<PmAssembly> Assemblies = new List<PmAssembly>();

        internal IEnumerable<PmPart> Parts => Assemblies.SelectMany(a => a.Parts);

        /// <summary>Ids of every kind count from 1, one sequence a model.</summary>
        internal uint NextId() => ++_lastId;

        internal uint LastId { get => _lastId; set => _lastId = value; }

        public INoMarshalAnsDelegate OnProgress => _onProgress;

        public int ReleaseHold { get; set; }

        public void CancelOperation()
        {
            _cancelled = true;
        }

        public object GetPref(PreferenceType preferenceType) => _preferences[preferenceType];

        public void SetPref(PreferenceType preferenceType, object value)
        {
            _preferences[preferenceType] = value;
        }

        public uint NumberErrorMessages() => (uint)_errors.Count;

        public string GetErrorMessage(int index) => _errors[index];

        public uint NumberWarningMessages() => (uint)_warnings.Count;

        public string GetWarningMessage(int index) => _warnings[index];

        public IPmAssembly get_Assembly(uint assemblyId) => Assemblies.FirstOrDefault(a => a.Id == assemblyId);

        public IPmPart get_Part(uint partId) => Parts.FirstOrDefault(p => p.Id == partId);

        /// <summary>Writes the (marked) assemblies to a pmdb: a name, path and line count, then the lines.</summary>
        public void SaveToFile(string filePath, bool markedOnly)
        {
            using (var writer = new StreamWriter(filePath))
            {
                foreach (var assembly in Assemblies.Where(a => a.IsMarked || !markedOnly))
                {
                    WriteAssembly(writer, assembly);
                }
            }
        }

        internal static void WriteAssembly(TextWriter writer, PmAssembly assembly)
        {
            writer.WriteLine(string.Join("\t", "assembly", assembly.Id, assembly.Name, assembly.FilePath, assembly.Lines.Length));
            foreach (var line in assembly.Lines)
            {
                writer.WriteLine(line);
            }
        }

        /// <summary>Reads the assemblies that <see cref="WriteAssembly"/> wrote: (id, name, path, lines).</summary>
        internal static List<Tuple<uint, string, string, string[]>> ReadAssemblies(TextReader reader, Func<string[], bool> otherLine = null)
        {
            var assemblies = new List<Tuple<uint, string, string, string[]>>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var fields = line.Split('\t');
                if (fields[0] == "assembly")
                {
                    var lines = Enumerable.Range(0, int.Parse(fields[4], CultureInfo.InvariantCulture)).Select(i => reader.ReadLine()).ToArray();
                    assemblies.Add(Tuple.Create(uint.Parse(fields[1], CultureInfo.InvariantCulture), fields[2], fields[3], lines));
                }
                else
                {
                    otherLine?.Invoke(fields);
                }
            }
            return assemblies;
        }

        /// <summary>Imports a CAD text file as a new assembly named by its path.</summary>
        internal PmAssembly ImportFile(string filePath)
        {
            return Import(filePath, filePath, File.ReadAllLines(filePath));
        }

        /// <summary>Imports CAD text lines as a new assembly.</summary>
        internal PmAssembly Import(string name, string filePath, string[] lines)
        {
            var assembly = new PmAssembly { Id = NextId(), Name = name, FilePath = filePath, Lines = lines };
            Assemblies.Add(assembly);
            Read(assembly);
            return assembly;
        }

        /// <summary>
        /// Reads the assembly's file again: a body named as before keeps its part and ids and takes
        /// its new corners and parameters, other parts come and go as the file now says. The
        /// assembly's own parameters follow the file; its attributes, planes and selections stay.
        /// </summary>
        /// <returns>The parts the file no longer holds.</returns>
        internal List<PmPart> Reread(PmAssembly assembly)
        {
            var fresh = new PmAssembly { Id = assembly.Id, Name = assembly.Name, FilePath = assembly.FilePath, Lines = File.ReadAllLines(assembly.FilePath) };
            Read(fresh);
            var removed = assembly.Parts.Where(p => fresh.Parts.All(f => f.Body.Name != p.Body.Name)).ToList();
            for (var i = 0; i < fresh.Parts.Count; i++)
            {
                var kept = assembly.Parts.LastOrDefault(p => p.Body.Name == fresh.Parts[i].Body.Name);
                if (kept != null)
                {
                    kept.Body.Min = fresh.Parts[i].Body.Min;
                    kept.Body.Max = fresh.Parts[i].Body.Max;
                    kept.Parameters.Clear();
                    kept.Parameters.AddRange(fresh.Parts[i].Parameters);
                    fresh.Parts[i] = kept;
                }
                fresh.Parts[i].Assembly = assembly;
            }
            assembly.Lines = fresh.Lines;
            assembly.Unit = fresh.Unit;
            assembly.Parts.Clear();
            assembly.Parts.AddRange(fresh.Parts);
            assembly.Parameters.Clear();
            assembly.Parameters.AddRange(fresh.Parameters);
            return removed;
        }

        /// <summary>
        /// Reads the assembly's CAD text lines into it, reporting progress every line and stopping when
        /// cancelled. Lines it cannot read become errors (malformed) or warnings (unknown items).
        /// </summary>
        private void Read(PmAssembly assembly)
        {
            _errors.Clear();
            _warnings.Clear();
            _cancelled = false;
            var name = assembly.Name;
            var lines = assembly.Lines;
            for (var i = 0; i < lines.Length; i++)
            {
                if (_cancelled)
                {
                    _errors.Add($"Import cancelled: lines {i + 1} to {lines.Length} of {name} were not read.");
                    break;
                }
                var fields = lines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length > 0 && !fields[0].StartsWith("#"))
                {
                    try
                    {
                        ReadItem(assembly, fields);
                    }
                    catch (FormatException e)
                    {
                        _errors.Add($"{name}, line {i + 1}: {e.Message}");
                    }
                }
                _onProgress.Raise(this, new PmPartMgrEventArgs { TotalProgress = (i + 1) * 100 / lines.Length, Message = string.Join(" ", fields.Take(2)) });
            }
        }

        private void ReadItem(PmAssembly assembly, string[] fields)
        {
            switch (fields[0])
            {
                case "unit":
                    assembly.Unit = ParseEnum<UnitType>(fields, 1);
                    break;
                case "body":
                    Expect(fields, 8);
                    var numbers = Numbers(fields, 2, 6);
                    var part = new PmPart { Id = NextId(), Assembly = assembly };
                    part.Body = new BoxBody(fields[1], numbers.Take(3).ToArray(), numbers.Skip(3).ToArray(), NextId);
                    assembly.Parts.Add(part);
                    break;
                case "parameter":
                    if (!(bool)_preferences[PreferenceType.ImportParameters])
                    {
                        break;
                    }
                    var owner = Owner(assembly, fields, 4);
                    var isNumber = double.TryParse(fields[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var number);
                    var parameter = new WBCMParameter { Name = fields[1], AssemblyId = assembly.Id, Type = isNumber ? ParameterType.Double : ParameterType.String, Value = isNumber ? number : fields[2] };
                    (owner?.Parameters ?? assembly.Parameters).Add(parameter);
                    break;
                case "attribute":
                    Expect(fields, 4);
                    var attributeOwner = Owner(assembly, fields, 5);
                    var values = fields.Skip(3).Take(fields.Length - (attributeOwner == null ? 3 : 4)).ToArray();
                    var attribute = CMAttribute.FromValues(ParseEnum<AttributeType>(fields, 1), fields[2], values, attributeOwner?.Body.BodyCell);
                    (attributeOwner?.Attributes ?? assembly.Attributes).Add(attribute);
                    break;
                case "plane":
                    Expect(fields, 8);
                    var planeNumbers = Numbers(fields, 2, 6);
                    assembly.Planes.Add(new CMPlane(fields[1], planeNumbers.Take(3).ToArray(), planeNumbers.Skip(3).ToArray()));
                    break;
                case "selection":
                    Expect(fields, 3);
                    var bodies = fields.Skip(2).Select(b => Body(assembly, b) ?? throw new FormatException($"unknown body '{b}'"));
                    assembly.SelectionSets.Add(new CMSelectionSet(fields[1], bodies.Select(b => b.Body.BodyCell.RefId).ToArray()));
                    break;
                default:
                    _warnings.Add($"{assembly.Name}: unknown item '{fields[0]}' left out.");
                    break;
            }
        }

        private static PmPart Body(PmAssembly assembly, string name) => assembly.Parts.LastOrDefault(p => p.Body.Name == name);

        /// <summary>The body named by the last field when there are at least this many fields.</summary>
        private static PmPart Owner(PmAssembly assembly, string[] fields, int fieldsWithBody)
        {
            Expect(fields, fieldsWithBody - 1);
            return fields.Length >= fieldsWithBody ? Body(assembly, fields[fields.Length - 1]) : null;
        }

        private static void Expect(string[] fields, int count)
        {
            if (fields.Length < count)
            {
                throw new FormatException($"'{fields[0]}' needs {count - 1} values.");
            }
        }

        private static T ParseEnum<T>(string[] fields, int index) where T : struct
        {
            Expect(fields, index + 1);
            return Enum.TryParse<T>(fields[index], true, out var value) ? value : throw new FormatException($"unknown {typeof(T).Name} '{fields[index]}'");
        }

        private static double[] Numbers(string[] fields, int start, int count)
        {
            return fields.Skip(start).Take(count).Select(f => double.TryParse(f, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : throw new FormatException($"'{f}' is not a number")).ToArray();
        }

        /// <summary>Empties the part manager and restarts its ids.</summary>
        internal void Clear()
        {
            Assemblies.Clear();
            _lastId = 0;
        }
    }
}
