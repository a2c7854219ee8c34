using System.Collections.Generic;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A named selection of bodies from a CAD source.
    /// </summary>
    public interface ISelectionSetAttribute
    {
        /// <summary>
        /// The references of the selected bodies.
        /// </summary>
        ICollection<IWrapReference> References { get; }

        /// <summary>
        /// The selection's name.
        /// </summary>
        string Name { get; }
    }
}
