/*
 * Updater window that, once shown, builds its own Master, finds the catalogue entry named after
 * the main program and starts that entry's update only when it is updatable or a forced reinstall
 * was requested. In every other case, and when progress reaches 100, demarrer launches the main
 * program from the same folder and closes the window. Progress arrives from other threads and is
 * marshalled onto the UI thread before it is displayed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Market.Modele;

namespace UpdateMarket
{
    public partial class Form1 : Form
    {
        private Master modele;

        /// <summary>
        /// reinstaller meme a jour
        /// </summary>
        private bool force;

        public Form1(bool force)
        {
            this.force = force;
            InitializeComponent();
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // Master is built here rather than in the constructor so the window appears first.
            // Refresh draws the label before the list is built on this thread.
            modele = new Master();
            if (!modele.french)
            {
                Text = "Altetro Market update";
                labelInfos.Text = "Searching for updates...";
            }
            Refresh();

            List<Soft> liste = modele.aviables.genereList(true);
            // A null list is treated as an unreachable server. The name must match exactly.
            Soft market = liste == null ? null : liste.Find(s => s.nom == "Altetro Market");
            if (market == null)
            {
                if (liste == null)
                    MessageBox.Show(modele.french ? "Serveur injoignable" : "Server unreachable", "Altetro Market");
                else
                    MessageBox.Show(modele.french ? "Altetro Market est absent du catalogue" : "Altetro Market is not in the catalog", "Altetro Market");
                demarrer();
                return;
            }
            // Without force, an entry that is already up to date just starts the program.
            if (!force && !market.isUpdatable())
            {
                demarrer();
                return;
            }
            // startUpdate installe aussi ce qui n'est pas installe : force reinstalle ainsi une version a jour
            if (force)
                market.installed = false;
            market.updateProgress += progression;
            // A false return means no progress will ever arrive, so the program is started right
            // away.
            if (!market.startUpdate())
                demarrer();
        }

        /// <summary>
        /// Progression signalee depuis d'autres threads : affichee par la fenetre
        /// </summary>
        private void progression(object sender, EventArgs e)
        {
            Soft soft = (Soft)sender;
            // Both values are read on the reporting thread and then applied on the UI thread
            // through BeginInvoke.
            int progress = soft.progress;
            string infos = soft.infos;
            BeginInvoke(new MethodInvoker(delegate
            {
                labelInfos.Text = infos;
                progressBar.Style = progress == -1 ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
                progressBar.Value = Math.Max(0, progress);
                // 100 marks completion and hands over to the main program.
                if (progress == 100)
                    demarrer();
            }));
        }

        /// <summary>
        /// Demarre le programme Market de ce dossier, puis ferme la fenetre
        /// </summary>
        private void demarrer()
        {
            try
            {
                Process.Start(Path.Combine(Application.StartupPath, "Altetro Market.exe"));
            }
            catch (Exception ex)
            {
                // Close still runs after a failed start, so the window never stays open.
                modele.connect.serveurRequest(Connexion.requesttype.erreur, ex.ToString());
            }
            Close();
        }
    }
}
