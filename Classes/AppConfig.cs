/*
 * Reads and writes appSettings entries in the running executable's config file; Write saves the
 * change and refreshes the cached section so later Reads see it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Security.Cryptography;

namespace Classes
{
    public static class AppConfig
    {
        public static string Read(string t_Param)
        {
            // Returns null when the key is absent.
            return ConfigurationManager.AppSettings[t_Param];
        }

        public static void Write(string t_Param, string t_Value)
        {
            try
            {
                Configuration l_Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Removing first makes Add replace any existing value for the key.
                l_Config.AppSettings.Settings.Remove(t_Param);
                l_Config.AppSettings.Settings.Add(t_Param, t_Value);
                l_Config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (System.Exception exc)
            {
                // Failures are only printed, so callers cannot tell the write failed.
                Console.WriteLine(exc);
            }
        }
    }
}
