using Melmedex.Libraries.MathObjects;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// A component and the transform that a move-rotate control gives it.
    /// </summary>
    public interface IMoveRotateComponent
    {
        IConfigurationComponent ConfigurationComponent { get; set; }
        Transform4x4 Transform { get; set; }
    }
}
