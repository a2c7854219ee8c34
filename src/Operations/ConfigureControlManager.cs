/*
 * Adapts the interop IWBConfigureControlMgr to IConfigureControlManager by forwarding each call to
 * the injected object. Lookups and creation wrap the returned interop control in a new object on
 * every call. The move-rotate and suppress views go through ConfigMgrWrapperFactory, and the rest
 * use ConfigureControlWrapper, so two lookups of one id give two distinct wrappers.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts.Enums;

namespace Melmedex.Study.Core.CfgMgmt.Logic.Operations
{
    internal class ConfigureControlManager : IConfigureControlManager
    {
        /// <summary>
        /// The only state kept; nothing is cached here, so ControlCount and every lookup read the
        /// interop manager directly.
        /// </summary>
        private readonly IWBConfigureControlMgr _controlManager;

        public ConfigureControlManager(IWBConfigureControlMgr controlManager)
        {
            _controlManager = controlManager;
        }

        public int ControlCount => _controlManager.ControlCount;

        public void Update()
        {
            _controlManager.Update();
        }

        public void ActivateControlById(int id)
        {
            _controlManager.ActivateControlByID(id);
        }

        /// <summary>
        /// Same interop lookup as GetControlById, but the control is passed to
        /// ConfigMgrWrapperFactory for a move-rotate view instead of a general
        /// ConfigureControlWrapper.
        /// </summary>
        public IMoveRotateControl GetControlByIdForMoveRotateControl(int controlId)
        {
            return ConfigMgrWrapperFactory.CreateInstanceForMoveRotateControl(_controlManager.GetControlByID(controlId));
        }

        public ISuppressControl GetControlByIdForSuppressControl(int controlId)
        {
            return ConfigMgrWrapperFactory.CreateInstanceForSuppressControl(_controlManager.GetControlByID(controlId));
        }

        public IConfigureControl GetControlById(int controlId)
        {
            return new ConfigureControlWrapper(_controlManager.GetControlByID(controlId));
        }

        /// <summary>
        /// The ControlType value is passed unchanged to the interop manager, and the created
        /// control comes back wrapped like a lookup result.
        /// </summary>
        public IConfigureControl CreateControl(ControlType controlType)
        {
            return new ConfigureControlWrapper(_controlManager.CreateControl(controlType));
        }

        public void RemoveControlById(int controlId)
        {
            _controlManager.RemoveControlByID(controlId);
        }
    }
}
