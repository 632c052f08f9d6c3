/*
 * Shows a read-only rich-text reference page inside a dockable entry-point form. On start it loads
 * TabSum.rtf from the folder that holds the running script into its single text box. It also keeps
 * a reference to its parent when that parent is an Excalibur.
 */
using System.IO;
using System.Windows.Forms;
using QuanoDor.VUExcal;
using QuanoDor.Controls;

namespace Excalibur.Ref
{
	/// <summary>
	/// Summary description for RefForm.
	/// </summary>
	public class RefForm : QuanoDor.Controls.EntryPoint.DockableEntryPointForm
	{
		#region member
		private System.Windows.Forms.RichTextBox txtREF;
		private Excalibur excalibur;
		/// <summary>
		/// When set, closing this form also closes an Excalibur parent; it starts false.
		/// </summary>
		private bool CloseParent = false;
		#endregion

		public RefForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		protected override void OnStart(QuanoDor.Controls.EntryPoint.EntryPointArgs e) {
			bool ok = true;

			if(!ok) {
				e.Cancel = true;
			}
			else {
				string path; 
				// The RTF file must sit in the same folder as VegasInfo.ScriptFile.
				path = Path.Combine(Path.GetDirectoryName(VegasInfo.ScriptFile), "TabSum.rtf");
				txtREF.LoadFile(path, RichTextBoxStreamType.RichText);
				txtREF.ReadOnly = true;
			}
			// Null when the entry-point parent is not an Excalibur.
			excalibur = EntryPointParent as Excalibur;
			base.OnStart(e);
		}

		protected override void OnLoad(System.EventArgs e) {
			base.OnLoad(e);
		}


		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {

			if( (EntryPointParent as Excalibur != null) && CloseParent) {
				EntryPointParent.Close();
			}

			base.OnClosing (e);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtREF = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// txtREF
			// 
			this.txtREF.Location = new System.Drawing.Point(152, 8);
			this.txtREF.Name = "txtREF";
			this.txtREF.Size = new System.Drawing.Size(536, 536);
			this.txtREF.TabIndex = 0;
			this.txtREF.Text = "";
			// 
			// RefForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(840, 548);
			this.Controls.Add(this.txtREF);
			this.DockPadding.Bottom = 3;
			this.DockPadding.Top = 3;
			this.Name = "RefForm";
			this.Text = "Tab Reference";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
