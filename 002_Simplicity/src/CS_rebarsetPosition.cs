/*
 * Records one bar's placement within a rebar set: position and rotation vectors, index, step
 * reference, type code, owning set number and per-segment lengths.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
namespace Simplicity
{
    public class CS_rebarsetPosition
    {
        public XYZ barRotation { get; set; }
        public XYZ barPosition { get; set; }
        public int barIndex { get; set; }
        public int stepRef { get; set; }
        public int type { get; set; }
        public int rebarsetNumber { get; set; }
        public IList<double> segmentLenght { get; set; }

        /// <summary>
        /// barIndex and segmentLenght are not set here, so they stay 0 and null until assigned.
        /// </summary>
        public CS_rebarsetPosition(XYZ barPos, XYZ barRot, int _stepRef, int _type,int _rebarSetnumber)
        {
            barPosition = barPos;
            barRotation = barRot;
            stepRef = _stepRef;
            type = _type;
            rebarsetNumber = _rebarSetnumber;
        }
    }
}
