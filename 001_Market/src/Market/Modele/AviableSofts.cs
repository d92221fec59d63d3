/*
 * Builds the list of installable software. For each catalogue entry held by the connection, it
 * picks the newest non-obsolete version built for this machine's architecture, asks InstalledSofts
 * whether and at what version that entry is present, and wraps both in a Soft. genereList clears
 * and refills the one shared list, so getListe and getByID see nothing until it has run, and
 * getListe hands out that same list object.
 */
using System.Collections.Generic;
using System;
namespace Market.Modele{
    public class AviableSofts{
        private Master modele;
        private List<Soft> liste;
        public List<Soft> getListe(){return liste;}
        
        public AviableSofts(Master m){
            modele=m;
            liste=new List<Soft>();
        }
        
        /// <summary>
        /// Linear scan that returns the first Soft with that ID, or null when none matches or the
        /// list is empty.
        /// </summary>
        public Soft getByID(int id){
            foreach(Soft s in liste){
                if(s.ID==id){
                    return s;
                }
            }
            return null;
        }
        
        /// <summary>
        /// With full true, the catalogue is refreshed through the connection first; otherwise the
        /// catalogue it already holds is reused. The registry snapshot is re-read on every call, so
        /// the installed-state lookups below see current data.
        /// </summary>
        public List<Soft> genereList(bool full){
            if(full){
                modele.connect.updateDataBase();
            }
            modele.installed.refreshList();
            // This returns before Clear, so when there are no versions the previous list is kept
            // unchanged.
            if(modele.connect.versions.Count==0){
                return null;
            }
            liste.Clear();
            Soft soft;
            foreach (Connexion.xmlsoft s in modele.connect.softs) {
                Connexion.xmlversion[] versions=modele.connect.getVersions(s.id);
                List<String> desuetes=new List<string>();
                Connexion.xmlversion newver=null;
                foreach(Connexion.xmlversion ver in versions)
                        {
                // && binds tighter than ||, so this reads as (32-bit machine and 32-bit build) or
                // (64-bit machine and 64-bit build).
                if(!modele.Is64bit&&ver.os32bit||modele.Is64bit&&ver.os64bit){
                    if(!ver.desuet){
                                if(newver==null)
                                {
                                    newver=ver;
                                }
                                else{
                                    if(SoftVersion.isNewer(ver,newver)){newver=ver;}
                                }
                            }
                        }
                        // This sits outside the architecture test, so obsolete version numbers are
                        // collected for every build, not only the matching one.
                        if(ver.desuet){
                            desuetes.Add(ver.numero);
                        }
                    }
                // Entries with no usable version for this architecture are left out of the list.
                if(newver!=null){
                string execname="";
                string versioninstalled=modele.installed.getVersion(s.regex,newver.nomcontains,s.fileversionned,out execname);
                soft=new Soft(
                        s.id,
                        modele,
                        s.nom,
                        s.regex,
                        newver.numero,
                        newver.id,
                        newver.link,
                        modele.installed.isInstalled(s.regex,newver.nomcontains),
                        versioninstalled,
                        modele.installed.getUninstall(s.regex,newver.nomcontains),
                        execname,
                        s.site,
                        s.description,
                        s.descriptionen,
                        modele.connect.getCategorie(s.categorie),
                        newver.cmd,
                        newver.cmdu,
                        modele.installed.getInstalledName(s.regex,newver.nomcontains),
                        desuetes,
                        newver.needremove,
                					   newver.filesize,
                      						newver.channel
                        
                    );
                // For an installed Soft for which isNewest returns true, its installed version,
                // registry name and executable are passed to serveurRequestNewVersion.
                if(soft.installed&&soft.isNewest())
                {modele.connect.serveurRequestNewVersion(soft.ID,soft.versioninstalled.ToString(),soft.installedname,soft.executable);}
                liste.Add(soft);
                }
            }
            liste.Sort();
            return liste;
        }
    }
}
