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

        public CCases(string name, int type)
        {
            this.caseName = name;
            this.caseType = type;

            this.isSLU = type == 1 ? true : false;
            this.isSLA = type == 2 ? true : false;
            this.isSLE = (type == 3 || type == 4 || type == 5) ? true : false;
            this.isLoadCase = type == 0 ? true : false;

            this.isCombo = (this.isSLU || this.isSLE) || isSLA ? true : false;
        }
    }
}
