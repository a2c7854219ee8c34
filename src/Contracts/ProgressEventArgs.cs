using System;

namespace Melmedex.Study.Core.Contracts
{
    /// <summary>
    /// A progress report: the total reached so far and a message.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(double progress, string message)
        {
            Progress = progress;
            Message = message;
        }

        public double Progress { get; private set; }

        public string Message { get; private set; }
    }
}
