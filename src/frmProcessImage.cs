/*
 * A small window, always on top and centred on screen, that holds a single progress bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace GenBLLayer
{
	public class frmProcessImage : Form
	{
		/// <summary>
		/// The bar is public, so code outside the form can set its range and value directly.
		/// </summary>
		public System.Windows.Forms.ProgressBar progressBar1;
		private System.ComponentModel.Container components = null;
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
		private void InitializeComponent()
		{
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 12);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(388, 23);
			this.progressBar1.TabIndex = 0;
			// 
			// frmProcessImage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(412, 47);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmProcessImage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.frmProcessImage_Load);
			this.ResumeLayout(false);

		}
		#endregion

		public frmProcessImage()
		{
			InitializeComponent();
		}

		
		private void frmProcessImage_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
