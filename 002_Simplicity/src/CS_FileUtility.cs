using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>
    /// File e cartelle di Simplicity: il file delle impostazioni (righe "chiave = valore") e le cartelle
    /// che stanno accanto all'add-in.
    /// </summary>
    internal static class CS_FileUtility
    {
        /// <summary>
        /// The separator belongs to the match: looking up "Lang" tests for the prefix "Lang = ", so
        /// a line "Language = x" is never taken for key "Lang".
        /// </summary>
        private const string separatore = " = ";

        internal static string GetAddinDirectory()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>Il file delle impostazioni, nel percorso in cui FRM_impostazioni lo scrive.</summary>
        internal static string GetSettingsFile()
        {
            return GetAddinDirectory() + "\\" + Resources.DEFAULT_LanguageFileName;
        }

        internal static void WriteParameter(string filePath, string key, string value)
        {
            List<string> righe = File.Exists(filePath) ? File.ReadAllLines(filePath).ToList() : new List<string>();
            // Drops every earlier line for the key, so the file keeps one line per key. The new
            // value goes at the end and other lines keep their order.
            righe.RemoveAll(r => r.StartsWith(key + separatore));
            righe.Add(key + separatore + value);
            File.WriteAllLines(filePath, righe);
        }

        /// <summary>Il valore scritto per la chiave, o null se il file o la chiave mancano.</summary>
        internal static string ReadParameter(string filePath, string key)
        {
            if (!File.Exists(filePath)) return null;
            // LastOrDefault means that when a hand-edited file repeats a key, the last line wins,
            // which is also where WriteParameter appends.
            string riga = File.ReadAllLines(filePath).LastOrDefault(r => r.StartsWith(key + separatore));
            // Key "Lang" and line "Lang = it" give Substring(4 + 3) = "it".
            return riga?.Substring(key.Length + separatore.Length);
        }

        internal static string GetSharedParameterFile()
        {
            return Path.Combine(GetAddinDirectory(), Resources.DEFAULT_sharedParametersFile);
        }

        internal static string GetPathShape()
        {
            return Path.Combine(GetAddinDirectory(), Resources.DEFAULT_ShapeFamilyPath);
        }

        internal static string GetPathDetailTag()
        {
            return Path.Combine(GetAddinDirectory(), Resources.DEFAULT_TagBarFamilyPath);
        }

        internal static string GetPresetDirectory()
        {
            string dir = Path.Combine(GetAddinDirectory(), Resources.DEFAULT_RebarPresetFoulder);
            // CreateDirectory does nothing when the folder exists, so callers always get an
            // existing folder.
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
