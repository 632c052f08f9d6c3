using System.ComponentModel;
using System.Windows.Forms;

namespace Excalibur.RepairMaint
{
	/// <summary>
	/// Asks for the note that the SaveAs toolbar script adds to the backup's file name. After
	/// ShowDialog, Text is the typed note on OK and empty otherwise (the backup runs either way).
	/// </summary>
	public class SaveAs : System.Windows.Forms.Form
	{
		#region member
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		#endregion

		/// <summary>
		/// scriptFile is the running script; the note does not depend on it.
		/// </summary>
		public SaveAs(string scriptFile)
		{
			InitializeComponent();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Text = this.txtNote.Text.Trim();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Text = "";
		}

		/// <summary>
		/// Closing the box any other way also leaves no note.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (this.DialogResult != DialogResult.OK)
				this.Text = "";
			base.OnClosing(e);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblNote
			// 
			this.lblNote.Location = new System.Drawing.Point(8, 12);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(320, 16);
			this.lblNote.TabIndex = 0;
			this.lblNote.Text = "Note to add to the backup file name:";
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(8, 32);
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(320, 20);
			this.txtNote.TabIndex = 1;
			this.txtNote.Text = "";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(172, 64);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(253, 64);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// SaveAs
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 96);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.lblNote);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SaveAs";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Save Veg File";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
