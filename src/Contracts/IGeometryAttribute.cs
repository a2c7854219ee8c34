using System.Collections.Generic;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// An attribute from a CAD source, with its value and the geometry it sits on.
    /// </summary>
    public interface IGeometryAttribute
    {
        string Name { get; }
        AttributeTypes Type { get; }
        string XMLString { get; }
        string String { get; }
        double Double { get; }
        int Integer { get; }
        ICollection<double> DoubleColl { get; }
        IWrapGeometryReference Reference { get; }
    }
}
