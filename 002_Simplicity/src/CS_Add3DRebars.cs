/*
 * Hands a document and the chosen family instances to the matching rebar form for foundations,
 * columns or frames, and disposes each form when the call returns. Foundations and columns are
 * handled by calling the form's sendPreset without ever showing it, while frames open their form
 * as a modal dialog.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Revit.UI.Events;
using System.CodeDom;
using System.Windows.Media.Media3D;
using WF = System.Windows.Forms;
#endregion

namespace Simplicity
{
    internal static class CS_Add3DRebars
    {
        /// <summary>
        /// Walks every structural foundation returned by Cs_Filtri, skips instances whose category
        /// id differs from the given value, and fetches the rebar hosted by each remaining one.
        /// </summary>
        static void CheckFoundationRebar(Document doc)
        {
            List<FamilyInstance> foundations = Cs_Filtri.getAllStructuralFoundation(doc);
            foreach (FamilyInstance f in foundations)
            {
                if ( ! f.Category.Id.IntegerValue.Equals(- 2001300)) continue;
                List<Rebar> rebars = Cs_Filtri.getAllRebarFromHostID(doc, f.Id);
            }
        }

        public static void addFoundationRebars(Document doc , IList<FamilyInstance> foundations)
        {
            using (FRM_AddFoundationRebars form = new FRM_AddFoundationRebars (doc , foundations))
            {
                form .sendPreset() ;
            }
        }
        internal static void addColumnRebars (Document doc, IList<FamilyInstance> columns)
        {
            using (FRM_AddColumnRebars form = new FRM_AddColumnRebars (doc , columns))
            {
                form .sendPreset () ;
            }
        }
        internal static void addFrameRebars(Document doc, IList<FamilyInstance> frames)
        {
            using (FRM_AddFrameRebars form = new FRM_AddFrameRebars(doc, frames))
            {
                if (form.ShowDialog() == WF.DialogResult.Yes) { }

            }
        }
    }

}
