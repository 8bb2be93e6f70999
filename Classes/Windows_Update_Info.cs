/*
 * Shows the details of one update in a modal dialog. The constructor builds the controls, then
 * fills them from the update: description, title, formatted download size, a support link built
 * from a KB token in the title, and the update's support URL. The two link labels hand their own
 * text to the shell when clicked, and the close button is also the form's accept button, so Enter
 * closes it.
 */
using System;
using System.Windows.Forms;
using WUApiLib;

namespace Classes {
	/// <summary>
	/// Read-only details dialog for one update, opened modally from the list.
	/// </summary>
	public class Windows_Update_Info : Form {
		#region Declaration
		IUpdate update;
		Windows_Update FormParente;
		private System.ComponentModel.IContainer components;
		private Label Label_Title;
		private Label Label_Size;
		private Label Label_Level;
		private Label Label_MoreInfo;
		private TextBox TB_Description;
		private Label Label_HelpSupport;
		private LinkLabel linkLabel_MoreInfo;
		private LinkLabel linkLabel_HelpSupport;
		private Button But_Close;
		private Label Label_Description;
		#endregion
		#region Constructeur
		public Windows_Update_Info(IUpdate t_update, Windows_Update t_FormParente) {
			FormParente = t_FormParente;
			update = t_update;
			// Must run before the assignments below, because the controls only exist once it has
			// created them.
			InitializeComponent();
			TB_Description.Text = update.Description;
			Label_Title.Text = update.Title;
			// Appended, not assigned, because the label already holds the "Taille du
			// téléchargement : " prefix.
			Label_Size.Text += m_FormatterDLSize();
			linkLabel_MoreInfo.Text = m_recupKBID(update.Title);
			linkLabel_HelpSupport.Text = update.SupportUrl;
			// Puts the caret at the start of the description text.
			TB_Description.SelectionStart = 0;
		}
		#endregion

		/// <summary>
		/// MaxDownloadSize is a decimal, so the fraction is kept: 750000 bytes gives "750Ko" and
		/// 2500000 gives "2.5Mo", in the current culture's notation.
		/// </summary>
		private string m_FormatterDLSize() {
			decimal tailleMo = update.MaxDownloadSize / 1000000;
			if (tailleMo < 1) return Math.Round(tailleMo * 1000, 0) + "Ko";
			else return Math.Round(tailleMo, 2) + "Mo";
		}

		/// <summary>
		/// Splits the title on brackets and spaces and takes the first token starting with "KB" and
		/// longer than 3 characters: "Update (KB123456)" gives the support page for 123456. Returns
		/// an empty string when no token matches.
		/// </summary>
		private string m_recupKBID(string Chaine) {
			string[] values = Chaine.Split('(', ')', ' ');
			foreach (string value in values) {
				// Remove(2, Length - 2) keeps only the first two characters, and the comparison is
				// case-sensitive, so "kb123" does not match. Length above 3 means at least two
				// characters follow "KB": "KB12" gives a link ending in "12", while "KB1" is
				// skipped.
				if (value.Length > 3 && value.Remove(2, (value.Length - 2)) == "KB") {
					return "http://support.microsoft.com/kb/" + value.Remove(0, 2);
				}
			}
			return "";
		}

		#region Gestion de la Boîte de Dialogue
		/// <summary>
		/// Opens the link text itself through the shell, so the text must be a full URL.
		/// </summary>
		private void Event_linkLabel_MoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			System.Diagnostics.Process.Start(linkLabel_MoreInfo.Text);
		}

