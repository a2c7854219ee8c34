namespace Melmedex.Study.Core.Contracts.DynamicCommands
{
    /// <summary>
    /// A running command of the program that shows progress.
    /// </summary>
    public interface IDynamicCommand
    {
        void OnProgress(ProgressEventArgs progressEventArgs);
    }
}
