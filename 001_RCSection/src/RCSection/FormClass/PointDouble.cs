/*
 * Stores a mutable double-precision 2D point and computes its straight-line distance to another
 * point.
 */
using System;

namespace RCSection.FormClass
{
    [Serializable]
    public class PointDouble
    {
        public double x0 { get; set; }
        public double y0 { get; set; }

        public PointDouble(double x0, double y0)
        {
            this.x0 = x0;
            this.y0 = y0;
        }

        public void setPoint(double x0, double y0)
        {
            this.x0 = x0;
            this.y0 = y0;
        }
        public double distance (PointDouble p)
        {
            // Raising to the power 0.5 takes the square root, so (0,0) to (3,4) gives sqrt(25) =
            // 5.
            return Math.Pow ( (p.x0 - x0) * (p.x0 - x0) + (p.y0 - y0) * (p.y0 - y0),0.5);
        }
    }
}
