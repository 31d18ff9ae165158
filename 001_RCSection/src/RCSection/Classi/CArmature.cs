/*
 * Keeps a section's longitudinal bars as one ordered list of Ctondino. Bars can be added by
 * coordinates or by a PointDouble. Every query reads that list when it is called, so an added or
 * cleared bar shows up at once in the per-bar values, the matrix and the total area.
 */
using RCSection.FormClass;
using System;
using System.Collections.Generic;

namespace RCSection.Classi
{
    /// <summary>
    /// armatura longitudinale: l'indice della barra è lo stesso per tutti i metodi
    /// </summary>
    [Serializable]
    public class CArmature
    {
        /// <summary>
        /// getArmatura hands back this same list, so a caller that adds to it or clears it changes
        /// the reinforcement itself.
        /// </summary>
        private IList<Ctondino> tondini = new List<Ctondino>();

        public IList<Ctondino> getArmatura()
        {
            return tondini;
        }

        public void addTondino(double x, double y, double diam)
        {
            tondini.Add(new Ctondino(x, y, diam));
        }

        public void addTondino(PointDouble p, double diam)
        {
            addTondino(p.x0, p.y0, diam);
        }

        public void clearTondini()
        {
            tondini.Clear();
        }

        /// <summary>
        /// una riga per barra: x, y, diametro (mm)
        /// </summary>
        public double[,] getAsVector()
        {
            // The row count equals the bar count, so with no bars this is a 0×3 array, not null.
            double[,] v = new double[tondini.Count, 3];
            for (int i = 0; i < tondini.Count; i++)
            {
                v[i, 0] = tondini[i].x;
                v[i, 1] = tondini[i].y;
                v[i, 2] = tondini[i].diam;
            }
            return v;
        }

        public double getAreaTondino(double diam)
        {
            // The area of a circle, π·d²/4, in the square of the diameter's unit; a 20 mm bar
            // gives 100π ≈ 314.16 mm².
            return Math.PI * diam * diam / 4;
        }

        public double getDiametro(int i)
        {
            return tondini[i].diam;
        }

        public double getAs(int i)
        {
            return getAreaTondino(tondini[i].diam);
        }

        public double getAsTot()
        {
            // Starts at 0, so with no bars the total is 0. Two 20 mm bars and one 16 mm bar give
            // 314.16 + 314.16 + 201.06 = 829.38 mm².
            double As = 0;
            for (int i = 0; i < tondini.Count; i++)
                As += getAs(i);
            return As;
        }
    }
}
