using System.Collections.Generic;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A control that moves and rotates its components.
    /// </summary>
    public interface IMoveRotateControl
    {
        List<IMoveRotateComponent> Components { set; }
    }
}
