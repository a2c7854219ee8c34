/*
 * Runs proximity detection on the interop configuration. The managed component list and the two id
 * lists are copied into interop collections. The call is made only when both the settings and the
 * configuration are the expected wrapper types, and each resulting pair is wrapped for return.
 * Otherwise an empty list comes back and distMax and distMin keep the values passed in.
 */
using System.Collections.Generic;
using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Common.Interop.WBConfigMgr;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;
using Melmedex.Study.Core.CfgMgmt.Contracts;
using Melmedex.Study.Core.AnsCoreObjects.Logic;

namespace Melmedex.Study.Core.CfgMgmt.Logic
{
    public class ProximityDetectorWrapper : IProximityDetector
    {
        public ProximityDetectorWrapper()
        {
        }

        public ICollection<IManageProximityPair> DetectProximity(IManageProximityDetectionSettings contactSettings,
            IConfiguration configuration, ICollection<IConfigurationComponent> configurationComponents, ICollection<uint> suppressedComps, ICollection<uint> suppressedBodyRefs,
            double percentDistance, ref double distMax, ref double distMin)
        {
            var wbConfigurationComponents = new WBConfigurationComponentColl();
            foreach (var configComp in configurationComponents)
            {
                // Components that are not ConfigurationComponentWrapper are dropped without
                // notice.
                if (configComp is ConfigurationComponentWrapper configCompWrapper)
                    wbConfigurationComponents.Add(configCompWrapper.WbConfigurationComponent);
            }

            var ansUintCollSuppressedComps = new AnsUINTColl();
            foreach (var suppressedComp in suppressedComps)
                ansUintCollSuppressedComps.Add(suppressedComp);

            var ansUintCollSuppressedBodyRef = new AnsUINTColl();
            foreach (var suppressedBodyRef in suppressedBodyRefs)
                ansUintCollSuppressedBodyRef.Add(suppressedBodyRef);


            // Starts empty, so a mismatched settings or configuration type yields an empty
            // collection rather than null.
            ICollection<IManageProximityPair> proximityPairColl = new List<IManageProximityPair>();
            if (contactSettings is ProximityDetectionSettingsManager proximityDetectionSettingsManager &&
                configuration is ConfigurationWrapper configurationWrapper)
            {
                // distMax and distMin are passed by ref, so the interop call can update the
                // caller's values.
                var proximityPairSet = configurationWrapper.WbConfiguration.DetectProximity2(proximityDetectionSettingsManager.ProximityDetectionSettings, wbConfigurationComponents,
                                    ansUintCollSuppressedComps, ansUintCollSuppressedBodyRef, percentDistance, ref distMax, ref distMin);
                // Indices run from 1 through Count inclusive: with a Count of 3 the loop reads
                // items 1, 2 and 3, and a Count of 0 skips it.
                for (uint proximityPairIndex = 1; proximityPairIndex <= proximityPairSet.Count; proximityPairIndex++)
                {
                    proximityPairColl.Add(AnsCoreObjectsWrapperFactory.CreateInstance(proximityPairSet[proximityPairIndex]));

                }
            }
            return proximityPairColl;
        }
    }
}
