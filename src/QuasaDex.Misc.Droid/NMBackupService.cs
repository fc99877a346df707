using QuasaDex.Misc.Core.Backup;

namespace QuasaDex.Misc.Droid
{
    /// <summary>
    /// Android backs up by the app's backup rules, not by a per-file attribute: nothing to mark.
    /// </summary>
    public class NMBackupService : INMBackupService
    {
        /// <summary>
        /// Does nothing with either argument, whatever skipBackup says.
        /// </summary>
        public void SetSkipBackupAttribute(string filename, bool skipBackup)
        {
        }
    }
}
