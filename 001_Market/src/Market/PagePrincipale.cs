/*
 * Main window that shows the catalogue grid filled by the shared Master and turns install and
 * uninstall clicks into tasks on Master's queue. Master reaches back into this window through
 * modele.page to refill the grid and to show progress. On load it translates labels when the UI is
 * not French, then connects, fills the grid and fetches server tasks. A timer repeats the task
 * fetch. With /silent the form hides itself once shown, and double-clicking the notify icon brings
 * it back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Market.Modele;

namespace Market
{
    public partial class PagePrincipale : Form
    {
        private Master modele;

        /// <summary>
        /// demarrage avec /silent : seule l'icone de notification s'affiche
        /// </summary>
        private bool silent;

        public PagePrincipale(Master m, bool silent)
        {
            this.modele = m;
            this.silent = silent;
            // This must be set before Load, because Master.fillGrid and progressChanged reach the
            // grid and progress bar through modele.page.
            modele.page = this;
            InitializeComponent();
            notifyIcon.Icon = Icon.FromHandle(Properties.Resources.m64.GetHicon());
        }

        private void PagePrincipale_Load(object sender, EventArgs e)
        {
            if(!modele.french)
            {
                colNom.HeaderText = "Name";
                colCategorie.HeaderText = "Category";
                colInstalled.HeaderText = "Installed version";
                colAviable.HeaderText = "Available version";
                colSize.HeaderText = "Size";
                colStatus.HeaderText = "Status";
                BtInstall.Text = "Install / Update";
                BtUninstall.Text = "Uninstall";
                BtParametres.Text = "Settings";
            }
            // Order matters: connection first, then the full grid with notification enabled, then
            // server tasks, which look up softs in the catalogue.
            modele.log.connect(true);
            modele.fillGrid(true, null, true);
            modele.updateTasks();
            timerTasks.Start();
        }

        private void PagePrincipale_Shown(object sender, EventArgs e)
        {
            // Hiding in Shown rather than Load leaves the notify icon as the only visible element.
            if (silent)
                Hide();
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// logiciel de la ligne selectionnee
        /// </summary>
        private Soft selection()
        {
            // MultiSelect is false, so there is at most one selected row. Its Tag holds the Soft
            // that fillGrid stored.
            return grid.SelectedRows.Count == 0 ? null : (Soft)grid.SelectedRows[0].Tag;
        }

        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            Soft soft = selection();
            labelDescription.Text = soft == null ? "" : (modele.french ? soft.description : soft.descriptionen);
            linkSite.Text = soft == null ? "" : soft.site;
        }

        private void BtInstall_Click(object sender, EventArgs e)
        {
            // Master.addTask ignores a task whose soft is already queued or running. Task equality
            // compares only the soft ID, so an uninstall request for a soft with a queued install
            // is also ignored.
            if (selection() != null)
                modele.addTask(new Master.Task(selection(), true));
        }

        private void BtUninstall_Click(object sender, EventArgs e)
        {
            if (selection() != null)
                modele.addTask(new Master.Task(selection(), false));
        }

        private void BtPause_Click(object sender, EventArgs e)
        {
            // Only toggles the shared flag on Master; the button text then follows the new state.
            modele.pause = !modele.pause;
            BtPause.Text = modele.pause ? (modele.french ? "Reprendre" : "Resume") : "Pause";
        }

        private void BtParametres_Click(object sender, EventArgs e)
        {
            using (PageParametre parametres = new PageParametre(modele))
                parametres.ShowDialog(modele);
            // Settings are saved after the dialog closes, however it was closed.
            modele.param.save();
        }

        private void timerTasks_Tick(object sender, EventArgs e)
        {
            // Runs every 60000 ms.
            modele.updateTasks();
        }

        /// <summary>
        /// progression du logiciel en cours ; -1 quand elle est inconnue
        /// </summary>
        public void showProgress(int progress, string infos)
        {
            // A progress of -1 switches to marquee. Math.Max keeps Value at 0 then, since a
            // ProgressBar rejects values below its Minimum of 0.
            progressBar.Style = progress == -1 ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            progressBar.Value = Math.Max(0, progress);
            labelInfos.Text = infos;
        }

        private void linkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(linkSite.Text);
            }
            catch (Exception ex)
            {
                // An error opening the site link is sent to the server as an erreur report instead
                // of being shown.
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }
        }
    }
}
