using RCSection.Sollecitazioni;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RCSection.Classi
{
    /// <summary>
    /// sezione base per Revit
    /// </summary>
    [Serializable]
    public class CGroupOfSectionBeam
    {
        /// <summary>
        /// questa variabile resta con la stessa lunghezza della lista delle caratteristiche meccaniche = numero delle fasi,
        /// ma è possibile n numero di caratteristiche delle sollecitazioni. 
        /// Le sollecitazioni permettono di ottenere la combinazione con i valori più gravosi per il calcolo delle caratteristiche geometriche
        /// </summary>
        public IList<CSezione> sezioni { get; set; } = new List<CSezione>();
        public CAzioniProgetto projectLoadCases { get; set; } = new CAzioniProgetto();

        public IList<CAutomaticComboSetting> automaticComboSettings { get; set; } = new List<CAutomaticComboSetting>();
        /// <summary>
        /// Settings built in the constructor hold these instances. Replacing the list later leaves
        /// them pointing at the old cases.
        /// </summary>
        public IList<CCases> cases { get; set; } = new List<CCases>() {
                new CCases("Self Weight", CCases.caseTypeLoadcase),
                new CCases("Perm", CCases.caseTypeLoadcase),
                new CCases("Var", CCases.caseTypeLoadcase),
                new CCases("Wind", CCases.caseTypeLoadcase),
                new CCases("Snow", CCases.caseTypeLoadcase),
                new CCases("DT", CCases.caseTypeLoadcase),
                new CCases("Acc", CCases.caseTypeLoadcase),
                new CCases("Seismic", CCases.caseTypeLoadcase),
                new CCases("SLU", CCases.caseTypeSLU),
                new CCases("SLA", CCases.caseTypeSLA),
                new CCases("SLE-rare", CCases.caseTypeSLE_rara),
                new CCases("SLE-fr", CCases.caseTypeSLE_freq),
                new CCases("SLE-qp", CCases.caseTypeSLE_qp)
            };

        public CGroupOfSectionBeam()
        {
            // Field initializers run before this body, so cases already holds the thirteen
            // defaults. Each type occurs once, so FirstOrDefault finds a case. Every setting gets
            // its own value per case, 4 × 13 = 52 in all.
            automaticComboSettings.Add(new CAutomaticComboSetting("SLU", cases.Where(cs => cs.caseType == CCases.caseTypeSLU).FirstOrDefault(), cases));
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-rare", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_rara).FirstOrDefault(), cases));
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-qp", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_qp).FirstOrDefault(), cases));
            // ToString returns the suffix, so this setting displays as SLE-freq although its case
            // is named SLE-fr.
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-freq", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_freq).FirstOrDefault(), cases));
        }
    }
}
