using System;
using System.Windows.Forms;
namespace UpdateMarket {
	public partial class Form1 : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.labelInfos = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// labelInfos
			// 
			this.labelInfos.AutoSize = true;
			this.labelInfos.Location = new System.Drawing.Point(12, 15);
			this.labelInfos.Name = "labelInfos";
			this.labelInfos.Size = new System.Drawing.Size(150, 13);
			this.labelInfos.TabIndex = 0;
			this.labelInfos.Text = "Recherche des mises à jour...";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 40);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(316, 20);
			this.progressBar.TabIndex = 1;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(340, 75);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.labelInfos);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mise à jour d'Altetro Market";
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Label labelInfos;
		private ProgressBar progressBar;

	}
}
