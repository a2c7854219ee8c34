/*
 * Holds a CAD parameter's name, type and settable value, with the ids of its component,
 * configuration, assembly and part.
 */
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A CAD parameter of a component.
    /// </summary>
    public interface IParameter
    {
        object Value { get; set; }
        string Name { get; }
        uint ConfigurationComponentId { get; }
        uint ConfigurationId { get; }
        uint AssemblyId { get; }
        uint PartId { get; set; }
        /// <summary>
        /// This is an int, not a bool.
        /// </summary>
        int IsEditAllowed { get; }
        ParameterType Type { get; }
    }
}
