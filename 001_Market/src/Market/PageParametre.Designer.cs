using System;
using System.Windows.Forms;
using Microsoft.Win32;
namespace Market {
	public partial class PageParametre : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageParametre));
			this.BtLogin = new System.Windows.Forms.Button();
			this.TbLogin = new System.Windows.Forms.TextBox();
			this.TbPass = new System.Windows.Forms.TextBox();
			this.labelLogin = new System.Windows.Forms.Label();
			this.labelPass = new System.Windows.Forms.Label();
			this.groupLogin = new System.Windows.Forms.GroupBox();
			this.labelnewaccount = new System.Windows.Forms.LinkLabel();
			this.labelPassForgot = new System.Windows.Forms.LinkLabel();
			this.cbSpeed = new System.Windows.Forms.ComboBox();
			this.labelSpeed = new System.Windows.Forms.Label();
			this.labelComputerName = new System.Windows.Forms.Label();
			this.tbComputerName = new System.Windows.Forms.TextBox();
			this.btApplyName = new System.Windows.Forms.Button();
			this.labelConnected = new System.Windows.Forms.Label();
			this.BtDisconnect = new System.Windows.Forms.Button();
			this.CbSilent = new System.Windows.Forms.CheckBox();
			this.cbStartup = new System.Windows.Forms.CheckBox();
			this.cbChannel = new System.Windows.Forms.ComboBox();
			this.labelChannel = new System.Windows.Forms.Label();
			this.cbPopup = new System.Windows.Forms.CheckBox();
			this.groupLogin.SuspendLayout();
			this.SuspendLayout();
			// 
			// BtLogin
			// 
			this.BtLogin.ForeColor = System.Drawing.Color.Black;
			this.BtLogin.Location = new System.Drawing.Point(152, 89);
			this.BtLogin.Name = "BtLogin";
			this.BtLogin.Size = new System.Drawing.Size(75, 23);
			this.BtLogin.TabIndex = 3;
			this.BtLogin.Text = "Connecter";
			this.BtLogin.UseVisualStyleBackColor = true;
			this.BtLogin.Click += new System.EventHandler(this.BtLogin_Click);
			// 
			// TbLogin
			// 
			this.TbLogin.ForeColor = System.Drawing.Color.Black;
			this.TbLogin.Location = new System.Drawing.Point(88, 28);
			this.TbLogin.Name = "TbLogin";
			this.TbLogin.Size = new System.Drawing.Size(139, 20);
			this.TbLogin.TabIndex = 1;
			// 
			// TbPass
			// 
			this.TbPass.ForeColor = System.Drawing.Color.Black;
			this.TbPass.Location = new System.Drawing.Point(88, 54);
			this.TbPass.Name = "TbPass";
			this.TbPass.PasswordChar = '*';
			this.TbPass.Size = new System.Drawing.Size(139, 20);
			this.TbPass.TabIndex = 2;
			this.TbPass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TbPass_KeyDown);
			// 
			// labelLogin
			// 
			this.labelLogin.AutoSize = true;
			this.labelLogin.ForeColor = System.Drawing.Color.White;
			this.labelLogin.Location = new System.Drawing.Point(13, 31);
			this.labelLogin.Name = "labelLogin";
			this.labelLogin.Size = new System.Drawing.Size(53, 13);
			this.labelLogin.TabIndex = 4;
			this.labelLogin.Text = "Identifiant";
			// 
			// labelPass
			// 
			this.labelPass.AutoSize = true;
			this.labelPass.ForeColor = System.Drawing.Color.White;
			this.labelPass.Location = new System.Drawing.Point(11, 57);
			this.labelPass.Name = "labelPass";
			this.labelPass.Size = new System.Drawing.Size(71, 13);
			this.labelPass.TabIndex = 5;
			this.labelPass.Text = "Mot de passe";
			// 
			// groupLogin
			// 
			this.groupLogin.Controls.Add(this.labelnewaccount);
			this.groupLogin.Controls.Add(this.labelPassForgot);
			this.groupLogin.Controls.Add(this.TbLogin);
			this.groupLogin.Controls.Add(this.BtLogin);
			this.groupLogin.Controls.Add(this.labelPass);
			this.groupLogin.Controls.Add(this.TbPass);
			this.groupLogin.Controls.Add(this.labelLogin);
			this.groupLogin.ForeColor = System.Drawing.Color.White;
			this.groupLogin.Location = new System.Drawing.Point(42, 41);
			this.groupLogin.Name = "groupLogin";
			this.groupLogin.Size = new System.Drawing.Size(250, 129);
			this.groupLogin.TabIndex = 6;
			this.groupLogin.TabStop = false;
			this.groupLogin.Text = "Connexion";
			// 
			// labelnewaccount
			// 
			this.labelnewaccount.AutoSize = true;
			this.labelnewaccount.LinkColor = System.Drawing.Color.Yellow;
			this.labelnewaccount.Location = new System.Drawing.Point(20, 89);
			this.labelnewaccount.Name = "labelnewaccount";
			this.labelnewaccount.Size = new System.Drawing.Size(85, 13);
			this.labelnewaccount.TabIndex = 7;
			this.labelnewaccount.TabStop = true;
			this.labelnewaccount.Text = "Creer un compte";
			this.labelnewaccount.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelnewaccount_LinkClicked);
			// 
			// labelPassForgot
			// 
			this.labelPassForgot.AutoSize = true;
			this.labelPassForgot.LinkColor = System.Drawing.Color.Yellow;
			this.labelPassForgot.Location = new System.Drawing.Point(20, 107);
			this.labelPassForgot.Name = "labelPassForgot";
			this.labelPassForgot.Size = new System.Drawing.Size(110, 13);
			this.labelPassForgot.TabIndex = 6;
			this.labelPassForgot.TabStop = true;
			this.labelPassForgot.Text = "mot de passe oublié ?";
			this.labelPassForgot.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelPassForgot_LinkClicked);
			// 
			// cbSpeed
			// 
			this.cbSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSpeed.FormattingEnabled = true;
			this.cbSpeed.Items.AddRange(new object[] {
            "Illimité",
            "<5 Ko/s",
            "<10 Ko/s",
            "<20 Ko/s",
            "<50 Ko/s",
            "<100 Ko/s",
            "<200 Ko/s",
            "<500 Ko/s",
            "<1 Mo/s"});
			this.cbSpeed.Location = new System.Drawing.Point(185, 212);
			this.cbSpeed.Name = "cbSpeed";
			this.cbSpeed.Size = new System.Drawing.Size(78, 21);
			this.cbSpeed.TabIndex = 14;
			this.cbSpeed.SelectedIndexChanged += new System.EventHandler(this.cbSpeed_SelectedIndexChanged);
			// 
			// labelSpeed
			// 
			this.labelSpeed.AutoSize = true;
			this.labelSpeed.Location = new System.Drawing.Point(41, 215);
			this.labelSpeed.Name = "labelSpeed";
			this.labelSpeed.Size = new System.Drawing.Size(132, 13);
			this.labelSpeed.TabIndex = 15;
			this.labelSpeed.Text = "Vitesse de téléchargement";
			// 
			// labelComputerName
			// 
			this.labelComputerName.AutoSize = true;
			this.labelComputerName.Location = new System.Drawing.Point(40, 95);
			this.labelComputerName.Name = "labelComputerName";
			this.labelComputerName.Size = new System.Drawing.Size(61, 13);
			this.labelComputerName.TabIndex = 16;
			this.labelComputerName.Text = "Nom du PC";
			// 
			// tbComputerName
			// 
			this.tbComputerName.Location = new System.Drawing.Point(116, 92);
			this.tbComputerName.Name = "tbComputerName";
			this.tbComputerName.Size = new System.Drawing.Size(100, 20);
			this.tbComputerName.TabIndex = 17;
			this.tbComputerName.TextChanged += new System.EventHandler(this.tbComputerName_TextChanged);
			// 
			// btApplyName
			// 
			this.btApplyName.ForeColor = System.Drawing.Color.Black;
			this.btApplyName.Location = new System.Drawing.Point(222, 92);
			this.btApplyName.Name = "btApplyName";
			this.btApplyName.Size = new System.Drawing.Size(71, 23);
			this.btApplyName.TabIndex = 18;
			this.btApplyName.Text = "Appliquer";
			this.btApplyName.UseVisualStyleBackColor = true;
			this.btApplyName.Click += new System.EventHandler(this.btApplyName_Click);
			// 
			// labelConnected
			// 
			this.labelConnected.AutoSize = true;
			this.labelConnected.Location = new System.Drawing.Point(41, 23);
			this.labelConnected.Name = "labelConnected";
			this.labelConnected.Size = new System.Drawing.Size(115, 13);
			this.labelConnected.TabIndex = 19;
			this.labelConnected.Text = "Aucun compte associé";
			// 
			// BtDisconnect
			// 
			this.BtDisconnect.ForeColor = System.Drawing.Color.Black;
			this.BtDisconnect.Location = new System.Drawing.Point(116, 52);
			this.BtDisconnect.Name = "BtDisconnect";
			this.BtDisconnect.Size = new System.Drawing.Size(108, 23);
			this.BtDisconnect.TabIndex = 20;
			this.BtDisconnect.Text = "Déconnecter";
			this.BtDisconnect.UseVisualStyleBackColor = true;
			this.BtDisconnect.Click += new System.EventHandler(this.BtDisconnect_Click);
			// 
			// CbSilent
			// 
			this.CbSilent.AutoSize = true;
			this.CbSilent.Checked = true;
			this.CbSilent.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CbSilent.ForeColor = System.Drawing.Color.White;
			this.CbSilent.Location = new System.Drawing.Point(40, 243);
			this.CbSilent.Name = "CbSilent";
			this.CbSilent.Size = new System.Drawing.Size(133, 17);
			this.CbSilent.TabIndex = 21;
			this.CbSilent.Text = "Installation Silencieuse";
			this.CbSilent.UseVisualStyleBackColor = true;
			this.CbSilent.CheckedChanged += new System.EventHandler(this.CbSilent_CheckedChanged);
			// 
			// cbStartup
			// 
			this.cbStartup.AutoSize = true;
			this.cbStartup.Location = new System.Drawing.Point(44, 130);
			this.cbStartup.Name = "cbStartup";
			this.cbStartup.Size = new System.Drawing.Size(192, 17);
			this.cbStartup.TabIndex = 22;
			this.cbStartup.Text = "Démarer avec windows (silencieux)";
			this.cbStartup.UseVisualStyleBackColor = true;
			this.cbStartup.CheckedChanged += new System.EventHandler(this.cbStartup_CheckedChanged);
			// 
			// cbChannel
			// 
			this.cbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbChannel.FormattingEnabled = true;
			this.cbChannel.Items.AddRange(new object[] {
            "Release",
            "Beta",
            "Alpha"});
			this.cbChannel.Location = new System.Drawing.Point(185, 185);
			this.cbChannel.Name = "cbChannel";
			this.cbChannel.Size = new System.Drawing.Size(78, 21);
			this.cbChannel.TabIndex = 23;
			this.cbChannel.SelectedIndexChanged += new System.EventHandler(this.cbChannel_SelectedIndexChanged);
			// 
			// labelChannel
			// 
			this.labelChannel.AutoSize = true;
			this.labelChannel.Location = new System.Drawing.Point(42, 188);
			this.labelChannel.Name = "labelChannel";
			this.labelChannel.Size = new System.Drawing.Size(107, 13);
			this.labelChannel.TabIndex = 24;
			this.labelChannel.Text = "Canal de mises à jour";
			// 
			// cbPopup
			// 
			this.cbPopup.AutoSize = true;
			this.cbPopup.Location = new System.Drawing.Point(43, 153);
			this.cbPopup.Name = "cbPopup";
			this.cbPopup.Size = new System.Drawing.Size(141, 17);
			this.cbPopup.TabIndex = 25;
			this.cbPopup.Text = "Afficher des notifications";
			this.cbPopup.UseVisualStyleBackColor = true;
			this.cbPopup.CheckedChanged += new System.EventHandler(this.cbPopup_CheckedChanged);
			// 
			// PageParametre
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(338, 301);
			this.Controls.Add(this.labelChannel);
			this.Controls.Add(this.cbChannel);
			this.Controls.Add(this.CbSilent);
			this.Controls.Add(this.groupLogin);
			this.Controls.Add(this.BtDisconnect);
			this.Controls.Add(this.labelConnected);
			this.Controls.Add(this.btApplyName);
			this.Controls.Add(this.tbComputerName);
			this.Controls.Add(this.labelComputerName);
			this.Controls.Add(this.labelSpeed);
			this.Controls.Add(this.cbSpeed);
			this.Controls.Add(this.cbStartup);
			this.Controls.Add(this.cbPopup);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "PageParametre";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Paramètres";
			this.Load += new System.EventHandler(this.PageParametre_Load);
			this.groupLogin.ResumeLayout(false);
			this.groupLogin.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Button BtLogin;
		private TextBox TbLogin;
		private TextBox TbPass;
		private Label labelLogin;
		private Label labelPass;
		private GroupBox groupLogin;
		private ComboBox cbSpeed;
		private Label labelSpeed;
		private Label labelComputerName;
		private TextBox tbComputerName;
		private Button btApplyName;
		private Label labelConnected;
		private Button BtDisconnect;
		private CheckBox CbSilent;
		private LinkLabel labelPassForgot;
		private LinkLabel labelnewaccount;
		private CheckBox cbStartup;
		private ComboBox cbChannel;
		private Label labelChannel;
		private CheckBox cbPopup;

	}
}
