// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// a native reference and the kernel's answers on it, computed from the box corners.
using System;
using System.Collections.Generic;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    /// <summary>
    /// A reference to a box cell, a construction geometry (Construction set), or by TargetId to
    /// a mesh region, an analytical entity or a whole configuration (Model).
    /// </summary>
    public class WBReference : IGeometryReference
    {
        private readonly WBConfigurationMgr _manager;

        internal BoxCell Cell;
        internal ConstructionItem Construction;
        internal uint TargetId;

        internal WBReference(WBConfigurationMgr manager, uint id, EntityType entityType)
        {
            _manager = manager;
            Id = id;
            EntityType = entityType;
        }

        public uint Id { get; private set; }

        public EntityType EntityType { get; private set; }

        public uint AssemblyId => Cell == null ? 0 : _manager.PartOf(Cell)?.Assembly.Id ?? 0;

        public uint PartId => Cell == null ? 0 : _manager.PartOf(Cell)?.Id ?? 0;

        public WrappedTopologyType TopologyType => (WrappedTopologyType)Dimension;

        public int GeometryType => Construction?.GeometryType ?? (Cell?.Dimension == 2 ? (int)SurfaceType.Plane : Cell?.Dimension == 1 ? (int)CurveType.Line : 0);

        public int Dimension => Cell?.Dimension ?? Construction?.Dimension ?? 3;

        /// <summary>The cells this reference covers: its own, or all of a configuration's bodies.</summary>
        private IEnumerable<BoxCell> ModelCells => EntityType == EntityType.Model
            ? _manager.Configurations.First(c => c.Id == TargetId).AllComponents.Where(c => c.PmPart != null).SelectMany(c => c.PmPart.Body.Cells)
            : new[] { Cell };

        /// <summary>The cells whose mass counts: its own, or a whole configuration's bodies.</summary>
        private List<BoxCell> Solids => EntityType == EntityType.Model ? ModelCells.Where(c => c.Dimension == 3).ToList() : new List<BoxCell> { Cell };

        private static double[] Extents(BoxCell cell) => Enumerable.Range(0, 3).Select(a => cell.Max[a] - cell.Min[a]).ToArray();

        /// <summary>The cell's mass as a solid of density 1: the product of its free extents.</summary>
        private static double Mass(BoxCell cell) => cell.Dimension == 0 ? 0 : cell.FreeAxes.Aggregate(1.0, (m, a) => m * Extents(cell)[a]);

        /// <summary>A cell's moment about its own centroid along an axis: mass/12 times the other extents squared.</summary>
        private static double OwnMoment(BoxCell cell, int axis) =>
            Mass(cell) / 12 * Enumerable.Range(0, 3).Where(b => b != axis).Sum(b => Extents(cell)[b] * Extents(cell)[b]);

        /// <summary>The eigen decomposition of the model's inertia tensor about its centroid.</summary>
        private Evd<double> ModelInertia(uint configurationId)
        {
            var centroid = new double[3];
            GetCentroid(configurationId, centroid);
            var tensor = Matrix<double>.Build.Dense(3, 3);
            foreach (var cell in Solids)
            {
                var offset = Enumerable.Range(0, 3).Select(a => cell.Centroid[a] - centroid[a]).ToArray();
                var offsetSquared = offset.Sum(d => d * d);
                for (var a = 0; a < 3; a++)
                {
                    tensor[a, a] += OwnMoment(cell, a) + Mass(cell) * offsetSquared;
                    for (var b = 0; b < 3; b++)
                    {
                        tensor[a, b] -= Mass(cell) * offset[a] * offset[b];
                    }
                }
            }
            return tensor.Evd(Symmetricity.Symmetric);
        }

        private IList<IGeometryReference> References(IEnumerable<BoxCell> cells) => cells.Select(c => _manager.GetReference(c.RefId)).ToList();

        public bool Contains(uint configurationId, IGeometryReference other) => Cell.Contains(((WBReference)other).Cell);

        public bool IsContainedIn(uint configurationId, IGeometryReference other) => ((WBReference)other).Cell.Contains(Cell);

        public void GetBoundingBox(uint configurationId, double[] minCoords, double[] maxCoords)
        {
            var cells = ModelCells.ToList();
            for (var a = 0; a < 3; a++)
            {
                minCoords[a] = cells.Min(c => c.Min[a]);
                maxCoords[a] = cells.Max(c => c.Max[a]);
            }
        }

        /// <summary>The mass-weighted centroid of the solids; a vertex's own point.</summary>
        public void GetCentroid(uint configurationId, double[] coords)
        {
            var solids = Solids;
            var total = solids.Sum(Mass);
            for (var a = 0; a < 3; a++)
            {
                coords[a] = total == 0 ? solids[0].Centroid[a] : solids.Sum(c => Mass(c) * c.Centroid[a]) / total;
            }
        }

        /// <summary>A box's principal axes are its own: x, y and z; a model's are those of its inertia tensor.</summary>
        public void GetPrincipalAxesOfInertia(uint configurationId, double[] axes)
        {
            if (EntityType == EntityType.Model)
            {
                var vectors = ModelInertia(configurationId).EigenVectors;
                for (var i = 0; i < 9; i++)
                {
                    axes[i] = vectors[i % 3, i / 3];
                }
            }
            else
            {
                Array.Clear(axes, 0, 9);
                axes[0] = axes[4] = axes[8] = 1;
            }
        }

        /// <summary>Moments as a solid of density 1: a cell's along x, y and z, a model's along its principal axes.</summary>
        public void GetPrincipalMomentsOfInertia(uint configurationId, double[] moments)
        {
            var inertia = EntityType == EntityType.Model ? ModelInertia(configurationId) : null;
            for (var a = 0; a < 3; a++)
            {
                moments[a] = inertia == null ? OwnMoment(Cell, a) : inertia.EigenValues[a].Real;
            }
        }

        /// <summary>The points of the covered vertices.</summary>
        public void GetDoubleDisplayData(uint configurationId, bool withNormals, out Array points, out Array normals)
        {
            points = ModelCells.SelectMany(c => c.Vertices).Distinct().SelectMany(v => v.Min).ToArray();
            normals = new double[0];
        }

        public void GetEntitiesOfType(uint configurationId, WrappedTopologyType topologyType, out IList<IGeometryReference> references)
        {
            references = References(ModelCells.SelectMany(cell => cell.Body.Cells.Where(c => c == cell || cell.Contains(c) || c.Contains(cell)))
                .Where(c => c.Dimension == (int)topologyType).Distinct());
        }

        /// <summary>The cells one dimension up that this one bounds.</summary>
        public IList<IGeometryReference> GetBoundReferences(uint configurationId) =>
            References(Cell.Body.Cells.Where(c => c.Dimension == Cell.Dimension + 1 && c.Contains(Cell)));

        /// <summary>The cells one dimension down that bound this one; a model's bodies.</summary>
        public IList<IGeometryReference> GetUseReferences(uint configurationId) => EntityType == EntityType.Model
            ? References(Solids)
            : References(Cell.Body.Cells.Where(c => c.Dimension == Cell.Dimension - 1 && Cell.Contains(c)));

        /// <summary>A face's (u, v) run along its two free axes.</summary>
        public void GetSurfaceParamRange(double[] minParam, double[] maxParam)
        {
            var axes = Cell.FreeAxes;
            for (var i = 0; i < 2; i++)
            {
                minParam[i] = Cell.Min[axes[i]];
                maxParam[i] = Cell.Max[axes[i]];
            }
        }

        public void EvaluateSurfaceProjection(uint configurationId, double[] point, double[] guessParam, double[] projectedParam, double[] projectedPoint)
        {
            var axes = Cell.FreeAxes;
            for (var a = 0; a < 3; a++)
            {
                projectedPoint[a] = Cell.Fix[a] < 0 ? point[a] : Cell.Min[a];
            }
            projectedParam[0] = point[axes[0]];
            projectedParam[1] = point[axes[1]];
        }

        public void EvaluateSurfaceNormal(uint configurationId, double[] param, double[] normal)
        {
            Cell.Normal().CopyTo(normal, 0);
        }

        /// <summary>An edge's parameter is the coordinate along its free axis.</summary>
        public void GetCurveParamRange(out double minParam, out double maxParam)
        {
            minParam = Cell.Min[Cell.FreeAxes[0]];
            maxParam = Cell.Max[Cell.FreeAxes[0]];
        }

        public void EvaluateCurveProjection(uint configurationId, double[] point, double guessParam, out double projectedParam, double[] projectedPoint)
        {
            projectedParam = point[Cell.FreeAxes[0]];
            EvaluateCurvePosition(configurationId, projectedParam, projectedPoint);
        }

        public void EvaluateCurvePosition(uint configurationId, double param, double[] point)
        {
            Cell.Min.CopyTo(point, 0);
            point[Cell.FreeAxes[0]] = param;
        }

        public void EvaluateCurveTangent(uint configurationId, double param, double[] tangent)
        {
            Cell.Direction().CopyTo(tangent, 0);
        }

        /// <summary>
        /// A construction geometry's numbers; for a box cell a vertex's point, a face's corner and
        /// normal, an edge's start and direction, a body's two corners.
        /// </summary>
        public void GetData(uint configurationId, out int[] intData, out double[] doubleData)
        {
            intData = new int[0];
            switch (Construction != null ? -1 : Cell.Dimension)
            {
                case -1:
                    doubleData = Construction.Data;
                    break;
                case 0:
                    doubleData = Cell.Min;
                    break;
                case 1:
                    doubleData = Cell.Min.Concat(Cell.Direction()).ToArray();
                    break;
                case 2:
                    doubleData = Cell.Min.Concat(Cell.Normal()).ToArray();
                    break;
                default:
                    doubleData = Cell.Min.Concat(Cell.Max).ToArray();
                    break;
            }
        }
    }
}
