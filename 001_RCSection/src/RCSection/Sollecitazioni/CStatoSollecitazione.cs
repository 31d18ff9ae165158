/*
 * Stores the solved strain state of a section for one load combination: edge strains ec and es,
 * neutral-axis depth xd, per-bar strains and stresses, and the concrete elements with their own
 * stress and strain. Entry i of sigmaAs belongs to bar i of the CArmature passed to the bar
 * methods, and a negative stress marks a bar in tension. The other methods reduce these arrays to
 * extremes or interpolate the strain across the depth. The constructor does not set step.
 */
using RCSection.Classi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RCSection.Sollecitazioni
{
    public class CStatoSollecitazione
    {
        public CLoadCase combo { get; set; }
        public double ec { get; set; }
        public double es { get; set; }
        public double alfa { get; set; }
        public double[] sigmaAs { get; set; }
        public double[] epsilonAs { get; set; }
        public double xd { get; set; }
        public double step { get; set; }
        public IList<CElementoCls> alElementiCls { get; set; }

        public double getSigmaAsMin()
        {
            // Uses LINQ Min, so an empty array throws instead of returning a value.
            return sigmaAs.Min();
        }

        /// <summary>
        /// Sums the area of tensioned bars; sigmaAs must hold at least as many entries as the
        /// armature has bars.
        /// </summary>
        public double getAsTesa(CArmature armature)
        {
            double As = 0;
            for (int i = 0; i < armature.getArmatura().Count; i++)
            {
                if (sigmaAs[i] < 0) As += armature.getAs(i); //barre tese
            }
            return As;
        }

        /// <summary>
        /// Equivalent diameter Σd²/Σd over tensioned bars: bars of 16 and 20 give (256 + 400)/36 ≈
        /// 18.2; with no bar in tension this is 0/0, i.e. NaN.
        /// </summary>
        public double getFiEquivalente(CArmature armature)
        {
            double somma_di = 0;
            double somma_di2 = 0;

            for (int i = 0; i < armature.getArmatura().Count; i++)
            {
                if (sigmaAs[i] < 0) //barre tese
                {
                    somma_di += armature.getDiametro(i);
                    somma_di2 += Math.Pow(armature.getDiametro(i), 2);
                }
            }
            return somma_di2 / somma_di;
        }

        public CStatoSollecitazione(CLoadCase combo, double ec, double es, double alfa,
            IList<CElementoCls> element, double xd, double[] epsislonAs, double[] sigmaAs)
        {
            this.combo = combo;
            this.ec = ec;
            this.es = es;
            this.alfa = alfa;
            this.xd = xd;
            this.epsilonAs = epsislonAs;
            this.sigmaAs = sigmaAs;

            this.alElementiCls = element;
        }

        public double getSigmaMax()
        {
            // Starts from double.MinValue, which is also the result for an empty element list;
            // getSigmaMin and the two strain methods do the same with their own starting values.
            double max = double.MinValue;
            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls el = alElementiCls[i];
                if (el.sig > max) max = el.sig;
            }
            return max;
        }

        public double getSigmaMin()
        {
            double min = double.MaxValue;
            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls el = alElementiCls[i];
                if (el.sig < min)
                {
                    min = el.sig;
                }
            }
            return min;
        }

        public double getEpsilonMax()
        {
            double max = double.MinValue;
            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls el = alElementiCls[i];
                if (el.eps > max)
                {
                    max = el.eps;
                }
            }
            return max;
        }

        public double getEpsilonMin()
        {
            double min = double.MaxValue;
            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls el = alElementiCls[i];
                if (el.eps < min)
                {
                    min = el.eps;
                }
            }
            return min;
        }

        /// <summary>
        /// Linear between es at Xmin and ec at xMax, and 0 outside that range; for example es =
        /// −0.01, ec = 0.0035, range 0..500 and x = 250 give −0.00325.
        /// </summary>
        public double getEpsilonX(double x, double xMax, double Xmin)
        {
            if (x < Xmin || x > xMax) return 0;
            return es + (x - Xmin) * (ec - es) / (xMax - Xmin);
        }
    }
}
