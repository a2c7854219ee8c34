using Melmedex.Common.Interop.DSPartMgr;

namespace Melmedex.Study.Core.PartManagement.Logic
{
    /// <summary>
    /// Wraps the native part manager and its assemblies and parts; null stays null.
    /// </summary>
    public static class PmPartMgrWrapperFactory
    {
        public static PartManager CreateInstance(IPmPartMgr pmPartMgr)
        {
            return pmPartMgr != null ? new PartManager(pmPartMgr) : null;
        }

        public static AssemblyWrapper CreateInstance(IPmAssembly pmAssembly)
        {
            return pmAssembly != null ? new AssemblyWrapper(pmAssembly) : null;
        }

        public static PartWrapper CreateInstance(IPmPart pmPart)
        {
            return pmPart != null ? new PartWrapper(pmPart) : null;
        }
    }
}
