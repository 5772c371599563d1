using System.Windows.Forms;
using System.Drawing;
namespace Kiosco3190
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public partial class frmMain : System.Windows.Forms.Form
	{
		protected override void Dispose( bool disposing ) 
		{
			if( disposing ) {
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		
		private void InitializeComponent () 
		{
			this.panelDatos = new System.Windows.Forms.Panel();
			this.web1 = new System.Windows.Forms.WebBrowser();
			this.lblDescripcion = new System.Windows.Forms.Label();
			this.panelDatos.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDatos
			// 
			this.panelDatos.BackColor = System.Drawing.Color.White;
			this.panelDatos.Controls.Add(this.lblDescripcion);
			this.panelDatos.Location = new System.Drawing.Point(457, 214);
			this.panelDatos.Name = "panelDatos";
			this.panelDatos.Size = new System.Drawing.Size(255, 186);
			// 
			// web1
			// 
			this.web1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left));
			this.web1.Location = new System.Drawing.Point(0, 0);
			this.web1.Name = "web1";
			this.web1.Size = new System.Drawing.Size(500, 440);
			// 
			// lblDescripcion
			// 
			this.lblDescripcion.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
			this.lblDescripcion.Location = new System.Drawing.Point(7, 26);
			this.lblDescripcion.Name = "lblDescripcion";
			this.lblDescripcion.Size = new System.Drawing.Size(241, 134);
			this.lblDescripcion.Text = "label1";
			this.lblDescripcion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(800, 400);
			this.ControlBox = false;
			this.Controls.Add(this.panelDatos);
			this.Controls.Add(this.web1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMain";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyUp);
			this.panelDatos.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
