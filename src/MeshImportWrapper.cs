using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;
using System.Collections.Generic;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// Wraps passed object to implements IMeshImport contract
    /// </summary>
    public class MeshImportWrapper : IMeshImport
    {
        private readonly ICMMeshImport _meshImport;

        /// <summary>
        /// Property Constructor
        /// </summary>
        public MeshImportWrapper(ICMMeshImport cmMeshImport)
        {
            _meshImport = cmMeshImport;
        }

        /// <summary>
        /// Gets assembly mesh Id.
        /// </summary>
        public uint AssemblyMeshId
        {
            get
            {
                return _meshImport.AssemblyMeshId;
            }
        }

        /// <summary>
        /// Gets part region Ids
        /// </summary>
        public ICollection<uint> PartRegionIds
        {
            get
            {
                // Each read converts the native id collection into a new managed collection.
                return AnsCoreObjectsWrapperFactory.CreateInstance(_meshImport.PartRegionIds);
            }
        }

        /// <summary>
        /// Gets component region Ids.
        /// </summary>
        public ICollection<uint> ComponentRegionIds
        {
            get
            {
                return AnsCoreObjectsWrapperFactory.CreateInstance(_meshImport.ComponentRegionIds);
            }
        }

        /// <summary>
        /// Gets mesh file format.
        /// </summary>
        public MeshFormat MeshFileFormat
        {
            get
            {
                return _meshImport.MeshFileFormat;
            }
        }

        /// <summary>
        /// Gets or sets mesh file name.
        /// </summary>
        public string MeshFileName
        {
            get
            {
                return _meshImport.MeshFileName;
            }
            set
            {
                _meshImport.MeshFileName = value;
            }
        }

        /// <summary>
        /// Gets Source Id.
        /// </summary>
        public uint SourceId
        {
            get
            {
                return _meshImport.SourceId;
            }
        }

        /// <summary>
        /// Gets topology reference string.
        /// </summary>
        public string GetTopoReferenceString(uint topologyReferenceId)
        {
            // Filled by the native call through a ref parameter; if the call sets nothing, null
            // comes back.
            string topologyReferenceString = null;
            // The id is a topology reference id; the native side writes the string into the ref
            // argument.
            _meshImport.get_TopoReferenceString(topologyReferenceId, ref topologyReferenceString);
            return topologyReferenceString;
        }
    }
}
