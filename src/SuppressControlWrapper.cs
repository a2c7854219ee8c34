/*
 * Presents an interop suppress control as ISuppressControl, converting its component collection in
 * both directions. Reading wraps every interop component through ConfigMgrWrapperFactory. Writing
 * replaces the interop collection with the unwrapped SuppressComponent instances.
 */
using System.Collections.Generic;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class SuppressControlWrapper : ISuppressControl
    {
        private readonly IWBSuppressControl _wbSuppressControl;

        public SuppressControlWrapper(IWBConfigureControl iWbConfigureControl)
        {
            // The "as" cast leaves the field null when the given control does not implement
            // IWBSuppressControl.
            _wbSuppressControl = iWbConfigureControl as IWBSuppressControl;
        }

        /// <summary>
        /// The getter returns a new list, so adding to or removing from it does not change the
        /// control; the list has to be assigned back through the setter.
        /// </summary>
        public List<ISuppressComponent> Components
        {
            get
            {
                var anSuppressedComponents = _wbSuppressControl.Components;

                var components = new List<ISuppressComponent>();

                // The interop collection is 1-based; each item is wrapped through the factory.
                for (uint i = 1; i <= anSuppressedComponents.Count; i++)
                {
                    components.Add(ConfigMgrWrapperFactory.CreateInstance(anSuppressedComponents[i]));
                }

                return components;
            }

            set
            {
                // A fresh interop collection replaces the control's whole component set. Items
                // that are not SuppressComponent are dropped, so an empty list, or one without
                // any, clears it.
                var suppressComponentColl = new WBSuppressComponentColl();

                foreach (var suppressComponent in value)
                {
                    if (suppressComponent is SuppressComponent wrapper)
                        suppressComponentColl.Add(wrapper.WbSuppressComponent);
                }

                _wbSuppressControl.Components = suppressComponentColl;
            }
        }
    }
}
