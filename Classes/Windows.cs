/*
 * Gathers the platform's bitness and Windows name at construction, then drives a Windows Update
 * pass through the WUApiLib COM interface. m_RechercheWUA opens a session, searches for
 * uninstalled software updates and hands the result to the Windows_Update list form, which is
 * shown modally when anything is found. That form writes the checked titles and the search result
 * back through the setters. m_Install_Updates then reuses the same session and result to download,
 * ask for licence acceptance and install. MajAFaire carries the count of pending updates between
 * these calls.
 */
using System;
using WUApiLib;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Classes {
	public class Windows {
		#region Declaration
		private string OS;
		private string Architecture;
		/// <summary>
		/// Count of updates still pending: set from the search and lowered by each successful
		/// install.
		/// </summary>
		private int MajAFaire;
		private Accept_EULA FormEula;
		private Windows_Update WUAListe;
		/// <summary>
		/// Reset before each licence dialog in m_Install_Updates and read once that dialog closes.
		/// </summary>
		private bool EulaAccepted = false;
		private UpdateSessionClass u_Session;
		private IUpdateSearcher u_Searcher;
		private ISearchResult u_Result;
		/// <summary>
		/// Titles checked in the list form; installs match updates against these by exact title.
		/// </summary>
		private List<string> UpdateToDo;
		#endregion

		#region Constructeur
		public Windows() {
			m_Init_OSArchitecture();
			set_OS(m_Init_OSInfo());
            // The form keeps this instance so its closing handler can send the user's choices back
            // here.
            WUAListe = new Windows_Update(this);
		}
		#endregion

		#region Getteurs / Setteurs
		public Windows_Update get_WUAListe() {
			return WUAListe;
		}

		private void set_WUAListe(Windows_Update t_WUAListe) {
			WUAListe = t_WUAListe;
		}

        public List<string> get_UpdateToDo() {
			return UpdateToDo;
		}

        public void set_UpdateToDo(List<string> t_UpdateToDo) {
			this.UpdateToDo = t_UpdateToDo;
		}

        public void set_u_Result(ISearchResult t_uResult) {
			u_Result = t_uResult;
		}

		public bool get_EulaAccepted() {
			return EulaAccepted;
		}

		public void set_EulaAccepted(bool t_EulaAccepted) {
			this.EulaAccepted = t_EulaAccepted;
		}

		public int get_MajAFaire() {
			return MajAFaire;
		}

		public void set_MajAFaire(int t_MajAFaire) {
			this.MajAFaire = t_MajAFaire;
		}

		public string get_Architecture() {
			return Architecture;
		}

		private void set_Architecture(string t_Architecture) {
			this.Architecture = t_Architecture;
		}

		public string get_OS() {
			return OS;
		}

		private void set_OS(string t_OS) {
			this.OS = t_OS;
		}
		#endregion

		#region Méthodes
		/// <summary>Détermine si la plate-forme est en 32 bits ou en 64 bits</summary>
		private void m_Init_OSArchitecture() {
			string architecture = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
			// Only the first three characters are compared, ignoring case. "x86" or an unset
			// variable gives "32 bits", while a value such as "AMD64" gives "64 bits".
			if (String.IsNullOrEmpty(architecture) || String.Compare(architecture, 0, "x86", 0, 3, true) == 0) {
				this.set_Architecture("32 bits");
			} else {
				this.set_Architecture("64 bits");
			}
		}

		/// <summary>Détermine le système d'exploitation de la plate-forme actuelle</summary>
		private string m_Init_OSInfo() {

			OperatingSystem osInfo = Environment.OSVersion;
			Version osVersion = osInfo.Version;
			// Stays empty for unrecognised platforms or versions, and then no "Windows " prefix is
			// added.
			String os = "";

			/* ##### PARSING PLATFORM ##### */
			switch (osInfo.Platform) {
				case PlatformID.Win32S:   // Win32s sur Windows 3.1.
					break;
				case PlatformID.Win32Windows:
					//Gestion des systèmes Windows 9x/Me
					switch (osVersion.Minor) {
						case 0: os = "95"; break;
						case 10:
							if (osVersion.Build == 2222) {	//Test de la version Windows 98 Seconde Edition (a la version 4.10.2222A)
								os = "98SE";
							} else os = "98";
							break;
						case 90: os = "Me"; break;
					}
					break;
				case PlatformID.Win32NT:
					//Gestion des systèmes basée sur les NT.
					switch (osVersion.Major) {
						case 3: os = "NT 3.51"; break;
						case 4: os = "NT 4.0"; break;
						case 5:
							if (osVersion.Minor == 0) {
								os = "2000";
							} else {
								os = "XP";
							}
							break;
						case 6:
							if (osVersion.Minor == 0) {
								os = "Vista";
							} else if (osVersion.Minor == 1) {
								os = "7";
							} else {
								// Any 6.x version with a minor number above 1 is reported as "8".
								os = "8";
							}
							break;
					}
					break;
				case PlatformID.WinCE:
					break;
			}
			/* ##### FIN PARSING PLATFORM ##### */

			if (os != "") {
				// Example: version 6.1 with service pack "Service Pack 1" yields "Windows 7
				// Service Pack 1".
				os = "Windows " + os;
				if (osInfo.ServicePack != "") {
					os += " " + osInfo.ServicePack;
				}
			}
			return os;
		}

		/// <summary>Recherche des updates disponibles via l'interface de Windows Update</summary>
		public int m_RechercheWUA() {
			try {
				u_Session = new UpdateSessionClass();
				u_Searcher = u_Session.CreateUpdateSearcher();
				u_Result = u_Searcher.Search("IsInstalled=0 and Type='Software'");                                                     //	Recherche des mises à jour logicielles non installées
				// The form fills its grid from its own u_Result, so that field must be set before
				// the next call.
				WUAListe.u_Result = u_Result;
				WUAListe.m_DGV_ListeUpdates_AjouterUpdates();
				MajAFaire = u_Result.Updates.Count;
				// ShowDialog blocks until the list closes. The form's closing handler may already
				// install the chosen updates, so the value returned below can be lower than the
				// search count.
				if (MajAFaire > 0) {
					WUAListe.BringToFront();
					WUAListe.ShowDialog();                                                          //	Si elle en trouve, affiche la fenêtre de liste.
				}
			} catch (Exception ex) {
				// On failure MajAFaire keeps its previous value, and that is what the method
				// returns.
				LogTxt.write(ex.Message);
				MessageBox.Show("La version actuelle de Windows Update n'est pas installée ni correctement enregistrée, veuillez utiliser Windows Update en passant directement par votre Windows.");
			}
			return MajAFaire;
        }
		
		/// <summary>Installation des updates selectionnées par l'utilisateur.</summary>
		public int m_Install_Updates() {			
			// Uses u_Session and u_Result from m_RechercheWUA and UpdateToDo from the list form;
			// if any is still null, the access lands in the catch below.
			try {
				// Récupération des mises à jour sélectionnées.
				UpdateDownloader downloader = u_Session.CreateUpdateDownloader();
				downloader.Updates = new WUApiLib.UpdateCollectionClass();
				foreach (IUpdate update in u_Result.Updates) {				
					foreach (string updateCoche in UpdateToDo) {
						if (update.Title == updateCoche) {
							downloader.Updates.Add(update);
						}
					}
				}
				// With nothing selected, returns before any download with the count unchanged.
				if (downloader.Updates.Count > 0) {
					downloader.Download(); // enregistré dans le dossier C:\Windows\SoftwareDistribution\Download
				} else {
					return MajAFaire;
				}				

				// Installaiton des mises à Jour reçues
				WUApiLib.UpdateCollection updatesToInstall = new UpdateCollectionClass();
				foreach (IUpdate update in u_Result.Updates) {
					foreach (string updateCoche in UpdateToDo) {
						if (update.Title == updateCoche && !update.IsHidden) {
							// Reset for each update so the answer given for a previous update
							// cannot carry into this one.
							EulaAccepted = false;
							FormEula = new Accept_EULA(this);
							// The dialog is shown only for downloaded updates whose licence is not
							// yet accepted; a refusal skips the update through continue.
							if (update.IsDownloaded && !update.EulaAccepted) {
								FormEula.set_TBox_Eula_Text(update.EulaText);
								FormEula.set_TBox_Title_Text(update.Title);
								FormEula.ShowDialog();
								FormEula.Dispose();
								if (EulaAccepted) {
									update.AcceptEula();
								} else continue;
							}
							// Added only when no licence dialog was needed or the licence was accepted.
							updatesToInstall.Add(update);
						}
					}
				}

				// Every licence refused: nothing is passed to the installer.
				if (updatesToInstall.Count == 0) {
					return MajAFaire;
				}

				IUpdateInstaller installer = u_Session.CreateUpdateInstaller();
				installer.Updates = updatesToInstall;
				IInstallationResult installationRes = installer.Install();
				// Result indexes follow the order of updatesToInstall. Each update lowers the
				// count and a failure restores it: with 5 pending and 3 installed, of which 1
				// fails, MajAFaire ends at 3.
				for (int i = 0; i < updatesToInstall.Count; i++) {
					MajAFaire--;
					if (installationRes.GetUpdateResult(i).HResult == 0) {
						LogTxt.write("Installed : " + updatesToInstall[i].Title);
					} else {
						LogTxt.write("Failed : " + updatesToInstall[i].Title);
						MajAFaire++;
					}
				}
			} catch (Exception ex) {
				// Errors here are only shown; the count returned is whatever was reached before
				// the failure.
				MessageBox.Show(ex.Message);
			}
			return MajAFaire;
		}
		#endregion
	}
}
