/*
 * Copies a Revit rebar into a detail family instance drawn in a view. The constructor looks up the
 * rebar's built-in parameters and the detail's shared parameters once. AggironaBarra later reads
 * the rebar's centerline geometry and data and writes them into those detail parameters. The
 * curves are projected into a 2D frame, scaled by the detail's scale parameter and shifted so the
 * drawing starts at 0.5 on both axes, then each line and arc fills one of nine fixed slots.
 * Segment labels come from GetLenghtAproxABC and the text helpers, which read hook fields that
 * AggironaBarra sets first, while AggironaBarraRimpicciolisci resets every slot to fixed values.
 */
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Simplicity
{
    /// <summary>
    /// Binds one detail instance to one rebar; all parameter handles are readonly and fetched in
    /// the constructor, so the same object can run repeated updates of that pair.
    /// </summary>
    internal class CS_ModificaDettagli
    {
        /// <summary>
        /// Metres to feet, Revit's internal length unit: 2 m × 3.28084 ≈ 6.56 ft.
        /// </summary>
        public const double meters_to_ft = 3.28084;
        /// <summary>
        /// Roughly 1/12, turning inches into feet: 6 in × 0.0833333 ≈ 0.5 ft.
        /// </summary>
        public const double inch_to_feet = 0.0833333;

        // Parametri di input
        private readonly Autodesk.Revit.DB.Parameter PshowRealDim;
        /// <summary>
        /// Receives the number of filled line slots minus one.
        /// </summary>
        private readonly Autodesk.Revit.DB.Parameter paramNseg;
        private readonly Autodesk.Revit.DB.Parameter pDiameter;
        private readonly Autodesk.Revit.DB.Parameter pPos;
        private readonly Autodesk.Revit.DB.Parameter pQuantity;
        private readonly Autodesk.Revit.DB.Parameter pInterasse;
        private readonly Autodesk.Revit.DB.Parameter pBarLength;
        private readonly Autodesk.Revit.DB.Parameter pBarComments;
        private readonly Autodesk.Revit.DB.Parameter pPartition;
        private readonly Autodesk.Revit.DB.Parameter pRebarNumber;
        private readonly Autodesk.Revit.DB.Parameter pTotalPartitioNumber;
        private readonly Autodesk.Revit.DB.Parameter pHookstart;
        private readonly Autodesk.Revit.DB.Parameter pHookEnd;
        private readonly Autodesk.Revit.DB.Parameter pBUShecudleMark;
        private readonly Autodesk.Revit.DB.Parameter pBUQuantity;
        private readonly Autodesk.Revit.DB.Parameter pBUSpacing;
        private readonly Autodesk.Revit.DB.Parameter pBULenght;
        private readonly Autodesk.Revit.DB.Parameter pBUComments;
        private readonly Autodesk.Revit.DB.Parameter pBUPartition;
        private readonly Autodesk.Revit.DB.Parameter pBURebarNumber;
        private readonly Autodesk.Revit.DB.Parameter pMaxLength;
        private readonly Autodesk.Revit.DB.Parameter pMinLength;
        private readonly Autodesk.Revit.DB.Parameter pRebarBarDiameter;
        private readonly Autodesk.Revit.DB.Parameter pBarLengthAprox_B;
        private readonly Autodesk.Revit.DB.Parameter pBarLengthMaxAprox_B;
        private readonly Autodesk.Revit.DB.Parameter pBarLengthMinAprox_B;
        private readonly Autodesk.Revit.DB.Parameter pBarLengthMax;
        private readonly Autodesk.Revit.DB.Parameter pBarLengthMin;
        private readonly Autodesk.Revit.DB.Parameter px1LineChiusura1;
        private readonly Autodesk.Revit.DB.Parameter py1LineChiusura1;
        private readonly Autodesk.Revit.DB.Parameter px2LineChiusura1;
        private readonly Autodesk.Revit.DB.Parameter py2LineChiusura1;
        private readonly Autodesk.Revit.DB.Parameter px1LineChiusura2;
        private readonly Autodesk.Revit.DB.Parameter py1LineChiusura2;
        private readonly Autodesk.Revit.DB.Parameter px2LineChiusura2;
        private readonly Autodesk.Revit.DB.Parameter py2LineChiusura2;
        private readonly Autodesk.Revit.DB.Parameter PViewHook1Dim;
        private readonly Autodesk.Revit.DB.Parameter PViewHook2Dim;
        private readonly Autodesk.Revit.DB.Parameter PXOrigin;
        private readonly Autodesk.Revit.DB.Parameter PYOrigin;
        private readonly Autodesk.Revit.DB.Parameter PRebarRadius;
        /// <summary>
        /// Nine-slot lists filled in the same loop; index k of PX1_Line, PY1_Line, PXf_Line,
        /// PYf_Line, viewLine, ParameterATxt and ParameterViewDim all describe the k-th straight
        /// segment.
        /// </summary>
        private readonly IList<Autodesk.Revit.DB.Parameter> PX1_Line = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PXf_Line = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PY1_Line = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PYf_Line = new List<Autodesk.Revit.DB.Parameter>();
        /// <summary>
        /// Index k of the arc lists describes the k-th arc: one end point, the centre, two points
        /// half a diameter to either side of that end, the sweep, and visibility.
        /// </summary>
        private readonly IList<Autodesk.Revit.DB.Parameter> PxArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PyArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PxcArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PycArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PxsArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PysArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PxdArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PydArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> PampiezzaArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> viewLine = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> viewArc = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> ParameterATxt = new List<Autodesk.Revit.DB.Parameter>();
        private readonly IList<Autodesk.Revit.DB.Parameter> ParameterViewDim = new List<Autodesk.Revit.DB.Parameter>();
        /// <summary>
        /// Replaced in the constructor by the rebar's shared parameters; AggironaBarra copies each
        /// by name onto the detail.
        /// </summary>
        private readonly IList<Autodesk.Revit.DB.Parameter> pSharedRebar = new List<Autodesk.Revit.DB.Parameter>();

        // Parametri e variabili di appoggio
        private readonly Autodesk.Revit.DB.Structure.RebarHookType rHt2;
        /// <summary>
        /// Start and end hook types; null when the rebar's hook parameter refers to no element,
        /// which AggironaBarra reads as "no hook".
        /// </summary>
        private readonly Autodesk.Revit.DB.Structure.RebarHookType rHt1;
        private readonly Autodesk.Revit.DB.Structure.RebarBarType rebarBarType;
        /// <summary>
        /// Set at the start of AggironaBarra and read by GetLenghtAproxABC and the label code, so
        /// those must run after them; angles are in radians as read from the hook type.
        /// </summary>
        private double hook1Angle, hook2Angle, hook1Legth, hook2Legth;

        private bool hook1, hook2;

        // Documento,Rebar e dettaglio
        private readonly Autodesk.Revit.DB.Document doc;
        /// <summary>
        /// The detail whose owner view supplies the projection axes and whose parameters receive
        /// every value.
        /// </summary>
        private readonly Autodesk.Revit.DB.FamilyInstance dettaglio;
        private readonly Autodesk.Revit.DB.Structure.Rebar rebar;

        /// <summary>
        /// get_Parameter returns null instead of throwing when a parameter is absent, so the two
        /// catch blocks convert only failures from dereferencing, casting or indexing into
        /// RebarDetailException with distinct reasons.
        /// </summary>
        public CS_ModificaDettagli(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FamilyInstance dettaglio, Autodesk.Revit.DB.Structure.Rebar rebar)
        {
            this.doc = doc;
            this.dettaglio = dettaglio;
            this.rebar = rebar;

            // Runs before either try block, so an exception here propagates unchanged.
            pSharedRebar = Cs_Filtri.getAllRebarSharedParameter(doc, rebar);

            try
            {
                pBUShecudleMark = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_SCHEDULE_MARK);
                pBUQuantity = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_QUANTITY_OF_BARS);
                pBUSpacing = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_BAR_SPACING);
                pBULenght = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_LENGTH);
                pBUComments = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);

                pBUPartition = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.NUMBER_PARTITION_PARAM);
                pBURebarNumber = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_NUMBER);

                pMaxLength = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_MAX_LENGTH);
                pMinLength = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_MIN_LENGTH);
                // The rebar's type is its bar type, the source of the diameter and of hook tangent
                // lengths.
                rebarBarType = doc.GetElement(rebar.GetTypeId()) as Autodesk.Revit.DB.Structure.RebarBarType;
                pRebarBarDiameter = rebarBarType.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_BAR_DIAMETER);
                pHookstart = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_HOOK_START_TYPE);
                pHookEnd = rebar.get_Parameter(Autodesk.Revit.DB.BuiltInParameter.REBAR_ELEM_HOOK_END_TYPE);
                // With no hook assigned the id resolves to no element and the cast yields null; an
                // element of another kind raises InvalidCastException, reported as
                // rebarParameterNotFound.
                rHt1 = (Autodesk.Revit.DB.Structure.RebarHookType)doc.GetElement(pHookstart.AsElementId());
                rHt2 = (Autodesk.Revit.DB.Structure.RebarHookType)doc.GetElement(pHookEnd.AsElementId());
            }
            catch (Exception)
            {
                throw new RebarDetailException(dettaglio.Id, RebarDetailException.rebarParameterNotFound);
            }

            try
            {
                PshowRealDim = dettaglio.get_Parameter(Cs_Costanti.GUIDE_showRealDim);
                pDiameter = dettaglio.get_Parameter(Cs_Costanti.GUIDE_DiametroBarra);
                pPos = dettaglio.get_Parameter(Cs_Costanti.GUIDE_Pos);
                pQuantity = dettaglio.get_Parameter(Cs_Costanti.GUIDE_Quantity);
                pInterasse = dettaglio.get_Parameter(Cs_Costanti.GUIDE_Interasse);
                pBarLength = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenght);

                pBarComments = dettaglio.get_Parameter(Cs_Costanti.GUIDE_commento);
                pPartition = dettaglio.get_Parameter(Cs_Costanti.GUIDE_Partition);
                pRebarNumber = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarNumber);
                pTotalPartitioNumber = dettaglio.get_Parameter(Cs_Costanti.GUIDE_TOTAL_PARTITION_NUMBER);

                pBarLengthAprox_B = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenghtAprox);
                pBarLengthMaxAprox_B = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenghtAproxMax);
                pBarLengthMinAprox_B = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenghtAproxMin);

                pBarLengthMax = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenghtMax);
                pBarLengthMin = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarLenghtMin);

                px1LineChiusura1 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_x1LineChiusura1);
                py1LineChiusura1 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_y1LineChiusura1);
                px2LineChiusura1 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_x2LineChiusura1);
                py2LineChiusura1 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_y2LineChiusura1);
                px1LineChiusura2 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_x1LineChiusura2);
                py1LineChiusura2 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_y1LineChiusura2);
                px2LineChiusura2 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_x2LineChiusura2);
                py2LineChiusura2 = dettaglio.get_Parameter(Cs_Costanti.GUIDE_y2LineChiusura2);

                paramNseg = dettaglio.get_Parameter(Cs_Costanti.GUIDE_SegmentNumber);
                PViewHook1Dim = dettaglio.get_Parameter(Cs_Costanti.GUIDE_ViewQoteHook1);
                PViewHook2Dim = dettaglio.get_Parameter(Cs_Costanti.GUIDE_ViewQoteHook2);

                PXOrigin = dettaglio.get_Parameter(Cs_Costanti.GUIDE_X_asseOrigin);
                PYOrigin = dettaglio.get_Parameter(Cs_Costanti.GUIDE_Y_asseOrigin);
                PRebarRadius = dettaglio.get_Parameter(Cs_Costanti.GUIDE_RebarRadius);

                // Indexes each Cs_Costanti GUID array from 0 to 8, so each must hold at least nine
                // entries; a shorter one throws and is reported as sharedParameterNotFound.
                for (int i = 0; i < 9; i++)
                {
                    PX1_Line.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_X1_Line[i]));
                    PXf_Line.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_Xf_Line[i]));
                    PY1_Line.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_Y1_Line[i]));
                    PYf_Line.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_Yf_Line[i]));
                    PxArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_X1_arc[i]));
                    PyArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_Y1_arc[i]));
                    PxcArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_XC_arc[i]));
                    PycArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_YC_arc[i]));
                    PampiezzaArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_Ampiezza_arc[i]));
                    viewLine.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_viewLine[i]));
                    viewArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_viewArc[i]));

                    ParameterATxt.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_ATxt[i]));
                    ParameterViewDim.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_ViewDim[i]));

                    PxsArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_X1s_Arc[i]));
                    PysArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_y1s_Arc[i]));
                    PxdArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_X1d_Arc[i]));
                    PydArc.Add(dettaglio.get_Parameter(Cs_Costanti.GUIDE_y1d_Arc[i]));
                }
            }
            catch (Exception)
            {
                throw new RebarDetailException(dettaglio.Id, RebarDetailException.sharedParameterNotFound);
            }
        }



        /// <summary>
        /// Returns one length per straight segment in curve order, each extended by the tangent
        /// length of an arc directly before or after it, so a bent bar is measured towards where
        /// its straight legs meet rather than along the bend. When midplane is false the radius
        /// grows by offset. Example: a 1.0 ft line followed by a quarter arc of radius 0.1 with
        /// offset 0.02 gives 1.0 + 0.12 × tan(45°) = 1.12.
        /// </summary>
        private IList<double> GetLenghtAproxABC(IList<Autodesk.Revit.DB.Curve> centerLineCurve, bool midplane, double offset)
        {
            // Only lines are counted here; no lines gives an empty list, and exactly one gives
            // that line's raw length with no arc extension or hook substitution.
            var curves = centerLineCurve.Where(e => e.GetType().Name == "Line").Cast<Autodesk.Revit.DB.Line>().ToList();
            if (curves.Count == 0)
                return new List<double>();
            if (curves.Count < 2)
                return new List<double> { curves[0].Length };



            IList<double> lenghtArray = new List<double>();
            // faccio il ciclo su tutti gli elementi curve, se la curva e un arco lascia stare altrimenti
            for (int i = 0; i < centerLineCurve.Count; i++)
            {
                // Arcs produce no entry of their own; they only lengthen their neighbours.
                if (centerLineCurve[i].GetType().Name == "Arc")
                    continue;
                double lenghtValue = ((centerLineCurve[i] as Autodesk.Revit.DB.Curve) as Autodesk.Revit.DB.Line).Length;
                // se il precedente elemento e valido
                if (i > 0 && centerLineCurve[i - 1].GetType().Name == "Arc")
                {
                    // se il precedente elemento e un arco
                    Autodesk.Revit.DB.Arc arc = centerLineCurve[i - 1] as Autodesk.Revit.DB.Arc;
                    double radius = arc.Radius;
                    // calcola l'angolo
                    double angle = arc.Length / radius;
                    // se il bool midplane e' false aggiungo l'offset
                    radius += midplane ? 0 : offset;
                    // se il valore angle e' <= 90 faccio radius*tang(angle/2), altrimenti radius
                    double tangentLenght = angle <= Math.PI / 2 ? radius * Math.Tan(angle / 2) : radius;
                    // Above 90° only the radius is added: a 120° arc of radius 0.1 adds 0.1, where
                    // tan(60°) would have given 0.173.
                    lenghtValue += tangentLenght;
                }
                // se il seguente elemento e valido
                if (i < centerLineCurve.Count - 1 && centerLineCurve[i + 1].GetType().Name == "Arc")
                {
                    // se il seguente elemento e un arco
                    Autodesk.Revit.DB.Arc arc = centerLineCurve[i + 1] as Autodesk.Revit.DB.Arc;
                    double radius = arc.Radius;
                    // calcola l'angolo
                    double angle = arc.Length / radius;
                    // se il bool midplane e' false aggiungo l'offset
                    radius += midplane ? 0 : offset;
                    // se il valore angle e' <= 90 faccio radius*tang(angle/2), altrimenti radius
                    double tangentLenght = angle <= Math.PI / 2 ? radius * Math.Tan(angle / 2) : radius;
                    // A line between two arcs receives both extensions.
                    lenghtValue += tangentLenght;
                }

                lenghtArray.Add(lenghtValue);
            }
            // With a start hook the first entry is replaced by hook1Legth, keeping the count of
            // entries unchanged.
            if (hook1)
            {
                lenghtArray.RemoveAt(0);
                lenghtArray.Insert(0, hook1Legth);
            }
            // Likewise the last entry becomes the end hook's tangent length.
            if (hook2)
            {
                lenghtArray.RemoveAt(lenghtArray.Count - 1);
                lenghtArray.Add(hook2Legth);
            }
            return lenghtArray;
        }



        /// <summary>
        /// Builds a hook label from the CS_Variabili formats, replacing '#' with the formatted
        /// length and with the angle in whole degrees (π/2 gives "90"); a part whose show flag is
        /// off becomes empty.
        /// </summary>
        private string GetHookQuote(double lD, double angleD)
        {
            string lenght = GetBarLengthText(lD);
            string angle = (angleD * 180 / Math.PI).ToString("N0");

            string length = CS_Variabili.hookLengthFormat;
            string Angle = CS_Variabili.hookangleFormat;

            // Replace only if show = true
            length = CS_Variabili.hookLengthShow
                ? length.Replace("#", lenght)
                : "";
            Angle = CS_Variabili.hookAngleShow
                ? Angle.Replace("#", angle)
                : "";

            // The separating space is always inserted, so with both parts hidden the text is a
            // single space.
            string testo = length + " " + Angle;

            // Blank text becomes a period followed by U+202B, the right-to-left embedding
            // character, so the parameter never receives a blank label.
            if (testo.Trim() == "")
                testo = testo.Trim() + ".\u202B";

            return testo;
        }

        /// <summary>
        /// Formats a length in internal units (feet) as metric text with
        /// CS_Variabili.FormatValueOptions; the false argument requests display rather than editing
        /// format.
        /// </summary>
        private string GetBarLengthText(double len)
        {
            return Autodesk.Revit.DB.UnitFormatUtils.Format(
new Autodesk.Revit.DB.Units(Autodesk.Revit.DB.UnitSystem.Metric),
Autodesk.Revit.DB.SpecTypeId.Length,
len,
false,
CS_Variabili.FormatValueOptions);
        }

        /// <summary>
        /// Values within 0.001 ft (about 0.3 mm) give a single length; otherwise they are ordered
        /// and wrapped as prefix, min, middle, max, suffix, so 2.0 and 1.5 print 1.5 first.
        /// </summary>
        private string GetVariableBarLengthText(double val1, double val2)
        {
            if (Math.Abs(val1 - val2) < 0.001) // Same length
                return GetBarLengthText(val1);

            double min = Math.Min(val1, val2);
            double max = Math.Max(val1, val2);

            string minText = Autodesk.Revit.DB.UnitFormatUtils.Format(
            new Autodesk.Revit.DB.Units(Autodesk.Revit.DB.UnitSystem.Metric),
            Autodesk.Revit.DB.SpecTypeId.Length,
            min, false, CS_Variabili.FormatValueOptions);

            string maxText = Autodesk.Revit.DB.UnitFormatUtils.Format(
            new Autodesk.Revit.DB.Units(Autodesk.Revit.DB.UnitSystem.Metric),
            Autodesk.Revit.DB.SpecTypeId.Length,
            max, false, CS_Variabili.FormatValueOptions);

            return CS_Variabili.PrefissoVariableLength + minText + CS_Variabili.MidVariableLength + maxText + CS_Variabili.SuffissoVariableLength;
        }
        /// <summary>
        /// Writes fixed coordinates into every slot and, unlike the unused-slot loops in
        /// AggironaBarra, sets each line and arc visible; every write is unconditional.
        /// </summary>
        public void AggironaBarraRimpicciolisci()
        {
            PXOrigin.Set(0d);
            PYOrigin.Set(0d);
            for (int i = 0; i < 9; i++)
            {
                PxcArc[i].Set(1d);
                PycArc[i].Set(0d);
                PampiezzaArc[i].Set(1d);
                PxArc[i].Set(0d);
                PyArc[i].Set(0d);
                PxsArc[i].Set(0d);
                PysArc[i].Set(0d);
                PxdArc[i].Set(0d);
                PydArc[i].Set(0d);

                viewArc[i].Set(1);
            }
            for (int i = 0; i < 9; i++)
            {
                PX1_Line[i].Set(0d);
                PY1_Line[i].Set(0d);
                PXf_Line[i].Set(1d);
                PYf_Line[i].Set(1d);
                viewLine[i].Set(1);
            }

            px1LineChiusura1.Set(0d);
            py1LineChiusura1.Set(0d);
            px2LineChiusura1.Set(5d);
            py2LineChiusura1.Set(5d);
            px1LineChiusura2.Set(0d);
            py1LineChiusura2.Set(0d);
            px2LineChiusura2.Set(1d);
            py2LineChiusura2.Set(1d);
        }


        /// <summary>
        /// midPlaneLenght chooses whether segment labels measure bends at the bar centreline (true)
        /// or half a diameter further out (false). Parameter writes need an open Revit transaction.
        /// </summary>
        public void AggironaBarra(bool midPlaneLenght)
        {
            double diameter = pRebarBarDiameter.AsDouble();
            // Without a hook the length and angle fields keep earlier values, but nothing reads
            // them while the flag is false.
            hook1 = rHt1 != null;
            hook2 = rHt2 != null;
            if (hook1)
            {
                // Tangent length of this hook for this bar type, later shown in place of the hook
                // leg's measured length.
                hook1Legth = rebarBarType.GetHookTangentLength(rHt1.Id);
                hook1Angle = rHt1.HookAngle;
            }
            if (hook2)
            {
                hook2Legth = rebarBarType.GetHookTangentLength(rHt2.Id);
                hook2Angle = rHt2.HookAngle;
            }
            // cerco le due posizioni della curva di centroline e li metto in due ienumerable sucessivamente esegui la trasformazione e calcola poi il minimo in x e y tra i point e gli arc
            IList<Autodesk.Revit.DB.Curve> startPointCurves = rebar.GetCenterlineCurves(false, false, false, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeOnlyPlanarCurves, 0);
            // Both lists include hooks and bend arcs (all suppress flags false); position
            // NumberOfBarPositions - 1 is the last bar of the set and equals position 0 for a
            // single bar.
            IList<Autodesk.Revit.DB.Curve> endPointCurves = rebar.GetCenterlineCurves(false, false, false, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeOnlyPlanarCurves, rebar.NumberOfBarPositions - 1);

            // Built from identity so the origin stays at zero; only the basis is replaced, making
            // the transform a rotation followed later by a scale.
            Autodesk.Revit.DB.Transform planeChange = new Autodesk.Revit.DB.Transform(Autodesk.Revit.DB.Transform.Identity);
            Autodesk.Revit.DB.View ActiveView = doc.GetElement(dettaglio.OwnerViewId) as Autodesk.Revit.DB.View;

            //In caso il piano della armatura sia parallelo al piano di vista uso gli assi della vista
            if (ActiveView.ViewDirection.IsAlmostEqualTo(rebar.GetShapeDrivenAccessor().Normal) || ActiveView.ViewDirection.IsAlmostEqualTo(-1 * rebar.GetShapeDrivenAccessor().Normal))
            {
                // Each basis vector takes one component of the right, up and view directions,
                // giving the transpose of the view-axis matrix; for orthonormal axes that is the
                // inverse, so a transformed point's X, Y, Z are its distances along right, up and
                // view direction.
                planeChange.BasisX = new Autodesk.Revit.DB.XYZ(ActiveView.RightDirection.X, ActiveView.UpDirection.X, ActiveView.ViewDirection.X);
                planeChange.BasisY = new Autodesk.Revit.DB.XYZ(ActiveView.RightDirection.Y, ActiveView.UpDirection.Y, ActiveView.ViewDirection.Y);
                planeChange.BasisZ = new Autodesk.Revit.DB.XYZ(ActiveView.RightDirection.Z, ActiveView.UpDirection.Z, ActiveView.ViewDirection.Z);
            }
            //In caso non sia parallelo faccio la trasformazione per portarla sul piano giusto
            else
            {
                // X follows the chord of the first curve from start to end, Y is Normal × X and Z
                // the rebar normal; transposed the same way, this expresses the curves in the
                // rebar's own plane.
                Autodesk.Revit.DB.XYZ Normal = rebar.GetShapeDrivenAccessor().Normal;
                Autodesk.Revit.DB.XYZ DirectionX = (startPointCurves[0].GetEndPoint(1) - startPointCurves[0].GetEndPoint(0)).Normalize();
                Autodesk.Revit.DB.XYZ DirectionY = Normal.CrossProduct(DirectionX).Normalize();

                planeChange.BasisX = new Autodesk.Revit.DB.XYZ(DirectionX.X, DirectionY.X, Normal.X);
                planeChange.BasisY = new Autodesk.Revit.DB.XYZ(DirectionX.Y, DirectionY.Y, Normal.Y);
                planeChange.BasisZ = new Autodesk.Revit.DB.XYZ(DirectionX.Z, DirectionY.Z, Normal.Z);
            }

            // Lengths are taken before any transform, so labels show model lengths regardless of
            // the detail's scale.
            IList<double> lenghtStart = GetLenghtAproxABC(startPointCurves, midPlaneLenght, diameter / 2);
            // ScaleBasis multiplies the basis by the detail's scale value: 0.5 halves every drawn
            // coordinate.
            planeChange = planeChange.ScaleBasis(PshowRealDim.AsDouble());

            for (int k = 0; k < startPointCurves.Count; k++)
                startPointCurves[k] = startPointCurves[k].CreateTransformed(planeChange);

            // Minimum x and y over all curve end points in the transformed frame.
            double minXstart = startPointCurves.Min(e => Math.Min(e.GetEndPoint(0).X, e.GetEndPoint(1).X));
            double minYstart = startPointCurves.Min(e => Math.Min(e.GetEndPoint(0).Y, e.GetEndPoint(1).Y));

            try
            {
                // Arc centres count too; Min on an empty sequence throws
                // InvalidOperationException, so for a bar without arcs the catch keeps the
                // end-point minima.
                minXstart = Math.Min(minXstart, startPointCurves.Where(e => e.GetType().Name == "Arc").Cast<Autodesk.Revit.DB.Arc>().Min(e => e.Center.X));
                minYstart = Math.Min(minYstart, startPointCurves.Where(e => e.GetType().Name == "Arc").Cast<Autodesk.Revit.DB.Arc>().Min(e => e.Center.Y));
            }
            catch (Exception)
            {

            }

            // Shifts the drawing so its smallest x and y land at 0.5: minXstart of -3.2 gives
            // +3.7.
            double translationValueX = -minXstart + 0.5;
            double translationValueY = -minYstart + 0.5;

            // i counts filled line slots and j arc slots; each must stay below nine, as a tenth
            // line or arc would index past the nine-entry lists and throw.
            int i = 0, j = 0;
            Autodesk.Revit.DB.Line l = null;


            // End-position lengths, measured untransformed like the start ones, feed the range
            // text of non-uniform sets.
            IList<double> lenghtEnd = GetLenghtAproxABC(endPointCurves, midPlaneLenght, diameter / 2);
            foreach (var curve in startPointCurves)
            {
                if (curve.GetType().Name == "Line")
                {
                    l = curve as Autodesk.Revit.DB.Line;
                    // imposto il valore delle linee
                    SetParameterValueIfChanged(PX1_Line[i], l.GetEndPoint(0).X + translationValueX);
                    SetParameterValueIfChanged(PY1_Line[i], l.GetEndPoint(0).Y + translationValueY);
                    SetParameterValueIfChanged(PXf_Line[i], l.GetEndPoint(1).X + translationValueX);
                    SetParameterValueIfChanged(PYf_Line[i], l.GetEndPoint(1).Y + translationValueY);
                    // A first curve that is a line on a hooked start shows the hook text; its
                    // dimension is visible only when PViewHook1Dim is exactly 1.
                    if (curve == startPointCurves.First() && hook1)
                    {
                        SetParameterValueIfChanged(ParameterATxt[i], GetHookQuote(hook1Legth, hook1Angle));
                        SetParameterValueIfChanged(ParameterViewDim[i], (PViewHook1Dim.AsInteger() == 1) ? 1 : 0);
                    }
                    else if (curve == startPointCurves.Last() && hook2)
                    {
                        SetParameterValueIfChanged(ParameterATxt[i], GetHookQuote(hook2Legth, hook2Angle));
                        SetParameterValueIfChanged(ParameterViewDim[i], (PViewHook2Dim.AsInteger() == 1) ? 1 : 0);
                    }
                    else
                    {
                        // Uniform sets show one length; other distributions show the range between
                        // first and last bar, reading both lists at the same slot index i.
                        if (rebar.DistributionType == DistributionType.Uniform)
                            SetParameterValueIfChanged(ParameterATxt[i], GetBarLengthText(lenghtStart[i]));
                        else
                            SetParameterValueIfChanged(ParameterATxt[i], GetVariableBarLengthText(lenghtStart[i], lenghtEnd[i]));
                        SetParameterValueIfChanged(ParameterViewDim[i], 1);
                    }
                    // Marks the slot as used; only slots below the final i stay visible.
                    SetParameterValueIfChanged(viewLine[i], 1);
                    i++;
                }
                else if (curve.GetType().Name == "Arc")
                {
                    Autodesk.Revit.DB.Arc a = curve as Autodesk.Revit.DB.Arc;
                    int scelta = 0;
                    // scelta selects which arc end is stored: end 1 when the arc's normal points
                    // along +Z in the transformed frame, otherwise end 0.
                    if (a.Normal.DotProduct(Autodesk.Revit.DB.XYZ.BasisZ) > 0)
                        scelta = 1;
                    // imposto il valore degli arco
                    SetParameterValueIfChanged(PxArc[j], a.GetEndPoint(scelta).X + translationValueX);
                    SetParameterValueIfChanged(PyArc[j], a.GetEndPoint(scelta).Y + translationValueY);
                    SetParameterValueIfChanged(PxcArc[j], a.Center.X + translationValueX);
                    SetParameterValueIfChanged(PycArc[j], a.Center.Y + translationValueY);

                    // Unit vector from centre to the stored end; the points half a diameter
                    // outward (Pxs/Pys) and inward (Pxd/Pyd) mark the bar's two faces at that end.
                    Autodesk.Revit.DB.XYZ vettorePuntoPerimetrale = (a.GetEndPoint(scelta) - a.Center).Normalize();

                    SetParameterValueIfChanged(PxsArc[j], (a.GetEndPoint(scelta) + vettorePuntoPerimetrale * diameter / 2).X + translationValueX);
                    SetParameterValueIfChanged(PxdArc[j], (a.GetEndPoint(scelta) - vettorePuntoPerimetrale * diameter / 2).X + translationValueX);


                    SetParameterValueIfChanged(PysArc[j], (a.GetEndPoint(scelta) + vettorePuntoPerimetrale * diameter / 2).Y + translationValueY);
                    SetParameterValueIfChanged(PydArc[j], (a.GetEndPoint(scelta) - vettorePuntoPerimetrale * diameter / 2).Y + translationValueY);

                    // Sweep in radians: length 0.314 over radius 0.2 gives 1.57, a quarter turn.
                    SetParameterValueIfChanged(PampiezzaArc[j], a.Length / a.Radius);
                    SetParameterValueIfChanged(viewArc[j], 1);



                    j++;
                }
            }

            // Con il resto delle variabili imposto i valori di default e le nascondo
            for (int t = j; t < 9; t++)
            {
                // Arc slots from j onward get fixed values and are hidden with 0; these writes run
                // on every update.
                PxcArc[t].Set(1);
                PycArc[t].Set(0);
                PampiezzaArc[t].Set(1);
                PxArc[t].Set(0);
                PyArc[t].Set(0);
                PxsArc[t].Set(0d);
                PysArc[t].Set(0d);
                PxdArc[t].Set(0d);
                PydArc[t].Set(0d);
                viewArc[t].Set(0);
            }
            for (int t = i; t < 9; t++)
            {
                // Line slots from i onward run from (0,0) to (1,1) and are hidden.
                PX1_Line[t].Set(0);
                PY1_Line[t].Set(0);
                PXf_Line[t].Set(1);
                PYf_Line[t].Set(1);
                viewLine[t].Set(0);
            }


            // Straight copies of rebar data into the detail, written only where they differ.
            SetParameterValueIfChanged(pDiameter, diameter);
            SetParameterValueIfChanged(pPos, pBUShecudleMark.AsString());
            SetParameterValueIfChanged(pQuantity, pBUQuantity.AsInteger());
            SetParameterValueIfChanged(pInterasse, pBUSpacing.AsDouble());

            SetParameterValueIfChanged(pBarComments, pBUComments.AsString());
            SetParameterValueIfChanged(pPartition, pBUPartition.AsString());
            SetParameterValueIfChanged(pRebarNumber, pBURebarNumber.AsString());
            // The total comes from Cs_Filtri using the partition and rebar number strings read
            // above.
            SetParameterValueIfChanged(pTotalPartitioNumber, Cs_Filtri.getNumberOfPartitionRebar(doc, pBUPartition.AsString(), pBURebarNumber.AsString()));

            // Three straight segments give 2.
            SetParameterValueIfChanged(paramNseg, i - 1);
            SetParameterValueIfChanged(pBarLength, pBULenght.AsDouble());

            SetParameterValueIfChanged(pBarLengthMax, pMaxLength.AsDouble());
            SetParameterValueIfChanged(pBarLengthMin, pMinLength.AsDouble());

            // valori dei punti delle linee di chiusura
            Autodesk.Revit.DB.Curve c1 = startPointCurves.First();
            // Closing line at the start: a segment one bar diameter long centred on the first
            // curve's start point and across the bar. For a line the cross direction is Direction
            // × Z, which stays in plane because the curves now lie in XY; for an arc it is the
            // radial direction toward the centre.
            if (c1.GetType().Name == "Line")
            {
                Autodesk.Revit.DB.Line l1 = c1 as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.XYZ l1p1 = l1.GetEndPoint(0);
                Autodesk.Revit.DB.XYZ l1v1 = l1.Direction.CrossProduct(Autodesk.Revit.DB.XYZ.BasisZ).Normalize();
                SetParameterValueIfChanged(px1LineChiusura1, (l1p1 + l1v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py1LineChiusura1, (l1p1 + l1v1 * diameter / 2).Y + translationValueY);
                SetParameterValueIfChanged(px2LineChiusura1, (l1p1 - l1v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py2LineChiusura1, (l1p1 - l1v1 * diameter / 2).Y + translationValueY);
            }
            else if (c1.GetType().Name == "Arc")
            {
                Autodesk.Revit.DB.Arc l1 = c1 as Autodesk.Revit.DB.Arc;
                Autodesk.Revit.DB.XYZ l1p1 = l1.GetEndPoint(0);
                Autodesk.Revit.DB.XYZ l1p2 = l1.Center;
                Autodesk.Revit.DB.XYZ l1v1 = (l1p2 - l1p1).Normalize();
                SetParameterValueIfChanged(px1LineChiusura1, (l1p1 + l1v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py1LineChiusura1, (l1p1 + l1v1 * diameter / 2).Y + translationValueY);
                SetParameterValueIfChanged(px2LineChiusura1, (l1p1 - l1v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py2LineChiusura1, (l1p1 - l1v1 * diameter / 2).Y + translationValueY);
            }
            // Same construction at the end point of the last curve.
            Autodesk.Revit.DB.Curve c2 = startPointCurves.Last();
            if (c2.GetType().Name == "Line")
            {
                Autodesk.Revit.DB.Line l2 = c2 as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.XYZ l2p1 = l2.GetEndPoint(1);
                Autodesk.Revit.DB.XYZ l2v1 = l2.Direction.CrossProduct(Autodesk.Revit.DB.XYZ.BasisZ).Normalize();
                SetParameterValueIfChanged(px1LineChiusura2, (l2p1 + l2v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py1LineChiusura2, (l2p1 + l2v1 * diameter / 2).Y + translationValueY);
                SetParameterValueIfChanged(px2LineChiusura2, (l2p1 - l2v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py2LineChiusura2, (l2p1 - l2v1 * diameter / 2).Y + translationValueY);
            }
            else if (c2.GetType().Name == "Arc")
            {
                Autodesk.Revit.DB.Arc l2 = c2 as Autodesk.Revit.DB.Arc;
                Autodesk.Revit.DB.XYZ l2p1 = l2.GetEndPoint(1);
                Autodesk.Revit.DB.XYZ l2p2 = l2.Center;
                Autodesk.Revit.DB.XYZ l2v1 = (l2p2 - l2p1).Normalize();
                SetParameterValueIfChanged(px1LineChiusura2, (l2p1 + l2v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py1LineChiusura2, (l2p1 + l2v1 * diameter / 2).Y + translationValueY);
                SetParameterValueIfChanged(px2LineChiusura2, (l2p1 - l2v1 * diameter / 2).X + translationValueX);
                SetParameterValueIfChanged(py2LineChiusura2, (l2p1 - l2v1 * diameter / 2).Y + translationValueY);
            }

            //Calcolo il riferimento
            SetParameterValueIfChanged(PXOrigin, c1.GetEndPoint(0).X + translationValueX);
            // Both origin values are the shifted start of the first curve, so neither is below
            // 0.5.
            SetParameterValueIfChanged(PYOrigin, c1.GetEndPoint(0).Y + translationValueY);
            //Calcolo la quota approx
            if (rebar.GetCenterlineCurves(false, true, true, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeOnlyPlanarCurves, 0).Where(e => e.GetType().Name == "Arc").ToList().Count > 0)
            {
                // With hooks and bend radii suppressed, remaining arcs are truly curved segments;
                // then Revit's own length, max and min are stored unchanged.
                SetParameterValueIfChanged(pBarLengthAprox_B, pBULenght.AsDouble());
                SetParameterValueIfChanged(pBarLengthMaxAprox_B, pMaxLength.AsDouble());
                SetParameterValueIfChanged(pBarLengthMinAprox_B, pMinLength.AsDouble());
            }
            else
            {
                // Otherwise the sum of segment lengths is used: an L bar with legs 1.0 and 0.5 and
                // bend extensions of 0.12 each gives 1.12 + 0.62 = 1.74.
                if (rebar.DistributionType == DistributionType.Uniform)
                {
                    double sumCurves = lenghtStart.Sum(e => e);
                    SetParameterValueIfChanged(pBarLengthAprox_B, sumCurves);
                    SetParameterValueIfChanged(pBarLengthMaxAprox_B, sumCurves);
                    SetParameterValueIfChanged(pBarLengthMinAprox_B, sumCurves);
                }
                else
                {
                    // Recomputes the end-position lengths, matching lenghtEnd; the start sum is
                    // the nominal value and the larger and smaller sums give max and min.
                    IList<double> approxHalfRadius = GetLenghtAproxABC(endPointCurves, midPlaneLenght, diameter / 2);
                    double approxStart = lenghtStart.Sum(e => e);
                    double approxEnd = approxHalfRadius.Sum(e => e);
                    SetParameterValueIfChanged(pBarLengthAprox_B, approxStart);
                    SetParameterValueIfChanged(pBarLengthMaxAprox_B, Math.Max(approxStart, approxEnd));
                    SetParameterValueIfChanged(pBarLengthMinAprox_B, Math.Min(approxStart, approxEnd));
                }
            }

            // Same suppressed centerline as above; a bar with no straight segment takes its radius
            // from its first curve.
            IList<Autodesk.Revit.DB.Curve> curveList2 = rebar.GetCenterlineCurves(false, true, true, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeOnlyPlanarCurves, 0);

            if (curveList2.Where(e => e.GetType().Name == "Line").Count() == 0)
            {
                var c = curveList2.First();
                if (c.GetType().Name == "Arc")
                    SetParameterValueIfChanged(PRebarRadius, (c as Autodesk.Revit.DB.Arc).Radius);
            }


            // Copies each rebar shared parameter onto the detail parameter of the same name by
            // storage type; ElementId values are not copied, absent names are skipped, and an
            // exception on one parameter is swallowed so the rest still copy.
            foreach (var p in pSharedRebar)
                try
                {
                    Autodesk.Revit.DB.Parameter UserParameter = dettaglio.LookupParameter(p.Definition.Name);
                    if (UserParameter == null)
                    {
                        continue;
                    }
                    else if (p.StorageType == Autodesk.Revit.DB.StorageType.Double)
                        UserParameter.Set(p.AsDouble());
                    else if (p.StorageType == Autodesk.Revit.DB.StorageType.Integer)
                        UserParameter.Set(p.AsInteger());
                    else if (p.StorageType == Autodesk.Revit.DB.StorageType.String)
                        UserParameter.Set(p.AsString());
                }
                catch (Exception)
                {

                }
        }
       
        private void SetParameterValueIfChanged(Autodesk.Revit.DB.Parameter p, double value)
        {
            // Exact comparison: any difference, however small, triggers a write, and equal values
            // skip it.
            if (p.AsDouble() != value)
                p.Set(value);
        }

        private void SetParameterValueIfChanged(Autodesk.Revit.DB.Parameter p, string value)
        {
            // String comparison by value; a null from AsString equals a null argument, so no write
            // happens then.
            if (p.AsString() != value)
                p.Set(value);
        }

        /// <summary>
        /// Picked for int arguments such as visibility flags and counts.
        /// </summary>
        private void SetParameterValueIfChanged(Autodesk.Revit.DB.Parameter p, int value)
        {
            if (p.AsInteger() != value)
                p.Set(value);
        }
    }
}
