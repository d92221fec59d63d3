using System;
using System.Windows.Forms;
namespace Market {
	public partial class PagePrincipale : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagePrincipale));
			this.grid = new System.Windows.Forms.DataGridView();
			this.colIcon = new System.Windows.Forms.DataGridViewImageColumn();
			this.colNom = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colCategorie = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colInstalled = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colAviable = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelDescription = new System.Windows.Forms.Label();
			this.linkSite = new System.Windows.Forms.LinkLabel();
			this.BtInstall = new System.Windows.Forms.Button();
			this.BtUninstall = new System.Windows.Forms.Button();
			this.BtPause = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.labelInfos = new System.Windows.Forms.Label();
			this.BtParametres = new System.Windows.Forms.Button();
			this.timerTasks = new System.Windows.Forms.Timer(this.components);
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.BackgroundColor = System.Drawing.Color.Black;
			this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIcon,
            this.colNom,
            this.colCategorie,
            this.colInstalled,
            this.colAviable,
            this.colSize,
            this.colStatus});
			this.grid.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
			this.grid.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
			this.grid.Location = new System.Drawing.Point(12, 12);
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.RowTemplate.Height = 34;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grid.Size = new System.Drawing.Size(736, 300);
			this.grid.TabIndex = 0;
			this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
			// 
			// colIcon
			// 
			this.colIcon.DefaultCellStyle.NullValue = null;
			this.colIcon.HeaderText = "";
			this.colIcon.Name = "colIcon";
			this.colIcon.ReadOnly = true;
			this.colIcon.Width = 40;
			// 
			// colNom
			// 
			this.colNom.HeaderText = "Nom";
			this.colNom.Name = "colNom";
			this.colNom.ReadOnly = true;
			this.colNom.Width = 160;
			// 
			// colCategorie
			// 
			this.colCategorie.HeaderText = "Catégorie";
			this.colCategorie.Name = "colCategorie";
			this.colCategorie.ReadOnly = true;
			// 
			// colInstalled
			// 
			this.colInstalled.HeaderText = "Version installée";
			this.colInstalled.Name = "colInstalled";
			this.colInstalled.ReadOnly = true;
			// 
			// colAviable
			// 
			this.colAviable.HeaderText = "Version disponible";
			this.colAviable.Name = "colAviable";
			this.colAviable.ReadOnly = true;
			// 
			// colSize
			// 
			this.colSize.HeaderText = "Taille";
			this.colSize.Name = "colSize";
			this.colSize.ReadOnly = true;
			this.colSize.Width = 70;
			// 
			// colStatus
			// 
			this.colStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colStatus.HeaderText = "Etat";
			this.colStatus.Name = "colStatus";
			this.colStatus.ReadOnly = true;
			// 
			// labelDescription
			// 
			this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDescription.Location = new System.Drawing.Point(12, 320);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(736, 40);
			this.labelDescription.TabIndex = 1;
			// 
			// linkSite
			// 
			this.linkSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkSite.AutoSize = true;
			this.linkSite.LinkColor = System.Drawing.Color.Yellow;
			this.linkSite.Location = new System.Drawing.Point(12, 365);
			this.linkSite.Name = "linkSite";
			this.linkSite.Size = new System.Drawing.Size(0, 13);
			this.linkSite.TabIndex = 2;
			this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
			// 
			// BtInstall
			// 
			this.BtInstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BtInstall.ForeColor = System.Drawing.Color.Black;
			this.BtInstall.Location = new System.Drawing.Point(12, 390);
			this.BtInstall.Name = "BtInstall";
			this.BtInstall.Size = new System.Drawing.Size(150, 23);
			this.BtInstall.TabIndex = 3;
			this.BtInstall.Text = "Installer / Mettre à jour";
			this.BtInstall.BackColor = System.Drawing.SystemColors.Control;
			this.BtInstall.Click += new System.EventHandler(this.BtInstall_Click);
			// 
			// BtUninstall
			// 
			this.BtUninstall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BtUninstall.ForeColor = System.Drawing.Color.Black;
			this.BtUninstall.Location = new System.Drawing.Point(168, 390);
			this.BtUninstall.Name = "BtUninstall";
			this.BtUninstall.Size = new System.Drawing.Size(100, 23);
			this.BtUninstall.TabIndex = 4;
			this.BtUninstall.Text = "Désinstaller";
			this.BtUninstall.BackColor = System.Drawing.SystemColors.Control;
			this.BtUninstall.Click += new System.EventHandler(this.BtUninstall_Click);
			// 
			// BtPause
			// 
			this.BtPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BtPause.ForeColor = System.Drawing.Color.Black;
			this.BtPause.Location = new System.Drawing.Point(274, 390);
			this.BtPause.Name = "BtPause";
			this.BtPause.Size = new System.Drawing.Size(100, 23);
			this.BtPause.TabIndex = 5;
			this.BtPause.Text = "Pause";
			this.BtPause.BackColor = System.Drawing.SystemColors.Control;
			this.BtPause.Click += new System.EventHandler(this.BtPause_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(12, 424);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(736, 20);
			this.progressBar.TabIndex = 6;
			// 
			// labelInfos
			// 
			this.labelInfos.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelInfos.AutoSize = true;
			this.labelInfos.Location = new System.Drawing.Point(12, 452);
			this.labelInfos.Name = "labelInfos";
			this.labelInfos.Size = new System.Drawing.Size(0, 13);
			this.labelInfos.TabIndex = 7;
			// 
			// BtParametres
			// 
			this.BtParametres.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.BtParametres.BackColor = System.Drawing.SystemColors.Control;
			this.BtParametres.ForeColor = System.Drawing.Color.Black;
			this.BtParametres.Location = new System.Drawing.Point(648, 390);
			this.BtParametres.Name = "BtParametres";
			this.BtParametres.Size = new System.Drawing.Size(100, 23);
			this.BtParametres.TabIndex = 8;
			this.BtParametres.Text = "Paramètres";
			this.BtParametres.Click += new System.EventHandler(this.BtParametres_Click);
			// 
			// timerTasks
			// 
			this.timerTasks.Interval = 60000;
			this.timerTasks.Tick += new System.EventHandler(this.timerTasks_Tick);
			// 
			// notifyIcon
			// 
			this.notifyIcon.Text = "Altetro Market";
			this.notifyIcon.Visible = true;
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			// 
			// PagePrincipale
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(760, 480);
			this.Controls.Add(this.BtParametres);
			this.Controls.Add(this.labelInfos);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.BtPause);
			this.Controls.Add(this.BtUninstall);
			this.Controls.Add(this.BtInstall);
			this.Controls.Add(this.linkSite);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.grid);
			this.ForeColor = System.Drawing.Color.White;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PagePrincipale";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Altetro Market";
			this.Load += new System.EventHandler(this.PagePrincipale_Load);
			this.Shown += new System.EventHandler(this.PagePrincipale_Shown);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		public DataGridView grid;
		private DataGridViewImageColumn colIcon;
		private DataGridViewTextBoxColumn colNom;
		private DataGridViewTextBoxColumn colCategorie;
		private DataGridViewTextBoxColumn colInstalled;
		private DataGridViewTextBoxColumn colAviable;
		private DataGridViewTextBoxColumn colSize;
		private DataGridViewTextBoxColumn colStatus;
		private Label labelDescription;
		private LinkLabel linkSite;
		private Button BtInstall;
		private Button BtUninstall;
		private Button BtPause;
		private ProgressBar progressBar;
		private Label labelInfos;
		private Button BtParametres;
		private Timer timerTasks;
		public NotifyIcon notifyIcon;

	}
}
