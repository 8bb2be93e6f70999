/*
 * Modal list form showing the search result in a grid of three columns: an install checkbox, an
 * info button and the update title. Rows follow the order of u_Result.Updates, and the closing
 * handler relies on that order when it reads the checkboxes back by index. On closing it sends the
 * checked titles and the result to the owning Windows instance. When the WUAinstall setting is
 * "Yes", it also starts the install itself and closes on its own after a ten-second countdown
 * unless the user clicks it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using WUApiLib;

namespace Classes {
	public class Windows_Update : Form {
		#region Declaration
		private Windows LeWindows;                                                  // Pour savoir sur quelle instance de Windows appliquer les updates.
		private List<string> UpdateToDo = new List<string>();
		private Accept_EULA p_Accept_EULA;
		public ISearchResult u_Result; 												// Contient les updates trouvées par la recherche, et ce que l'utilisateur à choisit à l'installation.
		/// <summary>
		/// Seconds left before auto-close; the timer ticks every 1000 ms and the tick handler
		/// closes the form at 0.
		/// </summary>
		private int iCompteur = 10;
		private System.ComponentModel.IContainer components;
		private DataGridView DGV_ListeUpdates;
		private DataGridViewCheckBoxColumn Installer;
		private DataGridViewButtonColumn MoreInfo;
		private DataGridViewTextBoxColumn Update;
		private Button But_Close;
		private Timer Timer_AutoClose;
		private Button But_Tous;
		#endregion

		#region Constructeur
		public Windows_Update(Windows LeWindows) {
			this.LeWindows = LeWindows;
			InitializeComponent();
		}
		#endregion

		#region Evenenments
		private void Event_Windows_Update_VisibleChanged(object sender, EventArgs e) {
			// Starts the countdown each time the form becomes visible, but only when the
			// WUAinstall setting is "Yes".
			if (this.Visible && AppConfig.Read("WUAinstall") == "Yes") {
				Timer_AutoClose.Start();
			}
		}

		private void Event_DGV_ListeUpdates_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			try {
				// Column 1 is the info button; the update is found by matching the title in column
				// 2.
				if (e.ColumnIndex == 1) {
					foreach (IUpdate update in u_Result.Updates) {                  //	Recherche dans la liste des updates disponibles celle pour laquelle l'utilisateur veut plus d'informations.
						if (update.Title == DGV_ListeUpdates.Rows[e.RowIndex].Cells[2].Value.ToString()) {
							Windows_Update_Info f = new Windows_Update_Info(update, this); //	  ┊ Dès qu'on la trouve on envoi l'update au constructeur de la nouvelle fenêtre, ainsi que la fenêtre courante pour pouvoir gérer la fermeture pertinente
							f.ShowDialog();                                      // │ de cette dernière et ne pas provoquer des erreurs par ":P"
							f.Dispose();
						}				 										 //	  ┊ La nouvelle fenêtre est envoyée en dialog du fait de l'arrivé en 3ème ligne du bouton de sélection de toutes les mise à jours, ce qui  ne serait pas pertinent
					}													      //	  ┊ étant donné la petite taille de la nouvelle fenêtre et son caractère d'information qu'il ne faut pas éluder.
				}
			} catch (Exception) {}
		}

		/// <summary>
		/// Any click on the grid or on the form background cancels the auto-close.
		/// </summary>
		private void Event_DGV_ListeUpdates_Click(object sender, EventArgs e) {
			m_User_Click();
		}

		private void Event_Windows_Update_Click(object sender, EventArgs e) {
			m_User_Click();
		}

		private void Event_But_Close_Click(object sender, EventArgs e) {
			Close();
		}
		#endregion
		
		private void Event_Windows_Update_FormClosing(object sender, FormClosingEventArgs e) {
			try {
				// Commits a checkbox edit still in progress, so the last click shows up in
				// FormattedValue below.
				DGV_ListeUpdates.EndEdit();
				int i = 0;
				UpdateToDo.Clear();
				// Row i is expected to hold update i, as filled by
				// m_DGV_ListeUpdates_AjouterUpdates; the title check keeps a mismatched row from
				// being selected.
				foreach (IUpdate update in u_Result.Updates) {
					if (DGV_ListeUpdates.Rows[i].Cells[2].Value.ToString() == update.Title && DGV_ListeUpdates.Rows[i].Cells[0].FormattedValue.Equals(true)) {
						UpdateToDo.Add(update.Title);
					}
					i++;
				}
				LeWindows.set_u_Result(u_Result);
				LeWindows.set_UpdateToDo(UpdateToDo);
				// With auto-install on, the install runs here, before ShowDialog returns in
				// m_RechercheWUA.
				if (AppConfig.Read("WUAinstall") == "Yes") {
					LeWindows.m_Install_Updates();
				}
				m_User_Click();
				// Resets the countdown so a later showing starts again from 10.
				iCompteur = 10;
			}catch (Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}


		#region Méthodes
		public void m_DGV_ListeUpdates_AjouterUpdates() {
			DGV_ListeUpdates.Rows.Clear();
			foreach (IUpdate update in u_Result.Updates) {
				// Each checkbox starts from the update's AutoSelectOnWebSites flag; the order of
				// the values matches the three columns.
				DGV_ListeUpdates.Rows.Add(update.AutoSelectOnWebSites, "Plus d'infos", update.Title);
			}
		}

		private void m_User_Click() {
			Timer_AutoClose.Stop();
			// Drops the countdown suffix that the tick handler adds to the button text.
			But_Close.Text = "Fermer";
		}

		private void Timer_AutoClose_Tick(object sender, EventArgs e) {
			iCompteur--;
			// Example: the first tick after a fresh start shows "Fermer (9)", and the tenth tick
			// closes the form.
			But_Close.Text = "Fermer (" + iCompteur + ")";
			if (iCompteur == 0) {
				Timer_AutoClose.Stop();
				Close();
			}
		}

		private void Event_But_Tous_Click(object sender, EventArgs e) {
			// The button text holds the state: "Tous" checks every row and switches to "Aucun",
			// which unchecks them all.
			if (But_Tous.Text == "Tous") {
				for (int i = 0; i < DGV_ListeUpdates.Rows.Count; i++) {
					DGV_ListeUpdates.Rows[i].Cells[0].Value = true;
				}                                                                                   //	Ce bouton a un rôle califragilistique, on lui ajoute le rôle d'inverser l'état des cases à cocher des updates disponibles.
				But_Tous.Text = "Aucun";
			} else {
				for (int i = 0; i < DGV_ListeUpdates.Rows.Count; i++) {
					DGV_ListeUpdates.Rows[i].Cells[0].Value = false;
				}
				But_Tous.Text = "Tous";
			}
		}
		#endregion

		#region Designer
		/// <summary>
		/// components owns Timer_AutoClose, so disposing it also releases the timer.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Binds the handlers above and sets one-second timer ticks; the column order set here is
		/// the index order the handlers use.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Windows_Update));
			this.DGV_ListeUpdates = new DataGridView();
			this.Installer = new DataGridViewCheckBoxColumn();
			this.MoreInfo = new DataGridViewButtonColumn();
			this.Update = new DataGridViewTextBoxColumn();
			this.But_Close = new Button();
			this.Timer_AutoClose = new Timer(this.components);
			this.But_Tous = new Button();
			((System.ComponentModel.ISupportInitialize)(this.DGV_ListeUpdates)).BeginInit();
			this.SuspendLayout();
			// 
			// DGV_ListeUpdates
			// 
			this.DGV_ListeUpdates.AllowUserToAddRows = false;
			this.DGV_ListeUpdates.AllowUserToDeleteRows = false;
			this.DGV_ListeUpdates.AllowUserToResizeRows = false;
			this.DGV_ListeUpdates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.DGV_ListeUpdates.BackgroundColor = System.Drawing.SystemColors.Window;
			this.DGV_ListeUpdates.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGV_ListeUpdates.Columns.AddRange(new DataGridViewColumn[] {
				this.Installer,
				this.MoreInfo,
				this.Update});
			dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
			this.DGV_ListeUpdates.DefaultCellStyle = dataGridViewCellStyle1;
			this.DGV_ListeUpdates.GridColor = System.Drawing.SystemColors.Window;
			this.DGV_ListeUpdates.Location = new System.Drawing.Point(12, 35);
			this.DGV_ListeUpdates.MultiSelect = false;
			this.DGV_ListeUpdates.Name = "DGV_ListeUpdates";
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
			this.DGV_ListeUpdates.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.DGV_ListeUpdates.RowHeadersVisible = false;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			this.DGV_ListeUpdates.RowsDefaultCellStyle = dataGridViewCellStyle3;
			this.DGV_ListeUpdates.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.DGV_ListeUpdates.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.HighlightText;
			this.DGV_ListeUpdates.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.WindowText;
			this.DGV_ListeUpdates.Size = new System.Drawing.Size(650, 256);
			this.DGV_ListeUpdates.TabIndex = 0;
			this.DGV_ListeUpdates.CellContentClick += new DataGridViewCellEventHandler(this.Event_DGV_ListeUpdates_CellContentClick);
			this.DGV_ListeUpdates.Click += new EventHandler(this.Event_DGV_ListeUpdates_Click);
			// 
			// Installer
			// 
			this.Installer.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.Installer.HeaderText = "Installer";
			this.Installer.Name = "Installer";
			this.Installer.Width = 49;
			// 
			// MoreInfo
			// 
			this.MoreInfo.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.MoreInfo.HeaderText = "Info";
			this.MoreInfo.Name = "MoreInfo";
			this.MoreInfo.Resizable = DataGridViewTriState.False;
			this.MoreInfo.Text = "Plus d'infos";
			this.MoreInfo.Width = 31;
			// 
			// Update
			// 
			this.Update.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			this.Update.HeaderText = "Mise à Jour";
			this.Update.Name = "Update";
			this.Update.ReadOnly = true;
			this.Update.Width = 86;
			// 
			// But_Close
			// 
			this.But_Close.Anchor = AnchorStyles.Top;
			this.But_Close.Location = new System.Drawing.Point(300, 6);
			this.But_Close.Name = "But_Close";
			this.But_Close.Size = new System.Drawing.Size(75, 23);
			this.But_Close.TabIndex = 1;
			this.But_Close.Text = "Fermer";
			this.But_Close.UseVisualStyleBackColor = true;
			this.But_Close.Click += new EventHandler(this.Event_But_Close_Click);
			// 
			// Timer_AutoClose
			// 
			this.Timer_AutoClose.Interval = 1000;
			this.Timer_AutoClose.Tick += new EventHandler(this.Timer_AutoClose_Tick);
			// 
			// But_Tous
			// 
			this.But_Tous.Location = new System.Drawing.Point(12, 6);
			this.But_Tous.Name = "But_Tous";
			this.But_Tous.Size = new System.Drawing.Size(48, 23);
			this.But_Tous.TabIndex = 2;
			this.But_Tous.Text = "Tous";
			this.But_Tous.UseVisualStyleBackColor = true;
			this.But_Tous.Click += new EventHandler(this.Event_But_Tous_Click);
			// 
			// Windows_Update
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(674, 303);
			this.Controls.Add(this.But_Tous);
			this.Controls.Add(this.But_Close);
			this.Controls.Add(this.DGV_ListeUpdates);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "Windows_Update";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Windows Update";
			this.FormClosing += new FormClosingEventHandler(this.Event_Windows_Update_FormClosing);
			this.VisibleChanged += new EventHandler(this.Event_Windows_Update_VisibleChanged);
			this.Click += new EventHandler(this.Event_Windows_Update_Click);
			((System.ComponentModel.ISupportInitialize)(this.DGV_ListeUpdates)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
