/*
 * Models reinforcing steel for section checks. The design yield stress is fyk/gammas, and the int
 * diagramma selects one of two bilinear laws: one stays flat after yield, the other hardens up to
 * fuk/fyk times that stress. getSigmaEpsilonCurve returns the chosen law as three (strain, stress)
 * points, and getFs evaluates it at a single strain. All values are public and mutable, so results
 * follow whatever is set at call time. The defaults give fyD = 450/1.15 ≈ 391.3 and a yield strain
 * of ≈ 391.3/210000 ≈ 0.00186.
 */
using System;
using System.Collections;

namespace RCSection.Materiali
{
    [Serializable]
    public class CMaterialeAcciaio
    {
        /// <summary>
        /// Codes stored in diagramma; each also indexes the matching name in diaType.
        /// </summary>
        private const int BILINEARE_PLASTICO = 0;
        private const int BILINEARE_INCRUDENTE = 1;

        //caratteristiche meccaniche
        public double fyk { get; set; } = 450; //tensione di snervamento caratteristica

        public double fuk { get; set; } = 540; //tensione di rottura caratteristica
        public double euk { get; set; } = 0.010; //allungamento a trazione dell'acciaio sotto carico massimo
        public double euk_maxSigma = 7.5; //massima deformazione considerata per il calcolo del fs

        //caratteristiche strutturali
        public double Es { get; set; } = 210000; //modulo elastico dell'acciaio da armatura

        public double gammas { get; set; } = 1.15; //coefficiente parziale di sicurezza

        /// <summary>
        /// Design ultimate strain, 90% of euk (0.010 gives 0.009); it ends the hardening branch
        /// both in the point curve and in the slope used by getFs.
        /// </summary>
        public double getEud()
        {
            return euk * 0.9;
        }

        // tipo di diagramma dell'acciaio
        public int diagramma = BILINEARE_PLASTICO;

        public string[] diaType = { "BILINEARE_PLASTICO", "BILINEARE_INCRUDENTE" };

        public CMaterialeAcciaio(double fyk, double fuk, double euk, double Es, double gammas, int diagramma)
        {
            this.fyk = fyk;
            this.fuk = fuk;
            this.euk = euk;
            this.Es = Es;
            this.gammas = gammas;

            this.diagramma = diagramma;

        }

        public CMaterialeAcciaio()
        {
        }
        
        #region SigmaEpsilonMstriale

        /// <summary>
        /// For the flat diagram this is the design yield strain fyD/Es, for the hardening one the
        /// full euk; any other diagramma value gives 0.
        /// </summary>
        public double getEuk_maxSigma()
        {
            switch (diagramma)
            {
                case BILINEARE_PLASTICO:
                    {
                        double sig = fyk / gammas;
                        double epsilon = sig / Es;
                        return epsilon;
                    }
                case BILINEARE_INCRUDENTE:
                    {
                        return euk;
                    }
                default: return 0;
            }
        }

        //Restituisce l'array dei punti del diagramma curva sigma epsilon
        public ArrayList getSigmaEpsilonCurve()
        {
            // An unknown diagramma leaves this null, so callers get null rather than an empty
            // list.
            ArrayList al = null;
            switch (diagramma)
            {
                case BILINEARE_PLASTICO: al = getSigmaEpsilonCurveBILIN(); break;
                case BILINEARE_INCRUDENTE: al = getSigmaEpsilonCurveBILIN_INCR(); break;

            }

            return al;
        }

        /// <summary>
        /// Points are the origin, design yield (fyD/Es, fyD), then 0.9·euk with the stress raised
        /// by fuk/fyk; the defaults give 540/450 = 1.2 and a last point at about (0.009, 469.6).
        /// </summary>
        private ArrayList getSigmaEpsilonCurveBILIN_INCR()
        {
            ArrayList al = new ArrayList();
            double[] point=new double[2];
            point[0]=0;
            point[1]=0;
            al.Add(point);

            point = new double[2];
            double fyD=fyk / gammas;
            double eyD = fyD / Es;
            point[0]=eyD;
            point[1]=fyD;
            al.Add(point);

            double k = fuk / fyk;
            double eud = euk * 0.9;
            point = new double[2];
            point[0] = eud;
            point[1] =k* fyD;
            al.Add(point);

            return al;
        }

        /// <summary>
        /// Same first two points, but the plateau keeps fyD out to the full euk rather than
        /// 0.9·euk.
        /// </summary>
        private ArrayList getSigmaEpsilonCurveBILIN()
        {
            ArrayList al = new ArrayList();
            double[] point = new double[2];
            point[0] = 0;
            point[1] = 0;
            al.Add(point);

            point = new double[2];
            double fyD = fyk / gammas;
            double eyD = fyD / Es;
            point[0] = eyD;
            point[1] = fyD;
            al.Add(point);
            double eud = euk ;
            point = new double[2];
            point[0] = eud;
            point[1] = fyD;
            al.Add(point);

            return al;
        }

        #endregion SigmaEpsilonMstriale

        public double getFs(double epsilon)
        {

            double epsRottura = 3e-3;
            // Strains past euk by less than 0.003 are pulled back to ±euk so they still get a
            // stress; with euk = 0.010, a strain of 0.012 becomes 0.010, while 0.014 stays and
            // falls into the zero branch below.
            if (Math.Abs(epsilon) > euk & (Math.Abs(epsilon) - epsRottura) < euk) epsilon = Math.Sign(epsilon) * euk;

            switch (diagramma)
            {
                case BILINEARE_PLASTICO:
                    {
                        
                        // Elastic up to eyD with the sign of the strain kept; beyond it and up to
                        // euk the stress stays at ±fyD (eyD·Es), and larger strains return 0.
                        double fyD = fyk / gammas;
                        double eyD = fyD / Es;

                        if (Math.Abs(epsilon) <= eyD)
                        {
                            return epsilon * Es;
                        }
                        else if (Math.Abs(epsilon) <= euk && Math.Abs(epsilon) > eyD)
                        { return Math.Sign(epsilon) * eyD * Es; }
                        else
                        { return 0; }

                    }
                case BILINEARE_INCRUDENTE:
                    {
                        
                        double fyD = fyk / gammas;
                        double eyD = fyD / Es;

                        // Above yield the stress rises linearly from fyD at eyD toward
                        // (fuk/fyk)·fyD at getEud(); with the defaults a strain of 0.009 gives ≈
                        // 469.6, and strains still above euk after the clamp give 0.
                        if (Math.Abs(epsilon) <= eyD)
                        {
                            return epsilon * Es;
                        }
                        else if (Math.Abs(epsilon) <= euk && Math.Abs(epsilon) > eyD)
                        { return Math.Sign(epsilon) * (fyD + (fuk / fyk - 1) * fyD * (Math.Abs(epsilon) - eyD) / (getEud() - eyD)); }
                        else
                        { return 0; }

                    }
            }
            // Reached only when diagramma matches neither code.
            return 0;
        }

        /// <summary>
        /// Same design yield stress that the curves and getFs compute inline.
        /// </summary>
        public double getFyd() { return fyk / gammas; }
    }







}
