/*
 * Represents one catalog software, joining server data (available version, download link, install
 * and uninstall commands) with local state (installed version, uninstall string, executable), and
 * drives its install cycle. startUpdate picks a free temp file name and starts a download thread.
 * downloadFile streams the setup with pause and speed limiting, then either runs the uninstaller
 * first (needremove) or starts the installer. Installer and uninstaller processes are kept on the
 * shared Master as installeur and uninstalleur. Their end is handled by installend and
 * uninstallend, attached to both the process's Exited event and a 100 ms timer and serialized by
 * stateMutex; uninstallend chains into startinstall when installafter is set. Each step publishes
 * infos and progress through updateProgress and reports exceptions to the server through
 * modele.connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Net;
using System.Windows.Forms;
using System.Threading;

namespace Market.Modele
{
    public class Soft : IEquatable<Soft>, IComparable<Soft>
    {
        /// <summary>
        /// mutex
        /// </summary>
        public Mutex stateMutex = new Mutex();

        #region identifiants

        /// <summary>
        /// Nom du soft
        /// </summary>
        public string nom;

        /// <summary>
        /// Regex a utiliser pour trouver les mises a jour
        /// </summary>
        public string regex;

        /// <summary>
        /// Version du soft sur le serveur
        /// </summary>
        public SoftVersion versionaviable;

        /// <summary>
        /// identifiant du fichier du serveur
        /// </summary>
        public int idVersion;

        /// <summary>
        /// url d'installation
        /// </summary>
        public string installlink;

        /// <summary>
        /// Fichier setup
        /// </summary>
        public string setupFile;

        /// <summary>
        /// identifiant du soft sur le serveur
        /// </summary>
        public int ID ;

        /// <summary>
        /// Icone
        /// </summary>
        public Image icon;

        /// <summary>
        /// Icone en grand
        /// </summary>
        public Image bigicon;

        /// <summary>
        /// adresse du site internet
        /// </summary>
        public string site;

        /// <summary>
        /// description du logiciel
        /// </summary>
        public string description;

        /// <summary>
        /// description du logiciel en anglais
        /// </summary>
        public string descriptionen;

        /// <summary>
        /// categorie
        /// </summary>
        public string categorie;

        /// <summary>
        /// Commande d'installation
        /// </summary>
        public string command;

        /// <summary>
        /// Commande de deinstallation
        /// </summary>
        public string commandunistall;

        /// <summary>
        /// Liste des version dans laquelle il faut mettre a jour si on a deja la version sur la machine
        /// </summary>
        public List<string> versiondesuet;

        /// <summary>
        /// est ce que le logicielle doit être desinstallé avant de le reinstaller
        /// </summary>
        public bool needremove;

        #endregion

        #region local
        
        /// <summary>
        /// Est ce que le soft est installé
        /// </summary>
        public bool installed;

        /// <summary>
        /// version installé en local
        /// </summary>
        public SoftVersion versioninstalled;

        /// <summary>
        /// commande de deinstallation
        /// </summary>
        public string uninstallstring;

        /// <summary>
        /// commande d'execution ( Nom du .exe pour stopprocess)
        /// </summary>
        public string executable;

        /// <summary>
        /// nom du programme en local
        /// </summary>
        public string installedname ;

        /// <summary>
        /// Taille du fichier
        /// </summary>
        public int filesize;

        /// <summary>
        /// Canal de mise à jour
        /// </summary>
        public string channel ;
        #endregion

        /// <summary>
        /// modele
        /// </summary>
        public Master modele;

        /// <summary>
        /// constructeur
        /// </summary>
        public Soft(int id, Master modele, string nom, string regex, string versionaviable, int idVersion, string installlink, bool installed, string versioninstalled, string uninstallstring,string executable,string site,string description,string descriptionen,string categorie,string command,string commandunistall,string installedname,List<string> versiondesuet,bool needremove,int filesize,string channel)
        {
            // Any exception while filling the fields, such as an unparsable version, is reported
            // through modele.connect and leaves the fields assigned after it at their defaults.
            try
            {
                this.ID = id;
                this.modele = modele;
                this.nom = nom;
                this.regex = regex;

                // A null or empty server version leaves versionaviable null, which isUpdatable
                // reads as nothing to update to.
                if (versionaviable != "" && versionaviable != null)
                {
                    this.versionaviable = SoftVersion.Parse(versionaviable);
                }

                this.idVersion = idVersion;
                this.installed = installed;

                // An empty installed version leaves versioninstalled null, which isUpdatable
                // treats as updatable and updateServerSoft sends as "0".
                if (versioninstalled != "")
                {
                    this.versioninstalled = SoftVersion.Parse(versioninstalled);
                }

                this.uninstallstring = uninstallstring;

                this.installlink = installlink;

                this.executable = executable;

                this.site = site;

                this.description = description;

                this.descriptionen = descriptionen;

                this.categorie = categorie;

                this.command = command;

                this.commandunistall = commandunistall;

                this.installedname = installedname;

                this.versiondesuet = versiondesuet;

                this.needremove = needremove;

                this.filesize = filesize;

                this.channel = channel;
            }
            catch (Exception e)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, e.ToString());
            }
        }

        /// <summary>
        /// est ce que le logiciel est pas a jour
        /// </summary>
        public bool isUpdatable()
        {
            // Needs a server version; without a local version anything counts as an update.
            // Otherwise an older local version, or one whose text is listed in versiondesuet,
            // counts. So a local version equal to the server's is still updatable when listed
            // there.
            if (versionaviable == null) return false;
            if (versioninstalled == null)return true;
            return versioninstalled < versionaviable || versiondesuet.Contains(versioninstalled.ToString());
        }

        public bool isNewest()
        {
            // True only when both versions are known and the local one is strictly newer than the
            // server's.
            if (versionaviable == null || versioninstalled == null) return false;
            return versioninstalled > versionaviable;
        }

        /// <summary>
        /// Récupere lcone
        /// </summary>
        public void getIcon()
        {
            try
            {
                // Entries with ID -1 have no icon to fetch.
                if (ID == -1) return;

                // The icon is cached in the temp folder as icon<ID>.png and downloaded only when
                // that file is missing or empty; DeleteIcon removes it to force a new download.
                string imagepath = modele.getTempPath() + "\\" + "icon" + ID + ".png";
                try
                {
                    if (!File.Exists(imagepath) || new FileInfo(imagepath).Length == 0)
                    {
                        using (WebClient webClient = new WebClient())
                            webClient.DownloadFile(new Uri(modele.baseurl + "icon" + ID + ".png"), imagepath);
                    }

                    using (FileStream fileStream = new FileStream(imagepath, FileMode.Open, FileAccess.Read))
                    {
                        // The image is copied into a new Bitmap so the file stream can be closed
                        // at once. An image read straight from a stream needs that stream open for
                        // its whole life, which would keep the cache file locked.
                        using (Image tempimage = Image.FromStream(fileStream))
                        {
                            bigicon = new Bitmap(tempimage);    
                        }                        
                    }
                }
                catch { }

                // A failed download or decode is swallowed by the inner catch; if bigicon is still
                // null, no small icon is made and any earlier one is kept.
                if (bigicon != null)
                {
                    // The 30 by 30 copy keeps the large image's pixel format and uses bicubic
                    // scaling.
                    this.icon = new Bitmap(30, 30, bigicon.PixelFormat);
                    using (Graphics g = Graphics.FromImage(this.icon))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(this.bigicon, 0, 0, 30, 30);
                    }
                }
            }
            catch (Exception caught)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, caught.ToString());
            }
        }

        /// <summary>
        /// enum de l'installation
        /// </summary>
        public enum enumstatus { uptodate, updatable, notinstalled }

        #region update


        /// <summary>
        /// Percent for the current step: -1 means indeterminate, values up to 99 come from
        /// downloading or stopping a process, and 100 marks finished or failed.
        /// </summary>
        public int progress = 0;
        /// <summary>
        /// Status text, in French or English by modele.french, published together with progress.
        /// </summary>
        public string infos;

        /// <summary>
        /// evenement de mise a jour de la progression
        /// </summary>
        public event EventHandler updateProgress;

        /// <summary>
        /// Raises updateProgress without a null check; with no subscriber, the resulting
        /// NullReferenceException is caught and reported as an error.
        /// </summary>
        protected virtual void OnupdateProgress()
        {
            try
            {
                updateProgress(this, new EventArgs());
            }
            catch (Exception e)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, e.ToString());
            }
        }

        /// <summary>
        /// Polling timer shared by uninstall and install; each start replaces it, and the end
        /// handlers stop and dispose it.
        /// </summary>
        private System.Timers.Timer t;

        /// <summary>
        /// Returns false without starting anything when uninstallstring is empty; installafter is
        /// stored first so uninstallend knows whether the installer follows.
        /// </summary>
        public bool startUninstall(bool installafter)
        {
            this.installafter = installafter;
            try
            {
                if (this.uninstallstring != "")
                {
                    stopProcessIfRunning();

                    infos = (modele.french ? "Desinstallation de " : "Uninstalling ") + nom + " ...";
                    progress = -1;

                    OnupdateProgress();
                   
                    modele.uninstalleur = new System.Diagnostics.Process();


                    string[] arguments = uninstallstring.Split(new string[] { "\"", " /" }, StringSplitOptions.RemoveEmptyEntries);
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        // On Windows Vista and later (major version 6 or more), the runas verb
                        // asks for elevation.
                        modele.uninstalleur.StartInfo.Verb = "runas";
                    }
                    modele.uninstalleur.StartInfo.FileName = arguments[0];

                    if (arguments.Length > 1)
                    {
                        // The custom uninstall command applies when it is "none", meaning no
                        // arguments, or when silent install is on; otherwise the first switch is
                        // rebuilt.
                        if (commandunistall != null && commandunistall != "" && (commandunistall == "none" || modele.param.silentInstall))
                        {
                            if (commandunistall == "none")
                            {
                                modele.uninstalleur.StartInfo.Arguments = "";
                            }
                            else
                                modele.uninstalleur.StartInfo.Arguments = commandunistall;
                        }
                        else
                        {
                            if (arguments[1][0] == 'I') arguments[1] = 'X' + arguments[1].Substring(1);
                            modele.uninstalleur.StartInfo.Arguments = "/" + arguments[1] + (modele.param.silentInstall ? " /passive /Norestart" : "");
                        }
                    }
                    else // unknown format
                    {
                        // A string that yields a single token is run whole. Silent mode then uses
                        // the custom command or a generic list of common silent switches; without
                        // silent mode no arguments are set.
                        modele.uninstalleur.StartInfo.FileName = this.uninstallstring;
                        if (modele.param.silentInstall)
                        {                           
                            if (commandunistall != null && commandunistall != "")
                            {
                                if (commandunistall == "none")
                                {
                                    modele.uninstalleur.StartInfo.Arguments = "";
                                }
                                else
                                    modele.uninstalleur.StartInfo.Arguments = commandunistall;
                            }
                            else
                            {
                               modele.uninstalleur.StartInfo.Arguments = "/passive /VERYSILENT /Y /quiet /S /NCRC /NORESTART";
                            }
                        }
                    }

                    modele.uninstalleur.StartInfo.WorkingDirectory = Environment.SystemDirectory;

                    // Both this 100 ms timer and the process's Exited event call uninstallend,
                    // which decides completion by reading HasExited.
                    t = new System.Timers.Timer(100);
                    t.AutoReset = true;
                    t.Elapsed += new ElapsedEventHandler(uninstallend);

                    modele.uninstalleur.Exited += new EventHandler(uninstallend);

                    modele.uninstalleur.Start();
                    // The timer starts only after Start, since HasExited on an unstarted process
                    // throws and uninstallend treats that as an exit.
                    t.Start();
                    
                    return true;
                }
                
                return false;
            }
            catch (Exception e)
            {
                // Failures are reported with the uninstall string and the name, and return false.
                modele.connect.serveurRequest(Connexion.requesttype.erreur, this.uninstallstring + nom + " / " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// test s'il est en cours de deintsallation
        /// </summary>
        public bool isUninstalling()
        {
            // True while a started uninstall process runs; uninstallend sets uninstalleur to null
            // once it exits.
            return modele.uninstalleur != null && !modele.uninstalleur.HasExited;
        }

        /// <summary>
        /// demarre le téléchargement
        /// </summary>
        public bool startUpdate()
        {

            try
            {
                // Runs when an update exists, the soft is not installed, or modele.remote is set;
                // otherwise returns false with no side effects.
                if ( isUpdatable() || !installed || modele.remote)
                {                
                    infos = modele.french?"Demarrage...":"Starting...";
                    progress = -1;
                    OnupdateProgress();

                    // The server is told which file version is being downloaded before the
                    // transfer starts.
                    modele.connect.serveurRequest(Connexion.requesttype.download, this.idVersion.ToString());

                    // The path is the temp folder plus name, server version text, a counter and an
                    // extension. The counter starts at 0 and steps past existing files: with
                    // Foo0.exe present and no server version, the file becomes Foo1.exe.
                    this.setupFile = modele.getTempPath() + "\\" + this.nom + (this.versionaviable == null ? "" : versionaviable.ToString());

                    string add = "";
                    // .msi is kept only when the link ends with it exactly; any other link is
                    // saved as .exe.
                    if(installlink.EndsWith(".msi")) add = ".msi";
                    else add = ".exe";

                    int i = 0;
                    while(File.Exists(setupFile + i.ToString() + add))
                    {
                        i++;
                    }
                    setupFile = setupFile + i.ToString() + add;
                    
                    // The download and the step after it run on a separate thread stored in
                    // modele.downloader, so this method returns true once that thread starts. A
                    // failed download shows Error at 100.
                    modele.downloader = new Thread(delegate()
                    {
                        if (!downloadFile(this.installlink, setupFile))
                        {
                            this.infos = modele.french?"Erreur...":"Error...";
                            this.progress = 100;
                            this.OnupdateProgress();
                        }
                    });
                    
                    modele.downloader.Start();
                   
                    return true;
                }
            }
            catch (Exception e)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, e.ToString());
            }
            return false;
        }

        /// <summary>
        /// telecharge le fichier
        /// </summary>
        private bool downloadFile(string url, string dlfile)
        {
            // Streams url into dlfile while publishing speed and percent, then starts the
            // uninstall or install step. The result says whether that step was launched, not
            // whether it finished.
            try
            {
                long totalDownloadedByte = 0;
                long lastDownload = 0;

                // Create a request for the specified remote file name 
                var startTime = DateTime.Now;

                var req = WebRequest.Create(url);

                WebResponse response = null;
                var retry = true;
                var totalBytes = 0L;

                while (retry)
                {
                    try
                    {
                        // If the server cannot be reached, the user picks Retry, which builds a
                        // fresh request, or Cancel, which returns false.
                        response = req.GetResponse();
                        retry = false;
                        // ContentLength is -1 when the server sends no length, which later shows
                        // as indeterminate progress.
                        totalBytes = response.ContentLength;
                    }
                    catch
                    {
                        if (MessageBox.Show(modele.french ? "Le fichier semble inaccessible, merci de verifiez votre connexion." : "Le file seems unreachable, please verifiy your connection", "Altetro Market", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                        {
                            return false;
                        }
                        req = WebRequest.Create(url);
                    }
                }

                using (Stream stream = response.GetResponseStream())
                using (Stream filestream = File.OpenWrite(dlfile))
                {
                    Byte[] buffer = new Byte[1024 * 4];
                    // The first chunk is read before the loop; each pass writes the last chunk and
                    // then reads the next. The loop ends only when a Read returns 0.
                    int bytesRead = stream.Read(buffer, 0, buffer.Length);
                    bool dl = false;
                    while (!dl)
                    {
                        if (bytesRead > 0)
                        {
                            filestream.Write(buffer, 0, bytesRead);
                            totalDownloadedByte += bytesRead;
                        }

                        //update progress bar
                        double speed = (totalDownloadedByte - lastDownload) / DateTime.Now.Subtract(startTime).TotalSeconds;
                        // Speed is bytes since the last refresh over seconds since then, and the
                        // window restarts every 500 ms: 256000 bytes in 0.5 s give 512000 B/s,
                        // shown as 500 kB/s.
                        if (DateTime.Now.Subtract(startTime).TotalMilliseconds > 500)
                        {
                            lastDownload = totalDownloadedByte;
                            startTime = DateTime.Now;
                            infos = (modele.french ? "Telechargement de " : "Downloading ") + this.nom + " " + (modele.pause ? (modele.french ? "PAUSE" : "PAUSED") : ("(" + Math.Round(speed / 1024) + " " + (modele.french ? "Ko/s" : "kB/s") + ")..."));
                            // Percent is capped at 99 so 100 stays reserved for the end; 3000000
                            // of 4000000 bytes gives 75.
                            progress = totalBytes > 0 ? Math.Min(99, (int)(100 * totalDownloadedByte / totalBytes)) : -1;
                            OnupdateProgress();
                        }

                         //pause
                        if (modele.pause || (modele.param.speedLimit>0 && speed > modele.param.speedLimit * 1024))
                        {
                            // While paused or above speedLimit (kB/s, times 1024), bytesRead is 0,
                            // so nothing is written or read. The loop keeps turning until the
                            // pause ends or the window restart lowers the measured speed.
                            bytesRead = 0;
                        }
                        else
                        {
                            int bufferlength = buffer.Length;
                            if (modele.param.speedLimit > 0)
                            {
                                // With a limit, each read asks for at most speedLimit times 50
                                // bytes, for example 2000 bytes at 40 kB/s, and never more than
                                // the 4096-byte buffer.
                                bufferlength = Math.Min(buffer.Length, modele.param.speedLimit * 50);
                            }
                            bytesRead = stream.Read(buffer, 0, bufferlength);
                            if (bytesRead == 0) dl = true;
                        }
                    }
                }

                // A missing or empty file ends with a message and returns false.
                if (!File.Exists(this.setupFile) || new FileInfo(this.setupFile).Length == 0)
                {
                    infos = "Error";
                    progress = 100;
                    MessageBox.Show(modele.french ? "Fichier introuvable" : "File not found");
                    return false;
                }
                else
                {
                    // needremove on an installed soft runs the uninstaller first with installafter
                    // set, and uninstallend then starts the install; otherwise the install starts
                    // at once.
                    if (needremove && installed)
                    {
                        return startUninstall(true);
                    }
                    else
                        return startinstall();
                }
            }
            catch (ThreadAbortException)
            {
                // An aborted download thread returns quietly, with no message and no report.
                return false;
            }
            catch (Exception e)
            {
                MessageBox.Show(modele.french ? "Erreur lors du telechagement, merci de réessayer plus tard." : "Error while downloading, please retry later.");
                modele.connect.serveurRequest(Connexion.requesttype.erreur, e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Closes each process whose name equals the executable's file name without extension;
        /// nothing is done when executable is empty, null or "none".
        /// </summary>
        private void stopProcessIfRunning()
        {
            try
            {
                if (executable != "none" && executable != "" && executable != null)
                {
                    infos = (modele.french ? "Arret de " : "Stopping ") + nom + " ...";
                    progress = 0;
                    OnupdateProgress();
                    
                    Process[] plist = Process.GetProcesses();
                    foreach (Process p in plist)
                    {
                        if (Path.GetFileNameWithoutExtension(this.executable) == p.ProcessName)
                        {
                            // Up to 10 close requests, each followed by a 1 s wait, step progress
                            // through 0, 10 and on to 90; a process still running after that is
                            // killed.
                            for (int i = 0; i < 10; i++)
                            {
                                p.CloseMainWindow();
                                p.WaitForExit(1000);

                                if (p.HasExited)
                                    break;
                                else
                                {
                                    infos = (modele.french ? "Arret de " : "Stopping ") + nom + " ...";
                                    progress = i * 10;
                                    OnupdateProgress();
                                }
                            }
                            if (!p.HasExited)
                                p.Kill();
                        }
                        // Each Process from GetProcesses is disposed, whether it matched or not.
                        p.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, e.ToString());
            }
        }

        /// <summary>
        /// démarre l'installation
        /// </summary>
        private bool startinstall()
        {           
            // Stops the soft's running processes first, then returns true once the installer has
            // started; completion is reported by installend.
            try
            {
                stopProcessIfRunning();      

                infos = (modele.french?"Installation de ":"Installing ") + nom + " ...";
                progress = -1;
                OnupdateProgress();

                t = new System.Timers.Timer(100);
                t.AutoReset = true;
                t.Elapsed += new ElapsedEventHandler(installend);

                modele.installeur = new System.Diagnostics.Process();

                if (Environment.OSVersion.Version.Major >= 6)
                {
                    modele.installeur.StartInfo.Verb = "runas";
                }

                modele.installeur.StartInfo.FileName = this.setupFile;
                // The command "none" means no arguments, and any other command is used as given.
                // Without a command, a path containing .msi runs through MsiExec.exe with /i,
                // quiet when silent install is on. Any other setup gets a generic list of silent
                // switches, but only in silent mode.
                if (command != null && command != "")
                {
                    if (command == "none")
                    {
                        modele.installeur.StartInfo.Arguments = "";
                    }
                    else
                        modele.installeur.StartInfo.Arguments = command;
                }
                else if (setupFile.Contains(".msi"))
                {
                    modele.installeur.StartInfo.FileName = "MsiExec.exe";
                    modele.installeur.StartInfo.Arguments = " /i \"" + this.setupFile + "\"" + (modele.param.silentInstall ? " /quiet /norestart" : "");
                }
                else if (modele.param.silentInstall)
                {
                    modele.installeur.StartInfo.Arguments = " quiet /NORESTART /passive /VERYSILENT /S /NCRC /PERFORMINSTALL /NORUN  /q /r:n";
                }
               

                // In remote mode the setup is copied to the target's C$ administrative share as
                // tempsetup.exe or tempsetup.msi, overwriting an earlier copy, and is run there
                // through PsExec.exe.
                if (modele.remote)
                {
                    string distantFile = "tempsetup.exe";
                    if (setupFile.Contains(".msi")) distantFile = "tempsetup.msi";
                    string remoteSystem32path = @"\\" + modele.hostname + "\\c$\\";

                    // An unreachable share ends with an error before anything is copied or
                    // started.
                    if (!Directory.Exists(remoteSystem32path))
                    {
                        infos = modele.french ? "Erreur host introuvable" : "Error unknown host";
                        progress = 100;
                        OnupdateProgress();
                        return false;
                    }
                    File.Copy(setupFile, remoteSystem32path + distantFile, true);

                    // The current program and arguments become PsExec arguments, then each
                    // occurrence of the local setup path is replaced by the copy on C:. An MSI
                    // thus becomes "\\host /i /s "MsiExec.exe"  /i "C:\tempsetup.msi" /quiet
                    // /norestart".
                    modele.installeur.StartInfo.Arguments = @"\\" + modele.hostname + @" /i /s """ + modele.installeur.StartInfo.FileName + @""" " + modele.installeur.StartInfo.Arguments + "  ";
                    modele.installeur.StartInfo.Arguments = modele.installeur.StartInfo.Arguments.Replace(setupFile, "C:\\" + distantFile);
                    Console.WriteLine(modele.installeur.StartInfo.Arguments);
                    modele.installeur.StartInfo.FileName = "PsExec.exe";
                }
                // Exited and the 100 ms timer both lead to installend; the timer starts after
                // Start for the same reason as in startUninstall.
                modele.installeur.Exited += new EventHandler(installend);
                modele.installeur.Start();
                t.Start();
            }
            catch (Exception e)
            {
                // The report includes the StartInfo; the method then returns false.
                modele.connect.serveurRequest(Connexion.requesttype.erreur, nom + " " + modele.installeur.StartInfo.ToString() + " " + e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// fin de la désintaallation
        /// </summary>
        private void uninstallend(object sender, EventArgs e)
        {
            // The timer and Exited can call this concurrently, so stateMutex lets one caller
            // through at a time. The first caller to see the exit nulls uninstalleur, and later
            // callers leave at the null check.
            try
            {
                stateMutex.WaitOne();
                if (modele.uninstalleur == null)
                {
                    stateMutex.ReleaseMutex();
                    return;
                }

                bool hasexited = true;
                try
                {
                    // If HasExited throws, the process is treated as ended.
                    hasexited = modele.uninstalleur.HasExited;
                }
                catch { }

                if (hasexited)
                {
                    // The old timer is stopped and disposed before startinstall assigns a new
                    // timer to t; doing it afterwards would stop the install's timer.
                    modele.uninstalleur = null;
                    t.Stop();
                    t.Dispose();

                    if (installafter)
                    {
                        // On failure of the chained install the text shows Error at 100; on
                        // success, startinstall's own Installing text stays.
                        Application.DoEvents();
                        if (!startinstall())
                        {
                            infos = (modele.french ? "Erreur" : "Error");
                            progress = 100;
                        }
                        
                    }
                    else
                    {
                        infos = (modele.french ? "Terminé" : "Finished");
                        progress = 100;
                    }

                    OnupdateProgress();
                }

            }
            catch (Exception caught)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, caught.ToString());
            }
            // Released after the try, including when an exception was reported; the early return
            // above releases before leaving.
            stateMutex.ReleaseMutex();
        }

        /// <summary>
        /// oit l'installation du logiciel
        /// </summary>
        private void installend(object sender, EventArgs e)
        {
            // Same completion pattern as uninstallend: stateMutex serializes callers, a HasExited
            // error counts as exited, and only the first caller after the exit clears installeur,
            // stops the timer and publishes Finished at 100.
            try
            {
                stateMutex.WaitOne();
                if (modele.installeur == null)
                {
                    stateMutex.ReleaseMutex();
                    return;
                }
                bool hasexited = true;
                try
                {
                    hasexited = modele.installeur.HasExited;
                }
                catch { }

                if (hasexited)
                {
                    modele.installeur = null;
                    t.Stop();
                    t.Dispose();

                    infos = (modele.french ? "Terminé" : "Finished");
                    progress = 100;

                    OnupdateProgress();
                }
            }
            catch (Exception caught)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, caught.ToString());
            }
            stateMutex.ReleaseMutex();
        }

        /// <summary>
        /// installer apres la desinstallation
        /// </summary>
        public bool installafter;
        #endregion

        #region Comparison
        int IComparable<Soft>.CompareTo(Soft other)
        {
            try
            {
                // Orders by name with culture-sensitive comparison; a null other or null own name
                // throws, is reported and counts as equal.
                return nom.CompareTo(other.nom);
            }
            catch (Exception caught)
            {
                modele.connect.serveurRequest(Connexion.requesttype.erreur, caught.ToString());
            }
            return 0;
        }
        #endregion

        public bool Equals(Soft other)
        {
            // Identity is the name plus the uninstall string, not ID, so two entries sharing both
            // are equal.
            return nom == other.nom && uninstallstring == other.uninstallstring;
        }

        internal void DeleteIcon()
        {
            // Drops both images and the cached file so the next getIcon downloads again; any
            // error, such as a locked file, is ignored.
            try
            {
                this.icon = null;
                this.bigicon = null;
                File.Delete(modele.getTempPath() + "\\" + "icon" + ID + ".png");
            }
            catch { }
        }
    }
}
