/*
 * Holds one bar's x, y and diameter, set only by the constructor. getAsVector returns them in that
 * order, the same as one row of CArmature.getAsVector.
 */
using System;

namespace RCSection.Classi
{
    /// <summary>
    /// una barra: posizione e diametro in mm
    /// </summary>
    [Serializable]
    public class Ctondino
    {
        public double x { get; }
        public double y { get; }
        public double diam { get; }

        public Ctondino(double x, double y, double diam)
        {
            this.x = x;
            this.y = y;
            this.diam = diam;
        }

        public double[] getAsVector()
        {
            return new double[] { x, y, diam };
        }
    }
}
