/*
 * Wraps an interop IWBSuppressComponent, creating a WBSuppressComponent when none is injected. Its
 * configuration component can only be set, and only from a ConfigurationComponentWrapper.
 */
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.CfgMgmt.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    /// <inheritdoc cref="ISuppressComponent" />
    public class SuppressComponent : ISuppressComponent
    {
        private readonly IWBSuppressComponent _wbSuppressComponent;

        public SuppressComponent() : this(new WBSuppressComponent())
        {
        }

        public SuppressComponent(IWBSuppressComponent wbSuppressComponent)
        {
            _wbSuppressComponent = wbSuppressComponent;
        }

        public IWBSuppressComponent WbSuppressComponent => _wbSuppressComponent;

        public IConfigurationComponent ConfigurationComponent
        {
            set
            {
                // Any other IConfigurationComponent, or null, fails the pattern match and leaves
                // the interop component unchanged without raising an error.
                if (value is ConfigurationComponentWrapper configurationComponentWrapper)
                    WbSuppressComponent.ConfigurationComponent = configurationComponentWrapper.WbConfigurationComponent;
            }
        }
    }
}
