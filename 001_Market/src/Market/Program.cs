using System;
using System.Windows.Forms;
using Market.Modele;

namespace Market
{
    static class Program
    {
        /// <summary>
        /// Point d'entree du programme
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Master modele = new Master();
            // /remote HOST : installation sur une autre machine
            int remote = Array.IndexOf(args, "/remote");
            if (remote >= 0 && remote + 1 < args.Length)
            {
                modele.remote = true;
                modele.hostname = args[remote + 1];
            }
            Application.Run(new PagePrincipale(modele, Array.IndexOf(args, "/silent") >= 0));
            // un telechargement en cours s'arrete avec le programme
            if (modele.downloader != null)
                modele.downloader.Abort();
            modele.param.save();
        }
    }
}
