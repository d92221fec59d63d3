using System;
using System.IO;
using System.Xml.Serialization;

namespace Market.Modele
{
    /// <summary>
    /// Parametres de l'utilisateur, enregistres en XML dans son dossier AppData
    /// </summary>
    public class Parametres
    {
        public string login = "";

        /// <summary>
        /// SHA1 du mot de passe
        /// </summary>
        public string pass = "";

        public int computerid;
        public string computername = Environment.MachineName;

        /// <summary>
        /// Canal de mise a jour, "" pour Release
        /// </summary>
        public string channel = "";

        public bool silentInstall = true;
        public bool notifications;

        /// <summary>
        /// Limite de telechargement en Ko/s, 0 sans limite
        /// </summary>
        public int speedLimit;

        public bool startup;

        private static string fichier()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Market", "param.xml");
        }

        /// <summary>
        /// Parametres enregistres, ou ceux par defaut s'il n'y en a pas
        /// </summary>
        public static Parametres load()
        {
            try
            {
                using (FileStream stream = File.OpenRead(fichier()))
                {
                    return (Parametres)new XmlSerializer(typeof(Parametres)).Deserialize(stream);
                }
            }
            catch
            {
                return new Parametres();
            }
        }

        public void save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fichier()));
            using (FileStream stream = File.Create(fichier()))
            {
                new XmlSerializer(typeof(Parametres)).Serialize(stream, this);
            }
        }
    }
}