		private void Event_linkLabel_HelpSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			System.Diagnostics.Process.Start(linkLabel_HelpSupport.Text);
		}

		private void Event_But_Close_Click(object sender, EventArgs e) {
			Close();
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing) {
			// components is only disposed when disposing is true and the container was created.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Windows_Update_Info));
			this.Label_Title = new Label();
			this.Label_Size = new Label();
			this.Label_Level = new Label();
			this.Label_MoreInfo = new Label();
			this.TB_Description = new TextBox();
			this.Label_HelpSupport = new Label();
			this.linkLabel_MoreInfo = new LinkLabel();
			this.linkLabel_HelpSupport = new LinkLabel();
			this.But_Close = new Button();
			this.Label_Description = new Label();
			this.SuspendLayout();
			// 
			// Label_Title
			// 
			this.Label_Title.AutoSize = true;
			this.Label_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Label_Title.Location = new System.Drawing.Point(12, 9);
			this.Label_Title.Name = "Label_Title";
			this.Label_Title.Size = new System.Drawing.Size(70, 13);
			this.Label_Title.TabIndex = 0;
			this.Label_Title.Text = "Label_Title";
			// 
			// Label_Size
			// 
			this.Label_Size.AutoSize = true;
			this.Label_Size.Location = new System.Drawing.Point(12, 34);
			this.Label_Size.Name = "Label_Size";
			this.Label_Size.Size = new System.Drawing.Size(132, 13);
			this.Label_Size.TabIndex = 1;
			this.Label_Size.Text = "Taille du téléchargement : ";
			// 
			// Label_Level
			// 
			this.Label_Level.AutoSize = true;
			this.Label_Level.Location = new System.Drawing.Point(423, 9);
			this.Label_Level.Name = "Label_Level";
			this.Label_Level.Size = new System.Drawing.Size(108, 13);
			this.Label_Level.TabIndex = 2;
			this.Label_Level.Text = "Type de mise à jour : ";
			this.Label_Level.Visible = false;
			// 
			// Label_MoreInfo
			// 
			this.Label_MoreInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.Label_MoreInfo.AutoSize = true;
			this.Label_MoreInfo.Location = new System.Drawing.Point(12, 158);
			this.Label_MoreInfo.Name = "Label_MoreInfo";
			this.Label_MoreInfo.Size = new System.Drawing.Size(95, 13);
			this.Label_MoreInfo.TabIndex = 4;
			this.Label_MoreInfo.Text = "Plus d'information :";
			// 
			// TB_Description
			// 
			this.TB_Description.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.TB_Description.Location = new System.Drawing.Point(12, 73);
			this.TB_Description.Multiline = true;
			this.TB_Description.Name = "TB_Description";
			this.TB_Description.ReadOnly = true;
			this.TB_Description.ScrollBars = ScrollBars.Vertical;
			this.TB_Description.Size = new System.Drawing.Size(519, 82);
			this.TB_Description.TabIndex = 3;
			// 
			// Label_HelpSupport
			// 
			this.Label_HelpSupport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.Label_HelpSupport.AutoSize = true;
			this.Label_HelpSupport.Location = new System.Drawing.Point(12, 181);
			this.Label_HelpSupport.Name = "Label_HelpSupport";
			this.Label_HelpSupport.Size = new System.Drawing.Size(86, 13);
			this.Label_HelpSupport.TabIndex = 5;
			this.Label_HelpSupport.Text = "Aide et Support :";
			// 
			// linkLabel_MoreInfo
			// 
			this.linkLabel_MoreInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.linkLabel_MoreInfo.AutoSize = true;
			this.linkLabel_MoreInfo.Location = new System.Drawing.Point(113, 158);
			this.linkLabel_MoreInfo.Name = "linkLabel_MoreInfo";
			this.linkLabel_MoreInfo.Size = new System.Drawing.Size(97, 13);
			this.linkLabel_MoreInfo.TabIndex = 6;
			this.linkLabel_MoreInfo.TabStop = true;
			this.linkLabel_MoreInfo.Text = "linkLabel_MoreInfo";
			this.linkLabel_MoreInfo.LinkClicked += new LinkLabelLinkClickedEventHandler(this.Event_linkLabel_MoreInfo_LinkClicked);
			// 
			// linkLabel_HelpSupport
			// 
			this.linkLabel_HelpSupport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.linkLabel_HelpSupport.AutoSize = true;
			this.linkLabel_HelpSupport.Location = new System.Drawing.Point(104, 181);
			this.linkLabel_HelpSupport.Name = "linkLabel_HelpSupport";
			this.linkLabel_HelpSupport.Size = new System.Drawing.Size(114, 13);
			this.linkLabel_HelpSupport.TabIndex = 7;
			this.linkLabel_HelpSupport.TabStop = true;
			this.linkLabel_HelpSupport.Text = "linkLabel_HelpSupport";
			this.linkLabel_HelpSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(this.Event_linkLabel_HelpSupport_LinkClicked);
			// 
			// But_Close
			// 
			this.But_Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.But_Close.Location = new System.Drawing.Point(456, 207);
			this.But_Close.Name = "But_Close";
			this.But_Close.Size = new System.Drawing.Size(75, 23);
			this.But_Close.TabIndex = 9;
			this.But_Close.Text = "Fermer";
			this.But_Close.UseVisualStyleBackColor = true;
			this.But_Close.Click += new EventHandler(this.Event_But_Close_Click);
			// 
			// Label_Description
			// 
			this.Label_Description.AutoSize = true;
			this.Label_Description.Location = new System.Drawing.Point(12, 57);
			this.Label_Description.Name = "Label_Description";
			this.Label_Description.Size = new System.Drawing.Size(66, 13);
			this.Label_Description.TabIndex = 10;
			this.Label_Description.Text = "Description :";
			// 
			// Windows_Update_Info
			// 
			this.AcceptButton = this.But_Close;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(543, 242);
			this.Controls.Add(this.Label_Description);
			this.Controls.Add(this.But_Close);
			this.Controls.Add(this.linkLabel_HelpSupport);
			this.Controls.Add(this.linkLabel_MoreInfo);
			this.Controls.Add(this.Label_HelpSupport);
			this.Controls.Add(this.TB_Description);
			this.Controls.Add(this.Label_MoreInfo);
			this.Controls.Add(this.Label_Level);
			this.Controls.Add(this.Label_Size);
			this.Controls.Add(this.Label_Title);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Windows_Update_Info";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Windows Update";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
