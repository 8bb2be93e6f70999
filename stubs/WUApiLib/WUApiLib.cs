// Stand-in for WUApiLib, the COM interop of the Windows Update Agent, which needs Windows.
// Only the members that the program calls. The pending updates come from the text file named by
// the environment variable WUAPILIB_UPDATES, one a line:
// title|size in bytes|auto-selected (1/0)|description|support URL|licence text (empty: none)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace WUApiLib
{
    public interface IUpdate
    {
        string Title { get; }
        string Description { get; }
        string SupportUrl { get; }
        string EulaText { get; }
        decimal MaxDownloadSize { get; }
        bool AutoSelectOnWebSites { get; }
        bool IsHidden { get; }
        bool IsDownloaded { get; }
        bool EulaAccepted { get; }
        void AcceptEula();
    }

    public interface UpdateCollection : IEnumerable
    {
        int Count { get; }
        IUpdate this[int index] { get; }
        int Add(IUpdate value);
    }

    public interface ISearchResult
    {
        UpdateCollection Updates { get; }
    }

    public interface IUpdateSearcher
    {
        ISearchResult Search(string criteria);
    }

    public interface UpdateDownloader
    {
        UpdateCollection Updates { get; set; }
        void Download();
    }

    public interface IUpdateInstallationResult
    {
        int HResult { get; }
    }

    public interface IInstallationResult
    {
        IUpdateInstallationResult GetUpdateResult(int updateIndex);
    }

    public interface IUpdateInstaller
    {
        UpdateCollection Updates { get; set; }
        IInstallationResult Install();
    }

    public class UpdateCollectionClass : UpdateCollection
    {
        private readonly List<IUpdate> updates = new List<IUpdate>();
        public int Count { get { return updates.Count; } }
        public IUpdate this[int index] { get { return updates[index]; } }
        public int Add(IUpdate value) { updates.Add(value); return updates.Count - 1; }
        public IEnumerator GetEnumerator() { return updates.GetEnumerator(); }
    }

    public class UpdateSessionClass
    {
        // Titles installed by this process: a later search no longer finds them (IsInstalled=0).
        private static readonly HashSet<string> installed = new HashSet<string>();

        public IUpdateSearcher CreateUpdateSearcher() { return new Searcher(); }
        public UpdateDownloader CreateUpdateDownloader() { return new Downloader(); }
        public IUpdateInstaller CreateUpdateInstaller() { return new Installer(); }

        private class Update : IUpdate
        {
            public string Title { get; set; }
            public string Description { get; set; }
            public string SupportUrl { get; set; }
            public string EulaText { get; set; }
            public decimal MaxDownloadSize { get; set; }
            public bool AutoSelectOnWebSites { get; set; }
            /// <summary>
            /// Always false in this stub, unlike the Windows Update Agent, where an update can be
            /// hidden.
            /// </summary>
            public bool IsHidden { get { return false; } }
            public bool IsDownloaded { get; set; }
            public bool EulaAccepted { get { return accepted || EulaText == ""; } }
            private bool accepted;
            public void AcceptEula() { accepted = true; }
        }

        private class Searcher : IUpdateSearcher, ISearchResult
        {
            public UpdateCollection Updates { get; private set; }

            /// <summary>
            /// The criteria argument is ignored here, unlike the Windows Update Agent, which
            /// filters on it. Every well-formed line of the file comes back except titles this
            /// process has already installed.
            /// </summary>
            public ISearchResult Search(string criteria)
            {
                string file = Environment.GetEnvironmentVariable("WUAPILIB_UPDATES");
                if (String.IsNullOrEmpty(file) || !File.Exists(file))
                    throw new InvalidOperationException("Windows Update Agent not registered (WUAPILIB_UPDATES: " + file + ")");
                Updates = new UpdateCollectionClass();
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] f = line.Split(new[] { '|' }, 6);
                    if (f.Length < 6 || installed.Contains(f[0]))
                        continue;
                    Updates.Add(new Update { Title = f[0], MaxDownloadSize = decimal.Parse(f[1]), AutoSelectOnWebSites = f[2] == "1", Description = f[3], SupportUrl = f[4], EulaText = f[5] });
                }
                return this;
            }
        }

        private class Downloader : UpdateDownloader
        {
            public UpdateCollection Updates { get; set; }

            /// <summary>
            /// Only flags each update as downloaded, with nothing fetched and no result returned.
            /// The agent's Download fetches the files and returns a download result.
            /// </summary>
            public void Download()
            {
                foreach (Update update in Updates)
                    update.IsDownloaded = true;
            }
        }

        private class Installer : IUpdateInstaller, IInstallationResult
        {
            public UpdateCollection Updates { get; set; }
            private readonly List<int> results = new List<int>();

            /// <summary>
            /// Nothing is installed. The title is only recorded, so later searches in this process
            /// skip it.
            /// </summary>
            public IInstallationResult Install()
            {
                results.Clear();
                foreach (IUpdate update in Updates)
                {
                    bool ok = update.IsDownloaded && update.EulaAccepted;
                    if (ok)
                        installed.Add(update.Title);
                    // E_FAIL: not downloaded, or its licence not accepted.
                    results.Add(ok ? 0 : unchecked((int)0x80004005));
                }
                return this;
            }

            public IUpdateInstallationResult GetUpdateResult(int updateIndex)
            {
                return new Result { HResult = results[updateIndex] };
            }
        }

        private class Result : IUpdateInstallationResult
        {
            public int HResult { get; set; }
        }
    }
}
