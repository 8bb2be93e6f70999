using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Interface;
using Xunit;

public class MainTests
{
    [Fact]
    public void Main_StartMinimized_ShowsVersionSystemAndLogsHeader()
    {
        string folder = Helpers.NewFolder();
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "AMD64");
        using (Main main = new Main(true))
        {
            Assert.Equal(FormWindowState.Minimized, main.WindowState);
            Assert.Contains(Outils.AssemblyVersion, main.Text);
            Assert.Contains("64 bits", Helpers.Find<Label>(main, "Label_Systeme").Text);
        }
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", null);
        Assert.StartsWith("-----------------------", Helpers.Log(folder));
    }

    [Fact]
    public void Main_ListsProgramsFromConfigPaths_AndLancerRunsSelectedWithAuto()
    {
        string folder = Helpers.NewFolder();
        string tool = Path.Combine(folder, "CCleaner.exe");
        File.Copy(Path.Combine(Helpers.Root, "stubs/Tools/bin/CCleaner.exe"), tool);
        // The SpyBot path names a file that does not exist, so the list is expected to hold
        // CCleaner alone.
        string config = Helpers.Config(folder, "CCleaner_Path", tool, "SpyBot_Path", Path.Combine(folder, "SpybotSD.exe"));
        object items = Helpers.Start(config, () =>
        {
            using (Main main = new Main(false))
            {
                main.Show();
                ListBox programs = Helpers.Find<ListBox>(main, "LB_Logiciels");
                Helpers.Result(String.Join(";", programs.Items.Cast<string>()));
                programs.SelectedIndex = 0;
                Helpers.Click(main, "But_Lancer");
            }
        });
        Assert.Equal("CCleaner - 5.12.4567 - Stand-in - " + tool, items);
        string log = Path.Combine(folder, "Tools.log");
        // The tool runs as its own process, so the test waits up to 100 × 100 ms for Tools.log to
        // appear.
        for (int i = 0; i < 100 && !File.Exists(log); i++)
            Thread.Sleep(100);
        Assert.Equal("CCleaner.exe /AUTO", File.ReadAllText(log).Trim());
    }

    [Fact]
    public void Main_WindowsUpdateTwiceThenInstaller_ShowsFoundThenLeftCount()
    {
        string folder = Helpers.NewFolder();
        // The first update is auto-selected and the second is not; neither has a licence text.
        Helpers.Updates(folder, "Sécurité (KB100)|750000|1|d|http://support.example/1|", "Facultative|1200|0|d|http://support.example/2|");
        using (Main main = new Main(false))
        {
            main.Show();
            Label count = Helpers.Find<Label>(main, "Label_MajAFaire");
            for (int search = 0; search < 2; search++)
            {
                // Answer is armed before the click because the click shows the list modally and
                // does not return until the list closes. The second search still shows 2, not 4.
                Helpers.Answer(list => list.Close());
                Helpers.Click(main, "But_WindowsUpdate");
                Assert.EndsWith(" 2", count.Text);
            }
            Helpers.Click(main, "But_Installer");
            // One is left: only the auto-selected update was installed, as the log confirms.
            Assert.EndsWith(" 1", count.Text);
        }
        Assert.Contains("Installed : Sécurité (KB100)", Helpers.Log(folder));
    }
}
