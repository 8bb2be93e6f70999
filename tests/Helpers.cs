using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new AppDomain stands for a new start of the program: its own config file, read afresh (Mono
/// reads a config only once a process), and its own web proxy from http_proxy.
/// </summary>
static class Helpers
{
    public static string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

    /// <summary>A new empty working folder, where Log.txt lands.</summary>
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "pcauto-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Directory.SetCurrentDirectory(folder);
        return folder;
    }

    public static string Log(string folder)
    {
        return File.ReadAllText(Path.Combine(folder, "Log.txt"));
    }

    /// <summary>A copy of the program's App.config in the folder, with the values given (key, value, …).</summary>
    public static string Config(string folder, params string[] values)
    {
        string file = Path.Combine(folder, "PCAuto.exe.config");
        File.Copy(Path.Combine(Root, "App.config"), file);
        Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
        for (int i = 0; i < values.Length; i += 2)
            config.AppSettings.Settings[values[i]].Value = values[i + 1];
        config.Save();
        return file;
    }

    /// <summary>A file of pending updates for the WUApiLib stand-in, one "title|size|auto|description|support|licence" a line.</summary>
    public static void Updates(string folder, params string[] lines)
    {
        string file = Path.Combine(folder, "updates.txt");
        File.WriteAllLines(file, lines);
        Environment.SetEnvironmentVariable("WUAPILIB_UPDATES", file);
    }

    /// <summary>Runs the action in a new start with this config; returns what it left by SetData("result").</summary>
    public static object Start(string config, CrossAppDomainDelegate action)
    {
        AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
        setup.ConfigurationFile = config;
        AppDomain domain = AppDomain.CreateDomain("start", null, setup);
        try
        {
            domain.DoCallBack(action);
            return domain.GetData("result");
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }

    public static void Result(object value)
    {
        AppDomain.CurrentDomain.SetData("result", value);
    }

    /// <summary>
    /// Answers the next modal dialogs as they open, one step each, in order: each step has its own
    /// timer, since a step may open the next dialog before it returns.
    /// </summary>
    public static void Answer(params Action<Form>[] steps)
    {
        int done = 0;
        HashSet<Form> handled = new HashSet<Form>();
        for (int i = 0; i < steps.Length; i++)
        {
            int step = i;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                if (done != step)
                    return;
                foreach (Form form in Application.OpenForms)
                    if (form.Modal && form.Visible && handled.Add(form))
                    {
                        timer.Stop();
                        done++;
                        steps[step](form);
                        return;
                    }
            };
            timer.Start();
        }
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true)[0];
    }

    public static void Click(Control parent, string name)
    {
        Find<Button>(parent, name).PerformClick();
    }
}
