/*
 * Keeps this machine's session with the market server through HTTP GET requests whose replies
 * start with "OK" on success. connect stores the login and the SHA-1 hex of the password in
 * modele.param, sends a ping describing the machine, and copies the computer id, channel,
 * silent-install and notification settings from the reply back into those parameters.
 * updateServerSoft reports each software that is installed, running or queued, with its version
 * and status. updateTasks replaces tasklist with the tasks the server sends, but only after
 * connect has set connected; disconnect clears the password and that flag.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Market.Modele;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace Market
{
    public class Login
    {
        /// <summary>
        /// Set true only by a successful ping; updateTasks sends nothing while it is false.
        /// </summary>
        public bool connected = false;
        private Master modele;
        /// <summary>
        /// True only when the last reply to connect started with "NO"; network failures and other
        /// replies leave it false.
        /// </summary>
        public bool wrongpass = false;

        /// <summary>
        /// Cleared and refilled by each successful updateTasks call.
        /// </summary>
        public List<task> tasklist = new List<task>();

        /// <summary>
        /// One server task, built from four consecutive semicolon-separated fields of the task
        /// reply.
        /// </summary>
        public class task
        {
            public int id;
            public int softid;
            public enum enumaction { install, uninstall }
            /// <summary>
            /// Names must match the reply text exactly, because updateTasks reads them with the
            /// case-sensitive Enum.Parse.
            /// </summary>
            public enum enumstatus { todo, done,giveup,givingup,downloading, installing}

            public enumaction action;
            public enumstatus status;
        }

        public Login(Master m)
        {
            modele = m;
        }

        /// <summary>
        /// The stored value is a hash, so a pass equal to it is kept as already hashed, which lets
        /// saved credentials be passed back in; any other text is hashed. The ping then runs in
        /// full mode, so a rejection wipes the stored login and password.
        /// </summary>
        public bool connect(string login, string pass)
        {
            
                modele.param.login = login;
                if (pass != modele.param.pass)
                {
                    
                    modele.param.pass = CalculateSHA1Hash(pass);
                }
                return connect(true);
   
        }

        /// <summary>
        /// With full set, a rejected reply clears the stored login, password and connected, while
        /// an exception only clears connected; without full, failures leave all three as they were.
        /// </summary>
        public bool connect(bool full)
        {
            try
            {
                wrongpass = false;
                // An empty login or password fails without a request, so after disconnect
                // connect(false) returns false until connect(login, pass) runs again.
                if (modele.param.login == "" || modele.param.pass == "")
                {
                    connected = false;
                    return false;
                }

                // Describes the machine as the OS version text, then "(64bits)" or "(32bits)",
                // then the culture's English name.
                string operatingsystem = Environment.OSVersion.ToString() + " (" + (modele.Is64bit ? "64bits" : "32bits") + ") " +Thread.CurrentThread.CurrentCulture.EnglishName;

                string Url = "http://market-server.example/market/request.php?login="
                    + Uri.EscapeDataString(modele.param.login)
                    + "&pass="
                    + modele.param.pass
                    + "&request=ping"
                    + "&computerid=" + modele.param.computerid
                    + "&computername=" + Uri.EscapeDataString(modele.param.computername)
                    + "&os=" + operatingsystem
                    + "&64bits=" + (modele.Is64bit ? 1 : 0)
                    + "&version=" + Application.ProductVersion
                    + "&channel=" + modele.param.channel
                    + "&silent=" + modele.param.silentInstall
                    + "&popup=" + modele.param.notifications;
                

                WebClient webClient = new WebClient();
                string response = webClient.DownloadString(new Uri(Url));

                // A success reply carries four fields after "OK": "OK;42;stable;True;false" sets
                // computer id 42, channel "stable", silent install true and notifications false. A
                // field that does not parse gives 0 or false, and a reply with fewer fields throws
                // inside the try and returns false.
                if (response.StartsWith("OK"))
                {
                    int computerid = 0;
                    string[] parts = response.Split(';');
                    int.TryParse(parts[1], out computerid);
                    modele.param.computerid = computerid;
                    modele.param.channel = parts[2];
                    bool silentinstall;
                    bool.TryParse(parts[3], out silentinstall);
                    modele.param.silentInstall = silentinstall;
                    bool notif;
                    bool.TryParse(parts[4], out notif);
                    modele.param.notifications = notif;
                    connected = true;
                    return true;
                }

                wrongpass = response.StartsWith("NO");
            }
            catch
            {
                if (full)
                    connected = false;
                return false;
            }

            if (full)
            {
                modele.param.login = "";
                modele.param.pass = "";
                connected = false;
            }

            return false;
        }

        /// <summary>
        /// Sends one numbered group per reported software; i rises only when a group is added, so
        /// names run softid1, softid2 without gaps. Installed softs 7 and 9 with no installed
        /// versions give
        /// "&amp;softid1=7&amp;version1=0&amp;status1=installed&amp;softid2=9&amp;version2=0&amp;status2=installed".
        /// Any exception returns false.
        /// </summary>
        public bool updateServerSoft()
        {
            try
            {
                string Url = "http://market-server.example/market/request.php?login="
                    + Uri.EscapeDataString(modele.param.login)
                    + "&pass="
                    + modele.param.pass
                    + "&request=update"
                    + "&computerid=" + modele.param.computerid;

                int i = 1;
                foreach(Soft s in modele.aviables.getListe())
                {
                    Master.Task runningtask = null;
                    if(new Master.Task(s,true).Equals(modele.runningtask))
                    {
                        runningtask = modele.runningtask;
                    }
                    else if (modele.TodoList.Contains(new Master.Task(s, true)))
                    {
                        runningtask = modele.TodoList[modele.TodoList.IndexOf(new Master.Task(s, true))];
                    }

                    if (s.installed ||runningtask != null)
                    {
                        // A missing installed version is sent as "0". A soft with a running or
                        // queued task is reported as installing or uninstalling from that task's
                        // install flag, even when it is not installed.
                        Url += "&softid" + i + "=" + s.ID + "&version" + i + "=" + (( s.versioninstalled == null ) ? "0" :s.versioninstalled.ToString ()) + "&status"+i+"="+((runningtask != null) ? (runningtask.install ? "installing" : "uninstalling") : "installed");
                        i++;
                    }
                }

                WebClient webClient = new WebClient();
                string response = webClient.DownloadString(new Uri(Url));

                return (response.StartsWith("OK"));
            }
            catch
            {
                return false;
            }
        }

        public bool updateTasks()
        {
            try
            {
                if (connected)
                {
                    string Url = "http://market-server.example/market/request.php?login="
                        + Uri.EscapeDataString(modele.param.login)
                        + "&pass="
                        + modele.param.pass
                        + "&request=task"
                        + "&computerid=" + modele.param.computerid;

                WebClient webClient = new WebClient();
                string response = webClient.DownloadString(new Uri(Url));
                if (response.StartsWith("OK"))
                {
                    tasklist.Clear();
                    string[] tasks = response.Split(';');
                    for (int i = 1; i < tasks.Length-3; i += 4)
                    {
                        task t = new task();
                        // A non-number or unknown enum name throws and returns false, leaving
                        // tasklist holding only the tasks parsed before it.
                        t.id = int.Parse(tasks[i]);
                        t.softid = int.Parse(tasks[i + 1]);
                        t.action = (task.enumaction)Enum.Parse(typeof(task.enumaction), tasks[i + 2]);
                        t.status = (task.enumstatus)Enum.Parse(typeof(task.enumstatus), tasks[i + 3]);
                        tasklist.Add(t);
                    }
                    return true;
                }
                return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The login is kept; only the password and the connected flag are cleared.
        /// </summary>
        public void disconnect()
        {
            modele.param.pass = "";
            connected = false;
        }

        /// <summary>
        /// Produces 40 uppercase hex digits, two per byte of the 20-byte digest (byte 0x0A becomes
        /// "0A"); connect stores and compares this form.
        /// </summary>
        public string CalculateSHA1Hash(string input)
        {
            // step 1, calculate SHA1 hash from input
            SHA1 sha1 = SHA1.Create();
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hash = sha1.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }
    }
}
