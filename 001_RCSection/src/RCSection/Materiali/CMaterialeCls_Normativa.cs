/*
 * Describes concrete by its strain limits and strengths, with three stress-strain laws chosen by
 * diagramma: parabola-rectangle, bilinear and stress block. Each law caps compression at the
 * design strength alfa·fck/gammac, which the defaults make 0.85·30/1.5 = 17, and gives no stress
 * to tensile (negative) strain. getSigmaEpsilonCurve builds the chosen law as a list of (strain,
 * stress) points, and getSigmaCls evaluates it at one strain. The remaining methods give tensile
 * strengths and a modular ratio.
 */
using System;
using System.Collections;

namespace RCSection.Materiali
{
    [Serializable]
    public class CMaterialeCls_Normativa : CMaterialeCls
    {
        //caratteristiche meccaniche
        public double ec2 { get; set; } = 0.002;//deformazione...

        public double ec3 { get; set; } = 0.00175; //deformazione...
        public double ec4 { get; set; } = 0.00070; //deformazione...

        public double ecu { get; set; } = 0.0035; //deformazione ultima
        public double fck { get; set; } = 30; //Resistenza caratteristica

        //caratteristiche strutturali
        public double alfa { get; set; } = 0.85; //fattore riduttivo per ...

        public double gammac { get; set; } = 1.5; //coefficiente parziale di sicurezza
        public double Ec { get; set; } = 30000; //modulo elastico

        // Tipo di diagramma
        public int diagramma { get; set; } = PARABOLA_RETTANGOLO;

        //3 diagrammi possibili

        public const int PARABOLA_RETTANGOLO = 0;
        public const int BILINEARE = 1;
        public const int STRESS_BLOCK = 2;
        /// <summary>
        /// Indexed by the diagramma codes declared above.
        /// </summary>
        public string[] diaType = { "PARABOLA_RETTANGOLO", "BILINEARE", "STRESS_BLOCK" };

        public CMaterialeCls_Normativa()
        {
        }

        /// <summary>
        /// Only these three are set; ec3, ec4, alfa, gammac, Ec and diagramma keep their defaults.
        /// </summary>
        public CMaterialeCls_Normativa(double ec2, double ecu, double fck)
        {
            this.ec2 = ec2;
            this.ecu = ecu;
            this.fck = fck;
        }

        public CMaterialeCls_Normativa(double ec2, double ec3, double ec4, double ecu, double fck,
            double alfa, double gammac, int diagramma)
        {
            this.ec2 = ec2;
            this.ec3 = ec3;
            this.ec4 = ec4;
            this.ecu = ecu;
            this.fck = fck;
            this.alfa = alfa;
            this.gammac = gammac;
            this.diagramma = diagramma;
        }

        public ArrayList getSigmaEpsilonCurve(double start, double end, double de)
        {
            throw new Exception("Not supported yet.");
        }

