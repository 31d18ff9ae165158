/*
 * Stores six double values, N, Mx, Vx, Vy, My and Mt, together with the load case they belong to.
 * All six start at zero, and either the full constructor or setNMV sets them.
 */
using System;

namespace RCSection.Classi
{
    [Serializable]
    public class CAzioniN_M_V
    {
        public double N { get; set; } = 0;
        public double Mx { get; set; } = 0;
        public double Vx { get; set; } = 0;
        public double Vy { get; set; } = 0;
        public double My { get; set; } = 0;
        public double Mt { get; set; } = 0;
        public CLoadCase loadCase { get; set; }
        public CAzioniN_M_V(CLoadCase lc)
        {
            this.loadCase = lc;
        }

        /// <summary>
        /// Arguments come in the order N, Mx, Vx, My, Vy, Mt, which differs from the declaration
        /// order, so callers must pass My before Vy.
        /// </summary>
        public CAzioniN_M_V(CLoadCase loadCase, double N, double Mx, double Vx, double My, double Vy, double Mt)
        {
            this.loadCase = loadCase;
            this.N = N;
            this.Mx = Mx;
            this.Vx = Vx;
            this.My = My;
            this.Vy = Vy;
            this.Mt = Mt;
        }

        /// <summary>
        /// Overwrites all six values in the same argument order as the full constructor and leaves
        /// loadCase unchanged.
        /// </summary>
        internal void setNMV(double N, double Mx, double Vx, double My, double Vy, double Mt)
        {
            this.N = N;
            this.Mx = Mx;
            this.Vx = Vx;
            this.My = My;
            this.Vy = Vy;
            this.Mt = Mt;
        }
    }
}
