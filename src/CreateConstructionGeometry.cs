/*
 * Creates construction points, curves and surfaces, or copies existing ones, through the
 * configuration manager's ConstructionGeometry. Each result is registered with CreateReference as
 * cm_Construction. Every method returns the reference id and hands back the new primitive id
 * through its out parameter. The configuration, journaling and family label arguments are accepted
 * but not read by this code.
 */
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.MelmedexBRep;
using Melmedex.Common.Interop.MelmedexBRepTypes;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts;
using Melmedex.Study.Core.BoundaryRepresentation.Contracts.Enums;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts;
using Melmedex.Study.Core.ReferenceManager.Contracts.Enums;
using System;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class CreateConstructionGeometry : ICreateConstructionGeometry
    {
        #region Fields

        private readonly IWBConfigurationMgr _wbConfigurationMgr;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for Construction Geometry
        /// </summary>
        public CreateConstructionGeometry(IWBConfigurationMgr configurationMgr)
        {
            _wbConfigurationMgr = configurationMgr;
        }

        #endregion

        #region Create Geometry Primitives and reference

        /// <summary>
        /// Duplicate construction Geometry
        /// </summary>
        public uint DuplicateConstructionGeometry(uint sourceId, IConfiguration configuration, out uint dupPrimitiveId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None)
        {
            dupPrimitiveId = 0;
            uint reference = 0;
            // Copying needs the orphan-geometry interface, so the construction geometry object is
            // viewed through IABrOrphanGeometry.
            var kernelDispatch = _wbConfigurationMgr.ConstructionGeometry as IABrOrphanGeometry;
            // A null topology type means there is nothing to copy. Both the result and
            // dupPrimitiveId stay 0.
            if (kernelDispatch.OrphanGeometryType(sourceId) == eABrTopoType.eABrTopoNull)
                return reference;

            int orphanGeometryDimension = kernelDispatch.OrphanGeometryDimension(sourceId);
            // The dimension picks the copy: 0 copies a point, 1 a curve and 2 a surface. Any other
            // value leaves dupPrimitiveId at 0, so no reference is created.
            switch (orphanGeometryDimension)
            {
                case 0:
                    dupPrimitiveId = kernelDispatch.CopyPoint(sourceId);
                    break;
                case 1:
                    dupPrimitiveId = kernelDispatch.CopyCurve(sourceId);
                    break;
                case 2:
                    dupPrimitiveId = kernelDispatch.CopySurface(sourceId);
                    break;
                default:
                    break;
            }

            if (dupPrimitiveId > 0u)
            {
                reference = _wbConfigurationMgr.CreateReference(cm_ReferencedEntityType.cm_Construction, dupPrimitiveId);
            }
            return reference;
        }


        public uint CreatePoint(double[] P, IConfiguration configuration, out uint pointId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None)
        {
            pointId = 0;
            uint reference = 0;
            // At least three coordinates are required, and only the first three are used. {1, 2,
            // 3, 4} creates the point (1, 2, 3).
            if (P.Length < 3)
                return reference;

            var kernelDispatch = _wbConfigurationMgr.ConstructionGeometry;
            var doubleColl = new AnsDoubleColl();
            for (int coord = 0; coord < 3; coord++)
            {
                doubleColl.Add(P[coord]);
            }
            pointId = kernelDispatch.CreatePoint(doubleColl);
            // A point id of 0 means the kernel created nothing. The method then returns reference
            // 0 without calling CreateReference.
            if (pointId == 0)
                return reference;
            reference = _wbConfigurationMgr.CreateReference(cm_ReferencedEntityType.cm_Construction, pointId);
            return reference;
        }


        public uint CreateCurve(CurveType curveType, int[] intArray, double[] doubleArray, IConfiguration configuration,
            out uint curveId, IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None)
        {
            var kernelDispatch = _wbConfigurationMgr.ConstructionGeometry;
            var doubleColl = new AnsDoubleColl();
            int doubleArrayLen = doubleArray.Length;
            // Only lines and circles are accepted. A line needs at least 6 values and a circle at
            // least 7. Shorter arrays throw InvalidDataException, and any other type throws
            // NotImplementedException.
            if (curveType == CurveType.Line)
            {
                if (doubleArrayLen < 6)
                    throw new System.IO.InvalidDataException("Insufficient data sent for a straight line");
            }
            else if (curveType == CurveType.Circle)
            {
                if (doubleArrayLen < 7)
                    throw new System.IO.InvalidDataException("Insufficient data sent for a circle");
            }
            else
            {
                throw new System.NotImplementedException("Only straight lines and circles are currently implemented");
            }

            // Every value is copied, not just the minimum, so extra values also reach the kernel.
            for (int i = 0; i < doubleArrayLen; i++)
            {
                doubleColl.Add(doubleArray[i]);
            }

            curveId = kernelDispatch.CreateCurve(curveType, null, doubleColl);
            return _wbConfigurationMgr.CreateReference(cm_ReferencedEntityType.cm_Construction, curveId);
        }


        public uint CreateSurface(SurfaceType surfaceType, int[] intArray, double[] doubleArray, IConfiguration configuration, out uint surfaceId,
            IProvideJournalingInfo provideJournalingInfo = null, ReferenceFamilyLabel familyLabel = ReferenceFamilyLabel.None)
        {
            // A null array is treated as empty, and no length check is made for any surface type.
            int doubleArrayLen = doubleArray?.Length ?? 0;
            var kernelDispatch = _wbConfigurationMgr.ConstructionGeometry;
            var doubleColl = new AnsDoubleColl();
            for (int i = 0; i < doubleArrayLen; i++)
            {
                doubleColl.Add(doubleArray[i]);
            }
            surfaceId = kernelDispatch.CreateSurface(surfaceType, null, doubleColl);
            return _wbConfigurationMgr.CreateReference(cm_ReferencedEntityType.cm_Construction, surfaceId);
        }

        #endregion
    }
}
