/*
 * Updater exit codes: zero is OK, positive values errors or recovery, negative values runs without
 * update.
 */
namespace Clitch.Updater
{
    public enum UpdaterExitCode
    {
        UpdateServerUnavailable = 4,
        BackupRestored = 3,
        ApplicationStillRunning = 2,
        InvalidArguments = 1,
        OK = 0,
        VersionUpToDate = -1,
        UserCanceledUpdate = -2
    }
}
