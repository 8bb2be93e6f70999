using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace Classes
{
    /// <summary>
    /// Describes one found program: its full path plus product name, version and vendor read from
    /// the file's version resource.
    /// </summary>
    public class Logiciel
    {
        //Propriétés
        private string CheminComplet;
        private string Nom;
        private string Version;
        private string Company;

        //Constructeur par défaut
        public Logiciel() { }

        /// <summary>
        /// Passer en paramètre le chemin d'accès du programme pour que la class puisse récupéré toutes les informations interressantes
        /// </summary>
        public Logiciel(string t_CheminComplet)
        {
            this.CheminComplet = t_CheminComplet;

            // Throws FileNotFoundException if the path does not exist. ProductName and CompanyName
            // can be null when the file has no version resource.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(this.CheminComplet);
            this.Nom = fvi.ProductName;
            // Build part is skipped: file version 5.12.0.4567 gives "5.12.4567".
            this.Version = fvi.FileMajorPart + "." + fvi.FileMinorPart + "." + fvi.FilePrivatePart;
            this.Company = fvi.CompanyName;
        }

        /// <summary>
        /// A utiliser quand les informations sur le fichier on déjà été récupérées
        /// Constructeur permettant d'instancier toutes les propriétés en une seule méthode
        /// </summary>
        public Logiciel(string t_CheminComplet, string t_Nom, string t_Version, string t_Company)
        {
            // Values are stored as given with no check, so null entries stay null.
            this.set_CheminComplet(t_CheminComplet);
            this.set_Nom(t_Nom);
            this.set_Version(t_Version);
            this.set_Company(t_Company);
        }

        //Definitions de get et set de chacunes des propriétés
        public string get_CheminComplet() { return this.CheminComplet; }
        private void set_CheminComplet(string t_CheminComplet) { this.CheminComplet = t_CheminComplet; }
        public string get_Company() { return this.Company; }
        private void set_Company(string t_Company) { this.Company = t_Company; }
        public string get_Version() { return this.Version; }
        private void set_Version(string t_Version) { this.Version = t_Version; }
        public string get_Nom() { return this.Nom; }
        /// <summary>
        /// Public unlike the other setters, so the name can be changed after construction.
        /// </summary>
        public void set_Nom(string t_Nom) { this.Nom = t_Nom; }

        /// <summary>
        /// Quand appellé, lance le programme instancié.
        /// Pour ne pas lancer le GUI du programme il faut passer en paramètres les commandes à utilisé
        /// soit environ par exemple pour Spybot:
        /// "/AUTO"
        /// </summary>
        public void m_Logiciel_Run(string DOSCommandes)
        {
            // The path must have been set by a constructor. Calling this on the default
            // constructor leaves FileName null and Start throws.
            Process monProgramme = new Process();
            monProgramme.StartInfo.FileName = this.get_CheminComplet();
            monProgramme.StartInfo.Arguments = DOSCommandes;
            // Start does not wait for the program to exit, and Dispose only releases the handle;
            // the launched program keeps running.
            monProgramme.Start();
            monProgramme.Dispose();
        }
    }
}
