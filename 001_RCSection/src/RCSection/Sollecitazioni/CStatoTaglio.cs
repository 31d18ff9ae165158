/*
 * Plain container for one shear check. It holds the resistances Vrd1, Vrd2, Vrsd and Vrdc with the
 * quantities used to compute them, such as effective depth d, web width bw, reinforcement ratio
 * ro1 and axial stress sigcp. The constructor copies every value except Ved, which stays 0 until
 * set, and it keeps the load combination without exposing it.
 */
namespace RCSection.Sollecitazioni
{
    public class CStatoTaglio
    {
        public double Vrd1 { get; set; }
        public double Vrd2 { get; set; }
        public double k { get; set; }
        public double d { get; set; }
        public double vmin { get; set; }
        public double bw { get; set; }
        public double ro1 { get; set; }
        public double sigcp { get; set; }
        public double alfaC { get; set; }
        public double Vrsd { get; set; }
        public double Vrdc { get; set; }
        public double Ved { get; set; }
        private RCSection.Classi.CAzioniN_M_V combo { get; set; }

        public CStatoTaglio(RCSection.Classi.CAzioniN_M_V combo, double Vrd1, double Vrd2, double Vrsd, double Vrdc, double k,
            double vmin, double bw, double ro1, double sigcp, double alfaC, double d)
        {
            this.Vrd1 = Vrd1;
            this.Vrd2 = Vrd2;
            this.Vrsd = Vrsd;
            this.Vrdc = Vrdc;
            this.k = k;
            this.vmin = vmin;
            this.bw = bw;
            this.ro1 = ro1;
            this.sigcp = sigcp;
            this.alfaC = alfaC;
            this.combo = combo;
            this.d = d;
        }
    }
}
