using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Velrinex.Client.Common.Logging;
using Velrinex.Client.Common.Utils.Helpers;
using Velrinex.Types;

namespace Velrinex.Client.Common.Helpers.Instruments
{
    /// <summary>
    /// Tracks one checked-out file; Dispose detaches the watcher and drops all registered handlers.
    /// </summary>
    public class CheckedOutDocumentItem : IDisposable
    {
        private string _guid;
        private string _Path;
        private string _RealDocumentGuid;
        private bool _IsModifiedLocally;
        private string _originalMd5;
        private bool isWatching;
        private DelayHelper delayHelper;

        public CheckedOutDocumentItem(string guid, string path)
        {
            this.Guid = guid;
            this.Path = path;
        }

        /// <summary>
        /// Guid des Auschecken
        /// </summary>
        public string Guid
        {
            get => _guid;
            private set => _guid = value;
        }

        /// <summary>
        /// Pfad ins Nirwana
        /// </summary>
        public string Path
        {
            get => _Path;
            private set => _Path = value;
        }

        /// <summary>
        /// der Guid des "realen" Dokumentes. Kann auch null sein!
        /// </summary>
        public string? RealDocumentGuid
        {
            get => _RealDocumentGuid;
            set => _RealDocumentGuid = value;
        }

        /// <summary>
        /// The GUID of the document's row in the files table.
        /// </summary>
        public string? FileGuid { get; set; }

        /// <summary>
        /// wurde das Dokument verändert?
        /// </summary>
        public bool IsModifiedLocally
        {
            get => _IsModifiedLocally;
            private set => _IsModifiedLocally = value;
        }

        /// <summary>
        /// der ursprüngliche Md5-Hash der lokalen Datei
        /// </summary>
        public string? OriginalMd5
        {
            get => _originalMd5;
            set
            {
                // Setting the same value again is ignored, and the first assignment is silent;
                // only replacing an existing hash is logged, with both old and new values.
                if (_originalMd5 == value)
                    return;

                if (_originalMd5 == null)
                {
                    _originalMd5 = value;
                    return;
                }

                Log.Scope(this).Info("Md5 geändert", new ForStackTraceException().WithData(new {t1 = _originalMd5, t2 = value}));
                _originalMd5 = value;
            }
        }

        /// <summary>
        /// der handler, der ausgelöst wird, wenn die Datei geändert wird
        /// </summary>
        private event Action FileChanged;

        public void AddFileChangedHandler(Action handler, bool executeIfAlreadyChanged = false)
        {
            // Once the file is known to be modified, new handlers are not stored; they run
            // immediately only when executeIfAlreadyChanged is set, otherwise they are dropped.
            var alreadyChanged = this.IsModifiedLocally;
            if (!alreadyChanged)
            {
                this.FileChanged += handler;
                this.WatchFile();
            }
            else if (executeIfAlreadyChanged)
                handler();
        }

        private FileSystemWatcher Watcher { get; set; }

        /// <summary>
        /// einen Watcher auf die Datei setzen
        /// </summary>
        private void WatchFile()
        {
            // The flag is set before the background task starts, so repeated handler registrations
            // create at most one watcher.
            if (this.isWatching)
                return;

            this.isWatching = true;
            // Hashing and watcher setup run off the caller's thread; failures there are only
            // logged and reset the watching state.
            Task.Run(() => this.WatchFileImpl());
        }

        /// <summary>
        /// einen Watcher auf die Datei setzen
        /// </summary>
        private void WatchFileImpl()
        {
            try
            {
                // Keeps a hash already set from outside; the file is hashed only when none is
                // known, so the baseline is the content at the moment watching starts.
                this.OriginalMd5 = this.OriginalMd5 ?? DocumentManager.CalcFormattedFileMD5(this.Path);
                var directoryName = System.IO.Path.GetDirectoryName(this.Path);
                var fileName = System.IO.Path.GetFileName(this.Path);
                // The filter is the bare file name within its directory, and only last-write
                // changes are reported.
                this.Watcher = new FileSystemWatcher
                {
                    Path = directoryName,
                    NotifyFilter = NotifyFilters.LastWrite,
                    Filter = fileName
                };

                Watcher.Changed += OnChanged;
                Watcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                Log.Scope(this).Error(ex);
                // Resets isWatching, so a later AddFileChangedHandler can try to watch again.
                this.UnWatchFile();
            }
        }

        /// <summary>
        /// kein Watcher auf der Datei
        /// </summary>
        private void UnWatchFile()
        {
            // Cleared even when no watcher exists, which allows a later retry after a failed
            // setup.
            this.isWatching = false;
            if (Watcher == null)
                return;

            Watcher.Changed -= OnChanged;
            Watcher.EnableRaisingEvents = false;
            Watcher.Dispose();
            Watcher = null;
        }

        private DelayHelper DelayHelper => delayHelper ?? (delayHelper = new DelayHelper());

        /// <summary>
        /// eine Änderung hat stattgefunden
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private async void OnChanged(object source, FileSystemEventArgs e)
        {
            //der Watcher löst immer zwei Events auf (create, write); Delay dazwischen, sonst haben wir einen Berggusch
            if (await this.DelayHelper.Delay(100))
                this.OnChangedImpl(source, e);
        }

        /// <summary>
        /// eine Änderung hat stattgefunden
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnChangedImpl(object source, FileSystemEventArgs e)
        {
            Log.Scope(this).Info($"{nameof(OnChanged)} arrived! {e.FullPath}, Thread {Thread.CurrentThread.ManagedThreadId}");
            this.CheckIfChanged();
        }

        /// <summary>
        /// Prüft, ob sich die Datei verändert hat.
        /// </summary>
        public bool CheckIfChanged()
        {
            try
            {
                var md5Actual = DocumentManager.CalcFormattedFileMD5(this.Path);

                Log.Scope(this).Warn("MD5 der lokalen Datei ermittelt");
                Log.Scope(this).Warn("Vergleiche mit dem ursprünglichen MD5");

                // A file that cannot be read throws into the catch below; the modified flag then
                // keeps its previous value and watching stops.
                this.IsModifiedLocally = this.OriginalMd5 != md5Actual;
                if (!this.IsModifiedLocally)
                    return false;

                // Watching stops before the handlers run, so later writes to the same file raise
                // no further notifications; IsModifiedLocally stays true after this.
                this.UnWatchFile();
                // Copying the delegate first means a concurrent Dispose clearing the event cannot
                // leave a null reference between the check and the call.
                var h = this.FileChanged;
                if (h != null)
                    h();
                return true;
            }
            catch (Exception ex)
            {
                Log.Scope(this).Error(ex);
                this.UnWatchFile();
                return false;
            }
        }

        public override string ToString()
        {
            return string.Format("checked Out {0}, Path = {1}, Changed = {2}, RealDocument = {3}, Md5 = {4}", this.Guid, this.Path, this.IsModifiedLocally, this.RealDocumentGuid, this.OriginalMd5);
        }

        public void Dispose()
        {
            try
            {
                this.UnWatchFile();
                this.FileChanged = null;
            }
            catch (Exception ex)
            {
                Log.Scope(this).Error(ex);
            }
        }
    }
}
