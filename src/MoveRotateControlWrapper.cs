/*
 * Passes a list of move-rotate components to an interop move-rotate control, which it gets by
 * casting the configure control given at construction.
 */
using System.Collections.Generic;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class MoveRotateControlWrapper : IMoveRotateControl
    {
        // The move rotate control interop object.
        private readonly IWBMoveRotateControl _wbMoveRotateControl;

        public MoveRotateControlWrapper(IWBConfigureControl wbConfigureControl)
        {
            _wbMoveRotateControl = wbConfigureControl as IWBMoveRotateControl;
        }

        /// <summary>
        /// List of Cfg component ids eligible for MoveRotate operation.
        /// </summary>
        public List<IMoveRotateComponent> Components
        {
            set
            {
                var wbMoveRotateComponentColl = new WBMoveRotateComponentColl();
                // Items that are not MoveRotateComponent are skipped, so the interop collection
                // can be shorter than the list.
                foreach (var item in value)
                {
                    if (item is MoveRotateComponent wrapper)
                        wbMoveRotateComponentColl.Add(wrapper.WbMoveRotateComponent);
                }
                // Each set replaces the whole collection, and the property has no getter.
                _wbMoveRotateControl.Components = wbMoveRotateComponentColl;
            }
        }
    }
}
