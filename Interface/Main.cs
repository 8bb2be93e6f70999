/*
 * Builds a window that shows the OS and architecture, lists the logical drives, and keeps a list
 * of programs whose order matches the rows of LB_Logiciels. At construction, program paths saved
 * by an earlier search are reloaded from config. A search replaces that list with the scan result.
 * On load, the latest published version is compared with the assembly version, and the machine
 * details are then reported. Launching runs the selected program with "/AUTO" unless a process
 * with its file name is already running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Classes;

namespace Interface
{
    /// <summary>
    /// Main window: the system description, the search and launch of the maintenance programs,
    /// and the Windows Update search and install.
    /// </summary>
    public class Main : Form
    {
        private Windows LeWindows;
        /// <summary>
        /// Its order must match the rows of LB_Logiciels, because the launch handler indexes it by
        /// SelectedIndex; call m_AfficherLogiciels after every change.
        /// </summary>
        private List<Logiciel> LesLogiciels = new List<Logiciel>();
        private Label Label_Systeme;
        private CheckedListBox CLB_Disques;
        private Button But_Rechercher;
        private Label Label_Analyses;
        private ListBox LB_Logiciels;
        private Button But_Lancer;
        private Button But_WindowsUpdate;
        private Button But_Installer;
        private Label Label_MajAFaire;

        public Main(bool startMinimized)
        {
            InitializeComponent();
            if (startMinimized)
                this.WindowState = FormWindowState.Minimized;
            this.Text = Application.ProductName + " " + Outils.AssemblyVersion;
            LogTxt.write_Date();
            LeWindows = new Windows();
            Label_Systeme.Text = LeWindows.get_OS() + " " + LeWindows.get_Architecture();
            CLB_Disques.Items.AddRange(Environment.GetLogicalDrives());
            //Les logiciels trouvés lors d'une recherche précédente
            foreach (string Cle in new string[] { "CCleaner_Path", "SpyBot_Path", "SUMo_Path", "FileHippo_Path" })
            {
                string Chemin = AppConfig.Read(Cle);
                // A saved path that is empty or whose file no longer exists is skipped without
                // notice, so only programs still present are listed.
                if (!String.IsNullOrEmpty(Chemin) && File.Exists(Chemin))
                    LesLogiciels.Add(new Logiciel(Chemin));
            }
            m_AfficherLogiciels();
        }

        private void m_AfficherLogiciels()
        {
            LB_Logiciels.Items.Clear();
            foreach (Logiciel unLogiciel in LesLogiciels)
                LB_Logiciels.Items.Add(unLogiciel.get_Nom() + " - " + unLogiciel.get_Version() + " - " + unLogiciel.get_Company() + " - " + unLogiciel.get_CheminComplet());
        }

        private void Event_Main_Load(object sender, EventArgs e)
        {
            Update_PCAuto.Main Site = new Update_PCAuto.Main();
            string Derniere = Site.Get_LastVersion();
            Version LaVersion;
            if (Derniere != null && Version.TryParse(Derniere.Trim(), out LaVersion) && LaVersion > new Version(Outils.AssemblyVersion))
                MessageBox.Show("Une nouvelle version (" + LaVersion + ") est disponible.");
            Site.Set_Informations(Outils.AssemblyVersion, LeWindows.get_OS(), LeWindows.get_Architecture(), Environment.MachineName);
        }

        private void Event_But_Rechercher_Click(object sender, EventArgs e)
        {
            SearchFiles Recherche = new SearchFiles();
            // With no drive checked, the overload without a list is called instead of passing an
            // empty list.
            if (CLB_Disques.CheckedItems.Count == 0)
                Recherche.m_ScanDisques();
            else
            {
                List<string> Disques = new List<string>();
                foreach (object Disque in CLB_Disques.CheckedItems)
                    Disques.Add(Disque.ToString());
                Recherche.m_ScanDisques(Disques);
            }
            // The result replaces the whole list, including the programs reloaded from config.
            LesLogiciels = Recherche.get_LesLogiciels();
            Label_Analyses.Text = Recherche.get_ExeAnalyses() + " analyses";
            m_AfficherLogiciels();
        }

        private void Event_But_Lancer_Click(object sender, EventArgs e)
        {
            if (LB_Logiciels.SelectedIndex < 0)
                return;
            Logiciel LeLogiciel = LesLogiciels[LB_Logiciels.SelectedIndex];
            // Only the file name is compared, so a running program of the same name from another
            // folder also blocks the launch.
            if (Outils.m_ScanProcess(Path.GetFileName(LeLogiciel.get_CheminComplet())))
                MessageBox.Show(LeLogiciel.get_Nom() + " est déjà lancé.");
            else
            {
                LeLogiciel.m_Logiciel_Run("/AUTO");
                LogTxt.write("Lancé : " + LeLogiciel.get_CheminComplet());
            }
        }

        private void Event_But_WindowsUpdate_Click(object sender, EventArgs e)
        {
            Label_MajAFaire.Text = "Mises à jour à faire : " + LeWindows.m_RechercheWUA();
        }

        private void Event_But_Installer_Click(object sender, EventArgs e)
        {
            Label_MajAFaire.Text = "Mises à jour à faire : " + LeWindows.m_Install_Updates();
        }

        #region Designer
        private void InitializeComponent()
        {
            this.Label_Systeme = new Label();
            this.CLB_Disques = new CheckedListBox();
            this.But_Rechercher = new Button();
            this.Label_Analyses = new Label();
            this.LB_Logiciels = new ListBox();
            this.But_Lancer = new Button();
            this.But_WindowsUpdate = new Button();
            this.But_Installer = new Button();
            this.Label_MajAFaire = new Label();
            this.SuspendLayout();
            //
            // Label_Systeme
            //
            this.Label_Systeme.AutoSize = true;
            this.Label_Systeme.Location = new System.Drawing.Point(12, 9);
            this.Label_Systeme.Name = "Label_Systeme";
            //
            // CLB_Disques
            //
            this.CLB_Disques.CheckOnClick = true;
            this.CLB_Disques.Location = new System.Drawing.Point(12, 30);
            this.CLB_Disques.Name = "CLB_Disques";
            this.CLB_Disques.Size = new System.Drawing.Size(150, 124);
            this.CLB_Disques.TabIndex = 0;
            //
            // But_Rechercher
            //
            this.But_Rechercher.Location = new System.Drawing.Point(12, 160);
            this.But_Rechercher.Name = "But_Rechercher";
            this.But_Rechercher.Size = new System.Drawing.Size(150, 23);
            this.But_Rechercher.TabIndex = 1;
            this.But_Rechercher.Text = "Rechercher";
            this.But_Rechercher.Click += new EventHandler(this.Event_But_Rechercher_Click);
            //
            // Label_Analyses
            //
            this.Label_Analyses.AutoSize = true;
            this.Label_Analyses.Location = new System.Drawing.Point(12, 190);
            this.Label_Analyses.Name = "Label_Analyses";
            //
            // LB_Logiciels
            //
            this.LB_Logiciels.HorizontalScrollbar = true;
            this.LB_Logiciels.Location = new System.Drawing.Point(170, 30);
            this.LB_Logiciels.Name = "LB_Logiciels";
            this.LB_Logiciels.Size = new System.Drawing.Size(378, 154);
            this.LB_Logiciels.TabIndex = 2;
            //
            // But_Lancer
            //
            this.But_Lancer.Location = new System.Drawing.Point(170, 190);
            this.But_Lancer.Name = "But_Lancer";
            this.But_Lancer.Size = new System.Drawing.Size(75, 23);
            this.But_Lancer.TabIndex = 3;
            this.But_Lancer.Text = "Lancer";
            this.But_Lancer.Click += new EventHandler(this.Event_But_Lancer_Click);
            //
            // But_WindowsUpdate
            //
            this.But_WindowsUpdate.Location = new System.Drawing.Point(12, 230);
            this.But_WindowsUpdate.Name = "But_WindowsUpdate";
            this.But_WindowsUpdate.Size = new System.Drawing.Size(150, 23);
            this.But_WindowsUpdate.TabIndex = 4;
            this.But_WindowsUpdate.Text = "Windows Update";
            this.But_WindowsUpdate.Click += new EventHandler(this.Event_But_WindowsUpdate_Click);
            //
            // But_Installer
            //
            this.But_Installer.Location = new System.Drawing.Point(170, 230);
            this.But_Installer.Name = "But_Installer";
            this.But_Installer.Size = new System.Drawing.Size(75, 23);
            this.But_Installer.TabIndex = 5;
            this.But_Installer.Text = "Installer";
            this.But_Installer.Click += new EventHandler(this.Event_But_Installer_Click);
            //
            // Label_MajAFaire
            //
            this.Label_MajAFaire.AutoSize = true;
            this.Label_MajAFaire.Location = new System.Drawing.Point(255, 235);
            this.Label_MajAFaire.Name = "Label_MajAFaire";
            //
            // Main
            //
            this.ClientSize = new System.Drawing.Size(560, 270);
            this.Controls.Add(this.Label_Systeme);
            this.Controls.Add(this.CLB_Disques);
            this.Controls.Add(this.But_Rechercher);
            this.Controls.Add(this.Label_Analyses);
            this.Controls.Add(this.LB_Logiciels);
            this.Controls.Add(this.But_Lancer);
            this.Controls.Add(this.But_WindowsUpdate);
            this.Controls.Add(this.But_Installer);
            this.Controls.Add(this.Label_MajAFaire);
            this.Name = "Main";
            this.Load += new EventHandler(this.Event_Main_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