        /// <summary>
        /// The step de matters only for the parabola-rectangle law; an unknown diagramma returns
        /// null.
        /// </summary>
        public ArrayList getSigmaEpsilonCurve(double de)
        {
            switch (diagramma)
            {
                case PARABOLA_RETTANGOLO:
                    return getSigmaEpsilonCurveParabolaRet(de);
                case BILINEARE:
                    return getSigmaEpsilonCurveBILIN();
                case STRESS_BLOCK:
                    return getSigmaEpsilonCurveSTRESS_BL();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The repeated strain ec4 makes a vertical jump: zero stress up to ec4, then the full
        /// design strength out to ecu.
        /// </summary>
        private ArrayList getSigmaEpsilonCurveSTRESS_BL()
        {
            ArrayList al = new ArrayList();
            double[] point = new double[2];
            point[0] = 0;
            point[1] = 0;
            al.Add(point);

            point = new double[2];
            point[0] = ec4;
            point[1] = 0;
            al.Add(point);


            point = new double[2];
            point[0] = ec4;
            point[1] = alfa * fck / gammac;
            al.Add(point);


            point = new double[2];
            point[0] = ecu;
            point[1] = alfa * fck / gammac;
            al.Add(point);
            return al;
        }

        /// <summary>
        /// Linear rise from the origin to the design strength at ec3, then flat to ecu.
        /// </summary>
        private ArrayList getSigmaEpsilonCurveBILIN()
        {
            ArrayList al = new ArrayList();
            double[] point = new double[2];
            point[0] = 0;
            point[1] = 0;
            al.Add(point);

            point = new double[2];
            point[0] = ec3;
            point[1] = alfa * fck / gammac;
            al.Add(point);


            point = new double[2];
            point[0] = ecu;
            point[1] = alfa * fck / gammac;
            al.Add(point);
            return al;
        }

        /// <summary>
        /// de must be positive or the loop never ends; points are sampled only while e stays below
        /// ec2, so the exact ec2 point is added separately afterwards.
        /// </summary>
        private ArrayList getSigmaEpsilonCurveParabolaRet(double de)
        {
            ArrayList al = new ArrayList();
            double[] point;
            double e = 0.0;
            while (e < ec2)
            {
                point = new double[2];
                point[0] = e;
                // Normalised parabola, worth 1 at e = ec2 and 0.75 at e = ec2/2, multiplied by the
                // design strength.
                point[1] = (e / ec2 * (2 - e / ec2)) * alfa * fck / gammac;
                al.Add(point);

                e += de;
            }

            point = new double[2];
            point[0] = ec2;
            // The plateau factor 1000·ec2·(1 − 250·ec2) is 2·0.5 = 1 for the default ec2 = 0.002,
            // so both last points sit at the design strength; other ec2 values scale the plateau.
            point[1] = (1000 * ec2 * (-250 * ((double)ec2) + 1)) * alfa * fck / gammac;
            al.Add(point);

            point = new double[2];
            point[0] = ecu;
            point[1] = (1000 * ec2 * (-250 * ((double)ec2) + 1)) * alfa * fck / gammac;
            al.Add(point);

            return al;
        }

        /// <summary>
        /// The rottura flag only affects strains beyond ecu: true gives 0, false keeps the plateau
        /// stress.
        /// </summary>
        public double getSigmaCls(double e, bool rottuna)
        {
            switch (diagramma)
            {
                case PARABOLA_RETTANGOLO:
                    return getSigmaParabolaRettangolo(e, rottuna);
                case BILINEARE:
                    return getSigmaBilineare(e, rottuna);
                case STRESS_BLOCK:
                    return getSigmaStressBlock(e, rottuna);
                default:
                    return 0;
            }
        }

        public double getSigmaParabolaRettangolo(double e, bool rottura)
        {
            if (e < 0) return 0; //trazione
            else if (e > ecu) return rottura ? 0 : alfa * fck / gammac;
            else if ((0 <= e) && (e <= ec2)) return (e / ec2 * (2 - e / ec2)) * alfa * fck/gammac;
            else if ((ec2 < e) && (e <= ecu)) return alfa * fck / gammac;
            else return 0;
        }

        public double getSigmaBilineare(double e, bool rottura)
        {
            // m makes the rising branch reach alfa·fck/gammac exactly at ec3; with the defaults m
            // ≈ 17143, and e = 0.000875 gives 0.85·0.000875·17143/1.5 ≈ 8.5.
            double m = fck / ec3;
            if (e < 0) return 0;
            else if (e > ecu) return rottura ? 0 : alfa * fck / gammac;
            else if ((0 <= e) && (e <= ec3)) return alfa * e * m / gammac;
            else if ((ec3 <= e) && (e <= ecu)) return alfa * fck / gammac;
            else return 0;
        }

        public double getSigmaStressBlock(double e, bool rottura)
        {
            // Strain up to and including ec4, and all tension, carries no stress; above it the
            // block is at full strength.
            if (e <= ec4) return 0;
            else if ((ec4 <= e) && (e <= ecu)) return alfa * fck / gammac;
            else if (e > ecu) return rottura ? 0 : alfa * fck / gammac;
            else return 0;
        }

        /// <summary>
        /// Mean tensile strength 0.3·fck^(2/3); fck = 30 gives ≈ 2.90.
        /// </summary>
        public double getFctm() { return 0.3 * Math.Pow(fck, 2.0 / 3.0); }

        /// <summary>
        /// Fixed at 15 whatever Ec or fck are set to.
        /// </summary>
        public double getNomogeneizzazione()
        {
            return 15;
        }

        /// <summary>
        /// 0.7 of the mean tensile strength divided by gammac; the defaults give ≈ 0.7·2.90/1.5 ≈
        /// 1.35.
        /// </summary>
        public double getFctd()
        {
            double fctm = getFctm();
            return 0.7 * fctm / gammac;
        }

        public double getFcd()
        {
            return fck * alfa / gammac;
        }
    }
}
