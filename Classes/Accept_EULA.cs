/*
 * Shows one update's licence. The caller fills both read-only boxes through the two setters. Only
 * the Accepter button reports acceptance to the Windows instance given at construction, then
 * closes. Refuser and the close box both close without reporting anything.
 */
using System;
using System.Windows.Forms;

namespace Classes {
	/// <summary>
	/// Licence dialog of one update: "Accepter" tells the owning Windows instance through
	/// set_EulaAccepted, "Refuser" only closes.
	/// </summary>
	public class Accept_EULA : Form {
		#region Declaration
		private Windows LeWindows;
		private TextBox TBox_Title;
		private TextBox TBox_Eula;
		private Button But_Accepter;
		private Button But_Refuser;
		#endregion

		#region Constructeur
		public Accept_EULA(Windows LeWindows) {
			this.LeWindows = LeWindows;
			InitializeComponent();
		}
		#endregion

		#region Getteurs / Setteurs
		public void set_TBox_Title_Text(string t_Title) {
			TBox_Title.Text = t_Title;
		}

		public void set_TBox_Eula_Text(string t_Eula) {
			TBox_Eula.Text = t_Eula;
		}
		#endregion

		#region Evenenments
		private void Event_But_Accepter_Click(object sender, EventArgs e) {
			// The owner is told before Close, so acceptance is recorded by the time the dialog has
			// closed.
			LeWindows.set_EulaAccepted(true);
			Close();
		}

		private void Event_But_Refuser_Click(object sender, EventArgs e) {
			Close();
		}
		#endregion

		#region Designer
		private void InitializeComponent() {
			this.TBox_Title = new TextBox();
			this.TBox_Eula = new TextBox();
			this.But_Accepter = new Button();
			this.But_Refuser = new Button();
			this.SuspendLayout();
			// 
			// TBox_Title
			// 
			this.TBox_Title.Location = new System.Drawing.Point(12, 12);
			this.TBox_Title.Name = "TBox_Title";
			this.TBox_Title.ReadOnly = true;
			this.TBox_Title.Size = new System.Drawing.Size(460, 20);
			this.TBox_Title.TabIndex = 0;
			// 
			// TBox_Eula
			// 
			this.TBox_Eula.Location = new System.Drawing.Point(12, 38);
			this.TBox_Eula.Multiline = true;
			this.TBox_Eula.Name = "TBox_Eula";
			this.TBox_Eula.ReadOnly = true;
			this.TBox_Eula.ScrollBars = ScrollBars.Vertical;
			this.TBox_Eula.Size = new System.Drawing.Size(460, 180);
			this.TBox_Eula.TabIndex = 1;
			// 
			// But_Accepter
			// 
			this.But_Accepter.Location = new System.Drawing.Point(316, 226);
			this.But_Accepter.Name = "But_Accepter";
			this.But_Accepter.Size = new System.Drawing.Size(75, 23);
			this.But_Accepter.TabIndex = 2;
			this.But_Accepter.Text = "Accepter";
			this.But_Accepter.Click += new EventHandler(this.Event_But_Accepter_Click);
			// 
			// But_Refuser
			// 
			this.But_Refuser.Location = new System.Drawing.Point(397, 226);
			this.But_Refuser.Name = "But_Refuser";
			this.But_Refuser.Size = new System.Drawing.Size(75, 23);
			this.But_Refuser.TabIndex = 3;
			this.But_Refuser.Text = "Refuser";
			this.But_Refuser.Click += new EventHandler(this.Event_But_Refuser_Click);
			// 
			// Accept_EULA
			// 
			this.ClientSize = new System.Drawing.Size(484, 261);
			this.Controls.Add(this.TBox_Title);
			this.Controls.Add(this.TBox_Eula);
			this.Controls.Add(this.But_Accepter);
			this.Controls.Add(this.But_Refuser);
			this.Name = "Accept_EULA";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Contrat de licence";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
