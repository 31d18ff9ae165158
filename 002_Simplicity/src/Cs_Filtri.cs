/*
 * Static lookups over a Revit document. Each method builds its own FilteredElementCollector, or
 * walks a parameter set, and narrows by category, class, type comment, shared-parameter value or
 * curve geometry. It returns a new list, a group list, a count, or a single element or null. No
 * fields are kept, so calls are independent and can run in any order. getRebarsNotStepRef,
 * getAllRebarset and getRebarset start from getAllRebar. Bar-detail annotations are recognised
 * throughout by a type comment equal to Resources.TYPE_COMMENT_DET_BAR, and release checks compare
 * against Resources.LAST_RELEASE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RCSection;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>
    /// Holds only static members, so callers use it without creating an instance.
    /// </summary>
    public class Cs_Filtri
    {
        #region Metodi / Simplicity Public

        /// <summary>
        /// Returns every generic-annotation instance whose family type carries the bar-detail type
        /// comment, across all views of the document.
        /// </summary>
        public static List<FamilyInstance> getAllRebarDetails(Document doc)
        {
            List<FamilyInstance> rebarDetts = new List<FamilyInstance>(new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_GenericAnnotation)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(e => e.Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));

            return rebarDetts;
        }

        internal static IList<Parameter> getAllProjectScript(Document doc)
        { try { 
  
            // Only shared parameters of the project information element are kept, and only those
            // whose definition name begins with "ScriptCCP_". Any exception while reading them
            // yields an empty list instead of propagating.
            List<Parameter> pars = new List<Parameter>();

            ProjectInfo pInfo = doc.ProjectInformation;
            ParameterSet parset = pInfo.Parameters;
            foreach (Parameter par in parset)
            {
                if (!par.IsShared) continue;
                if (par.Definition.Name.StartsWith("ScriptCCP_"))
                    pars.Add(par);
            }

            return pars;

        } catch (Exception e) { return new List<Parameter>(); }
        }

        internal static IList<Rebar> getRebarsNotStepRef(Document doc)
        {
            // Two passes are needed: the first drops rebar lacking the StepRef parameter, so the
            // second can call AsInteger without a null parameter. Only rebar whose value is
            // exactly 0 survive.
            IList<Rebar> rebars = getAllRebar(doc);

            rebars = rebars.Where(e => e.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef) != null).ToList();
            rebars = rebars.Where(e => e.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 0).ToList();

            return rebars;
        }

        internal static IList<Autodesk.Revit.DB.View> getViews(Document doc)
        {
            // The View class filter also returns view templates, so callers that need real views
            // must exclude IsTemplate themselves.
            IList<Autodesk.Revit.DB.View> viewsplane = new List<Autodesk.Revit.DB.View>(new FilteredElementCollector(doc)
            .OfClass(typeof(View)).Cast<View>());

            return viewsplane;
        }

        public static IList<ViewSection> getSectionViews(Document doc)
        {
            IList<ViewSection> viewsplane = new List<ViewSection>(new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>());

            return viewsplane;
        }

        internal static IList<View> getViewList_SharedParameterExist(Document doc, Guid guid)
        {
            // A view qualifies only if it has the parameter with this GUID and that parameter's
            // string value is not null; the first Where guarantees the second never sees a missing
            // parameter.
            List<View> viewsList = new FilteredElementCollector(doc).OfClass(typeof(View))
            .Cast<View>().Where(x => x.get_Parameter(guid) != null).ToList();

            List<View> FiltroByParemater_BoolYes = viewsList.Where(x => x.get_Parameter(guid).AsString() != null).ToList();
            return FiltroByParemater_BoolYes;
        }

        internal static IList<IGrouping<int, Rebar>> getAllRebarset(Document doc, IList<Rebar> rebars)
        {
            // A null or empty list means "use every rebar in the document", so an empty input
            // never produces an empty result by itself.
            if(rebars == null || rebars.Count == 0)  rebars = getAllRebar(doc);

            // Rebar without the set parameter are removed before AsInteger is read, and values of
            // 0 or below are treated as "not in a set". Example: values 3, 3, 5, 0 give two
            // groups, key 3 with two bars and key 5 with one.
            rebars = rebars.Where(e => e.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null).ToList();
            rebars = rebars.Where(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() > 0).ToList();

            IList<IGrouping<int, Rebar>> repeatingRebars = rebars.GroupBy(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger()).ToList();
            return repeatingRebars;
        }

        /// <summary>
        /// Same type-comment selection as the one-argument overload, then narrowed to details whose
        /// GUIDE_IDelemento integer equals linkedElement. No null check is made on that parameter
        /// here, so every bar detail is expected to carry it.
        /// </summary>
        public static List<FamilyInstance> getAllRebarDetails(Document doc, int linkedElement)
        {
            /*Filtraggio de tutti i dettagli barre per elemento strutturale*/

            List<FamilyInstance> rebarDetts = new List<FamilyInstance>(new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_GenericAnnotation)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(e => e.Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));

            /*Filtragio per comuni IDelemento*/
            List<FamilyInstance> rebarDetsYes = rebarDetts.Where(e => (e.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger() == linkedElement)).ToList();

            return rebarDetsYes;
        }
        internal static List<View> getViewTeplateList(Document doc)
        {
            // Only elements flagged IsTemplate are kept, which is the complement of the views a
            // user normally opens.
            List<View> viewTemplates = new List<View>(new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(v => v.IsTemplate));
            return viewTemplates;
        }
        public static IList<ElementId> getAllRebarShapeParameter(Document doc, RebarShape shape)
        {
            // Collects the parameter id of every constraint on every segment, in segment order.
            // Ids used by more than one segment appear more than once, because nothing removes
            // duplicates.
            IList<ElementId> constrains = new List<ElementId>();
            // The shape must be defined by segments. For any other definition type the `as` cast
            // gives null and reading NumberOfSegments throws.
            RebarShapeDefinitionBySegments definitionBySegments = shape.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            for (int i = 0; i < definitionBySegments.NumberOfSegments; i++)
            {
                RebarShapeSegment segment = definitionBySegments.GetSegment(i);
                IList<RebarShapeConstraint> rebarShapeConstraints = segment.GetConstraints();

                foreach (RebarShapeConstraint cons in rebarShapeConstraints)
                    constrains.Add(cons.GetParamId());
            }

            return constrains;
        }
        internal static SharedParameterElement getDocumentSharedParameter(Document doc, Guid g)
        {
            // Returns the first shared parameter element whose GUID matches, or null when the
            // document has none.
            SharedParameterElement shared = new List<SharedParameterElement>(new FilteredElementCollector(doc).OfClass(typeof(SharedParameterElement)).Cast<SharedParameterElement>()
                                              .Where(e => e.GuidValue == g)).FirstOrDefault();
            return shared;
        }

        internal static List<ViewFamilyType> getViewFamilySectionTypeList(Document doc)
        {
            // Keeps only view family types of the Section family, the kind accepted when creating
            // section views.
            List<ViewFamilyType> viewFamilySectionTypes = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .Where(x => ViewFamily.Section == x.ViewFamily).ToList();
            return viewFamilySectionTypes;
        }
        internal static IList<Parameter> getAllRebarSharedParameter(Document doc, Rebar rebar)
        {
            try
            {
                // Gathers the rebar's shared parameters in parameter-set order. Any exception
                // yields an empty list.
                List<Parameter> parameters = new List<Parameter>();

                ParameterSet parameterSet = rebar.Parameters;
                foreach (Parameter p in parameterSet)
                    if (p.IsShared) parameters.Add(p);
                return parameters;
            }
            catch (Exception ex) { return new List<Parameter>(); }
        }
        public static List<FamilyInstance> getAllRebarDetailsOnActiveViews(Document doc, ElementId activeViewId)
        {
            // Selects bar details the same way as getAllRebarDetails, then keeps only those owned
            // by the given view, so details placed in other views are excluded.
            List<FamilyInstance> RebarDetts = new List<FamilyInstance>(new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_GenericAnnotation)
                .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(e => e.Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));

            RebarDetts = RebarDetts.FindAll(e => e.OwnerViewId == activeViewId);

            return RebarDetts;
        }
        public static List<Parameter> getRebarSharedParameter(RebarShape rebarShape)
        {
            // Shared parameters of the shape, in their defined order, minus any named A, B, C, D,
            // E, F, G, H, H1, H2, J, K or R. The comparison is exact and case-sensitive.
            List<Parameter> parameters = rebarShape.GetOrderedParameters().Where(e => e.IsShared && e.Definition.Name != "A" && e.Definition.Name != "B" && e.Definition.Name != "C" && e.Definition.Name != "D" && e.Definition.Name != "E" && e.Definition.Name != "F" && e.Definition.Name != "G" && e.Definition.Name != "H1" && e.Definition.Name != "H2" && e.Definition.Name != "J" && e.Definition.Name != "H" && e.Definition.Name != "K" && e.Definition.Name != "R").ToList();
            return parameters;
        }
        internal static IList<Rebar> getRebarset(Document doc, int rsId)
        {
            try
            {
                // The null test short-circuits before AsInteger, so rebar without the set
                // parameter are skipped rather than faulting. Any other exception produces an
                // empty list.
                return getAllRebar(doc).Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null && reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() == rsId).ToList();
            }
            catch(Exception ex) { return new List<Rebar>(); }
        }
        internal static View getView(Document doc, string s)
        {
            // First view whose name matches s exactly, with ordinal case-sensitive string
            // equality, or null when none does.
            View view = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().FirstOrDefault(x => x.Name == s);
            return view;

        }
        internal static IList<FamilyInstance> filterModified(IList<FamilyInstance> rebarDetts, Rebar rebar)
        {
            return null;
        }
        public static List<Parameter> getRebarSharedParameter(Rebar rebar)
        {
            // Same exclusion list as the RebarShape overload, applied to a rebar instance's
            // ordered parameters, so both return comparable sets.
            List<Parameter> parameters = rebar.GetOrderedParameters().Where(e => e.IsShared && e.Definition.Name != "A" && e.Definition.Name != "B" && e.Definition.Name != "C" && e.Definition.Name != "D" && e.Definition.Name != "E" && e.Definition.Name != "F" && e.Definition.Name != "G" && e.Definition.Name != "H1" && e.Definition.Name != "H2" && e.Definition.Name != "J" && e.Definition.Name != "H" && e.Definition.Name != "K" && e.Definition.Name != "R").ToList();
            return parameters;
        }
        internal static List<RebarBarType> getAllRebarBarType(Document doc)
        {
            // All bar types in the document, with no filtering.
            List<RebarBarType> barTypes = new List<RebarBarType>(new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>());
            return barTypes;
        }

        internal static IList<FamilyInstance> filstraFondazioniDaSelezione(Document doc, Selection sel)
        {
            // The collector is restricted to the currently selected element ids. Only structural
            // foundation family instances among them are returned.
            FilteredElementCollector collector = new FilteredElementCollector(doc, sel.GetElementIds());

            return new List<FamilyInstance>(collector.OfCategory(BuiltInCategory.OST_StructuralFoundation).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>());
        }
        internal static RebarShape getUShape(Document doc)
        {
            // Candidates are shapes whose browser outline has exactly three curves. Each is then
            // tested for two right-angle turns in the same direction.
            List<RebarShape> shapes = new List<RebarShape>(new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>().Where(e => e.GetCurvesForBrowser().Count == 3));
            if (shapes.Count < 1) return null;

            foreach (RebarShape shape in shapes)
            {
                IList<Autodesk.Revit.DB.Curve> curves = shape.GetCurvesForBrowser();
                Autodesk.Revit.DB.Line line1 = curves[0] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line2 = curves[1] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line3 = curves[2] as Autodesk.Revit.DB.Line;

                // Shapes with an arc among their curves are skipped, because only straight
                // segments have a Direction.
                if (line1 == null || line2 == null || line3 == null) continue;

                // Each direction's angle to the X axis is measured on the plane normal to -Z,
                // giving values in the range 0 to 2π.
                Double angl1 = line1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
                Double angl2 = line2.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
                Double angl3 = line3.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

                // Differences between consecutive segment angles can fall between -2π and 2π.
                // Values beyond ±π are folded by subtracting from ±π. Example: 3π/2 becomes π -
                // 3π/2 = -π/2.
                Double angBtw1 = angl2 - angl1;
                Double angBtw2 = angl3 - angl2;
                if (angBtw1 > Math.PI) angBtw1 = Math.PI - angBtw1;
                if (angBtw1 < -Math.PI) angBtw1 = -Math.PI - angBtw1;

                if (angBtw2 > Math.PI) angBtw2 = Math.PI - angBtw2;
                if (angBtw2 < -Math.PI) angBtw2 = -Math.PI - angBtw2;

                // Both turns must be +π/2, or both -π/2, within 0.001 rad. A path turning one way
                // and then the other fails both tests. Example: angles 0, π/2, π give turns π/2
                // and π/2 and match.
                if (Math.Abs(Math.PI / 2 - angBtw1) < 0.001 && Math.Abs(Math.PI / 2 - angBtw2) < 0.001)
                {
                    return shape;
                }
                else if (Math.Abs(Math.PI / 2 + angBtw1) < 0.001 && Math.Abs(Math.PI / 2 + angBtw2) < 0.001)
                {
                    return shape;
                }
            }

            return null;
        }
        internal static RebarShape getLShape(Document doc)
        {
            // Same method as getUShape, with exactly two curves and a single turn to test.
            List<RebarShape> shapes = new List<RebarShape>(new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>().Where(e => e.GetCurvesForBrowser().Count == 2));
            if (shapes.Count < 1) return null;

            foreach (RebarShape shape in shapes)
            {
                IList<Autodesk.Revit.DB.Curve> curves = shape.GetCurvesForBrowser();
                Autodesk.Revit.DB.Line line1 = curves[0] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line2 = curves[1] as Autodesk.Revit.DB.Line;

                if (line1 == null || line2 == null) continue;

                Double angl1 = line1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
                Double angl2 = line2.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

                Double angBtw1 = angl2 - angl1;
                // Folds the one difference the same way as in getUShape, so 3π/2 becomes -π/2 and
                // is then accepted by the second test.
                if (angBtw1 > Math.PI) angBtw1 = Math.PI - angBtw1;
                if (angBtw1 < -Math.PI) angBtw1 = -Math.PI - angBtw1;

                // The first shape whose two straight segments meet at ±π/2, within 0.001 rad, is
                // returned. Example: angles 0 and π/2 give a turn of π/2 and match.
                if (Math.Abs(Math.PI / 2 - angBtw1) < 0.001)
                {
                    return shape;
                }
                else if (Math.Abs(Math.PI / 2 + angBtw1) < 0.001)
                {
                    return shape;
                }
            }

            return null;
        }

        internal static IList<FamilyInstance> filstraColonnaDaSelezione(Document doc, Selection sel)
        {
            // Within the selection, keeps structural column instances whose structural material
            // type is Concrete. Columns of any other material are dropped.
            List<FamilyInstance> s = new List<FamilyInstance>(new FilteredElementCollector(doc, sel.GetElementIds()).OfCategory(BuiltInCategory.OST_StructuralColumns).OfClass(typeof(FamilyInstance)).ToList().Where(e => ((FamilyInstance)e).StructuralMaterialType.Equals(StructuralMaterialType.Concrete)).Cast<FamilyInstance>());
            return s;
        }

        internal static IList<FamilyInstance> filstraTraviDaSelezione(Document doc, Selection sel)
        {
            // Same as filstraColonnaDaSelezione but for structural framing, so only concrete beams
            // in the selection are returned.
            List<FamilyInstance> s = new List<FamilyInstance>(new FilteredElementCollector(doc, sel.GetElementIds()).OfCategory(BuiltInCategory.OST_StructuralFraming).OfClass(typeof(FamilyInstance)).ToList().Where(e => ((FamilyInstance)e).StructuralMaterialType.Equals(StructuralMaterialType.Concrete)).Cast<FamilyInstance>());
            return s;
        }
        internal static List<RebarShape> getAllRebarShape(Document doc)
        {
            // Every bar shape in the document, in collector order.
            List<RebarShape> d = new List<RebarShape>(new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>());
            return d;
        }

        public static List<FamilyInstance> getAllStructuralFoundation(Document doc)
        {
            // Every structural foundation family instance in the document, ignoring the current
            // selection.
            List<FamilyInstance> s = new List<FamilyInstance>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFoundation).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>());
            return s;
        }
        public static List<FamilyInstance> getAllStructuralColumn(Document doc)
        {
            // Every structural column family instance, of any material. The concrete check exists
            // only in filstraColonnaDaSelezione.
            List<FamilyInstance> s = new List<FamilyInstance>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralColumns).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>());
            return s;
        }

        public static List<Rebar> getAllRebarFromHostID(Document doc, ElementId hostID)
        {
            // Keeps rebar whose host id equals hostID, comparing ElementId values with Equals.
            List<Rebar> rebs = new List<Rebar>(new FilteredElementCollector(doc).OfClass(typeof(Rebar)).ToList().Cast<Rebar>().Where(e => e.GetHostId().Equals(hostID)));
            return rebs;
        }

        public static List<Element> getAllRebarDetailFromLinkedID(Document doc, ElementId linkedID)
        {
            /*Filtraggio de tutti i dettagli barre per elemento strutturale*/
            List<Element> rebarDetts = new List<Element>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericAnnotation).
                                                                         OfClass(typeof(FamilyInstance)).Where(e => e.get_Parameter(Cs_Costanti.GUIDE_IDelemento) != null));

            /*Filtragio per comuni IDelemento*/
            rebarDetts = rebarDetts.Where(e => (e.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger().Equals(linkedID.IntegerValue))).ToList();
            // Detail elements lacking GUIDE_IDelemento were removed beforehand, so AsInteger is
            // safe to call. Matching compares against the integer value of linkedID.
            return rebarDetts;
        }
        internal static RebarShape getStirrupShape(Document doc)
        {
            // Candidates are shapes with exactly four browser curves. All four must be straight
            // lines.
            List<RebarShape> shapes = new List<RebarShape>(new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>().Where(e => e.GetCurvesForBrowser().Count == 4));
            if (shapes.Count < 1) return null;

            foreach (RebarShape shape in shapes)
            {
                IList<Autodesk.Revit.DB.Curve> curves = shape.GetCurvesForBrowser();
                Autodesk.Revit.DB.Line line1 = curves[0] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line2 = curves[1] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line3 = curves[2] as Autodesk.Revit.DB.Line;
                Autodesk.Revit.DB.Line line4 = curves[3] as Autodesk.Revit.DB.Line;

                if (line1 == null || line2 == null || line3 == null || line4 == null) continue;

                // AngleTo gives the unsigned angle between consecutive directions, from 0 to π. A
                // shape passes when all three angles are within 0.001 rad of π/2.
                Double angl1 = line1.Direction.AngleTo(line2.Direction);
                Double angl2 = line2.Direction.AngleTo(line3.Direction);
                Double angl3 = line3.Direction.AngleTo(line4.Direction);

                if (Math.Abs(Math.PI / 2 - angl1) < 0.001 && Math.Abs(Math.PI / 2 - angl2) < 0.001 && Math.Abs(Math.PI / 2 - angl3) < 0.001)
                {
                    return shape;
                }
                else if (Math.Abs(Math.PI / 2 + angl1) < 0.001 && Math.Abs(Math.PI / 2 + angl2) < 0.001 && Math.Abs(Math.PI / 2 + angl3) < 0.001)
                {
                    return shape;
                }
            }

            return null;
        }

        internal static List<Level> getAllLevels(Document doc)
        {
            // Every level in the document, in collector order.
            List<Level> levels = new List<Level>(new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>());
            return levels;
        }
        public static List<Element> getAllRebarDetailSymbol(Document doc)
        {
            // Works on family types, not placed instances, matched by the bar-detail type comment
            // read directly on the type.
            List<Element> RebarDett =
                new List<Element>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericAnnotation).
                OfClass(typeof(FamilySymbol)).Where(e => e.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));

            return RebarDett;
        }
        public static FamilySymbol getRebarDetailSymbol_UltimaRelease(Document doc)
        {
            List<Element> RebarDett =
                new List<Element>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_GenericAnnotation).
                OfClass(typeof(FamilySymbol)).Where(e => e.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));

            // Types without the release parameter are removed first, so the later Equals call
            // never runs on a missing parameter.
            RebarDett.RemoveAll(e => e.get_Parameter(Cs_Costanti.GUIDE_RELEASE) == null);
            if (RebarDett.Count == 0) return null;
            // Only types whose release string equals Resources.LAST_RELEASE remain. The first is
            // returned, or null when none match.
            RebarDett.RemoveAll(e => !e.get_Parameter(Cs_Costanti.GUIDE_RELEASE).AsString().Equals(Resources.LAST_RELEASE));
            if (RebarDett.Count == 0) return null;
            return (FamilySymbol)RebarDett.First();
        }
        public static List<Element> getAllRebarDetailTags(Document doc)
        {
            // Tag instances in the multi-category tag category whose name starts with
            // Resources.PREFISSO_FAM_TAG.
            List<Element> RebarDettTags =
                new List<Element>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_MultiCategoryTags).
                OfClass(typeof(IndependentTag)).Where(e => ((IndependentTag)e).Name.StartsWith(Resources.PREFISSO_FAM_TAG)));

            return RebarDettTags;
        }
        internal static IList<FamilyInstance> getAllRebarDetails(Document doc, FamilySymbol elm)
        {
            // Returns every placed annotation instance of exactly this family type, matched by
            // element id.
            List<FamilyInstance> rebarDetts = new List<FamilyInstance>(new FilteredElementCollector(doc)
                      .OfCategory(BuiltInCategory.OST_GenericAnnotation)
                      .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(e => e.Symbol.Id.Equals(elm.Id)));

            return rebarDetts;
        }
        public static List<Element> getAllRebarDetailTagsSymbol(Document doc)
        {
            // Tag family types whose name starts with Resources.PREFISSO_FAM_TAG, the type-level
            // counterpart of getAllRebarDetailTags.
            List<Element> RebarDettTags =
                new List<Element>(new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_MultiCategoryTags).
                OfClass(typeof(FamilySymbol)).Where(e => e.Name.StartsWith(Resources.PREFISSO_FAM_TAG)));

            return RebarDettTags;
        }
        public static ReferencePlane getReferncePlaneByName(Document doc, string planeName)
        {
            // Reference planes are matched by exact name. First() throws InvalidOperationException
            // when no plane has that name, instead of returning null.
            List<Element> pl =
                new List<Element>(new FilteredElementCollector(doc).OfClass(typeof(ReferencePlane)).Where(e => e.Name == (planeName)));

            return (ReferencePlane)pl.First();
        }
        internal static int getNumberOfPartitionRebar(Document doc, string strPart, string rn)
        {
            // Matches rebar whose two string built-in parameters, selected by their numeric ids,
            // equal strPart and rn respectively. Both comparisons are evaluated because `&` does
            // not short-circuit.
            List<Element> reb = new List<Element>(new FilteredElementCollector(doc).OfClass(typeof(Rebar)).ToList()
                .Cast<Rebar>().Where(e => e.get_Parameter((BuiltInParameter)(-1154614)).AsString() == strPart &
                                          e.get_Parameter((BuiltInParameter)(-1154616)).AsString() == rn));
            if (reb == null) return 0;
            // The result is the sum of Quantity over matching rebar, not their count. Example: two
            // matches with quantities 4 and 6 give 10.
            int partitionNumber = 0;
            foreach(Element e in reb)
            {
                Rebar r1 = e as Rebar;
                partitionNumber += r1.Quantity;
            }
            return partitionNumber;
        }
        public static IList<Rebar> getAllRebar(Document doc)
        {
            // Every Rebar element in the document. Several methods above start from this list and
            // filter it further.
            List<Rebar> rebs =
               new List<Rebar>(new FilteredElementCollector(doc).OfClass(typeof(Rebar)).Cast<Rebar>());

            return rebs;
        }

        internal static IndependentTag getDetailTag(Document doc, FamilyInstance rebDet)
        {
            // Returns the first tag whose local tagged element is this detail, or null when the
            // detail is untagged.
            IndependentTag tag = new FilteredElementCollector(doc).OfClass(typeof(IndependentTag))
                .Cast<IndependentTag>().FirstOrDefault(e => e.TaggedLocalElementId == rebDet.Id);
            return tag;
        }
        internal static List<FamilyInstance> getAllRebarDetailsNotUpdated(Document doc)
        {
            // Bar details are selected by type comment, as in getAllRebarDetails.
            List<FamilyInstance> rebarDetts = new List<FamilyInstance>(new FilteredElementCollector(doc)
                .OfCategory(BuiltInCategory.OST_GenericAnnotation)
                .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(e => e.Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR));
            // Keeps details whose type has a release value different from Resources.LAST_RELEASE.
            List<FamilyInstance> rebarDett_ParameterOK = rebarDetts.Where(e => e.Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE) != null)
                .Where(e => !e.Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE).AsString().Equals(Resources.LAST_RELEASE)).ToList();

            // Details whose type lacks the release parameter entirely count as not updated too.
            // They are appended after the outdated ones, so outdated types come first in the
            // result.
            List<FamilyInstance> rebarDetts_NULL_PARAMETERS = rebarDetts.Where(e => e.Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE) == null).ToList();
            rebarDett_ParameterOK.AddRange(rebarDetts_NULL_PARAMETERS);
            return rebarDett_ParameterOK;
        }
        internal static RebarShape getIShape(Document doc)
        {
            // Returns the first shape with a single browser curve, or null when none exists. The
            // curve is not checked for being straight.
            List<RebarShape> shapes = new List<RebarShape>(new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>().Where(e => e.GetCurvesForBrowser().Count == 1));
            if (shapes.Count < 1) return null;
            return shapes[0];
        }
        #endregion

        #region Metodi / Simplicity PRIVATE
        internal static ParameterFilterElement GetFilter(Document doc, String filterName)
        {
            // Returns the first parameter filter with this exact name, or null when there is none.
            List<ParameterFilterElement> parameterFilters = new List<ParameterFilterElement>(new FilteredElementCollector(doc).OfClass(typeof(ParameterFilterElement)).Cast<ParameterFilterElement>()
                    .Where(e => e.Name == filterName));
            if (parameterFilters.Count < 1) return null;
            return parameterFilters[0];
        }
        #endregion

    }
}
