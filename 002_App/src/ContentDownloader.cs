/*
 * Checks for an application update in the background and, once the user agrees, downloads the
 * listed files one after another. RunJob waits for readiness and then calls CheckForUpdate.
 * CheckForUpdate builds the UpdateClient held in client, skips the download when a matching
 * installed copy verifies, and asks the user before calling StartDownload. StartDownload writes
 * the manifest and starts the first file, and each completion callback starts the next file with
 * the same DownloadState. The sink taken by EnsureSink is released when a download fails or after
 * the last file completes.
 */
using App.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

public sealed class ContentDownloader : ProgressWorker
{
    /// <summary>
    /// Progress shared by the whole chain of downloads; one instance travels as the user state of
    /// every file download.
    /// </summary>
    private sealed class DownloadState : RecordBase
    {
        private int currentIndex;
        /// <summary>
        /// Holds the summed GetRevision values from GetTotalSize, not a count of files, and serves
        /// as the divisor in ProgressPercent.
        /// </summary>
        private int totalFiles;
        private long totalBytesDone;
        private long currentFileBytes;

        public int CurrentIndex() => this.currentIndex;
        public void CurrentIndex(int value) => this.currentIndex = value;

        public int TotalFiles() => this.totalFiles;
        public void TotalFiles(int value) => this.totalFiles = value;

        public long TotalBytesDone() => this.totalBytesDone;
        public void TotalBytesDone(long value) => this.totalBytesDone = value;

        public long CurrentFileBytes() => this.currentFileBytes;
        public void CurrentFileBytes(long value) => this.currentFileBytes = value;

        /// <summary>
        /// Percent of the summed size done, counting finished files plus the current file's bytes,
        /// capped at 100; for example TotalFiles 1000, TotalBytesDone 400 and CurrentFileBytes 99
        /// give (500 / 1000) * 100 = 50.
        /// </summary>
        public int ProgressPercent()
        {
            return Math.Min((int)((this.TotalBytesDone() + this.CurrentFileBytes() + 1) / (double)(this.TotalFiles()) * 100d), 100);
        }

        public DownloadState() : base() { }
    }

    /// <summary>
    /// Set by CheckForUpdate and read by every download step, so each new check replaces the client
    /// the callbacks use.
    /// </summary>
    private UpdateClient client;

    public ContentDownloader()
    {
        this.SetStatusText(MessageResources2.nbs());
    }

    /// <summary>
    /// Adds the GetRevision value of each file, which the download code treats as that file's size;
    /// returns 0 when no client has been set.
    /// </summary>
    public int GetTotalSize()
    {
        int total = 0;
        if (this.GetClient() is not null)
        {
            foreach (FileRecord file in this.GetClient().GetFiles())
            {
                total = total + file.GetRevision();
            }
        }
        return total;
    }

    private UpdateClient GetClient() => this.client;
    private void SetClient(UpdateClient value) => this.client = value;

    /// <summary>
    /// Returns null at once while GlobalState.IsActive is true, and null again after the update
    /// check otherwise.
    /// </summary>
    public override object RunJob()
    {
        if (GlobalState.IsActive())
        {
            return null;
        }

        // After a fixed 5 second delay, waits up to 60 more seconds, one per attempt, for IsReady to
        // turn true, then proceeds either way.
        int attempts = 60;
        Thread.Sleep(5000);
        while (!PrinterHelper.IsReady() && attempts > 0)
        {
            Thread.Sleep(1000);
            attempts = attempts - 1;
        }
        UpdateChecker.CheckForUpdates();
        // The download prompt is reached only when auto-update is on in the startup settings and
        // the application may start.
        if (AppHost.GetUserSettings().GetStartupSettings().AutoUpdate && AppHost.CanStartApplication())
        {
            this.CheckForUpdate();
        }

        return null;
    }

    private bool StartDownload()
    {
        // Taken before the try; only OnDownloadCompleted releases it, on failure or after the last
        // file.
        this.EnsureSink();
        try
        {
            this.GetClient().EnsureVersionDirectory();
            System.IO.File.WriteAllText(this.GetClient().GetVersionDirectory().Combine(UpdateClient.Paths.ManifestFile).ToString(), this.GetClient().GetManifestXml());
            DownloadState newState = new DownloadState();
            newState.TotalFiles(this.GetTotalSize());
            DownloadState state = newState;
            // Only the first file is started here; OnDownloadCompleted starts each following one,
            // and true is returned even when the list is empty.
            if (this.GetClient().GetFiles().Count > 0)
            {
                state.CurrentIndex(0);
                this.GetClient().WriteLog(CacheDecoder.LookupString(1405778590) + this.GetClient().GetPackageName() + this.GetClient().GetFiles()[state.CurrentIndex()].GetTitle());
                this.DownloadFile(this.GetClient().GetFiles()[state.CurrentIndex()], state, this.OnDownloadProgress, this.OnDownloadCompleted);
            }

            return true;
        }
        catch (TaskCanceledException)
        {
            // Cancellation returns false without logging, unlike other failures.
            return false;
        }
        catch (Exception ex)
        {
            this.GetClient().WriteLog(CacheDecoder.LookupString(1405778663), ex);
            return false;
        }
    }

