/*
 * Holds one strength result: the action it was found for and the two resisting moments, fixed at
 * construction. The strain-plane values alfaInt, eg and chi stay settable.
 */
using System;
using System.Collections.Generic;

namespace RCSection.Classi
{
    /// <summary>
    /// momenti resistenti SLU (kNm) per un'azione, con il piano di deformazione di rottura
    /// </summary>
    [Serializable]
    public class CMrd
    {
        public CAzioniN_M_V azioniNMV { get; }
        public double Mrdx { get; }
        public double Mrdy { get; }
        public double alfaInt { get; set; }
        public double eg { get; set; }
        public double chi { get; set; }

        /// <summary>
        /// This field is left out of binary serialization, so after deserializing, alElementiCls is
        /// null until it is assigned again.
        /// </summary>
        [NonSerialized]
        private IList<CElementoCls> elementiCls;
        public IList<CElementoCls> alElementiCls
        {
            get { return elementiCls; }
            set { elementiCls = value; }
        }

        public CMrd(CAzioniN_M_V azioniNMV, double Mrdx, double Mrdy)
        {
            this.azioniNMV = azioniNMV;
            this.Mrdx = Mrdx;
            this.Mrdy = Mrdy;
        }
    }
}
