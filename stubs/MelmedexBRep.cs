// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// the kernel's box bodies, their cells, and its construction geometry.
using System;
using System.Collections.Generic;
using System.Linq;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.MelmedexBRepTypes;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;

namespace Melmedex.Common.Interop.MelmedexBRepTypes
{
    public enum eABrTopoType
    {
        eABrTopoNull,
        eABrTopoVertex,
        eABrTopoEdge,
        eABrTopoFace,
        eABrTopoBody
    }
}

namespace Melmedex.Common.Interop.MelmedexBRep
{
    /// <summary>The boundary representation of one or more bodies, addressed by topology id.</summary>
    public interface IABrBRep
    {
        eABrTopoType get_CellType(uint topoId);
        SurfaceType get_SurfaceType(uint topoId);
        double[] SurfaceNormal(uint topoId, double[] point);
        double[] CurveTangent(uint topoId, double[] point);
    }

    public class ABrBRep : IABrBRep
    {
        private readonly IEnumerable<BoxBody> _bodies;

        internal ABrBRep(IEnumerable<BoxBody> bodies)
        {
            _bodies = bodies;
        }

        private BoxCell Cell(uint topoId) => _bodies.SelectMany(b => b.Cells).FirstOrDefault(c => c.TopoId == topoId);

        public eABrTopoType get_CellType(uint topoId) => Cell(topoId)?.TopoType ?? eABrTopoType.eABrTopoNull;

        public SurfaceType get_SurfaceType(uint topoId) => Cell(topoId).Dimension == 2 ? SurfaceType.Plane : SurfaceType.Unknown;

        public double[] SurfaceNormal(uint topoId, double[] point) => Cell(topoId).Normal();

        public double[] CurveTangent(uint topoId, double[] point) => Cell(topoId).Direction();
    }

    /// <summary>A box body: its corners and its 27 cells (body, 6 faces, 12 edges, 8 vertices).</summary>
    public class BoxBody
    {
        internal BoxBody(string name, double[] min, double[] max, Func<uint> nextId)
        {
            Name = name;
            Min = min;
            Max = max;
            var fixes = new List<int[]>();
            foreach (var x in new[] { -1, 0, 1 })
                foreach (var y in new[] { -1, 0, 1 })
                    foreach (var z in new[] { -1, 0, 1 })
                        fixes.Add(new[] { x, y, z });
            foreach (var fix in fixes.OrderBy(f => f.Count(a => a >= 0)))
            {
                Cells.Add(new BoxCell(this, fix, nextId(), nextId()));
            }
        }

        public string Name { get; internal set; }
        internal double[] Min;
        internal double[] Max;
        internal readonly List<BoxCell> Cells = new List<BoxCell>();
        internal BoxCell BodyCell => Cells[0];
    }

    /// <summary>
    /// A cell of a box: per axis free (-1) or fixed at the box's lowest (0) or highest (1) side.
    /// </summary>
    public class BoxCell
    {
        internal BoxCell(BoxBody body, int[] fix, uint topoId, uint refId)
        {
            Body = body;
            Fix = fix;
            TopoId = topoId;
            RefId = refId;
        }

        internal readonly BoxBody Body;
        internal readonly int[] Fix;
        internal readonly uint TopoId;
        internal readonly uint RefId;

        internal int Dimension => Fix.Count(f => f < 0);

        internal eABrTopoType TopoType => (eABrTopoType)(Dimension + 1);

        internal int[] FreeAxes => Enumerable.Range(0, 3).Where(a => Fix[a] < 0).ToArray();

        internal double[] Min => Enumerable.Range(0, 3).Select(a => Fix[a] == 1 ? Body.Max[a] : Body.Min[a]).ToArray();

        internal double[] Max => Enumerable.Range(0, 3).Select(a => Fix[a] == 0 ? Body.Min[a] : Body.Max[a]).ToArray();

        internal double[] Centroid => Enumerable.Range(0, 3).Select(a => (Min[a] + Max[a]) / 2).ToArray();

        /// <summary>Whether the other cell lies on this one (a cell does not contain itself).</summary>
        internal bool Contains(BoxCell other) =>
            other != this && other.Body == Body && Enumerable.Range(0, 3).All(a => Fix[a] < 0 || Fix[a] == other.Fix[a]);

        internal IEnumerable<BoxCell> Vertices => Body.Cells.Where(c => c.Dimension == 0 && (c == this || Contains(c)));

        /// <summary>A face's outward normal.</summary>
        internal double[] Normal()
        {
            var normal = new double[3];
            var axis = Array.FindIndex(Fix, f => f >= 0);
            normal[axis] = Fix[axis] == 1 ? 1 : -1;
            return normal;
        }

        /// <summary>An edge's direction.</summary>
        internal double[] Direction()
        {
            var direction = new double[3];
            direction[FreeAxes[0]] = 1;
            return direction;
        }
    }

    /// <summary>Orphan (construction) geometry of the kernel.</summary>
    public interface IABrOrphanGeometry
    {
        eABrTopoType OrphanGeometryType(uint geometryId);
        int OrphanGeometryDimension(uint geometryId);
        uint CopyPoint(uint geometryId);
        uint CopyCurve(uint geometryId);
        uint CopySurface(uint geometryId);
    }

    /// <summary>Creates construction geometry from its defining numbers.</summary>
    public interface IABrConstructionGeometry
    {
        uint CreatePoint(IAnsDoubleColl coords);
        uint CreateCurve(CurveType curveType, object intData, IAnsDoubleColl doubleData);
        uint CreateSurface(SurfaceType surfaceType, object intData, IAnsDoubleColl doubleData);
    }

    /// <summary>A construction point, curve or surface: its dimension, type and numbers.</summary>
    public class ConstructionItem
    {
        internal int Dimension;
        internal int GeometryType;
        internal double[] Data;
    }

    public class ABrConstructionGeometry : IABrConstructionGeometry, IABrOrphanGeometry
    {
        private readonly Func<uint> _nextId;
        internal readonly Dictionary<uint, ConstructionItem> Items = new Dictionary<uint, ConstructionItem>();

        internal ABrConstructionGeometry(Func<uint> nextId)
        {
            _nextId = nextId;
        }

        private uint Add(int dimension, int geometryType, IEnumerable<double> data)
        {
            var id = _nextId();
            Items[id] = new ConstructionItem { Dimension = dimension, GeometryType = geometryType, Data = data.ToArray() };
            return id;
        }

        private uint Copy(uint geometryId) => Add(Items[geometryId].Dimension, Items[geometryId].GeometryType, Items[geometryId].Data);

        public uint CreatePoint(IAnsDoubleColl coords) => Add(0, 0, ((AnsColl<double>)coords).Items);

        public uint CreateCurve(CurveType curveType, object intData, IAnsDoubleColl doubleData) => Add(1, (int)curveType, ((AnsColl<double>)doubleData).Items);

        public uint CreateSurface(SurfaceType surfaceType, object intData, IAnsDoubleColl doubleData) => Add(2, (int)surfaceType, ((AnsColl<double>)doubleData).Items);

        public eABrTopoType OrphanGeometryType(uint geometryId) =>
            Items.TryGetValue(geometryId, out var item) ? (eABrTopoType)(item.Dimension + 1) : eABrTopoType.eABrTopoNull;

        public int OrphanGeometryDimension(uint geometryId) => Items[geometryId].Dimension;

        public uint CopyPoint(uint geometryId) => Copy(geometryId);

        public uint CopyCurve(uint geometryId) => Copy(geometryId);

        public uint CopySurface(uint geometryId) => Copy(geometryId);
    }
}
