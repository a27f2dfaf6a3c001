using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Sherpa.ViewInterface;

namespace RalnoLix.Data
{
	/// <summary>
	/// Export options control for the Oracle table export; its Help button shows how to map the
	/// table view to an Oracle table.
	/// </summary>
	public class TableExportOracleUC : TableExportBaseUC
	{
		private System.Windows.Forms.Button btnHelp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TableExportOracleUC()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(16, 16);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(88, 24);
			this.btnHelp.TabIndex = 0;
			this.btnHelp.Text = "Help";
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// TableExportOracleUC
			// 
			this.Controls.Add(this.btnHelp);
			this.Name = "TableExportOracleUC";
			this.Size = new System.Drawing.Size(488, 56);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			using (TableExportHelpDlg dlg = new TableExportHelpDlg())
			{
				dlg.ShowDialog(this);
			}
		}
	}
}
