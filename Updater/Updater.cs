/*
 * Brings a local folder in line with a remote file list. The XML list gives a version and, per
 * file, a relative name, a hash and a download address; local files are hashed with SHA-256 as
 * lowercase hex and compared by name, so the list's hashes must be in that form. The methods share
 * state in fields and are called in order: RetrieveVersionInfo, BuildLocalFileHashes,
 * CompareFileLists, CreateBackup, then PerformUpdate, with RestoreBackup after a failure; skipping
 * a step leaves a field null for the later ones. Ignored paths are never hashed, backed up,
 * deleted or downloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Updater
{
    /// <summary>
    /// Filled by XmlSerializer from the downloaded list; its public fields map to elements of the
    /// same names.
    /// </summary>
    public class VersionInfo
    {
        public string LatestVersion;
        public RemoteFile[] Files;
    }

    public class RemoteFile
    {
        public string Name;
        public string Hash;

        /// <summary>
        /// Either an absolute address or one relative to the folder of the file list.
        /// </summary>
        public string DownloadPath;
    }

    class Updater
    {
        public delegate void FileUpdateEventHandler(object sender, FileUpdateEventArgs e);

        public event FileUpdateEventHandler FileUpdating;
        public event FileUpdateEventHandler FileUpdated;

        public Uri FileListUri
        {
            get;
            private set;
        }

        public string UpdateDirectory
        {
            get;
            private set;
        }

        public List<string> IgnoredPaths
        {
            get;
            private set;
        }

        public Updater(Uri fileListUri, string updateDirectory, List<string> ignoredPaths)
        {
            FileListUri = fileListUri;
            UpdateDirectory = updateDirectory;
            IgnoredPaths = ignoredPaths;
        }


        private const string BACKUP_DIR = "_backup";


        VersionInfo RemoteInfo;
        /// <summary>
        /// Relative path to lowercase hex hash for every local file that isn't ignored.
        /// </summary>
        Dictionary<string, string> LocalFiles;
        /// <summary>
        /// Remote name to download address.
        /// </summary>
        Dictionary<string, string> FilesToUpdate;
        /// <summary>
        /// Relative paths of local files that the remote list doesn't name.
        /// </summary>
        List<string> FilesToDelete;

        public Version RetrieveVersionInfo()
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(VersionInfo));
            using (WebClient Client = new WebClient())
            using (TextReader Reader = new StringReader(Client.DownloadString(FileListUri)))
            {
                // A WebException from the download propagates; the caller turns it into an exit
                // code.
                RemoteInfo = (VersionInfo)Serializer.Deserialize(Reader);
            }

            return new Version(RemoteInfo.LatestVersion);
        }

        public void BuildLocalFileHashes()
        {
            // An old backup is removed first so its copies aren't hashed as local files and then
            // marked for deletion.
            DeleteBackupDirectory();

            LocalFiles = GetLocalFileHashes(UpdateDirectory);
        }

        private Dictionary<string, string> GetLocalFileHashes(string directory)
        {
            Dictionary<string, string> LocalFiles = new Dictionary<string, string>();
            using (SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider())
            {
                foreach (var FilePath in Directory.GetFiles(directory))
                {
                    // Removes the update directory prefix; e.g. "c:\app\lib\x.dll" becomes
                    // "lib\x.dll" when UpdateDirectory is "c:\app\".
                    string RelativeFilePath = FilePath.Replace(UpdateDirectory, "");

                    if (IgnoredPaths.Contains(RelativeFilePath.ToLower()))
                    {
                        continue;
                    }

                    using (FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read))
                    {
                        // BitConverter gives dash-separated uppercase pairs; dropping the dashes
                        // and lower-casing yields 64 hex characters to compare with the list.
                        LocalFiles[RelativeFilePath] = BitConverter.ToString(sha256.ComputeHash(Stream)).Replace("-", "").ToLower();
                    }
                }
            }

            foreach (var SubdirectoryPath in Directory.GetDirectories(directory))
            {
                // An ignored folder is skipped whole, with everything below it.
                if (!IgnoredPaths.Contains(SubdirectoryPath.Replace(UpdateDirectory, "").ToLower()))
                {
                    // Merges the subfolder's entries into this level's; the keys differ because
                    // each is a path under its own folder.
                    LocalFiles = LocalFiles.Union(GetLocalFileHashes(SubdirectoryPath)).ToDictionary(K => K.Key, V => V.Value);
                }
            }

            return LocalFiles;
        }

        public int CompareFileLists()
        {
            // Lower-cased keys and a case-insensitive comparer make names match regardless of
            // case, as Windows paths do.
            Dictionary<string, RemoteFile> RemoteFiles = new Dictionary<string, RemoteFile>(StringComparer.OrdinalIgnoreCase);
            foreach (var File in RemoteInfo.Files)
            {
                RemoteFiles[File.Name.ToLower()] = File;
            }

            FilesToUpdate = new Dictionary<string, string>();
            FilesToDelete = new List<string>();
            foreach (var LocalFile in LocalFiles)
            {
                // Example: a local "app.exe" with another hash is downloaded, a local "old.dll"
                // absent from the list is deleted, and a listed "new.dll" absent locally is
                // downloaded in the next loop.
                if (RemoteFiles.ContainsKey(LocalFile.Key))
                {
                    // File exists both remotely and locally.
                    // Is it outdated?
                    var RemoteFile = RemoteFiles[LocalFile.Key];
                    if (LocalFile.Value != RemoteFile.Hash)
                    {
                        // Yes, the file is outdated.
                        FilesToUpdate[RemoteFile.Name] = RemoteFile.DownloadPath;
                    }

                    // No need to scan the remote file again
                    RemoteFiles.Remove(LocalFile.Key);
                }
                else
                {
                    // File exists locally, but not remotely.
                    // File has to be deleted.
                    FilesToDelete.Add(LocalFile.Key);
                }
            }

            // Only remote files without a local copy are left here; an ignored "logs" skips "logs"
            // and "logs\today.txt" but not "logsold".
            foreach (var File in RemoteFiles)
            {
                // Ignored paths are left alone, even where the list names them.
                if (IgnoredPaths.Any(IgnoredPath => File.Key == IgnoredPath || File.Key.StartsWith(IgnoredPath + Path.DirectorySeparatorChar)))
                {
                    continue;
                }

                // File exists remotely, but not locally.
                // File has to be updated.
                FilesToUpdate[File.Value.Name] = File.Value.DownloadPath;
            }

            // Example: two downloads and one deletion return 3, the number of FileUpdated events
            // PerformUpdate will raise.
            return FilesToUpdate.Count + FilesToDelete.Count;
        }

        /// <summary>
        /// Copies every local file, changed or not, so RestoreBackup can put back any of them;
        /// existing copies are overwritten.
        /// </summary>
        public void CreateBackup()
        {
            DeleteBackupDirectory();

            foreach (var RelativeFilePath in LocalFiles.Keys)
            {
                var OriginalPath = Path.Combine(UpdateDirectory, RelativeFilePath);
                var BackupPath = Path.Combine(UpdateDirectory, Path.Combine(BACKUP_DIR, RelativeFilePath));

                Directory.CreateDirectory(Path.GetDirectoryName(BackupPath));
                File.Copy(OriginalPath, BackupPath, true);
            }
        }

        public void RestoreBackup()
        {
            // The backup is kept when a file could not be restored from it.
            bool Restored = true;
            // The loop goes on after a failed copy so as many files as possible are restored.
            foreach (var RelativeFilePath in LocalFiles.Keys)
            {
                var OriginalPath = Path.Combine(UpdateDirectory, RelativeFilePath);
                var BackupPath = Path.Combine(UpdateDirectory, Path.Combine(BACKUP_DIR, RelativeFilePath));

                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(OriginalPath));
                    File.Copy(BackupPath, OriginalPath, true);
                }
                catch
                {
                    Restored = false;
                }
            }

            if (Restored)
            {
                DeleteBackupDirectory();
            }
        }

        /// <summary>
        /// Turns a list name into a full path and refuses any that leaves the update directory;
        /// e.g. "..\x.dll" under "c:\app\" resolves to "c:\x.dll" and throws.
        /// </summary>
        private string GetPathInUpdateDirectory(string relativePath)
        {
            string BaseDirectory = Path.GetFullPath(UpdateDirectory);
            // The trailing separator keeps "c:\app2\x" from passing as inside "c:\app".
            if (!BaseDirectory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                BaseDirectory += Path.DirectorySeparatorChar;
            }

            string FullPath = Path.GetFullPath(Path.Combine(UpdateDirectory, relativePath));
            if (!FullPath.StartsWith(BaseDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format("File path '{0}' is outside the update directory", relativePath));
            }

            return FullPath;
        }

        private void DeleteBackupDirectory()
        {
            var BackupDir = Path.Combine(UpdateDirectory, BACKUP_DIR);
            if (Directory.Exists(BackupDir))
            {
                Directory.Delete(BackupDir, true);
            }
        }

        public void PerformUpdate()
        {
            // Downloads come before deletions, and each file is bracketed by FileUpdating and
            // FileUpdated.
            foreach (var Element in FilesToUpdate)
            {
                if (FileUpdating != null)
                {
                    FileUpdating(this, new FileUpdateEventArgs(Element.Key));
                }

                string DownloadAddress = Element.Value;
                if (!DownloadAddress.Contains("://"))
                {
                    // A relative entry such as "bin/app.exe" is appended to the list's address
                    // with its file name removed, so it resolves in the list's folder.
                    DownloadAddress = FileListUri.AbsoluteUri.Replace(Path.GetFileName(FileListUri.LocalPath), "") + DownloadAddress;
                }

                Utils.DownloadFile(DownloadAddress, GetPathInUpdateDirectory(Element.Key));

                if (FileUpdated != null)
                {
                    FileUpdated(this, new FileUpdateEventArgs(Element.Key));
                }
            }

            foreach (var File in FilesToDelete)
            {
                if (FileUpdating != null)
                {
                    FileUpdating(this, new FileUpdateEventArgs(File));
                }

                // A delete that throws ends the update, and the caller then restores the backup.
                System.IO.File.Delete(Path.Combine(UpdateDirectory, File));

                if (FileUpdated != null)
                {
                    FileUpdated(this, new FileUpdateEventArgs(File));
                }
            }

            // Reached only when every step succeeded; after an exception the backup stays for
            // RestoreBackup.
            DeleteBackupDirectory();
        }
    }
}
