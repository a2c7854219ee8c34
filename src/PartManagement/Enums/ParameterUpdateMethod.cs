namespace Melmedex.Study.Core.PartManagement.Contracts.Enums
{
    /// <summary>
    /// What a geometric source update does with parameter values set in the configuration.
    /// </summary>
    public enum ParameterUpdateMethod
    {
        KeepConfigurationValues,
        UseSourceValues
    }
}
