/*
 * Forwards an assembly's source type and mark flag to the native assembly, reading and writing it
 * on every access, with nothing cached here.
 */
using Melmedex.Common.Interop.DSPartMgr;
using Melmedex.Study.Core.PartManagement.Contracts;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Logic
{
    /// <summary>
    /// Wraps a native assembly.
    /// </summary>
    public class AssemblyWrapper : IAssembly
    {
        private readonly IPmAssembly _pmAssembly;

        /// <summary>
        /// Stores the argument unchecked; the factory hands in only non-null assemblies.
        /// </summary>
        public AssemblyWrapper(IPmAssembly pmAssembly)
        {
            _pmAssembly = pmAssembly;
        }

        public CADSourceType CADSource
        {
            get { return _pmAssembly.CADSource; }
            set { _pmAssembly.CADSource = value; }
        }

        public bool IsMarked
        {
            get { return _pmAssembly.IsMarked; }
            set { _pmAssembly.IsMarked = value; }
        }
    }
}
