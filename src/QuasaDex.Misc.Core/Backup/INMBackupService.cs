/*
 * Sets, for each file name, a flag saying whether that file skips backup.
 */
namespace QuasaDex.Misc.Core.Backup
{
    public interface INMBackupService
    {
        void SetSkipBackupAttribute(string filename, bool skipBackup);
    }
}
