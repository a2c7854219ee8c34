namespace Melmedex.Study.Core.AnsCoreObjects.Contracts
{
    /// <summary>
    /// The settings of a proximity detection.
    /// </summary>
    public interface IManageProximityDetectionSettings
    {
    }
}
