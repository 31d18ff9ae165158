/*
 * Holds a segment count and a list of Rebar elements as private state.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Simplicity;





namespace Simplicity
{
    class CS_RebarsetUtility
    {

        private int numberOfSegment;

        private IList<Rebar> rebarStepDef;


    }
}
