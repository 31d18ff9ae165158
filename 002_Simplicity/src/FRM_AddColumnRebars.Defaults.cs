/*
 * Holds the shared starting values and working lists for the column rebar form. Because every
 * field is static, all instances of the form share them, and changed values carry over to the next
 * opening while the add-in stays loaded.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static System.Net.Mime.MediaTypeNames;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : Form
    {
        // Inizializzazione parametri usati poi nelle funzioni
        public static List<string> lstRebarPosition = new List<string> { "Standard", "Richiami", "Chiusura" };
        
        /// <summary>
        /// These lists are static, so items added while one form is open are still there the next
        /// time it opens.
        /// </summary>
        private static List<CS_UtilityLevel> lstLevelsSelected = new List<CS_UtilityLevel>();
        private static List<CS_UtilityLevel> lstLevelsUtility = new List<CS_UtilityLevel>();
        private static List<CS_UtilityLevel> lstLevelsStaffe = new List<CS_UtilityLevel>();
        private static List<double> lstStaffeSpacing = new List<double>();
        /// <summary>
        /// Begins with one empty rectangle, not as an empty list, so its count is one before any
        /// spacing is added.
        /// </summary>
        private static List<RectangleF> lstStaffeSpacingRecs = new List<RectangleF>{new RectangleF()};
        
        public static double WpilastroFittizio = 6;
        public static double HpilastroFittizio = 30;
        public static double LpilastroFittizio = 6;
        public static double HlevelMin = 0;
        public static double HFondaFittizia = 3;

        public static double coprifStart = 0.5;
        /// <summary>
        /// The three offsets begin at zero.
        /// </summary>
        public static double Offsetcoprif1 = 0;
        public static double Offsetcoprif2 = 0;
        public static double OffsetStaffe = 0;
        /// <summary>
        /// All four values are declared together and start at 0.5, the same as coprifStart.
        /// </summary>
        public static double coprif1 = 0.5, coprif2 = 0.5, copriferroStaffe = 0.5, coprifTopBottom = 0.5;
    }
}
