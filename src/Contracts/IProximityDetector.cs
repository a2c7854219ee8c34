using System.Collections.Generic;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;

namespace Melmedex.Study.Core.CfgMgmt.Contracts
{
    /// <summary>
    /// Finds the pairs of bodies that lie close to each other.
    /// </summary>
    public interface IProximityDetector
    {
        ICollection<IManageProximityPair> DetectProximity(IManageProximityDetectionSettings contactSettings,
            IConfiguration configuration, ICollection<IConfigurationComponent> configurationComponents, ICollection<uint> suppressedComps, ICollection<uint> suppressedBodyRefs,
            double percentDistance, ref double distMax, ref double distMin);
    }
}
