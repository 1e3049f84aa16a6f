using ReactiveUI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using DraneNex;
using QuaroNix;

namespace Bramevel.Types
{
    /// <summary>
    /// Watches input folders for new "Replay*" files, queues them, and imports at most one file per
    /// timer tick into the clip list.
    /// </summary>
    public class MediaImporter
    {
        #region Constructors

        public MediaImporter(RxList<InputPath> inputs, ClipList clips)
        {
            this.clips = clips;

            Populate(inputs);
            AddHandlers();
            queueCheckTimer.Start();

            void AddHandlers()
            {
                // The Forms timer ticks on the UI thread every 500 ms. The Any check skips the
                // import on an empty queue.
                queueCheckTimer.Tick += (_, _) =>
                {
                    if (importQueue.Any())
                    {
                        ImportNextInQueue();
                    }
                };

                // Elapsed fires on a thread-pool thread and only sets the flag that the copy loop
                // polls.
                fileLockedTimeout.Elapsed += (_, _) =>
                {
                    _fileLockTimeoutReached = true;
                };
            }
        }
        #endregion

        #region Properties
        
        // Input directories are watched for new files.
        private List<FileSystemWatcher> inputWatchers = new List<FileSystemWatcher>();

        // Files are queued from areas inside and outside the app.
        // We use a Queue to make the program wait until the files are finished being moved or copied by their sources before attempting to import them.
        // Watchers enqueue on their own threads while the timer reads on the UI thread, hence a concurrent queue.
        private ConcurrentQueue<string> importQueue = new ConcurrentQueue<string>();
        // The program will wait 30 seconds for a locked file to become unlocked
        private System.Timers.Timer fileLockedTimeout = new System.Timers.Timer() { Interval = 30000, AutoReset = false };
        private bool _fileLockTimeoutReached;

        // The Queue is checked at a regular interval.
        private System.Windows.Forms.Timer queueCheckTimer = new System.Windows.Forms.Timer() { Interval = 500 };

        // Reference to the main ClipList instance.
        private ClipList clips;
        /// <summary>
        /// When true, files are copied into "clips" relative to the application path. Otherwise the
        /// clip points at the source file.
        /// </summary>
        public bool CopyImportedFiles;
        #endregion

        #region Methods

        /// <summary>
        /// Each call disposes every previous watcher and creates one per input path that exists
        /// when called.
        /// </summary>
        public void Populate(RxList<InputPath> inputs)
        {
            ClearInputWatches();

            foreach (var input in inputs)
            {
                // Do not attempt to add directories if they do not exist, as this will cause an error thrown
                if (!Directory.Exists(input.Path))
                {
                    continue;
                }

                FileSystemWatcher clipDirWatcher = new FileSystemWatcher()
                {
                    Path = input.Path,
                    // The filter is set before the watcher starts: under Mono a watcher started
                    // without it reports every new file.
                    Filter = "Replay*",
                    EnableRaisingEvents = true
                };

                // Created can fire while the source is still writing the file. The file is only
                // queued here, and the lock wait happens during import.
                clipDirWatcher.Created += (sender, e) =>
                {
                    QueueFileForImport(e.FullPath);
                };

                inputWatchers.Add(clipDirWatcher);
            }

            void ClearInputWatches()
            {
                foreach (var watcher in inputWatchers.ToList())
                {
                    inputWatchers.Remove(watcher);
                    watcher.Dispose();
                }
            }
        }

        /// <summary>
        /// Used by input controls to queue files into the importQueue.
        /// </summary>
        /// <param name="filePath">Path to file.</param>
        public void QueueFileForImport(string filePath)
        {
            // Paths missing at queue time are dropped without notice.
            if (!File.Exists(filePath))
            {
                return;
            }

            importQueue.Enqueue(filePath);
        }// Passes the file path into the queue

        /// <summary>
        /// Attempts to import the first file in the queue. Gets executed every tick of the auto import queue check timer.
        /// </summary>
        private async void ImportNextInQueue()
        {
            // Store the file and path to import
            if (!importQueue.TryDequeue(out string sourceFullPath) || sourceFullPath == null)
            {
                return;
            }

            // The file may have been moved or deleted between queuing and this tick.
            if (!File.Exists(sourceFullPath)) // Only import if the file exists
                return;

            // Assign a new unique Clip Id
            Guid clipId = Guid.NewGuid();

            string clipFullPath;

            if (CopyImportedFiles)
            {
                clipFullPath = CopyFileToLibrary(clipId, sourceFullPath);
            }
            else
            {
                clipFullPath = sourceFullPath;
            }

            // Null means the copy timed out or the copy is missing. The path has already been
            // dequeued and is not retried.
            if (clipFullPath == null)
                return;

            // The thumbnail is generated before the clip is added to the list.
            await Methods.GenerateThumbnail(clipFullPath);

            var clip = new Clip()
            {
                Id = clipId,
                Date = DateTime.Now,
                FileName = Path.GetFileName(clipFullPath),
                FullPath = clipFullPath,
                FileLocation = CopyImportedFiles ? FileLocation.Internal : FileLocation.External
            };

            clips.AddClip(clip);
        }

        /// <summary>
        /// Waits up to 30 seconds for the source to be released, then copies it under a timestamped
        /// name into "clips/". The wait loop runs on the calling thread until the file opens or the
        /// flag is set.
        /// </summary>
        private string CopyFileToLibrary(Guid clipId, string sourceFullPath)
        {
            string copyDestinationLibraryFileName = CreateDestinationFileName(clipId, sourceFullPath);

            // Store file path in 'clips' subdir relative to application path
            string storedFilePath = GlobalStatic.CLIP_DIRECTORY + copyDestinationLibraryFileName;

            // Reset before starting the timer, otherwise a flag left by an earlier timeout would
            // end this wait at once.
            _fileLockTimeoutReached = false;

            fileLockedTimeout.Start();

            while (IsFileLocked(sourceFullPath))
            {
                if (_fileLockTimeoutReached)
                {
                    MessageBox.Show("Clip import timed out.");
                    return null;
                }
            }

            // Stopped so a late Elapsed cannot mark the next import as timed out.
            fileLockedTimeout.Stop();

            // File.Copy throws if the destination exists. The second-resolution time plus an Id
            // prefix keeps names distinct.
            File.Copy(sourceFullPath, storedFilePath);

            return File.Exists(storedFilePath) ? storedFilePath : null;
        }

        /// <summary>
        /// A file counts as locked when it cannot be opened read/write with no sharing. A missing
        /// file throws FileNotFoundException, an IOException, so it also counts as locked. A file
        /// written within the last second counts as still being written, since on Linux another
        /// process's writing does not make the exclusive open fail.
        /// </summary>
        private bool IsFileLocked(string filePath)
        {
            FileStream stream = null;

            FileInfo file = new FileInfo(filePath);

            if (DateTime.UtcNow - file.LastWriteTimeUtc < TimeSpan.FromSeconds(1))
                return true;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                // The file is unavailable because it is:
                // still being written to
                // or being processed by another thread
                // or does not exist (has already been processed)

                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Hyphens replace colons in the time because Windows file names cannot contain colons. The
        /// name ends with the first 6 characters of the Id and the source extension.
        /// </summary>
        private static string CreateDestinationFileName(Guid clipId, string sourceFullPath) => DateTime.Now.ToString(GlobalStatic.FILE_NAME_DATE_FORMAT) + clipId.ToString().Substring(0, 6) + Path.GetExtension(sourceFullPath);
        #endregion
    }
}
