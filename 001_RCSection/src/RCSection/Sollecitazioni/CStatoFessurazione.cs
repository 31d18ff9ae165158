/*
 * Holds the outcome of a crack-width check for one stress state. It stores the steel stress,
 * effective reinforcement ratio and area, the k coefficients, equivalent diameter, cover, crack
 * spacing, mean strain and the design width wd. Only wd and stato are readable outside, and the
 * class computes nothing itself.
 */
using RCSection.Classi;

namespace RCSection.Sollecitazioni
{
    public class CStatoFessurazione
    {
        private double sigS { get; set; }
        private double roEff { get; set; }
        private double Aceff { get; set; }
        private double As { get; set; }
        private double kt { get; set; }
        private double k1 { get; set; }
        private double k2 { get; set; }
        private double k3 { get; set; }
        private double k4 { get; set; }
        private double fEq { get; set; }
        private double copriferro { get; set; }
        private double Dsmax { get; set; }
        private double esm { get; set; }
        public double wd { get; private set; }
        private CStatoSollecitazione sol { get; set; }

        public string stato { get; private set; } = "Fessurato";

        /// <summary>
        /// Records only a state label; wd and every other number stay 0.
        /// </summary>
        public CStatoFessurazione(CStatoSollecitazione sol, string stato)
        {
            this.sol = sol;
            this.stato = stato;
        }

        /// <summary>
        /// Stores all computed values, while stato keeps its default "Fessurato".
        /// </summary>
        public CStatoFessurazione(CStatoSollecitazione sol, double sigS, double roEff, double Aceff, double As,
                double kt,
            double k1, double k2, double k3, double k4, double fEq,
            double copriferro, double esm, double Dsmax, double wd)
        {
            this.Aceff = Aceff;
            this.As = As;
            this.Dsmax = Dsmax;
            this.copriferro = copriferro;
            this.fEq = fEq;
            this.k1 = k1;
            this.k2 = k2;
            this.k3 = k3;
            this.k4 = k4;
            this.kt = kt;
            this.roEff = roEff;
            this.sigS = sigS;
            this.wd = wd;
            this.esm = esm;
            this.sol = sol;
        }
    }
} //RCSection.Sollecitazioni
