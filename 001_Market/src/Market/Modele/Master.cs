using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Market.Modele
{
    /// <summary>
    /// Modele partage par toutes les classes : parametres, serveur, listes de logiciels et fenetre principale
    /// </summary>
    public class Master
    {
        public Parametres param;
        public Login log;
        public Connexion connect;
        public InstalledSofts installed;
        public AviableSofts aviables;

        public bool french = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";
        public bool Is64bit = Environment.Is64BitOperatingSystem;

        /// <summary>
        /// adresse du serveur, ou se trouvent aussi les icones
        /// </summary>
        public string baseurl = "http://market-server.example/market/";

        /// <summary>
        /// fenetre principale, dont fillGrid remplit la grille
        /// </summary>
        public PagePrincipale page;

        #region installation

        public Process installeur;
        public Process uninstalleur;
        public Thread downloader;
        public bool pause;

        /// <summary>
        /// installation sur la machine hostname
        /// </summary>
        public bool remote;
        public string hostname;

        public List<Task> TodoList = new List<Task>();
        public Task runningtask;

        #endregion

        /// <summary>
        /// installation (install) ou desinstallation d'un logiciel
        /// </summary>
        public class Task
        {
            public Soft soft;
            public bool install;

            public Task(Soft soft, bool install)
            {
                this.soft = soft;
                this.install = install;
            }

            /// <summary>
            /// deux taches sont egales quand elles concernent le meme logiciel
            /// </summary>
            public override bool Equals(object obj)
            {
                Task other = obj as Task;
                return other != null && other.soft.ID == soft.ID;
            }

            public override int GetHashCode()
            {
                return soft.ID;
            }
        }

        public Master()
        {
            param = Parametres.load();
            log = new Login(this);
            connect = new Connexion(this);
            installed = new InstalledSofts(this);
            aviables = new AviableSofts(this);
        }

        /// <summary>
        /// Ajoute une tache a la file, sauf si elle y est deja ou en cours
        /// </summary>
        public void addTask(Task task)
        {
            if (task.Equals(runningtask) || TodoList.Contains(task))
                return;
            TodoList.Add(task);
            nextTask();
        }

        /// <summary>
        /// Taches demandees par le serveur pour cette machine
        /// </summary>
        public void updateTasks()
        {
            if (!log.updateTasks())
                return;
            foreach (Login.task t in log.tasklist)
            {
                Soft soft = aviables.getByID(t.softid);
                if (soft == null)
                    continue;
                if (t.status == Login.task.enumstatus.todo)
                    addTask(new Task(soft, t.action == Login.task.enumaction.install));
                else if (t.status == Login.task.enumstatus.givingup)
                    TodoList.Remove(new Task(soft, true));
            }
            log.updateServerSoft();
        }

        /// <summary>
        /// Demarre la tache suivante quand aucune ne tourne
        /// </summary>
        private void nextTask()
        {
            if (runningtask != null || TodoList.Count == 0)
                return;
            runningtask = TodoList[0];
            TodoList.RemoveAt(0);
            runningtask.soft.updateProgress += progressChanged;
            if (!(runningtask.install ? runningtask.soft.startUpdate() : runningtask.soft.startUninstall(false)))
                endTask();
        }

        /// <summary>
        /// Fin de la tache en cours : relit l'etat installe et passe a la suivante
        /// </summary>
        private void endTask()
        {
            Soft soft = runningtask.soft;
            soft.updateProgress -= progressChanged;
            runningtask = null;
            fillGrid(false, soft, false);
            log.updateServerSoft();
            nextTask();
        }

        /// <summary>
        /// Progression du logiciel en cours, signalee depuis d'autres threads : transmise a la fenetre
        /// </summary>
        private void progressChanged(object sender, EventArgs e)
        {
            Soft soft = (Soft)sender;
            int progress = soft.progress;
            string infos = soft.infos;
            page.BeginInvoke(new MethodInvoker(delegate
            {
                if (runningtask == null || runningtask.soft != soft)
                    return;
                page.showProgress(progress, infos);
                if (progress == 100)
                    endTask();
            }));
        }

        /// <summary>
        /// dossier temporaire du programme
        /// </summary>
        public string getTempPath()
        {
            string path = Path.Combine(Path.GetTempPath(), "Market");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Remplit la grille de la fenetre principale, une ligne par logiciel disponible
        /// </summary>
        public void fillGrid(bool full, Soft selected, bool notify)
        {
            List<Soft> liste = aviables.genereList(full);
            if (liste == null)
                return;

            string[] status = french ? new string[] { "A jour", "Mise à jour disponible", "Non installé" }
                                     : new string[] { "Up to date", "Update available", "Not installed" };
            DataGridView grid = page.grid;
            grid.Rows.Clear();
            int updates = 0;
            foreach (Soft s in liste)
            {
                if (full)
                    s.DeleteIcon();
                s.getIcon();
                Soft.enumstatus etat = !s.installed ? Soft.enumstatus.notinstalled : s.isUpdatable() ? Soft.enumstatus.updatable : Soft.enumstatus.uptodate;
                if (etat == Soft.enumstatus.updatable)
                    updates++;
                DataGridViewRow row = (DataGridViewRow)grid.RowTemplate.Clone();
                row.CreateCells(grid, s.icon, s.nom, s.categorie,
                    s.versioninstalled == null ? "" : s.versioninstalled.ToString(),
                    s.versionaviable == null ? "" : s.versionaviable.ToString(),
                    (s.filesize / 1048576.0).ToString("0.0") + (french ? " Mo" : " MB"),
                    status[(int)etat]);
                row.Tag = s;
                grid.Rows.Add(row);
                if (selected != null && s.ID == selected.ID)
                    grid.CurrentCell = row.Cells[1];
            }

            if (notify && param.notifications && updates > 0)
            {
                page.notifyIcon.BalloonTipText = updates + (french ? " mise(s) à jour disponible(s)" : " update(s) available");
                page.notifyIcon.ShowBalloonTip(5000);
            }
        }
    }
}
