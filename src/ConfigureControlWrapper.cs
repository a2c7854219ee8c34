/*
 * Adapts a raw IWBConfigureControl to IConfigureControl, exposing its ID and a write-only
 * suppression flag.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class ConfigureControlWrapper : IConfigureControl
    {
        private readonly IWBConfigureControl _wbConfigureControl;

        public ConfigureControlWrapper(IWBConfigureControl wbConfigureControl)
        {
            _wbConfigureControl = wbConfigureControl;
        }

        public bool IsSuppressed
        {
            set
            {
                // The raw control stores the flag as an int, 1 for true and 0 for false.
                _wbConfigureControl.IsSuppressed = value ? 1 : 0;
            }
        }

        public int Id
        {
            get { return _wbConfigureControl.ID; }
        }
    }
}
