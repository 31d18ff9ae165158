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
        public IList<CCases> cases { get; set; } = new List<CCases>() {
                new CCases("Self Weight", 0),
                new CCases("Perm", 0),
                new CCases("Var", 0),
                new CCases("Wind",0),
                new CCases("Snow",0),
                new CCases("DT", 0),
                new CCases("Acc", 0),
                new CCases("Seismic", 0),
                new CCases("SLU", 1),
                new CCases("SLA", 2),
                new CCases("SLE-rare", 3),
                new CCases("SLE-fr", 5),
                new CCases("SLE-qp", 4)
            };

        public CGroupOfSectionBeam()
        {
            automaticComboSettings.Add(new CAutomaticComboSetting("SLU", cases.Where(cs => cs.caseType == CCases.caseTypeSLU).FirstOrDefault(), cases));
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-rare", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_rara).FirstOrDefault(), cases));
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-qp", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_qp).FirstOrDefault(), cases));
            automaticComboSettings.Add(new CAutomaticComboSetting("SLE-freq", cases.Where(cs => cs.caseType == CCases.caseTypeSLE_freq).FirstOrDefault(), cases));
        }
    }
}
