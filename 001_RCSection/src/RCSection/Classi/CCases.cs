/*
 * Names a case and derives its flags from an integer type code. Code 0 is a load case, 1 is SLU, 2
 * is SLA, and 3, 4 and 5 are the three SLE kinds, and SLU, SLA and SLE all count as combinations.
 */
using System;

namespace RCSection.Classi
{
    [Serializable]
    public class CCases
    {
        public const int caseTypeLoadcase = 0;
        public const int caseTypeSLU = 1;
        public const int caseTypeSLA = 2;
        public const int caseTypeSLE_rara = 3;
        public const int caseTypeSLE_qp = 4;
        public const int caseTypeSLE_freq = 5;
        public bool isCombo { get; set; } = false;

        public bool isSLU { get; set; } = false;
        public bool isSLE { get; set; } = false;
        public bool isSLA { get; set; } = false;
        public bool isLoadCase { get; set; } = false;

        public string caseName { get; set; } = "";
        public int caseType { get; set; } = 0;

        /// <summary>
        /// The flags are set once here, so later changes to caseType leave them stale. Type 4 sets
        /// isSLE and isCombo and clears the rest. A code outside 0 to 5 leaves every flag false.
        /// </summary>
        public CCases(string name, int type)
        {
            this.caseName = name;
            this.caseType = type;

            this.isSLU = type == caseTypeSLU ? true : false;
            this.isSLA = type == caseTypeSLA ? true : false;
            this.isSLE = (type == caseTypeSLE_rara || type == caseTypeSLE_qp || type == caseTypeSLE_freq) ? true : false;
            this.isLoadCase = type == caseTypeLoadcase ? true : false;

            this.isCombo = (this.isSLU || this.isSLE) || isSLA ? true : false;
        }
    }
}