    public void CheckForUpdate()
    {
        try
        {
            // A fresh client is built on every check, replacing any earlier one.
            this.SetClient(new UpdateClient(UpdateClient.GetPlatformTag(), UpdateClient.BuildResourceUrl(), CacheDecoder.LookupString(1405695100)));
            if (this.GetClient().HasFiles() && this.GetClient().HasValidExecutable() && this.GetClient().IsUpdateAvailable())
            {
                UpdateClient installed;
                bool expected;
                bool upToDate = false;
                installed = UpdateClient.FindLatestInstalled();
                // Counts as already installed only when the latest installed copy has the same
                // major and minor version, an identical manifest, and files that pass
                // VerifyAllFiles.
                if ((installed != null && installed.GetMajorVersion() == this.GetClient().GetMajorVersion()) && installed.GetMinorVersion() == this.GetClient().GetMinorVersion() && installed.GetManifestXml() == this.GetClient().GetManifestXml() && installed.VerifyAllFiles())
                {
                    upToDate = true;
                }

                if (!upToDate)
                {
                    bool? answer = null;
                    Nullable<bool> dialogResult = answer;
                    // The dialog runs through the UI dispatcher, and its result comes back through
                    // the captured dialogResult variable.
                    AppHost.GetUiDispatcher().Invoke(delegate()
                    {
                        LinkDialog dialog = new LinkDialog(this.GetClient());
                        dialogResult = dialog.ShowDialog();
                    });
                    answer = dialogResult;
                    expected = true;
                    // Only a true result continues; false or null from the dialog means the user
                    // declined.
                    if ((answer.GetValueOrDefault() == expected) & answer.HasValue)
                    {
                        // When CanUseOffline is true, a second Yes/No question can veto the dialog's
                        // acceptance.
                        if (PrinterHelper.CanUseOffline() && AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.nbq(), null, null, MessageOptions.YesNo) != DialogResult.Yes)
                        {
                            dialogResult = false;
                        }

                        answer = dialogResult;
                        expected = true;
                        if ((answer.GetValueOrDefault() == expected) & (answer.HasValue != false))
                        {
                            this.StartDownload();
                        }
                    }
                }
            }
        }
        catch (TaskCanceledException)
        {
        }
        catch (Exception ex)
        {
            // Cancellation is swallowed silently and any other failure is only logged, so no error
            // reaches the caller.
            Logger.Log(CacheDecoder.LookupString(1405778649), ex, Logger.LogOptions.None);
        }
    }

    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        DownloadState state = e.UserState as DownloadState;
        // BytesReceived covers only the current file, so it replaces CurrentFileBytes rather than
        // adding to it.
        state.CurrentFileBytes(e.BytesReceived);
        this.ReportPercent(state.ProgressPercent());
    }

    private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        DownloadState state = e.UserState as DownloadState;
        // Without a DownloadState the chain cannot continue; this path logs and returns without
        // releasing the sink.
        if (state is null)
        {
            Logger.Log(CacheDecoder.LookupString(1405778606), e.UserState, null, Logger.LogOptions.None);
            return;
        }

        // A failure or cancellation ends the chain; a cancel with no Error is logged as a new
        // OperationCanceledException.
        if (e.Error != null || e.Cancelled)
        {
            this.GetClient().WriteLog(CacheDecoder.LookupString(1405778663), e.Error ?? new OperationCanceledException());
            this.ReleaseSink();
            return;
        }

        state.TotalBytesDone(state.TotalBytesDone() + this.GetClient().GetFiles()[state.CurrentIndex()].GetRevision());
        // With three files, completion of index 0 or 1 starts the next index, while completion of
        // index 2 resolves targets, verifies and releases the sink.
        if (state.CurrentIndex() == this.GetClient().GetFiles().Count - 1)
        {
            this.GetClient().ResolveFileTargets();
            if (this.GetClient().VerifyAllFiles())
            {
                // The information message appears only when all files verify; the sink is released
                // either way.
                AppHost.ShowErrorMessage(LogLevel3.Information, MessageResources2.nbr(), this.GetClient().GetResourceUrl(), null, MessageOptions.None);
            }
            this.ReleaseSink();
        }
        else
        {
            DownloadState next = state;
            int index = next.CurrentIndex();
            next.CurrentIndex(index + 1);
            this.DownloadFile(this.GetClient().GetFiles()[state.CurrentIndex()], state, this.OnDownloadProgress, this.OnDownloadCompleted);
        }
    }

    /// <summary>
    /// The state goes in as the user state, which is how both handlers get it back from
    /// e.UserState.
    /// </summary>
    private void DownloadFile(FileRecord file, RecordBase state, DownloadProgressChangedEventHandler progress, AsyncCompletedEventHandler completed)
    {
        NetworkHelper.DownloadFileWithProgress(state, this.GetClient().GetPackageName(), file.GetTitle(), ProxySettings.GetProxy2(), file.GetLocation().ToString(), progress, completed);
    }
}
