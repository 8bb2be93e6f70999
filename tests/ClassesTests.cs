/*
 * Checks the static helpers of Classes and Interface one at a time. Helpers.NewFolder makes a
 * fresh folder the working directory; that is where LogTxt writes Log.txt and where the search
 * tests place their files. AppConfig is tested through Helpers.Start, where each new AppDomain
 * stands for a program start that reads its config file afresh.
 */
using System;
using System.Diagnostics;
using System.IO;
using Classes;
using Interface;
using Xunit;

public class ClassesTests
{
    [Fact]
    public void LogTxt_WritesDatedHeaderThenLinesIntoLogOfWorkingFolder()
    {
        string folder = Helpers.NewFolder();
        // Four lines in all: write_Date writes dashes, the long date followed by " - " and more,
        // then dashes again; write adds one line.
        LogTxt.write_Date();
        LogTxt.write("Première ligne");
        string[] lines = File.ReadAllLines(Path.Combine(folder, "Log.txt"));
        Assert.Equal(4, lines.Length);
        Assert.Equal("-----------------------", lines[0]);
        Assert.StartsWith(DateTime.Now.ToLongDateString() + " - ", lines[1]);
        Assert.Equal("-----------------------", lines[2]);
        Assert.Equal("Première ligne", lines[3]);
    }

    [Fact]
    public void AppConfig_SecondWriteReplacesValue_ReadAtNextStart()
    {
        string config = Helpers.Config(Helpers.NewFolder());
        Helpers.Start(config, () =>
        {
            AppConfig.Write("CCleaner_Path", "/premier/CCleaner.exe");
            AppConfig.Write("CCleaner_Path", "/second/CCleaner.exe");
        });
        // Both writes happen in one start. The next start reads the file afresh and sees only the
        // second value. WUAinstall was never written, so it keeps the value from the copied
        // App.config.
        Assert.Equal("/second/CCleaner.exe", Helpers.Start(config, () => Helpers.Result(AppConfig.Read("CCleaner_Path"))));
        Assert.Equal("No", Helpers.Start(config, () => Helpers.Result(AppConfig.Read("WUAinstall"))));
    }

    [Fact]
    public void Outils_SearchPathCheckScanProcessAndScreenSize()
    {
        string folder = Helpers.NewFolder() + Path.DirectorySeparatorChar;
        File.WriteAllText(folder + "SUMo.exe", "");
        Assert.True(Outils.m_Search(folder, "SUMo.exe"));
        Assert.False(Outils.m_Search(folder, "CCleaner.exe"));
        Directory.CreateDirectory(folder + "Program Files/Outils");
        File.Copy(Path.Combine(Helpers.Root, "stubs/Tools/bin/SUMo.exe"), folder + "Program Files/Outils/SUMo.exe");
        Assert.Equal("ok", Outils.m_GetCheminComplet(folder, @"Outils\", "SUMo.exe"));
        Assert.Equal("NotFound", Outils.m_GetCheminComplet(folder, @"Outils\", "CCleaner.exe"));

        // A real process lives for 30 seconds while m_ScanProcess looks for it under its name with
        // ".exe" added; it is killed right after.
        using (Process sleep = Process.Start("sleep", "30"))
        {
            Assert.True(Outils.m_ScanProcess("sleep.exe"));
            sleep.Kill();
        }
        Assert.False(Outils.m_ScanProcess("PasLanceNullePart.exe"));

        Assert.True(Outils.m_BonneTailleEcran());
    }

    [Fact]
    public void Windows_ArchitectureFromProcessorArchitecture()
    {
        // The variable is reset to null at the end so later tests in this process do not inherit
        // it.
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
        Assert.Equal("32 bits", new Windows().get_Architecture());
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "AMD64");
        Assert.Equal("64 bits", new Windows().get_Architecture());
        Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", null);
    }
}
