// Stand-in for the native configuration manager and CAD kernel (host), not the product's code:
// proximity detection between the bodies of a configuration.
using System;
using Melmedex.Common.Interop.AnsCoreObjects;

namespace Melmedex.Common.Interop.WBConfigMgr
{
    public partial class WBConfiguration
    {
        public IAnsColl<IAnsProximityPair> DetectProximity2(AnsProximityDetectionSettings settings, WBConfigurationComponentColl components,
            AnsUINTColl suppressedComponentIds, AnsUINTColl suppressedBodyReferenceIds, double percentDistance, ref double distMax, ref double distMin)
        {
            throw new NotImplementedException();
        }
    }
}
