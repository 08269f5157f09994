/*
 * Watches one status text file and reports each new reading of it through the OnTDBStatusChanged
 * event. Start loads settings from Watcher.config into a static that the parsing code also reads,
 * checks that the status file exists in the configured folder, and runs a BackgroundWorker. The
 * worker raises the event once with a first reading, then keeps a FileSystemWatcher alive until
 * cancelled. A change raises the event with a fresh StatusWatcher, while deletion or renaming
 * raise it with null and turn notifications off. Stop cancels the worker and waits for it.
 */
using System.Threading;
using System.ComponentModel;
using System.IO;
using LORDELIX.Opus.TDBridgeWatcher.Objects;
using LORDELIX.Opus.TDBridgeWatcher.Configuration;

namespace LORDELIX.Opus.TDBridgeWatcher
{
    public class Watcher
    {
        #region "Events"
        /// <summary>
        /// Raised on the worker thread and on FileSystemWatcher callback threads, not on the thread
        /// that called Start, and with null when the file is gone.
        /// </summary>
        public event Delegate_OnTDBStatusChanged OnTDBStatusChanged;
        #endregion

        #region "Delegates"
        public delegate void Delegate_OnTDBStatusChanged(StatusWatcher statusWatcher);
        #endregion

        #region "Variablen"
        // Der Watcher der die TDBStatus.txt in Anspruch nimmt
        BackgroundWorker _bwWatchStatus = null;
        // Der Pfad zur TDBStatus.txt
        string _statusFilePath;
        /// <summary>
        /// True while DoWork runs its polling loop. Stop spins on it until the file watcher has
        /// been disposed.
        /// </summary>
        bool _working;
        /// <summary>
        /// Static, so all Watcher instances share one settings object and the last Start overwrites
        /// it. StatusWatcher reads it through Settings when it builds Error objects.
        /// </summary>
        static Settings _settingsObject;
        #endregion
        #region "Eigenschaften"
        /// <summary>
        /// Stellt die aktuellen Einstellungen des MonitorManagers dar
        /// </summary>
        public static Settings Settings
        {
            get { return _settingsObject; }
        }
        #endregion

        #region "Konstruktoren"
        public Watcher()
        {
            _bwWatchStatus = null;
        }
        #endregion

        #region "Methoden"
        /// <summary>
        /// Startet das überwachen der TDB_Status.txt
        /// </summary>
        public bool Start(string directory)
        {
            // Loaded on every call, before the already-running check, so a second Start refreshes
            // the settings even though it starts nothing.
            _settingsObject = Settings.Read(directory + Path.DirectorySeparatorChar + "Watcher.config");
            if (_bwWatchStatus != null)
            {
                return true;
            }
            // ohne Event läuft da auch nichts
            if (this.OnTDBStatusChanged == null)
            {
                // With no subscriber nothing starts and false is returned, so handlers must be
                // attached before Start.
                return false;
            }

            var fullPath = $"{_settingsObject.MonitoringDirectory}{Path.DirectorySeparatorChar}TDBStatus.txt";
            if (!File.Exists(fullPath))
            {
                return false;
            }
            // Set only by a Start that goes on to create a worker; while one runs, later Starts
            // return before this line.
            _statusFilePath = fullPath;

            #region "BackgroundWorker einstellen"
            _bwWatchStatus = new BackgroundWorker();
            _bwWatchStatus.DoWork += this.bwWatchStatus_DoWork;
            _bwWatchStatus.RunWorkerCompleted += this.bwWatchStatus_RunWorkerCompleted;
            _bwWatchStatus.WorkerSupportsCancellation = true;
            _bwWatchStatus.RunWorkerAsync();
            #endregion
            return true;
        }
        void bwWatchStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            // The first reading is reported before the FileSystemWatcher exists, so a change made
            // in between raises no event.
            _working = true;
            // Dieses TDBStatus.txt ist jeweils auch komplett auszulesen
            OnTDBStatusChanged(new StatusWatcher(_statusFilePath));
            // Filewatcher starten
            FileSystemWatcher mFileSystemWatcher = new FileSystemWatcher(Path.GetDirectoryName(_statusFilePath), Path.GetFileName(_statusFilePath));
            mFileSystemWatcher.Changed += this.TDBStatus_Changed;
            mFileSystemWatcher.Renamed += this.TDBStatus_Renamed;
            mFileSystemWatcher.Deleted += this.TDBStatus_Deleted;
            mFileSystemWatcher.EnableRaisingEvents = true;
            do
            {
                // Cancellation is checked every 100 ms, so Stop can wait about that long for the
                // shutdown.
                Thread.Sleep(100);
            } while (!((BackgroundWorker)sender).CancellationPending);
            // Filewatcher beenden
            _working = false;
            mFileSystemWatcher.EnableRaisingEvents = false;
            mFileSystemWatcher.Dispose();
            mFileSystemWatcher = null;
        }
        private void bwWatchStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Also cleared here so that Stop's wait loop ends when DoWork stops early by an
            // exception, for example one thrown by a subscriber.
            _working = false;
        }
        void TDBStatus_Changed(object sender, FileSystemEventArgs e)
        {
            // Raising is paused during the parse and for one second after it, so a burst of
            // notifications from one write gives one reading. Changes made in that window are not
            // reported.
            FileSystemWatcher mFileSystem = sender as FileSystemWatcher;
            if (mFileSystem == null)
            {
                return;
            }
            // Stop File watchen
            mFileSystem.EnableRaisingEvents = false;
            // Dieses TDBStatus.txt ist jeweils auch komplett auszulesen
            OnTDBStatusChanged(new StatusWatcher(_statusFilePath));
            // Kurz warten zum einlesen
            Thread.Sleep(1000);
            // Start File watchen
            mFileSystem.EnableRaisingEvents = true;
        }
        void TDBStatus_Deleted(object sender, FileSystemEventArgs e)
        {
            FileSystemWatcher mFileSystem = sender as FileSystemWatcher;
            if (mFileSystem == null)
            {
                return;
            }
            // Stop File watchen
            mFileSystem.EnableRaisingEvents = false;
            // Raising stays off, so no further events arrive until Stop and Start are called
            // again.
            OnTDBStatusChanged(null);
        }
        void TDBStatus_Renamed(object sender, RenamedEventArgs e)
        {
            FileSystemWatcher mFileSystem = sender as FileSystemWatcher;
            if (mFileSystem == null)
            {
                return;
            }
            // Stop File watchen
            mFileSystem.EnableRaisingEvents = false;
            // Handled like deletion: a renamed file counts as gone.
            OnTDBStatusChanged(null);
        }

        /// <summary>
        /// Beendet das überwachen der TDB_Status.txt
        /// </summary>
        public void Stop()
        {
            if (_bwWatchStatus != null)
            {
                // CancelAsync only sets the flag that DoWork polls; the loop below blocks the
                // caller until DoWork has disposed the watcher and cleared _working.
                _bwWatchStatus.CancelAsync();
                while (_working)
                {
                    Thread.Sleep(10);
                }
                try
                {
                    // Clearing the field lets a later Start build a new worker. An exception from
                    // Dispose skips the clearing and is swallowed.
                    _bwWatchStatus.Dispose();
                    _bwWatchStatus = null;
                }
                catch
                {
                }
            }
        }
        #endregion
    }
}
