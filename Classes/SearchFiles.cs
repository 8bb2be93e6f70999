using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace Classes
{
    /// <summary>
    /// Scans folders for the executables listed in SoftSupporte, keeps one Logiciel per file found
    /// and writes the path of each recognised product to AppConfig. Results build up across calls:
    /// the list and the counter are never reset.
    /// </summary>
    public class SearchFiles
    {
        private int ExeAnalyses;
        public int get_ExeAnalyses() { return this.ExeAnalyses; }
        private void set_ExeAnalyses(int t_ExeAnalyses) { this.ExeAnalyses = t_ExeAnalyses; }

        private List<Logiciel> LesLogiciels = new List<Logiciel>();
        public List<Logiciel> get_LesLogiciels() { return this.LesLogiciels; }
        private void set_LesLogiciels(List<Logiciel> t_LesLogiciels) { this.LesLogiciels = t_LesLogiciels; }


        /// <summary>
        /// File names are matched case-sensitively against the end of each path, so "ccleaner.exe"
        /// does not match "CCleaner.exe".
        /// </summary>
        public static string[] SoftSupporte = { "CCleaner.exe", "SpybotSD.exe", "UpdateChecker.exe", "SUMo.exe" };

        #region Search

        /// <summary>
        /// Get all drive in the system
        /// </summary>
        public void m_ScanDisques()
        {
            //Récupérer tous les disques de l'ordinateur.
            string[] MesDisques = Environment.GetLogicalDrives();

            //Parcourir la liste des disques
            foreach (string D in MesDisques)
            {
                Console.WriteLine("[---" + D + "---]");
                m_ScanDossier(D);
            }
        }
        /// <summary>
        /// Scan the given drives
        /// </summary>
        public void m_ScanDisques(List<string> DiskToScans)
        {
            //Parcourir la liste des disques
            foreach (string D in DiskToScans)
            {
                Console.WriteLine("[---" + D + "---]");
                m_ScanDossier(D);
            }
        }

        /// <summary>
        /// Recherche dans le chemin les logiciels contenus dans SoftSupporte
        /// </summary>
        /// <param name="t_LeChemin">Chemin à scanner</param>
        /// <param name="t_LesLogiciels">Non utilisé, la recherche se fait sur SoftSupporte</param>
        public void m_ScanFichiers(string t_LeChemin, string[] t_LesLogiciels)
        {
            //Variables qui vont permettre de stockées temporairement les informations sur les logiciels recherchés
            //Le plus important étant le chemin d'accès et le nom du programme
            string[] MesFichiers = Directory.GetFiles(t_LeChemin);
            FileVersionInfo fvi;
            string Nom, Version, LaCompanie;
            Logiciel unLogiciel;

            //Parcourir la liste des fichiers
            foreach (string Chemin in MesFichiers)
            {
                //Parcourir la liste des programmes à rechercher
                foreach (string Soft in SoftSupporte)
                {
                    // Counts comparisons, not files. A folder of 10 files with 4 supported names
                    // adds 40.
                    this.set_ExeAnalyses(this.get_ExeAnalyses() + 1);
                    //Si la fin du chemin contient le nom du programme, c'est gagné!
                    if (Chemin.Length >= Soft.Length && Soft == Chemin.Remove(0, Chemin.Length - Soft.Length))
                    {
                        //Récupération des informations concernant le logiciel
                        fvi = FileVersionInfo.GetVersionInfo(Chemin);
                        Nom = fvi.ProductName;
                        Version = fvi.FileMajorPart + "." + fvi.FileMinorPart + "." + fvi.FilePrivatePart;
                        LaCompanie = fvi.CompanyName;

                        Console.WriteLine(Chemin + " - " + Nom + " - " + Version + " - " + LaCompanie);

                        //Création d'un nouvel objet à ajouter à la collection déjà existante
                        unLogiciel = new Logiciel(Chemin, Nom, Version, LaCompanie);
                        this.LesLogiciels.Add(unLogiciel);

                        // Keys come from ProductName, not from the file name, so a matching file
                        // whose product name is none of these is listed but not written to config.
                        // A later match with the same product name overwrites the earlier path.
                        switch(Nom)
                        {
                            case "CCleaner":
                                AppConfig.Write("CCleaner_Path", Chemin);
                                break;
                            case "SpyBot-S&D":
                                AppConfig.Write("SpyBot_Path", Chemin);
                                break;
                            case "SUMo":
                                AppConfig.Write("SUMo_Path", Chemin);
                                break;
                            case "FileHippo.com Update Checker":
                                AppConfig.Write("FileHippo_Path", Chemin);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Effectue une recherche algorithmique pour descendre chaque niveau de dossier
        /// </summary>
        /// <param name="t_LeChemin">Chemin à scanner</param>
        public void m_ScanDossier(string t_LeChemin)
        {
            // Any exception, such as access denied on a protected folder, silently abandons the
            // rest of this path.
            try
            { //On vérifie s'il y a des dossiers dans le dossier courant
                // Subfolders are searched before the files of the current folder.
                string[] rep = Directory.GetDirectories(t_LeChemin);// Récupérer la liste des répertoires d'un chemin donné
                string[] sousRep;

                foreach (string r in rep)
                {
                    // A failure in one subfolder is swallowed here so its sibling folders are
                    // still scanned.
                    try
                    {
                        // Each subfolder's files are searched here and again when its own children
                        // recurse into m_ScanDossier. This is why results can contain duplicates.
                        this.m_ScanFichiers(r, SoftSupporte);

                        //Récupérer la liste des répertoires d'un chemin donné
                        sousRep = Directory.GetDirectories(r);

                        //Appeler récursivement la méthode jusqu'à ce qu'on est tous les fichiers
                        foreach (string f in sousRep)
                        {
                            // Recursion depth follows folder depth. Junctions that loop back can
                            // make it deep.
                            m_ScanDossier(f);
                        }

                    }
                    catch (Exception)
                    { }

                }

                //On recherche les logicièls dans les dossiers parcourus
                this.m_ScanFichiers(t_LeChemin, SoftSupporte);
            }
            catch (Exception)
            { }
        }
        #endregion
    }
}
