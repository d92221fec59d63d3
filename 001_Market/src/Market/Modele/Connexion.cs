/*
 * Downloads the software catalogue from the server as XML and keeps its categories, software
 * entries and versions in public lists, and sends error reports and new-version notices as GET
 * requests. Every request address is built by url() from the shared Master's base address and the
 * login, pass and computer id in its parameters, so Master.param must be loaded before any call.
 * All network and parsing failures are swallowed: a failed catalogue download leaves the previous
 * lists in place, and a failed report is simply dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace Market.Modele
{
    /// <summary>
    /// Echanges avec le serveur : catalogue des logiciels et rapports
    /// </summary>
    public class Connexion
    {
        /// <summary>
        /// serveurRequest sends the member name through ToString as the request value, so renaming
        /// a member changes what the server receives.
        /// </summary>
        public enum requesttype { erreur, download }

        public class xmlcategorie
        {
            public int id;
            public string nom;
        }

        /// <summary>
        /// XmlSerializer fills these public fields from elements of the same name, so renaming a
        /// field silently leaves it at its default.
        /// </summary>
        public class xmlsoft
        {
            public int id;
            public string nom;
            public string regex;
            public string fileversionned;
            public string site;
            public string description;
            public string descriptionen;
            public int categorie;
        }

        public class xmlversion
        {
            public int id;
            /// <summary>
            /// Links a version to xmlsoft.id; getVersions filters on this value.
            /// </summary>
            public int softid;
            public string numero;
            public string link;
            public bool os32bit;
            public bool os64bit;
            public bool desuet;
            public string nomcontains;
            public string cmd;
            public string cmdu;
            public bool needremove;
            public int filesize;
            public string channel;
        }

        /// <summary>
        /// Reponse du serveur a la demande du catalogue
        /// </summary>
        [XmlRoot("market")]
        public class xmlmarket
        {
            public List<xmlcategorie> categories = new List<xmlcategorie>();
            public List<xmlsoft> softs = new List<xmlsoft>();
            public List<xmlversion> versions = new List<xmlversion>();
        }

        private Master modele;
        /// <summary>
        /// These start empty, so getCategorie and getVersions return "" or an empty array before
        /// the first successful update.
        /// </summary>
        public List<xmlcategorie> categories = new List<xmlcategorie>();
        public List<xmlsoft> softs = new List<xmlsoft>();
        public List<xmlversion> versions = new List<xmlversion>();

        public Connexion(Master m)
        {
            modele = m;
        }

        /// <summary>
        /// Recupere le catalogue du canal choisi ; sans reponse, les listes precedentes restent
        /// </summary>
        public void updateDataBase()
        {
            try
            {
                // With an empty channel the query ends in "&channel=", an empty value.
                byte[] xml = new WebClient().DownloadData(url("list") + "&channel=" + Uri.EscapeDataString(modele.param.channel));
                xmlmarket market = (xmlmarket)new XmlSerializer(typeof(xmlmarket)).Deserialize(new MemoryStream(xml));
                // The lists are replaced only after deserialization has succeeded, so a parse
                // error throws before any of them changes.
                categories = market.categories;
                softs = market.softs;
                versions = market.versions;
            }
            catch { }
        }

        public string getCategorie(int id)
        {
            foreach (xmlcategorie c in categories)
            {
                if (c.id == id)
                    return c.nom;
            }
            // An unknown id gives "", not null.
            return "";
        }

        public xmlversion[] getVersions(int softid)
        {
            // Keeps catalogue order. A soft with no versions yields an empty array.
            return versions.FindAll(v => v.softid == softid).ToArray();
        }

        public void serveurRequest(requesttype type, string message)
        {
            // For example, type erreur with message "a b" appends "request=erreur&message=a%20b".
            envoyer(type.ToString(), "&message=" + escape(message));
        }

        /// <summary>
        /// Signale une version installee plus recente que celle du catalogue
        /// </summary>
        public void serveurRequestNewVersion(int softid, string version, string installedname, string executable)
        {
            envoyer("newversion", "&softid=" + softid + "&version=" + escape(version) + "&installedname=" + escape(installedname) + "&executable=" + escape(executable));
        }

        private void envoyer(string request, string parametres)
        {
            try
            {
                // The response is ignored and errors are swallowed, so callers never learn whether
                // the report arrived.
                new WebClient().DownloadString(url(request) + parametres);
            }
            catch { }
        }

        private string url(string request)
        {
            // Only login is escaped here. pass and computerid are appended as they stand.
            return modele.baseurl + "request.php?login=" + escape(modele.param.login)
                + "&pass=" + modele.param.pass
                + "&computerid=" + modele.param.computerid
                + "&request=" + request;
        }

        private static string escape(string valeur)
        {
            // null becomes "", so the parameter is still sent, with an empty value.
            return Uri.EscapeDataString(valeur ?? "");
        }
    }
}
