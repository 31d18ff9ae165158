/*
 * Keeps the settings for automatic load combinations of one limit state. Each setting pairs a
 * suffix and a target combination case with one CCaseComboValue per case it was given. Each value
 * holds upper and lower partial factors, a combination coefficient, an exclusion flag and groups
 * of load cases with factors. The objects are serializable, and every list starts out empty.
 */
using RCSection;
using System;
using System.Collections.Generic;

namespace RCSection.Classi
{
    [Serializable]
    public class CAutomaticComboSetting
    {
        public string suffix { get; set; } = "ULS";
        public CCases comboCase { get; set; }

        public IList<CCaseComboValue> caseComboValues = new List<CCaseComboValue>();
        /// <summary>
        /// Adds one value entry per element of cases, in list order and by reference. An empty list
        /// gives no entries, nothing is deduplicated, and a null list throws when the foreach
        /// enumerates it.
        /// </summary>
        public CAutomaticComboSetting(string suffix, CCases comboCase, IList<CCases> cases)
        {
            this.suffix = suffix;
            this.comboCase = comboCase;

            foreach (var lcase in cases)
            {
                caseComboValues.Add(new CCaseComboValue(lcase));
            }
        }

        /// <summary>
        /// Shows the setting by its suffix alone, so a list displays e.g. "SLU".
        /// </summary>
        public override string ToString()
        {
            return this.suffix;
        }
    }

    [Serializable]
    public class CCaseComboValue
    {
        public CCases case_ { get; set; }//o load case o combo
        /// <summary>
        /// A new value starts with gammaSup 1.5, gammaInf 0, csi 0.7 and exclusion on, until the
        /// caller changes them.
        /// </summary>
        public double gammaSup { get; set; } = 1.5;
        public double gammaInf { get; set; } = 0;
        public double csi { get; set; } = 0.7;
        public bool exlude { get; set; } = true;
        public IList<CLoadGroupTypeAndFatcors> autoComboExpressions { get; set; } = new List<CLoadGroupTypeAndFatcors>();
        public CCaseComboValue(CCases case_)
        {
            this.case_ = case_;
        }
    }

    [Serializable()]
    public class CLoadGroupTypeAndFatcors
    {
        public IList<CLoadCase> lcases { get; set; } = new List<CLoadCase>();
        public IList<double> lcasesFactor { get; set; } = new List<double>();
        public bool isGroupUnion { get; set; } = false;
        /// <summary>
        /// Both lists are stored as given, so matching the i-th case with the i-th factor needs the
        /// caller to pass lists of equal length.
        /// </summary>
        public CLoadGroupTypeAndFatcors(IList<CLoadCase> lcases, IList<double> lcasesFactor)
        {
            this.lcases = lcases;
            this.lcasesFactor = lcasesFactor;
        }
        /// <summary>
        /// Gives every case a factor of 1, so both lists have the same length: three cases give the
        /// factors 1, 1, 1. The passed list itself is stored, not a copy.
        /// </summary>
        public CLoadGroupTypeAndFatcors(IList<CLoadCase> lcases)
        {
            this.lcases = lcases;
            this.lcasesFactor = new List<double>();
            foreach (var item in lcases)
            {
                this.lcasesFactor.Add(1);
            }
        }

        /// <summary>
        /// Leaves lcases and lcasesFactor as the empty lists from their initializers.
        /// </summary>
        public CLoadGroupTypeAndFatcors()
        {

        }
    }
}
