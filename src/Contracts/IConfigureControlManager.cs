/*
 * Controls are created from a ControlType and afterwards found, activated or removed by int id,
 * with typed getters for move-rotate and suppress controls.
 */
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Creates, finds, activates and applies a configuration's controls.
    /// </summary>
    public interface IConfigureControlManager
    {
        int ControlCount { get; }
        void Update();
        void ActivateControlById(int id);
        IMoveRotateControl GetControlByIdForMoveRotateControl(int controlId);
        ISuppressControl GetControlByIdForSuppressControl(int controlId);
        IConfigureControl GetControlById(int controlId);
        IConfigureControl CreateControl(ControlType controlType);
        void RemoveControlById(int controlId);
    }
}
