/*
 * Takes a snapshot of the programs listed under the Windows Uninstall registry keys and answers
 * lookups on it by name pattern. refreshList fills five parallel lists, so index i in each list
 * describes the same registry entry. The lookup methods find that index with IndexOf and read the
 * matching list. refreshList must run before any lookup, since the lists stay null until then.
 * getVersion prefers the file version of an executable in the install folder and otherwise falls
 * back to the registry's version text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Linq;
namespace Market.Modele
{
	public class InstalledSofts
	{
		Master modele;
		/// <summary>
		/// Holds the display name of each entry, or the last path segment of its subkey when
		/// DisplayName is absent.
		/// </summary>
		public List<String> listeNom;
        public List<String> listeVersion;
		public List<String> listeUninstall;
		public List<String> listeInstallLocation;
        public List<String> listeExec;
		
		public InstalledSofts(Master m)
		{
			this.modele=m;
		}
		
		/// <summary>
		/// Replaces all five lists with new ones, so each call discards the previous snapshot.
		/// </summary>
		public void refreshList(){
			
			listeNom=new List<String>();
			listeVersion=new List<String>();
			listeUninstall=new List<string>();
			listeInstallLocation=new List<string>();
            listeExec=new List<string>();
			List<RegistryKey> regs=new List<RegistryKey>();
			
		string uninstalldir ="SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
		// The 32- and 64-bit views of both HKLM and HKCU are read, and an entry visible in several
		// views is added once per view. OpenSubKey returns null for a missing key; that null is
		// still added and is dealt with below.
		try{regs.Add(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry32).OpenSubKey( uninstalldir ));}catch{}
		try{regs.Add(RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,RegistryView.Registry64).OpenSubKey( uninstalldir ));}catch{}
		try{regs.Add(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,RegistryView.Registry32).OpenSubKey( uninstalldir ));}catch{}
		try{regs.Add(RegistryKey.OpenBaseKey(RegistryHive.CurrentUser,RegistryView.Registry64).OpenSubKey( uninstalldir ));}catch{}
		
		foreach (RegistryKey key in regs){

    try{
			// The query is lazy, so subkeys are opened while the foreach below runs. Any exception
			// there, including one from a null key, is caught below and ends the entries for that
			// key.
			var programs = from name in key.GetSubKeyNames()
                       select key.OpenSubKey(name)
                         into subkey
                       select new { 
                              Name = subkey.Name, 
                              Application = subkey.GetValue("DisplayName"),
                              DisplayVersion = subkey.GetValue("DisplayVersion"),
                              Version = subkey.GetValue("Version"),
                              VersionMajor = subkey.GetValue("VersionMajor"),
                              Uninstall = subkey.GetValue("UninstallString"),
                              InstallLocation=subkey.GetValue("InstallLocation"),
                              Exec = subkey.GetValue("DisplayIcon"),
                              Key = subkey
                          };

      			foreach (var p in programs){
      			    // Example: a subkey ending in \Uninstall\{ABC} with no DisplayName is listed
      			    // as {ABC}.
      			    if(p.Application==null) {listeNom.Add(p.Name.Substring(p.Name.LastIndexOf("\\")+1));}
	    	 		else listeNom.Add(p.Application.ToString());

                    // The version falls back in this order: DisplayVersion, Version, VersionMajor,
                    // the FileVersion of the DisplayIcon file if it exists, then the last
                    // space-separated word of DisplayName. For example, "Foo Editor 2.1" gives
                    // "2.1".
                    if(p.DisplayVersion==null||p.DisplayVersion.ToString()==""){
                        if(p.Version==null||p.Version.ToString()==""){
                            if(p.VersionMajor==null||p.VersionMajor.ToString()==""){
                                if(p.Exec==null||!File.Exists(p.Exec.ToString()))
                                {
                                    if(p.Application==null) {listeVersion.Add("");}
                                    else{
                                        string[] mots=p.Application.ToString().Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
                                        if(mots.Count()>0){
                                            listeVersion.Add(mots.Last());
                                        }
                                        else{
                                            listeVersion.Add("");
                                        }
                                    }
                                    
                                    
                                }
                                else{listeVersion.Add(FileVersionInfo.GetVersionInfo(p.Exec.ToString()).FileVersion);}
                            }
                            else{listeVersion.Add(p.VersionMajor.ToString());}
                        }
                        else{listeVersion.Add(p.Version.ToString());}
                    }
                    else{listeVersion.Add(p.DisplayVersion.ToString());}

	    	 		if(p.Uninstall==null) listeUninstall.Add("");
	    	 		else listeUninstall.Add(p.Uninstall.ToString());
	    	 		
	    	 		if(p.InstallLocation==null)
	    	 			{
	    	 					if(p.Uninstall==null) listeInstallLocation.Add("");
	    	 			else {
	    							try{listeInstallLocation.Add(p.Uninstall.ToString().Substring(0,p.Uninstall.ToString().LastIndexOf('\\')));
	    							}catch{listeInstallLocation.Add("");}
	    	 			}
	    	 			}
	    	 		else
	    	 			listeInstallLocation.Add(p.InstallLocation.ToString());

		            if(p.Exec==null)
		            {
		                listeExec.Add("");
		            }
		            else{listeExec.Add(p.Exec.ToString());}
		            // Closed once read, so the next refresh reads the entry again.
		            p.Key.Close();
      			}
    }catch{}
		if(key!=null)key.Close();
		}
		}
	
		/// <summary>
		/// True when some non-empty name matches the regex and, if nomcontains is non-empty, also
		/// contains it as plain text. An empty regex never matches.
		/// </summary>
		public bool isInstalled(string regex,string nomcontains){
			foreach(string nom in listeNom){
				if(nom!=""&&regex!=""&&Regex.IsMatch(nom, regex)){
					if(nomcontains==null||nomcontains==""||nom.Contains(nomcontains)) return true;
				}
			}
			return false;
		}
		
		public string getInstalledName(string regex,string nomcontains){
			foreach(string nom in listeNom){
				if(Regex.IsMatch(nom, regex)){
					if(nomcontains==null||nomcontains==""||nom.Contains(nomcontains)) return nom;
				}
			}
			return "";
		}
		
		/// <summary>
		/// Returns the position of the first matching name, which is valid in every parallel list,
		/// or -1 when none matches.
		/// </summary>
		public int IndexOf(string regex,string nomcontains){
			int i=0;
			foreach(string nom in listeNom){
				if(Regex.IsMatch(nom, regex)){
					if(nomcontains==null||nomcontains==""||nom.Contains(nomcontains)) return i;
				}
				i++;
			}
			return -1;
		}
		
        /// <summary>
        /// Reads listeVersion at IndexOf's position only after isInstalled succeeds, and returns an
        /// empty string otherwise.
        /// </summary>
        public string getRegistryVersion(string regex,string nomcontains){
		    if(isInstalled(regex,nomcontains))
			    {
				    return listeVersion[IndexOf(regex,nomcontains)];
			    }
			    return "";
        }
        
        /// <summary>
        /// Returns "" when the program is not installed. exename is set only when the version comes
        /// from a file; the registry fallbacks leave it empty.
        /// </summary>
        public string getVersion(string regex,string nomcontains,string fileversionned,out string exename){
			exename="";
        	if(isInstalled(regex,nomcontains))
			{
				int index=IndexOf(regex,nomcontains);
				string installloc="";
				if(index!=-1)
				{
					installloc=listeInstallLocation[index].Replace("\"","");
				}
				// A missing or nonexistent install folder falls back to the registry version.
				if(installloc==""||!Directory.Exists(installloc))
				{
					return getRegistryVersion(regex,nomcontains);
				}
				// Without a file pattern, there are two passes over the top folder only. The first
				// takes an .exe whose file name contains the regex text as a plain,
				// case-insensitive substring. The second takes any .exe whose path lacks
				// "uninstall" and "unins000.exe". In each pass, the first file that reports a
				// FileVersion wins.
				if(fileversionned==""||fileversionned==null)
				{
					string[] fileEntries = Directory.GetFiles(installloc);
					foreach(string fileName in fileEntries)
					{
						if(fileName.Split(new char[]{'\\','/',}).Last().ToLower().Contains(regex.ToLower())&&fileName.ToLower().EndsWith(".exe"))
	    				{
		    				FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(fileName);
		    				if(myFileVersionInfo.FileVersion!=null)
		    				    	{
		    				        exename=fileName;
		    								return myFileVersionInfo.FileVersion;
		    						}
	    				}
					}
					foreach(string fileName in fileEntries)
					{
					  if(!fileName.ToLower().Contains("uninstall")&&!fileName.ToLower().Contains("unins000.exe")&&fileName.ToLower().EndsWith(".exe"))
		    				{
		    					FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(fileName);
		    					if(myFileVersionInfo.FileVersion!=null)
		    				    	{
		    				            exename=fileName;
		    				            return myFileVersionInfo.FileVersion;
		    				        }
		    				}
					}
					
					return getRegistryVersion(regex,nomcontains);
				}
				else{
					// The value "none" skips the file search entirely.
					if(fileversionned=="none")
					{return getRegistryVersion(regex,nomcontains);}
					else
					{
						//try to find file
						int depth=getDirDepth(installloc);
						// Levels are scanned shallowest first, so a match in the install folder
						// beats one in a subfolder. Example: a folder holding sub\deep has depth
						// 3, so levels 0, 1 and 2 are searched.
						for(int i=0; i<depth;i++)
						{
							string[] fileEntries=getFiles(installloc,i);
							foreach(string fileName in fileEntries)
						    {
								// The pattern is matched, ignoring case, against the whole path, not
								// just the file name.
								if(Regex.IsMatch(fileName,fileversionned,RegexOptions.IgnoreCase)){
						    				FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(fileName);
						    				if(myFileVersionInfo.FileVersion!=null)
						    				    	{
						    				        exename=fileName;
						    				        return myFileVersionInfo.FileVersion;
						    				        }
						    				}
							}
						}
						return getRegistryVersion(regex,nomcontains);
					}
				}
			}
			else{
				return "";
			}
        }
        
        /// <summary>
        /// Returns only the files exactly depth folders below path, not those above it, and none
        /// from an unreadable folder.
        /// </summary>
        private string[] getFiles(string path,int depth)
        {
        	try{
        	if(depth>0)
            	{
                	string[] dirs=Directory.GetDirectories(path);
            		List<string> files=new List<string>();
                    foreach(string dir in dirs)
                    {
                    	// Each recursive call goes one folder deeper, until depth reaches zero and
                    	// that folder's files are returned.
                    	files.AddRange(getFiles(dir,depth-1));
                    }
                    return files.ToArray();
            	}
            	else{
                		return Directory.GetFiles(path);
            	}
        	}catch{return new string[0];}
        }
        
        /// <summary>
        /// Counts folder levels including path itself. A folder without subfolders gives 1, an
        /// unreadable one gives 0, and each folder adds 1 to the deepest value among its children.
        /// </summary>
        public int getDirDepth(string path)
        {
	        try{
	        string[] dirs=Directory.GetDirectories(path);
	        int deepest=0;
	        foreach(string dir in dirs)
	        {
	        int tdeepest=getDirDepth(dir);
	        if(tdeepest>deepest)deepest=tdeepest;
	        }
	        return deepest+1;
	        }catch{return 0;}
        }
        
        /// <summary>
        /// Returns the uninstall command of the first matching entry, which is empty if the
        /// registry had none, or an empty string when the program is not installed.
        /// </summary>
        public string getUninstall(string regex,string nomcontains){
		    if(isInstalled(regex,nomcontains))
			{
				return listeUninstall[IndexOf(regex,nomcontains)];
			}
			return "";
        }
		
		/// <summary>
		/// Returns the DisplayIcon value of the first matching entry, or an empty string when the
		/// program is not installed.
		/// </summary>
		public string getExec(string regex,string nomcontains){
		    if(isInstalled(regex,nomcontains))
			{
				return listeExec[IndexOf(regex,nomcontains)];
			}
			return "";
        }
		
	}
}
