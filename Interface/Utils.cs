/*
 * Entry point that refuses to start while another process with the same name is running, reads an
 * optional "-StartMin" switch and runs the Main form with it. The helper class answers yes/no
 * questions for the rest of the program: whether a given executable is running, whether a file is
 * in a folder, whether the primary screen is at least 800x600, which drive holds Program Files,
 * and whether an executable sits under that drive's Program Files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;

namespace Interface
{
    static class Program
    {
        [STAThread]
        private static void Main(string[] arguments)
        {
            bool startMinimized = false;
            // The instance check runs before any visual-style setup, so a second launch only shows
            // the message and returns.
            if (m_TestInstance())
            {
                MessageBox.Show("PC Auto Maintenance est déjà lancé.");
                Application.Exit();
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The match is exact and case-sensitive, so "-startmin" is ignored, as is every other
            // argument.
            foreach (string argument in arguments)
            {
                if (argument.Equals("-StartMin"))
                    startMinimized = true;
            }

            Application.Run(new Main(startMinimized));
        }

        /// <summary>
        /// Any other process sharing this process's name counts, even if it runs a different
        /// program.
        /// </summary>
        private static bool m_TestInstance()
        {
            bool bProcess = false;

            //search for more than 1 of the same process running at  the same time. 
            Process currentProcess = Process.GetCurrentProcess();
            foreach (Process process in Process.GetProcesses())
            {
                if (process.Id != currentProcess.Id)
                {
                    if (process.ProcessName.Equals(currentProcess.ProcessName))
                    {
                        bProcess = true;
                        break;
                    }
                }
            }
            return bProcess;
        }
    }

    public static class Outils
    {
        public static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public static bool m_ScanProcess(string LeProcess)
        {
            // The last four characters, expected to be ".exe", are stripped because
            // GetProcessesByName takes names without an extension: "Tool.exe" becomes "Tool". A
            // name shorter than four characters makes Remove throw.
            Process[] processes = Process.GetProcessesByName(LeProcess.Remove(LeProcess.Length - 4));
            if (processes.Length > 0)
                return true;
            // For these two names the 64-bit process name is also checked, so a running 64-bit
            // copy counts even when the 32-bit name was asked for.
            if (LeProcess == "CCleaner.exe" || LeProcess == "CCleaner64.exe")// cas particulier pour CCleaner, il démarre en 64 bits si cela est possible directement.
            {
                Process[] CCprocesses = Process.GetProcessesByName("CCleaner64");
                if (CCprocesses.Length > 0)
                    return true;
                return false;
            }
            return false;
        }

        public static bool m_Search(string CheminAcces, string FichierExe)
        {
            string[] files = Directory.GetFiles(CheminAcces);

            foreach (string file in files)
            {
                // GetFiles returns full paths, so CheminAcces must end with a backslash:
                // "C:\Tools\" plus "a.exe" matches "C:\Tools\a.exe". The comparison is
                // case-sensitive.
                if (file == CheminAcces + FichierExe)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Both conditions must hold, so 1024x576 returns false.
        /// </summary>
        public static bool m_BonneTailleEcran()
        {
            Size scrS = Screen.PrimaryScreen.Bounds.Size;
            if (scrS.Width >= 800)
            {
                if (scrS.Height >= 600)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first drive that has a Program Files folder, or an empty string if none
        /// does. When several drives have one, that drive is returned only if it also has a Windows
        /// folder; otherwise the result is "NotFound". With C:\ and D:\ both holding Program Files,
        /// and Windows on C:\, the result is C:\.
        /// </summary>
        public static string m_GetDrivesLetter()
        {
            string[] drives = Environment.GetLogicalDrives();

            int nbInstall = 0;
            //verification lecteur windows = lecteur program files
            string rDisque = "";
            // Both loops stop one entry short, so the last drive in the list is never examined.
            for (int j = 0; j < (drives.Length - 1); j++) // le dernier lecteur créé n'est pas fonctionnel
            {
                if (Directory.Exists(drives[j] + "Program Files" + @"\"))
                {
                    if (rDisque == "")
                    {
                        rDisque = drives[j];
                    }
                    nbInstall++;
                }
            }
            if (nbInstall > 1)
            {
                //lecteur windows = lecteur program files ?
                nbInstall = 0;
                for (int j = 0; j < (drives.Length - 1); j++)
                {
                    if (Directory.Exists(drives[j] + "Windows" + @"\"))
                    {
                        if (rDisque == drives[j])
                            return rDisque;
                        nbInstall++;
                    }
                }
                return "NotFound";
            }
            return rDisque;
        }

        public static string m_GetCheminComplet(string Disk, string Folder, string Executable)
        {
            //on vérifie le chemin complet, si jamais un autre disque possède l'extension "Program Files" à l'extérieur du système d'exploitation
            try
            {
                // Disk needs a trailing backslash ("C:\") and Folder needs one too, because
                // Executable is appended directly to it. Exceptions from the checks reach the
                // caller unchanged.
                if ((Directory.Exists(Disk + "Program Files" + @"\") == true) && (Directory.Exists(Disk + "Program Files" + @"\" + Folder) == true) && File.Exists(Disk + "Program Files" + @"\" + Folder + Executable))
                {
                    return "ok";
                }
            }
            catch (Exception)
            {
                throw;
            }
            // "NotFound" when the folder or the executable is missing under Program Files.
            return "NotFound";
        }
    }
}
