/*
 * A settings dialog that reads and writes fields of the shared Master model's param object and
 * drives its login object. The Load handler first translates the visible texts when the model is
 * not French, then copies stored settings into the controls. Each change handler writes its
 * control's value straight back to modele.param. Setting a control in Load also fires that
 * control's change handler, so Load can write values back, edit the startup registry entry or
 * refill the grid.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Market.Modele;

namespace Market
{
    public partial class PageParametre : Form
    {
        private Master modele;
        public PageParametre(Master m)
        {
            this.modele = m;
            InitializeComponent();
        }

        /// <summary>
        /// This overload takes a Master and swaps in that model before showing the dialog modally,
        /// so the handlers use it.
        /// </summary>
        public DialogResult ShowDialog(Master m)
        {
            this.modele = m;
            return base.ShowDialog();
        }
        /// <summary>
        /// Translation must come first, because updateConnected and the later steps build their
        /// texts on top of the labels set here.
        /// </summary>
        private void PageParametre_Load(object sender, EventArgs e)
        {
            if(!modele.french)
            {
                Text = "Parameters";
                labelLogin.Text = "Login";
                labelPass.Text = "Password";
                BtLogin.Text = "Connect";
                btApplyName.Text = "Apply";
                groupLogin.Text = "Connection";
                labelSpeed.Text = "Download speed limit";
                labelComputerName.Text = "PC name";
                // The list items are replaced by index, so these nine entries must stay in the
                // same order as the designer's list.
                cbSpeed.Items[0] = "No Limit";
                cbSpeed.Items[1] = "<5 kB/s";
                cbSpeed.Items[2] = "<10 kB/s";
                cbSpeed.Items[3] = "<20 kB/s";
                cbSpeed.Items[4] = "<50 kB/s";
                cbSpeed.Items[5] = "<100 kB/s";
                cbSpeed.Items[6] = "<200 kB/s";
                cbSpeed.Items[7] = "<500 kB/s";
                cbSpeed.Items[8] = "<1 Mb/s";
                CbSilent.Text = "Silent setup";
                labelPassForgot.Text = "Password forgotten ?";
                labelnewaccount.Text = "Create an account";
                cbStartup.Text = "Start with windows (silent)";
                labelChannel.Text = "Update Channel";
                cbPopup.Text = "Show notifications";
            }
            updateConnected();
            tbComputerName.Text = modele.param.computername;
            CbSilent.Checked = modele.param.silentInstall;
            cbStartup.Checked = modele.param.startup;
            cbPopup.Checked = modele.param.notifications;
            // Each stored limit maps to a list index. Any value not listed falls to index 0, and
            // the index handler then stores 0. For example, a speedLimit of 30 becomes "no limit".
            switch(modele.param.speedLimit)
            {
                case 0:
                    cbSpeed.SelectedIndex = 0;
                    break;
                case 5:
                    cbSpeed.SelectedIndex = 1;
                    break;
                case 10:
                    cbSpeed.SelectedIndex = 2;
                    break;
                case 20:
                    cbSpeed.SelectedIndex = 3;
                    break;
                case 50:
                    cbSpeed.SelectedIndex = 4;
                    break;
                case 100:
                    cbSpeed.SelectedIndex = 5;
                    break;
                case 200:
                    cbSpeed.SelectedIndex = 6;
                    break;
                case 500:                
                    cbSpeed.SelectedIndex = 7;
                    break;
                case 1000:
                    cbSpeed.SelectedIndex = 8;
                    break;
                default:
                    cbSpeed.SelectedIndex = 0;
                    break;
            }
            // Only "beta" and "alpha" are recognised. Any other value selects index 0, which
            // cbChannel_SelectedIndexChanged stores as an empty string.
            switch(modele.param.channel)
            {
                case "beta":
                    cbChannel.SelectedIndex = 1;
                    break;
                case "alpha":
                    cbChannel.SelectedIndex = 2;
                    break;
                default:
                    cbChannel.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Runs on a button click or on Enter in the password box. The cursor signals that the
        /// connect call blocks the UI thread.
        /// </summary>
        private void BtLogin_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if(modele.log.connect(TbLogin.Text, TbPass.Text))
            {
                updateConnected();
                // Checking this box fires cbStartup_CheckedChanged, which adds the registry
                // startup entry after a successful login.
                cbStartup.Checked = true;
            }           
            else
                MessageBox.Show(modele.french ? "Erreur : identifiants incorrects" : "Error : login failure");
            Cursor = Cursors.Default;

        }

        private void cbSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices must match the order of cbSpeed.Items and the switch in PageParametre_Load; for
            // example, index 8 is the "<1 Mo/s" entry and stores 1000.
            switch(cbSpeed.SelectedIndex)
            {
                case 0: modele.param.speedLimit = 0; break;
                case 1: modele.param.speedLimit = 5; break;
                case 2: modele.param.speedLimit = 10; break;
                case 3: modele.param.speedLimit = 20; break;
                case 4: modele.param.speedLimit = 50; break;
                case 5: modele.param.speedLimit = 100; break;
                case 6: modele.param.speedLimit = 200; break;
                case 7: modele.param.speedLimit = 500; break;
                case 8: modele.param.speedLimit = 1000; break;
            }
        }

        /// <summary>
        /// The name must be longer than four characters. It is stored in param before the reconnect
        /// and stays stored even if the server cannot be reached.
        /// </summary>
        private void btApplyName_Click(object sender, EventArgs e)
        {
            if(tbComputerName.Text.Length > 4)
            {
                btApplyName.Enabled = false;
                modele.param.computername = tbComputerName.Text;
                if(modele.log.connect(false))
                    btApplyName.Visible = false;
                else MessageBox.Show(modele.french ? "Erreur : serveur indisponible" : "Error : server unreachable");
                btApplyName.Enabled = true;                
            }
            else MessageBox.Show(modele.french ? "Le nom est trop court" : "The name is too short");
        }

        private void tbComputerName_TextChanged(object sender, EventArgs e)
        {
            btApplyName.Visible = tbComputerName.Text != modele.param.computername;
        }

        private void BtDisconnect_Click(object sender, EventArgs e)
        {
            modele.log.disconnect();
            updateConnected();
        }

        /// <summary>
        /// Connected state hides the login group and shows the stored login. Disconnected state
        /// shows the group, fills in the last login and clears the password.
        /// </summary>
        private void updateConnected()
        {
            if(modele.log.connected)
            {
                labelConnected.Text = (modele.french? "Connecté en tant que " : "Connected as ") + modele.param.login;
                groupLogin.Visible = false;
            }
            else
            {
                labelConnected.Text = modele.french ? "Aucun compte associé" : "No account associated";
                groupLogin.Visible = true;
                TbLogin.Text = modele.param.login;
                TbPass.Text = "";
            }
        }

        private void CbSilent_CheckedChanged(object sender, EventArgs e)
        {
            modele.param.silentInstall = CbSilent.Checked;
        }

        private void cbPopup_CheckedChanged(object sender, EventArgs e)
        {
            modele.param.notifications = cbPopup.Checked;
        }

        private void labelPassForgot_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://store.example/passforgot.php");
            }
            catch (Exception ex)
            {
                // If the browser fails to open, the exception text is reported to the server as an
                // error request instead of being raised.
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }            
        }

        private void labelnewaccount_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://store.example/register.php");
            }
            catch (Exception ex)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }
        }

        /// <summary>
        /// Startup is set in the machine-wide Run key. The command is the quoted executable path
        /// followed by /silent, so a path with spaces stays one argument.
        /// </summary>
        private void cbStartup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // OpenSubKey returns null when the key cannot be found, and opening it for writing
                // can throw when access is refused. Both failures end in the catch block.
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                if (cbStartup.Checked )
                {
                    rk.SetValue("Altetro Market", "\"" + Application.ExecutablePath + "\" /silent " );
                }
                else
                {
                    // An absent entry is already what unchecking asks for.
                    rk.DeleteValue("Altetro Market", false);
                }
                // This line is reached only if the registry edit succeeded, so a failed edit
                // leaves the stored startup flag unchanged.
                modele.param.startup = cbStartup.Checked;
            }
            catch (Exception ex)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }           
        }

        private void TbPass_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    // The handler ignores its event arguments, so passing null here is enough.
                    BtLogin_Click(BtLogin, null);
                }
            }
            catch (Exception ex)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }
        }

        private void cbChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The previous channel is kept so that the grid refill and reconnect run only on a
                // real change, not when Load selects the already stored channel.
                string oldchannel = modele.param.channel;
                switch (cbChannel.SelectedIndex)
                {
                    // Release is stored as an empty string, which matches the default case in
                    // PageParametre_Load.
                    case 0: modele.param.channel = ""; break;
                    case 1: modele.param.channel = "beta"; break;
                    case 2: modele.param.channel = "alpha"; break;
                }
                if (oldchannel != modele.param.channel)
                {
                    modele.fillGrid(true, null, false);
                    modele.log.connect(false);
                }
            }
            catch(Exception ex)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }
        }
    }
}
