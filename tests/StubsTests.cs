using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Classes;
using Xunit;

public class StubsTests
{
    [Fact]
    public void UpdatePCAuto_LastVersionAndReport_ThroughProxyToSite()
    {
        string folder = Helpers.NewFolder();
        // Binding port 0 lets the system choose a free port; the test reads it and releases it for
        // the site to take.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Process site = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateSite.exe"), port.ToString()) { WorkingDirectory = folder, UseShellExecute = false });
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
        try
        {
            string config = Helpers.Config(folder);
            object version = null;
            // The site may not be listening yet, and a failed fetch gives null, so up to 50 starts
            // are tried.
            for (int i = 0; i < 50 && version == null; i++)
                version = Helpers.Start(config, () => Helpers.Result(new Update_PCAuto.Main().Get_LastVersion()));
            Assert.Equal(File.ReadAllText(Path.Combine(Helpers.Root, "stubs/UpdateSite/version.txt")), version);

            Helpers.Start(config, () => new Update_PCAuto.Main().Set_Informations("1.0.0.0", "Windows 7", "64 bits", "PC-Test"));
            // The site unescapes the query, so the line shows the four fields exactly as sent,
            // joined by & in this order.
            Assert.Equal(new[] { "PCAMVersion=1.0.0.0&OS=Windows 7&Architecture=64 bits&PCName=PC-Test" }, File.ReadAllLines(Path.Combine(folder, "reports.txt")));

            site.Kill();
            site.WaitForExit();
            // With the site gone, Get_LastVersion gives null rather than throwing out of the
            // start.
            Assert.Null(Helpers.Start(config, () => Helpers.Result(new Update_PCAuto.Main().Get_LastVersion())));
        }
        finally
        {
            // Runs even when an assert fails, so later tests get no proxy and no leftover site
            // process.
            Environment.SetEnvironmentVariable("http_proxy", null);
            if (!site.HasExited)
                site.Kill();
        }
    }

    [Fact]
    public void SearchFiles_FindsSupportedToolsInTree_AndWritesTheirConfigPaths()
    {
        string folder = Helpers.NewFolder();
        string tools = Path.Combine(Helpers.Root, "stubs/Tools/bin");
        string sub = Directory.CreateDirectory(Path.Combine(folder, "Programmes/Spybot")).FullName;
        File.Copy(Path.Combine(tools, "CCleaner.exe"), Path.Combine(folder, "CCleaner.exe"));
        File.Copy(Path.Combine(tools, "SpybotSD.exe"), Path.Combine(sub, "SpybotSD.exe"));
        File.Copy(Path.Combine(tools, "SUMo.exe"), Path.Combine(folder, "Programmes/SUMo.exe"));
        File.Copy(Path.Combine(tools, "UpdateChecker.exe"), Path.Combine(folder, "UpdateChecker.exe"));
        // A second, lower-case CCleaner in the subfolder must neither add an entry nor replace the
        // top-level path in the config.
        File.Copy(Path.Combine(tools, "CCleaner.exe"), Path.Combine(sub, "ccleaner.exe"));
        string config = Helpers.Config(folder);

        object found = Helpers.Start(config, () =>
        {
            SearchFiles search = new SearchFiles();
            search.m_ScanDossier(Directory.GetCurrentDirectory());
            // Sorted by name so the scan order does not matter; the count of analysed executables
            // only has to be positive.
            Helpers.Result(String.Join(";", search.get_LesLogiciels().Select(l => l.get_Nom() + " " + l.get_Version()).OrderBy(n => n)) + ";" + (search.get_ExeAnalyses() > 0));
        });

        Assert.Equal("CCleaner 5.12.4567;FileHippo.com Update Checker 1.0.0;SpyBot-S&D 1.6.46;SUMo 3.11.172;True", found);
        // Read in a new start, because the paths were written to the config file, which each start
        // reads afresh.
        object paths = Helpers.Start(config, () => Helpers.Result(String.Join(";", new[] { "CCleaner_Path", "SpyBot_Path", "SUMo_Path", "FileHippo_Path" }.Select(AppConfig.Read))));
        Assert.Equal(String.Join(";", Path.Combine(folder, "CCleaner.exe"), Path.Combine(sub, "SpybotSD.exe"), Path.Combine(folder, "Programmes/SUMo.exe"), Path.Combine(folder, "UpdateChecker.exe")), paths);
    }
}
