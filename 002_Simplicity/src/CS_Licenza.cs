using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Autodesk.Revit.UI;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>
    /// La licenza locale di Simplicity: il file che solo un'attivazione riuscita scrive (attivaFileMaya),
    /// con codice, utente e scadenza. Ogni comando chiede CheckLicenceAndInteragisci prima di lavorare.
    /// </summary>
    internal class CS_Licenza
    {
        internal string code = "";
        internal bool isLocalRegistered;
        internal int daysLeft;

        internal CS_Licenza()
        {
            string file = GetLicenceFile();
            if (!File.Exists(file)) return;
            string[] righe = File.ReadAllLines(file);
            if (righe.Length < 3 || !DateTime.TryParse(righe[2], out DateTime scadenza)) return;
            code = righe[0];
            // The licence is bound to the Windows user name, so the same file read under another
            // account is not registered.
            isLocalRegistered = righe[1] == getUser();
            // An expiry of tomorrow gives 1 and an expiry of today gives 0.
            daysLeft = (scadenza.Date - DateTime.Today).Days;
        }

        internal static string GetLicenceFile()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Resources.DEFAULT_LicencePath, Resources.DEFAULT_LicenceFile);
        }

        /// <summary>Vero solo con una licenza registrata e non scaduta; altrimenti lo dice all'utente.</summary>
        internal bool CheckLicenceAndInteragisci(string comando)
        {
            // Requires daysLeft > 0, so the expiry day itself is treated as expired.
            if (isLocalRegistered && daysLeft > 0) return true;
            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString(isLocalRegistered ? "MESSAGE_LicenceExpired" : "MESSAGE_LicenceNotValid", Cs_PannelloSimplicity.cI) + comando);
            return false;
        }

        internal static string getUser()
        {
            return Environment.UserName;
        }

        /// <summary>Chiede l'attivazione al server delle licenze; restituisce la sua risposta, anche un rifiuto.</summary>
        internal static HttpWebResponse doActivateRemotely(string code, string user)
        {
            // Both values are escaped so that characters such as '&' or spaces cannot change the
            // query.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(CS_Variabili.licenceServer
                + "?code=" + Uri.EscapeDataString(code) + "&user=" + Uri.EscapeDataString(user));
            // An HTTP error status that carries a response is returned for the caller to read.
            // Failures with no response, such as a network error, still throw.
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse risposta)
            {
                return risposta;
            }
        }

        /// <summary>Il valore di un campo della risposta del server ({"code":"...","scadenza":"..."}).</summary>
        internal static string getFromString(string text, string key)
        {
            // Matches only quoted string values with no escaped quotes inside. A missing key gives
            // "".
            Match m = Regex.Match(text, "\"" + Regex.Escape(key) + "\"\\s*:\\s*\"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : "";
        }

        internal static bool attivaFileMaya(string code, string user, DateTime scadenza)
        {
            try
            {
                string file = GetLicenceFile();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // The expiry is written in the fixed yyyy-MM-dd form, which the constructor reads
                // back with DateTime.TryParse.
                File.WriteAllLines(file, new[] { code, user, scadenza.ToString("yyyy-MM-dd") });
                return true;
            }
            catch (Exception)
            {
                // Any failure to create the folder or write the file is reported as false instead
                // of being thrown.
                return false;
            }
        }
    }
}
