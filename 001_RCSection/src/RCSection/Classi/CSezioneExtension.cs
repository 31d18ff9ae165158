using System;
using System.Collections;
using System.Collections.Generic;
using GeometryClassLibrary;

namespace RCSection.Classi
{
    public partial class CSezione
    {
        #region metodiXRevit
        public void addArmaturaPerimetrale(double Diam, double dist)
        {
            //aggiungo l'armatura periferica
            IList<Polygon> pathCopriferro = getPolygoniCopriferro();
            foreach (Polygon path in pathCopriferro)
            {
                addArmaturaPerimetraleSezioneGenerica(path,  Diam,  dist);
            }
         }

        /// <summary>
        /// Crea armatura copriferro per tipologia sezione generica
        /// </summary>
        /// <param name="pathCopriferro">poligono del copriferro</param>
        /// <param name="Diam">diametro armatura</param>
        /// <param name="dist"></param>
        public void addArmaturaPerimetraleSezioneGenerica(Polygon pathCopriferro, double Diam, double dist)
        {
            foreach (var segment in pathCopriferro.LineSegments)
            {
                var len = segment.Length.ValueInMillimeters;
                if (len <= 0)
                    continue;
                // Bars per segment are rounded up, so spacing never exceeds dist. A 1000 mm side
                // with dist 300 gives 4 bars, 250 mm apart. dist must be positive.
                int numPasso = (int)Math.Ceiling(len / dist);               
                var var_At = 1.0/numPasso;
                var dx = segment.EndPoint.X.ValueInMillimeters - segment.BasePoint.X.ValueInMillimeters;
                var dy = segment.EndPoint.Y.ValueInMillimeters - segment.BasePoint.Y.ValueInMillimeters;

                // j stops before numPasso, so a segment's end point gets no bar. On a closed path
                // that point is the next segment's base point, so each corner gets one bar.
                for (int j = 0; j < numPasso; j++)
                    armature.addTondino(
                            segment.BasePoint.X.ValueInMillimeters + j * var_At * dx , 
                            segment.BasePoint.Y.ValueInMillimeters + j * var_At * dy , Diam);
            }
            
        }

        /// <summary>
        /// sposta la barra barIndex nella nuova posizione (mm), con lo stesso diametro
        /// </summary>
        public void MoveBar(int barIndex, FormClass.PointDouble newPos)
        {
            IList<Ctondino> tondini = armature.getArmatura();
            tondini[barIndex] = new Ctondino(newPos.x0, newPos.y0, tondini[barIndex].diam);
        }

        /// <summary>
        /// aggiunge una barra di diametro diam in ogni punto (PointDouble, mm)
        /// </summary>
        public void AddBars(ArrayList points, double diam)
        {
            // Every element must be a PointDouble; any other type throws InvalidCastException at
            // the foreach cast.
            foreach (FormClass.PointDouble p in points)
                armature.addTondino(p, diam);
        }
        #endregion
    }
}
