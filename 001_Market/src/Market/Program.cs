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
            Application.Run(new PagePrincipale(modele));
            modele.param.save();
        }
    }
}
