/*
 * Keeps the project's load cases in one list and answers queries on it: how many are flagged SLU
 * or SLE, the n-th SLE case, and a lookup by name that adds a new case when none matches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using RCSection.Classi;
using RCSection.Sollecitazioni;

namespace RCSection.Sollecitazioni
{
    [Serializable]
    public class CAzioniProgetto
    {
        public IList<CLoadCase> lstAzioni { get; set; } = new List<CLoadCase>();
        
        public string filePath { get; set; }
        public bool relativePath { get; set; }
        public CAzioniProgetto() {}
        /// <summary>
        /// Combo counts only SLE cases, in list order; an index past the last returns null, while a
        /// negative one passes the check and makes the list indexer throw.
        /// </summary>
        public CLoadCase getComboSLE(int Combo)
        {
            IList<CLoadCase> af = lstAzioni.Where(lc => lc.caseType.isSLE).ToList();
            if (af.Count > Combo)
            {
                return af[Combo];
            }
            else return null;
        }
        public int getNumberCombosSLU() { return lstAzioni.Where(az => az.caseType.isSLU).Count(); }
        public int getNumberCombosSLE() { return lstAzioni.Where(az => az.caseType.isSLE).Count(); }

        /// <summary>
        /// Matches the name exactly and takes the first hit; a created case is appended, so later
        /// calls with that name return the same object.
        /// </summary>
        internal CLoadCase getOrCreateLoadCase(string LoadCaseName)
        {
            CLoadCase af = lstAzioni.Where((a) => a.name == LoadCaseName).FirstOrDefault();
            if (af == null)
            {
                af = new CLoadCase(LoadCaseName);
                lstAzioni.Add(af);
            }
            return af;
        }
    }




}
