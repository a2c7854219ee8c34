using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Study.Core.PartManagement.Contracts;

namespace Melmedex.Study.Core.PartManagement.Logic
{
    /// <summary>
    /// Wraps the native part manager.
    /// </summary>
    public class PartManager : IPartManager
    {
        public PartManager(IPmPartMgr pmPartMgr)
        {
            PmPartMgr = pmPartMgr;
        }

        /// <summary>
        /// The native part manager.
        /// </summary>
        public IPmPartMgr PmPartMgr { get; private set; }

        public int ReleaseHold
        {
            set { PmPartMgr.ReleaseHold = value; }
        }

        /// <summary>
        /// The assembly with this id, null where the part manager has none.
        /// </summary>
        public IAssembly GetAssemblyById(uint assemblyId)
        {
            return PmPartMgrWrapperFactory.CreateInstance(PmPartMgr.get_Assembly(assemblyId));
        }

        /// <summary>
        /// The part with this id, null where the part manager has none.
        /// </summary>
        public IPart GetPartById(uint partId)
        {
            return PmPartMgrWrapperFactory.CreateInstance(PmPartMgr.get_Part(partId));
        }

        /// <summary>
        /// Writes the assemblies, or only the marked ones, to a pmdb file.
        /// </summary>
        public void SaveToFile(string filePath, bool markedOnly)
        {
            PmPartMgr.SaveToFile(filePath, markedOnly);
        }
    }
}
