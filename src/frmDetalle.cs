/*
 * Shows a topmost dialog whose two buttons store a yes or no answer in Respuesta and hide the form
 * without closing it, so the caller can read the answer afterward and show the same instance
 * again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Kiosco3190
{
	/// <summary>
	/// Summary description for frmDetalle.
	/// </summary>
	public class frmDetalle : System.Windows.Forms.Form
	{
		public frmDetalle()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Set only by the two click handlers, so it stays false until one of them runs.
		/// </summary>
		public bool Respuesta;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.ComponentModel.IContainer components;
		
		private void button1_Click(object sender, System.EventArgs e)
		{
			Respuesta=true;
			this.Hide();
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			Respuesta=false;
			this.Hide();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(504, 86);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(131, 61);
			this.button1.TabIndex = 0;
			this.button1.Text = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(504, 191);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(131, 61);
			this.button2.TabIndex = 1;
			this.button2.Text = "button2";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// frmDetalle
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 395);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Name = "frmDetalle";
			this.Text = "frmDetalle";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
