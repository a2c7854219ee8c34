/*
 * Wraps an interop move-rotate component and exposes its configuration component and transform in
 * the study's own types, converting on every get and set. The reference-manager constructor
 * creates a new WBMoveRotateComponent through the other constructor. It then stores the manager,
 * which the ConfigurationComponent getter passes when wrapping the interop component.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Libraries.MathObjects;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.AnsCoreObjects.Logic;
using Melmedex.Study.Core.ReferenceManager.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <summary>
    /// MoveRotateComponent wrapper class
    /// </summary>
    public class MoveRotateComponent : IMoveRotateComponent
    {
        private readonly IWrapReferenceManager _referenceManager;

        private readonly IWBMoveRotateComponent _wbMoveRotateComponent;

        /// <summary>
        /// Chains to the other constructor first, so the interop object is set before the reference
        /// manager is stored.
        /// </summary>
        public MoveRotateComponent(IWrapReferenceManager referenceManager)
            :this(new WBMoveRotateComponent())
        {
            _referenceManager = referenceManager;
        }

        public MoveRotateComponent(IWBMoveRotateComponent wbMoveRotateComponent)
        {
            _wbMoveRotateComponent = wbMoveRotateComponent;
        }

        /// <summary>
        /// Interop interface
        /// </summary>
        public IWBMoveRotateComponent WbMoveRotateComponent => _wbMoveRotateComponent;

        /// <summary>
        /// Configuration component, not null
        /// </summary>
        public IConfigurationComponent ConfigurationComponent {
            get => ConfigMgrWrapperFactory.CreateInstance(WbMoveRotateComponent.ConfigurationComponent, _referenceManager);
            set {
                // Only a ConfigurationComponentWrapper carries an interop component to assign; any
                // other value, null included, leaves the current one unchanged.
                if (value is ConfigurationComponentWrapper configurationComponent)
                {
                    WbMoveRotateComponent.ConfigurationComponent = configurationComponent.WbConfigurationComponent;
                }
            }
        }

        /// <summary>
        /// Transform4x4
        /// </summary>
        public Transform4x4 Transform
        {
            // Both accessors convert between the interop transform and Transform4x4 on each call,
            // and nothing is cached.
            get => MathObjectsWrapperFactory.ConvertAnsTransformToTransform4x4(WbMoveRotateComponent.Transform);
            set => WbMoveRotateComponent.Transform = MathObjectsWrapperFactory.ConvertTransform4x4ToAnsTransform(value);
        }
    }
}
