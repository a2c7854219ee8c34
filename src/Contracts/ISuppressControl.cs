using System.Collections.Generic;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A control that suppresses its components.
    /// </summary>
    public interface ISuppressControl
    {
        List<ISuppressComponent> Components { get; set; }
    }
}
