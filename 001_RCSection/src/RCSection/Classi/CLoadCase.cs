using System;

namespace RCSection.Classi
{
    /// <summary>
    /// caso di carico o combinazione; si confronta per riferimento
    /// </summary>
    [Serializable]
    public class CLoadCase
    {
        public string name { get; }
        public CCases caseType { get; set; } = new CCases("Load case", CCases.caseTypeLoadcase);
        public bool isBuiltIn { get; set; }
        public string descrizione { get; set; }

        public CLoadCase(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
