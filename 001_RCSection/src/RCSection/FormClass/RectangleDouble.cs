/*
 * Describes an axis-aligned rectangle by its corner (x0, y0) plus width and height, which can all
 * be replaced at once and from which the center is derived.
 */
namespace RCSection.FormClass
{
    class RectangleDouble
    {
        public double x0 { get; set; }
        public double y0 { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public RectangleDouble(double x0, double y0, double Width, double Height)
        {
            this.x0 = x0;
            this.y0 = y0;
            this.Width = Width;
            this.Height = Height;
        }
        public double getXCenter ()
        {
            // The center is the corner plus half the width, so x0 = 2 and Width = 6 give 5.
            return ( x0 + Width / 2);
        }

        public double getYCenter()
        {
            // The same rule applies vertically: y0 = 1 and Height = 4 give 3.
            return (y0 + Height / 2);
        }

        public void setFrame(double x0,double y0, double Width, double Height)
        {
            this.x0 = x0;
            this.y0 = y0;
            this.Width = Width;
            this.Height = Height;
        }
    }
}
