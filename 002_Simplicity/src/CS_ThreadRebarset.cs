/*
 * Keeps a document per instance plus static, process-wide state shared by every instance: a
 * running flag and a pending rebar-set list.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Simplicity
{
    public class CS_ThreadRebarset
    {
        private Document doc;

        public CS_ThreadRebarset(Document _doc)
        {
            doc = _doc;
        }
        public static Boolean running = false;

        public static IList<CS_PendingRebarset> pendingModifiedRebarSet = new List<CS_PendingRebarset>();
    }
}
