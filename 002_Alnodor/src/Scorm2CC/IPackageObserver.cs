namespace Alnodor.Scorm2CC
{
    using System;

    /// <summary>
    /// Receives progress updates.
    /// </summary>
    public interface IPackageObserver
    {
        /// <summary>
        /// Called to report progress and the current status.
        /// </summary>
        void Callback(int progress, String status);
    }
}
