using Melmedex.Common.Interop.AnsCoreObjects;
using Melmedex.Study.Core.AnsCoreObjects.Contracts;

namespace Melmedex.Study.Core.AnsCoreObjects.Logic
{
    /// <summary>
    /// Holds the native settings of a proximity detection.
    /// </summary>
    public class ProximityDetectionSettingsManager : IManageProximityDetectionSettings
    {
        public AnsProximityDetectionSettings ProximityDetectionSettings { get; } = new AnsProximityDetectionSettings();
    }
}
