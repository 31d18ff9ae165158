/*
 * Models a combination as a list of nodes, each tying a load case to a gamma and a csi factor that
 * both default to 1.
 */
using System;
using System.Collections.Generic;

namespace RCSection.Classi
{
    [Serializable]
    public class CCombinazione
    {
        private string name = "SLU";
        public IList<CnodoCombinazione> nodiLoadCases = new List<CnodoCombinazione>();
        public CCombinazione()
        {
        }
        /// <summary>
        /// Copies the node references into a new list, so both combinations share the node objects
        /// but not the list. The name keeps its default.
        /// </summary>
        public CCombinazione(CCombinazione combo)
        {
            foreach (var item in combo.nodiLoadCases)
            {
                this.nodiLoadCases.Add(item);
            }
        }
    }

    [Serializable]
    public class CnodoCombinazione
    {
        public CLoadCase lcase { get; set; }
        public double gamma { get; set; } = 1;
        public double csi { get; set; } = 1;
        public CnodoCombinazione(CLoadCase lc, double gamma, double csi)
        {
            this.lcase = lc;
            this.gamma = gamma;
            this.csi = csi;
        }
    }
}
