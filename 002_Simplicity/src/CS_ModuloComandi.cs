using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using OA = Autodesk.Revit.DB;
using Simplicity.Properties;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;
using Binding = Autodesk.Revit.DB.Binding;


namespace Simplicity
{
    /// <summary>
    /// The class has no instance fields; every method works on the Revit document passed in and on
    /// the static fields, so the objects returned by Instance() are interchangeable.
    /// </summary>
    internal class CS_ModuloComandi
    {
        /// <summary>
        /// Single updater object shared by RegisterUpdater and UnregisterUpdater; RegisterUpdater
        /// creates it only while it is still null, whereas UnregisterUpdater always replaces it
        /// with a new one built from the active add-in id.
        /// </summary>
        public static FamilyInstanceUpdater updater;
        /// <summary>
        /// Feet per metre; Revit keeps lengths internally in feet, so metres times this give
        /// internal units, e.g. 2 m × 3.28084 = 6.56168 ft.
        /// </summary>
        public const double meters_to_ft = 3.28084;
        /// <summary>
        /// Feet per inch, about 1/12, e.g. 6 in × 0.0833333 ≈ 0.5 ft.
        /// </summary>
        public const double inch_to_feet = 0.0833333;
        /// <summary>
        /// Index in the detail list at which the last batch redraw was cancelled; zero means no
        /// interrupted run. Being static it survives between command runs, so the next full update
        /// can offer to resume from it.
        /// </summary>
        private static int lastUpdatedDetailBeforeEsc;
        /// <summary>
        /// When true, the batch redraw methods skip the dialog that lists the collected failures
        /// and exceptions.
        /// </summary>
        public static bool stopBoringMe = false;

        /// <summary>
        /// lista che conterà le eccezioni che si verificano dopo le operazioni di aggironamento dei parametri del dettaglio da eludere nel domandar di lanciare la commanda
        /// </summary>
        public static List<FailureMessageAccessor> Lst_failur = new List<FailureMessageAccessor>();
        /// <summary>
        /// lista che salvea le eccezioni comparse prima
        /// </summary>
        public static List<Exception> Lst_exception = new List<Exception>();

        /// <summary>
        /// creo l'istanza da chiamare 
        /// </summary>
        /// <returns></returns>
        public static CS_ModuloComandi Instance()
        {
            // Each call creates a fresh object; shared state lives in the static fields, so
            // nothing is lost between instances.
            return new CS_ModuloComandi();
        }

        internal void VerificaNewRelease()
        {
            string weblink = @"https://www.vendor.example/index.php?option=com_content&view=article&id=58:software-updates&catid=20&lang=it&Itemid=181";
            // The release-page address is handed to the shell, which opens it in the default
            // browser; nothing is checked or downloaded here.
            System.Diagnostics.Process.Start(weblink);
        }
        /// <summary>
        /// Rebuilds every rebar set in one transaction. The rebar updater is unregistered first so
        /// the many bar creations and deletions do not trigger it, and the finally block registers
        /// it again only if unregistering succeeded, so an exception during the rebuild still
        /// restores the updater to its earlier state.
        /// </summary>
        internal void AggiornaTuttiRebarset(Document doc)
        {
            //unregister rebar updater
            bool boolUnreg = UnregisterUpdater(doc);
            //seleziono tutti i rebarset (raggruppati per numero)
            //estrapolo tutte le oboiezioni (numero < 0 esclidendo quelle senza parametri shared)
            //raggruppo per numero le altre
            IList<IGrouping<int, Rebar>> listRebarset = Cs_Filtri.getAllRebarset(doc, null);

            try
            {
                using (Transaction trans = new Transaction(doc))
                {
                    trans.Start("Rebarset update");
                    foreach (IGrouping<int, Rebar> rebarGroup in listRebarset)
                    {
                        // The first bar with StepRef = 1 in each group is the one passed on, and
                        // AggiornaRebarSet takes the bar type, hooks, shape, copied parameters and
                        // 3D display of all generated bars from it; groups without any step
                        // reference are skipped.
                        Rebar rebarRef = rebarGroup.FirstOrDefault(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1);
                        if (rebarRef == null)
                        {
                            continue;
                        }
                        AggiornaRebarSet(rebarRef, doc);
                    }

                    trans.Commit();
                }
            }
            finally
            {
                if (boolUnreg)
                {
                    // Registers again with the add-in id active now; RegisterUpdater reuses the
                    // updater object that UnregisterUpdater just stored.
                    RegisterUpdater(doc.Application.ActiveAddInId);
                }
            }
        }
        /// <summary>
        /// Creates a rebar view filter matching bars with set number above 0 and StepRef equal to
        /// 0, which are the bars generated between step references, not the references themselves.
        /// Parameter ids are read from the first rebar in the document, so the rebar-set shared
        /// parameters must already be bound; with no rebar at all it returns null.
        /// </summary>
        internal ParameterFilterElement CreateRebarsetFilter(Document doc, String filterName)
        {
            List<ElementId> catIds = new List<ElementId>() { new ElementId(BuiltInCategory.OST_Rebar) };
            List<FilterRule> rules = new List<FilterRule>();
            using (var t = new Transaction(doc, "Add view filter"))
            {
                t.Start();
                var filter = ParameterFilterElement.Create(doc, filterName, catIds);
                var listRebar = Cs_Filtri.getAllRebar(doc);
                if (listRebar.Count < 1) { return null; }
                ElementId parIDnumber = listRebar.First().get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Id;
                ElementId parIDStep_ref = listRebar.First().get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).Id;
                if (parIDnumber != null)
                {
                    // Rule value 0 with tolerance 0.0001: bars with set number 0 or below do not
                    // pass.
                    rules.Add(ParameterFilterRuleFactory.CreateGreaterRule(parIDnumber, 0, .0001));
                }
                if (parIDStep_ref != null)
                {
                    // StepRef equal to 0 within the same tolerance keeps only the generated bars
                    // and drops the step references.
                    rules.Add(ParameterFilterRuleFactory.CreateEqualsRule(parIDStep_ref, 0, .0001));
                }
                filter.SetElementFilter(new ElementParameterFilter(rules));
                t.Commit();
                return filter;
            }
        }
        /// <summary>
        /// Binds the eight rebar-set definitions from the RebarSet group of the add-in's shared
        /// parameter file to the Rebar category as instance parameters under Data. The
        /// application's shared parameter file setting is pointed at the add-in's file first and is
        /// left that way afterwards.
        /// </summary>
        internal void CreateSharedParameterForRebarset(Document doc)
        {
            //ricavo il file
            string fileName = CS_FileUtility.GetSharedParameterFile();
            doc.Application.SharedParametersFilename = fileName;
            DefinitionFile myFile = doc.Application.OpenSharedParameterFile();
            DefinitionGroups myDefinitionGroups = myFile.Groups;
            // The file must contain a group named RebarSet; every GUID lookup below reads its
            // definitions.
            DefinitionGroup myGroup = myDefinitionGroups.get_Item("RebarSet");

            //cat
            Category catRebar = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar);
            CategorySet catRebarSet = doc.Application.Create.NewCategorySet();
            catRebarSet.Insert(catRebar);
            // One instance binding for the Rebar category is reused for all definitions, so every
            // rebar in the project receives each parameter.
            InstanceBinding bind = doc.Application.Create.NewInstanceBinding(catRebarSet);
            //definisco la lista di parametri da tagguare
            List<Definition> myDefinitionList = new List<Definition>() {  myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_Number),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_spacing),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_StepRef),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_type),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_index),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_Linear),
                                                                          myGroup.Definitions.FirstOrDefault(d=>(d as ExternalDefinition).GUID==Cs_Costanti.GUIDE_REBAR_SET_pRebSetTrattoRiferimento)    };

            // Each definition gets its own transaction and its own try, so a definition missing
            // from the file (null) or an insert that throws fails alone and the remaining ones are
            // still bound.
            foreach (Definition def in myDefinitionList)
            {
                try
                {
                    using (Transaction trans = new Transaction(doc))
                    {
                        trans.Start("rebarSet");
                        doc.ParameterBindings.Insert(def, bind, BuiltInParameterGroup.PG_DATA);
                        trans.Commit();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reads the flag between the markers [&lt;activated] and [activated&gt;] and returns true
        /// only when it is exactly "1": "[&lt;activated]1[activated&gt;]" gives true,
        /// "[&lt;activated] 1[activated&gt;]" gives false. A null script, a missing marker or
        /// markers in reverse order make Substring throw, which is caught and gives false.
        /// </summary>
        internal static bool IsScriptActive(string script)
        {
            int byL_text = "[<activated]".Length;
            try
            {
                var tex = script.Substring(script.IndexOf("[<activated]") + byL_text, script.IndexOf("[activated>]") - script.IndexOf("[<activated]") - byL_text);
                return (tex == "1");
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Copies, for every segment of a segment-defined shape, the values of the shape parameters
        /// bound to segment-length, projected-length and fixed-direction-angle constraints from
        /// rebToCopy onto rebToModify. Other constraint kinds are left untouched, and no
        /// transaction is opened here, so the caller must have one running.
        /// </summary>
        public static void CloneRebar(Rebar rebToModify, Rebar rebToCopy, RebarShape rs)
        {
            // The cast gives null for shapes not defined by segments, such as arc-based
            // definitions, so rs must be a segment-based shape.
            RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;

            for (int i = 0; i < rsds.NumberOfSegments; i++)
            {
                IList<RebarShapeConstraint> constraints = rsds.GetSegment(i).GetConstraints();
                foreach (RebarShapeConstraint cons in constraints)
                {
                    //only for segment, projected segment or and from fixed direction 
                    if (cons.GetType() == typeof(RebarShapeConstraintSegmentLength) || cons.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength) ||
                        cons.GetType() == typeof(RebarShapeConstraintAngleFromFixedDir))
                    {
                        ElementId paramID = cons.GetParamId();
                        // Parameters are matched by element id, which is the same on every bar
                        // using the shape, so both bars must use the shape whose definition was
                        // passed in.
                        Parameter par = (from Parameter p in rebToCopy.Parameters select p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();
                        Parameter parToModify = (from Parameter p in rebToModify.Parameters select p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();

                        double val = par.AsDouble();
                        parToModify.Set(val);
                    }
                }
            }
        }

        /// <summary>
        /// Applies every active project script to one rebar. A script is text with tagged sections:
        /// [&lt;activated]…[activated&gt;] as on/off flag, optional [&lt;shape]…[shape&gt;] listing
        /// shape ids, [&lt;par]…[par&gt;] naming the output parameter, and
        /// [&lt;script]…[script&gt;] holding an expression evaluated with Z.Expressions. Any
        /// failure inside one script is swallowed and the next script is tried, leaving that
        /// script's target parameter unchanged. Needs the caller's transaction.
        /// </summary>
        internal void AggiornaScript(Rebar rebar, Document doc)
        {

            IList<Parameter> rebWithScript = Cs_Filtri.getAllProjectScript(doc);

            foreach (Parameter masterPar in rebWithScript)
            {
                //estraggo lo script
                try
                {
                    string modelScript = masterPar.AsString();
                    if (!IsScriptActive(modelScript)) continue;

                    //cerco la forma associata allo script
                    IList<int> forme = GetShapeFromScript(modelScript);
                    //se lo script ha la forma a cui  è associato
                    try
                    {
                        // A null list means the shape section is absent or unparsable and the
                        // script applies to every shape; otherwise the rebar's shape id must be in
                        // the list.
                        if (forme != null)
                        {
                            int shapeComparato = rebar.GetShapeId().IntegerValue;
                            if (!forme.Contains(shapeComparato))
                            {
                                continue;
                            }
                        }
                        // The output parameter is looked up by name on this rebar; if the rebar
                        // has none, the null leads to an exception absorbed by the catch and this
                        // script is skipped.
                        string outParam = GetParamNameFromScript(modelScript);
                        Parameter parSlaveNew = rebar.LookupParameter(outParam);

                        string scriptCoreStr_temp1 = GetScriptCoreFromScript(modelScript);
                        IList<string> listParNames;
                        // Bracketed names become plain identifiers and are collected, e.g. "[A] *
                        // 2" becomes "A * 2" with list {A}. Each name is later bound to the
                        // rebar's Parameter object of that name, not to its value, so the
                        // expression has to read the value itself, for instance through
                        // AsDouble().
                        scriptCoreStr_temp1 = GetScriptParameterName(scriptCoreStr_temp1, out listParNames);
                        // rebar and document are always available to the expression; a bracketed
                        // name equal to either keeps the built-in object, because existing keys
                        // are never overwritten.
                        Dictionary<string, object> parametrs = new Dictionary<string, object> { { "rebar", rebar }, { "document", doc } };
                        // Registers the Revit DB namespace from the API assembly with the
                        // evaluator, so expressions can use types such as UnitUtils without
                        // qualification.
                        Z.Expressions.EvalManager.DefaultContext.RegisterNamespace(typeof(UnitUtils).Assembly, "Autodesk.Revit.DB");
                        foreach (var param in listParNames) if (!parametrs.ContainsKey(param)) parametrs.Add(param, rebar.LookupParameter(param));
                        // The generic type of Execute follows the output parameter's storage type,
                        // so the result is converted to double, int, string or ElementId to match;
                        // a parameter with storage type None is left untouched.
                        if (parSlaveNew.StorageType == StorageType.Double) parSlaveNew.Set(Z.Expressions.Eval.Execute<double>(scriptCoreStr_temp1, parametrs)); else if (parSlaveNew.StorageType == StorageType.Integer) parSlaveNew.Set(Z.Expressions.Eval.Execute<int>(scriptCoreStr_temp1, parametrs)); else if (parSlaveNew.StorageType == StorageType.String) parSlaveNew.Set(Z.Expressions.Eval.Execute<string>(scriptCoreStr_temp1, parametrs)); else if (parSlaveNew.StorageType == StorageType.ElementId) parSlaveNew.Set(Z.Expressions.Eval.Execute<ElementId>(scriptCoreStr_temp1, parametrs));
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Parses the dash-separated shape ids between [&lt;shape] and [shape&gt;]; 8 is the length
        /// of the opening marker. E.g. "[&lt;shape]12 - 15[shape&gt;]" gives {12, 15} after
        /// trimming. Missing markers or any item that is not an integer make the whole result null,
        /// which AggiornaScript treats as no shape restriction.
        /// </summary>
        public IList<int> GetShapeFromScript(string script)
        {
            IList<int> lstABC = new List<int>();
            try
            {
                var tex = script.Substring(script.IndexOf("[<shape]") + 8, script.IndexOf("[shape>]") - script.IndexOf("[<shape]") - 8);
                IList<String> formesStr = tex.Split('-').ToList();
                foreach (String s in formesStr)
                    lstABC.Add(int.Parse(s.Trim()));
                return lstABC;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs AggiornaScript over every rebar in the document, one transaction per bar, so each
        /// bar's results are committed separately; DoEvents keeps the progress form repainting
        /// while the loop runs.
        /// </summary>
        internal void AggiornaTuttiScript(Document doc)
        {
            IList<Rebar> rebSet = Cs_Filtri.getAllRebar(doc);
            using (FRM_ProgressBar _frm = new FRM_ProgressBar())
            {
                _frm.TopMost = true;
                _frm.setProgressMax(rebSet.Count);
                _frm.setLabelTxt("Rebar " + 1 + " of " + rebSet.Count);
                _frm.Show();
                _frm.Refresh();
                int count = 1;
                foreach (Rebar rebar in rebSet)
                {
                    using (Transaction trans = new Transaction(doc))
                    {
                        trans.Start("Rebarset update");
                        AggiornaScript(rebar, doc);
                        _frm.aggiornaBarra(count);
                        count++;
                        _frm.setLabelTxt("Rebar " + count + " of " + rebSet.Count);
                        _frm.Refresh();
                        System.Windows.Forms.Application.DoEvents();
                        trans.Commit();
                    }
                }
                _frm.Visible = false;
            }
        }

        /// <summary>
        /// Repeatedly takes the first '[' and the first ']', stores the text between them and
        /// removes both brackets until no '[' remains, e.g. "[Lb]+[Lc]*2" returns "Lb+Lc*2" with
        /// list {Lb, Lc}. Pairs must be balanced and not nested. The closing bracket is removed
        /// before the opening one so the earlier index stays valid.
        /// </summary>
        public string GetScriptParameterName(string scriptString, out IList<string> list)
        {
            int indx1 = scriptString.IndexOf("[");
            int indx2 = scriptString.IndexOf("]");

            list = new List<string>();
            while (indx1 != -1)
            {
                string gg = scriptString.Substring(indx1 + 1, indx2 - indx1 - 1);
                list.Add(gg);
                scriptString = scriptString.Remove(indx2, 1);
                scriptString = scriptString.Remove(indx1, 1);

                indx1 = scriptString.IndexOf("[");
                indx2 = scriptString.IndexOf("]");
            }
            return scriptString;
        }
        /// <summary>
        /// Loads into the document every .rfa under the shape folder and the detail-tag folder,
        /// subfolders included, plus the single generalRebar family, each through a FamilyOption
        /// instance. An existing folder with no .rfa files gives a warning and stops before
        /// anything is loaded. A missing folder is reported by CheckPathDir; its file list then
        /// stays null, that loading step ends in its catch, and the final success message is not
        /// shown.
        /// </summary>
        internal void LoadFamilies(Document doc, string generalRebar)
        {
            string folderPath = CS_FileUtility.GetPathShape();
            string folderPath2 = CS_FileUtility.GetPathDetailTag();
            String[] fileRfa = null, fileRfa2 = null;
            if (CheckPathDir(folderPath))
            {
                fileRfa = Directory.GetFiles(folderPath, "*.rfa", SearchOption.AllDirectories);
                if (fileRfa.Count() == 0)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_FilesNotFindInPath", Cs_PannelloSimplicity.cI) + ": " + folderPath);
                    return;
                }
            }
            if (CheckPathDir(folderPath2))
            {
                fileRfa2 = Directory.GetFiles(folderPath2, "*.rfa", SearchOption.AllDirectories);
                if (fileRfa2.Count() == 0)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_FilesNotFindInPath", Cs_PannelloSimplicity.cI) + ": " + folderPath2);
                    return;
                }
            }
            bool returnedValue = true;
            try
            {
                // Each of the three loading steps has its own try, so a failure in one does not
                // stop the others; within a step, the first failing file ends that step's loop.
                foreach (string fileToLoad in fileRfa)
                {
                    OA.Family family;
                    doc.LoadFamily(fileToLoad, new FamilyOption(), out family);
                }
            }
            catch (Exception)
            {
                returnedValue = false;
            }
            try
            {
                OA.Family family;
                doc.LoadFamily(generalRebar, new FamilyOption(), out family);
            }
            catch (Exception)
            {
                returnedValue = false;
            }
            try
            {
                foreach (string fileToLoad in fileRfa2)
                {
                    OA.Family family;
                    doc.LoadFamily(fileToLoad, new FamilyOption(), out family);
                }
            }
            catch (Exception)
            {
                returnedValue = false;
            }
            if (returnedValue) TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Information", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_WellDone", Cs_PannelloSimplicity.cI));
        }
        /// <summary>
        /// Returns the text between [&lt;script] and [script&gt;], 9 being the opening marker's
        /// length. This reader has no catch, so a script without the markers throws to the caller,
        /// where AggiornaScript's catch skips that script.
        /// </summary>
        internal string GetScriptCoreFromScript(string ptext)
        {

            return ptext.Substring(ptext.IndexOf("[<script]") + 9, ptext.IndexOf("[script>]") - ptext.IndexOf("[<script]") - 9);
        }

        /// <summary>
        /// Evens out a rebar set between its two outermost bars: shape parameter values are
        /// interpolated linearly, and the inner bars are moved so their start points are equally
        /// spaced on the line between the outer bars' starts. The first bar's shape and plane
        /// normal are taken as valid for every bar, and each bar's first centerline curve must be a
        /// Line. Needs the caller's transaction.
        /// </summary>
        internal void AllineaRebarSet(IList<Rebar> rebSetAll, Document doc)
        {
            IList<OA.ElementId> paramsId = Cs_Filtri.getAllRebarShapeParameter(doc, doc.GetElement(rebSetAll[0].GetShapeId()) as RebarShape);

            //determino normale al piano principale di rebarset
            XYZ normale = rebSetAll[0].GetShapeDrivenAccessor().Normal;

            //ordino i rebat lungo la normale da 1 a n
            rebSetAll = rebSetAll.OrderByDescending(reb => (reb.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0).DotProduct(normale) * (-1))).ToList();
            // Ordering descending on minus the dot product is ascending order of the start points
            // along the normal, so the first and last entries are the two extreme bars of the set.
            Rebar rebSetFirst = rebSetAll.First();
            Rebar rebSetLast = rebSetAll.Last();
            int rebarsetnumer = rebSetAll.Count;
            //calcolo uno ad uno il parametri delus oddividendo per rebarsetnumber la distanza tra primo e ultimo
            foreach (ElementId paramId in paramsId)
            {
                // Each shape parameter is interpolated in its own try, so one that is missing on a
                // bar or not stored as a double stops only its own interpolation.
                try
                {
                    Parameter parFirst = rebSetFirst.Parameters.Cast<Parameter>().Where(par => par.Id == paramId).FirstOrDefault();
                    Parameter parLast = rebSetLast.Parameters.Cast<Parameter>().Where(par => par.Id == paramId).FirstOrDefault();

                    double valFirst = parFirst.AsDouble();
                    double valLast = parLast.AsDouble();
                    double actVal = valFirst;

                    foreach (Rebar reb in rebSetAll)
                    {
                        if (reb.Equals(rebSetFirst) || reb.Equals(rebSetLast))
                        {
                            continue;
                        }
                        Parameter paremet = reb.Parameters.Cast<Parameter>().Where(par => par.Id == paramId).First();
                        // Inner bars receive first + k·(last − first)/(n − 1) for k = 1…n − 2 in
                        // sorted order; e.g. n = 5 with values 100 and 140 gives 110, 120 and 130,
                        // while the outer bars keep their values.
                        actVal += (valLast - valFirst) / (rebarsetnumer - 1);
                        paremet.Set(actVal);
                    }
                }
                catch (Exception)
                {
                }
            }

            //calcolo obiettivo
            XYZ pnt1 = (rebSetFirst.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0] as OA.Line).GetEndPoint(0);
            XYZ pnt2 = (rebSetLast.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0] as OA.Line).GetEndPoint(0);
            XYZ dir = (pnt2 - pnt1).Normalize();
            // l is the start-to-start distance of the outer bars; inner bar k (1-based) goes to
            // pnt1 + k·l/(n − 1) along dir, so l = 4 ft and n = 5 place the inner bars at 1, 2 and
            // 3 ft.
            double l = (pnt2 - pnt1).GetLength();

            //calcolo obiettico per ogni rebar compreso tra i casi estremi ed eseguo la traslazone
            int ind = 1;
            foreach (Rebar reb in rebSetAll)
            {
                if (reb.Equals(rebSetFirst) || reb.Equals(rebSetLast))
                {
                    continue;
                }
                XYZ pnt = (reb.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0] as OA.Line).GetEndPoint(0);
                XYZ obb = pnt1 + ind * ((l / (rebarsetnumer - 1)) * dir);

                // Moving by target minus current start translates the whole bar without rotating
                // it, so its start lands exactly on the target point.
                reb.Location.Move(obb - pnt);
                ind++;
            }
        }

        /// <summary>
        /// Places the bars of set rebarSetNumber on the given positions: the i-th existing bar
        /// takes the i-th position, and when there are more positions than bars a copy of the first
        /// bar is added. Each bar gets StepRef, index and the total position count, and is moved so
        /// the start of its first centerline Line lands on barPosition. Bars beyond the number of
        /// positions are left untouched. Needs the caller's transaction.
        /// </summary>
        internal void AggiornaRebarSet(int rebarSetNumber, Document doc, IList<CS_rebarsetPosition> rebarsetPoritions)
        {
            IList<Rebar> rebarsetList = Cs_Filtri.getRebarset(doc, rebarSetNumber);

            for (int ii = 0; ii < rebarsetPoritions.Count; ii++)
            {
                Rebar reb;
                try
                {
                    reb = rebarsetList[ii];
                }
                catch (Exception)
                {

                    // Indexing past the end of the list throws, and that branch adds a bar: the
                    // first bar is copied 0.001 internal units (feet) up along Z and then moved
                    // into place below.
                    reb = doc.GetElement(ElementTransformUtils.CopyElement(doc, rebarsetList[0].Id, 0.001 * XYZ.BasisZ).First()) as Rebar;
                }

                reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).Set(rebarsetPoritions[ii].stepRef);
                reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(rebarsetPoritions[ii].barIndex);
                reb.Location.Move(rebarsetPoritions[ii].barPosition - (reb.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0] as OA.Line).GetEndPoint(0));
                reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number).Set(rebarsetPoritions.Count);
            }
        }
        /// <summary>
        /// Collects the shape vertices of the step-reference bars: list i holds, for every bar in
        /// the given order, the start of its i-th centerline segment, and the last list (i =
        /// numberOfSegment) holds the end of the last segment. E.g. a 2-segment shape with 3 step
        /// references gives 3 lists of 3 points, one list per vertex across the set.
        /// </summary>
        internal IList<IList<XYZ>> getCurveVerticiRebarset(int numberOfSegment, IList<Rebar> rebSetStepRef)
        {

            IList<IList<XYZ>> puntiSpezzate = new List<IList<XYZ>>();
            for (int i = 0; i <= numberOfSegment; i++)
            {
                IList<XYZ> listPnt1;
                IList<XYZ> listPnt2;
                if (i < numberOfSegment)
                {
                    listPnt1 = rebSetStepRef.Select(_x => _x.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[i].GetEndPoint(0)).ToList();
                    listPnt2 = rebSetStepRef.Select(_x => _x.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[i].GetEndPoint(0)).ToList();
                }
                else
                {
                    listPnt1 = rebSetStepRef.Select(_x => _x.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[i - 1].GetEndPoint(1)).ToList();
                    listPnt2 = rebSetStepRef.Select(_x => _x.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[i - 1].GetEndPoint(1)).ToList();
                }
                puntiSpezzate.Add(listPnt1);
            }
            return puntiSpezzate;
        }

        /// <summary>
        /// Fits one non-periodic Hermite spline through each vertex list, giving the curves along
        /// which AggiornaRebarSet bends the ends of generated bars instead of interpolating
        /// straight. Points are used in list order, so the step references must be ordered along
        /// the set, as AggiornaRebarSet does by index.
        /// </summary>
        internal IList<HermiteSpline> getCurveVerticiRebarset(IList<IList<XYZ>> puntiSpezzate)
        {
            IList<HermiteSpline> spline = new List<HermiteSpline>();
            foreach (IList<XYZ> listPnt1 in puntiSpezzate)
                spline.Add(HermiteSpline.Create(listPnt1, false));
            return spline;
        }

        /// <summary>
        /// Makes sure the rebar-set shared parameters are bound before they are read; each one
        /// found missing triggers a full CreateSharedParameterForRebarset run, which binds all
        /// eight definitions.
        /// </summary>
        internal void checkRebarsetSharedParameter(Rebar rebar, Document doc)
        {
            if (rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) == null) Instance().CreateSharedParameterForRebarset(doc);
            if (rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef) == null) Instance().CreateSharedParameterForRebarset(doc);
            if (rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing) == null) Instance().CreateSharedParameterForRebarset(doc);
            if (rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type) == null) Instance().CreateSharedParameterForRebarset(doc);
            if (rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear) == null) Instance().CreateSharedParameterForRebarset(doc);
        }

        /// <summary>
        /// Builds the centerline segments of bar step_j out of nBarreInStepRef bars spanning two
        /// step references, where step_j = 1 is the first reference and nBarreInStepRef the second.
        /// Segment ends are interpolated linearly between the matching ends of the references, and
        /// each segment starts where the previous one ended, keeping the polyline connected. With
        /// isLinearDistributione false the ends are then pulled onto the vertex splines, so the
        /// bars follow a curved distribution.
        /// </summary>
        internal IList<Curve> getRebarCurvesListOnRebarset(IList<Curve> listSegmentRebFirst, IList<Curve> listSegmentRebLast, int step_j, int nBarreInStepRef, bool isLinearDistributione, IList<HermiteSpline> splineS)
        {
            IList<Curve> rebarCurveList = new List<Curve>();
            XYZ pnt1Sta;
            XYZ pnt2Sta = null;
            XYZ pnt1End = null;
            for (int ii = 0; ii < listSegmentRebFirst.Count; ii++)
            {
                XYZ pnt1Fst = listSegmentRebFirst[ii].GetEndPoint(0);
                XYZ pnt2Fst = listSegmentRebFirst[ii].GetEndPoint(1);
                XYZ pnt1Lst = listSegmentRebLast[ii].GetEndPoint(0);
                XYZ pnt2Lst = listSegmentRebLast[ii].GetEndPoint(1);

                // Linear position: first + (step_j − 1)·(last − first)/(n − 1); e.g. n = 5 and
                // step_j = 3 land exactly halfway between the two references.
                if (ii > 0) pnt1Sta = pnt2Sta;
                else pnt1Sta = pnt1Fst + (step_j - 1) * ((pnt1Lst - pnt1Fst) / (nBarreInStepRef - 1));
                pnt2Sta = pnt2Fst + (step_j - 1) * ((pnt2Lst - pnt2Fst) / (nBarreInStepRef - 1));
                if (!isLinearDistributione)
                {
                    HermiteSpline splneStart = splineS[ii];
                    HermiteSpline splineEnd = splineS[ii + 1];
                    // normal is perpendicular to both the distribution direction and the segment;
                    // crossing it with the segment again gives normaleTaglio, the normal of a
                    // cutting plane that contains the segment and stands perpendicular to the
                    // plane of distribution direction and segment.
                    XYZ normal = ((pnt1Lst - pnt1Fst).CrossProduct(pnt2Sta - pnt1Sta)).Normalize();
                    XYZ normaleTaglio = normal.CrossProduct(pnt2Sta - pnt1Sta).Normalize();
                    // The first segment's start is cut from the spline of vertex 0; later segments
                    // reuse the previous end so they stay joined.
                    if (ii > 0) pnt1Sta = pnt1End; else pnt1Sta = GetCurvePlaneIntersection(splneStart, normaleTaglio, pnt1Sta);
                    // The end is where the next vertex's spline crosses the cutting plane through
                    // the new start; ii + 1 stays in range because there is one spline more than
                    // segments.
                    pnt1End = GetCurvePlaneIntersection(splineEnd, normaleTaglio, pnt1Sta);
                    pnt2Sta = pnt1End;
                }
                // Line.CreateBound throws when both ends coincide within Revit's short-curve
                // tolerance, so references sharing a vertex make bar creation fail here.
                rebarCurveList.Add(Line.CreateBound(pnt1Sta, pnt2Sta));
            }
            return rebarCurveList;

        }

        /// <summary>
        /// Fills a newly generated bar's shared parameters from the reference bar. Parameters
        /// listed in the shape definition are skipped, StepRef is forced to 0 so the bar counts as
        /// generated, index takes the given value, and set number, spacing, type and linear flag
        /// are copied. Every other shared parameter is copied by storage type, matched by GUID; one
        /// that is read-only or absent on the reference is skipped by the catch. Non-shared
        /// parameters are ignored.
        /// </summary>
        internal void copyRebarsetParameterToRebarI(Rebar rebarRef, RebarShapeDefinition rsd, Rebar rebar, int index)
        {
            IList<OA.ElementId> parIdList = rsd.GetParameters();
            ParameterSet rebPs = rebar.Parameters;
            foreach (Parameter par in rebPs)
            {
                if (!par.IsShared)
                {
                    continue;
                }
                if (parIdList.Contains(par.Id))
                {
                    continue;
                }
                if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET) par.Set(rebarRef.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger());
                else if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET_StepRef) par.Set(0);
                else if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET_spacing) par.Set(rebarRef.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing).AsDouble());
                else if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET_type) par.Set(rebarRef.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type).AsInteger());
                else if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET_Linear) par.Set(rebarRef.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear).AsInteger());
                else if (par.GUID == Cs_Costanti.GUIDE_REBAR_SET_index) par.Set(index);
                else
                {
                    try
                    {
                        if (par.StorageType == StorageType.Double) par.Set(rebarRef.get_Parameter(par.GUID).AsDouble());
                        else if (par.StorageType == StorageType.Integer) par.Set(rebarRef.get_Parameter(par.GUID).AsInteger());
                        else if (par.StorageType == StorageType.String) par.Set(rebarRef.get_Parameter(par.GUID).AsString());
                        else if (par.StorageType == StorageType.ElementId) par.Set(rebarRef.get_Parameter(par.GUID).AsElementId());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Regenerates the bars between the step references of the set that rebar belongs to. It
        /// returns at once unless rebar is itself a step reference (StepRef = 1) of a set numbered
        /// 1 or more. All previously generated bars of the set are deleted, the step references are
        /// sorted by index, and for each consecutive pair new bars are created from interpolated
        /// curves with continuous indices. Needs the caller's transaction, which
        /// AggiornaTuttiRebarset supplies.
        /// </summary>
        internal void AggiornaRebarSet(Rebar rebar, Document doc)
        {
            checkRebarsetSharedParameter(rebar, doc);
            
            int rebarSetNumber = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger();

            bool rebSetMaster = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1;
            int IntBarN = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number).AsInteger();
            double MeasB = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing).AsDouble();
            // Distribution mode: type 0 derives the bar count of each step from the spacing, any
            // other value uses the fixed Number per step.
            bool isNumerDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type).AsInteger() == 0;
            // Linear = 1 interpolates straight between references; any other value bends the
            // distribution along splines through the references' vertices.
            bool isLinearDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear).AsInteger() == 1;

            if (rebarSetNumber < 1) return;
            if (!rebSetMaster) return;
            IList<Rebar> listRebarSet = Cs_Filtri.getRebarset(doc, rebarSetNumber);
            IList<Rebar> rebSetSteps = listRebarSet.Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1).OrderBy(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).AsInteger()).ToList();
            // Bars of the set with StepRef = 0 were generated by an earlier run; all of them are
            // deleted below and rebuilt, so edits made to them directly do not survive.
            IList<Rebar> rebSetNoStep = listRebarSet.Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 0).ToList();

            //delete LastRef Step
            foreach (Rebar rrr in rebSetNoStep) doc.Delete(rrr.Id);


            //creo la geometria datasta
            RebarShape rs = doc.GetElement(rebar.GetShapeId()) as RebarShape;
            RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            int nSegment = rsds.NumberOfSegments;
            // One vertex list per shape vertex across the sorted step references; the lists feed
            // only the splines but are built in both modes.
            IList<IList<XYZ>> listPointSplit = getCurveVerticiRebarset(nSegment, rebSetSteps);

            IList<HermiteSpline> splines = null;
            if (!isLinearDistributione) splines = getCurveVerticiRebarset(listPointSplit);

            int index = 1;
            for (int i = 0; i < rebSetSteps.Count - 1; i++)
            {
                Rebar rebSetA = rebSetSteps[i];
                Rebar rebSetB = rebSetSteps[i + 1];
                IList<Curve> listSegmentRebA = rebSetA.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                IList<Curve> listSegmentRebFirstB = rebSetB.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                XYZ normalA = rebSetA.GetShapeDrivenAccessor().Normal.Normalize();
                XYZ normalB = rebSetB.GetShapeDrivenAccessor().Normal.Normalize();

                XYZ primoPuntoQuickA = listSegmentRebA.First().GetEndPoint(0);
                XYZ primoPuntoQuickB = listSegmentRebFirstB.First().GetEndPoint(0);
                XYZ normaleAngoloLimite = normalA.CrossProduct(normalB).Normalize();

                //se non devo mostrare numero ma misure
                int numBarreInStep;
                if (!isNumerDistributione)
                    numBarreInStep = IntBarN;
                else
                {
                    // Step length: when the references' planes are not parallel (non-zero cross
                    // product of their normals) the straight distance between their start points
                    // is used; for parallel planes only the distance along A's normal counts, so
                    // an in-plane offset between the references adds no bars.
                    double interasse = normaleAngoloLimite.GetLength() > 0 ? (primoPuntoQuickB - primoPuntoQuickA).GetLength() : Math.Abs((primoPuntoQuickB - primoPuntoQuickA).DotProduct(normalA));
                    // Rounding to 9 decimals before the int cast absorbs floating error: 1.0 /
                    // 0.25 gives 4, so 5 bars including both references, and a quotient of
                    // 3.9999999999 still gives 4. Remainders truncate, e.g. 1.1 / 0.25 = 4.4 → 4 →
                    // 5 bars.
                    numBarreInStep = (int)Math.Round(interasse / MeasB, 9) + 1;

                }
                rebSetA.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(index);
                // Reference A keeps the running index and B gets the index it has after the n − 2
                // bars in between; with n = 5 in the first pair A = 1, generated bars 2–4, B = 5,
                // and the next pair sets that same bar to 5 again as its A.
                rebSetB.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(index + numBarreInStep - 1);
                index++;


                //ho bisogno ddi conoscere anche i punti del rebarSet slave e confronatre le normali
                for (int step = 2; step < numBarreInStep; step++)
                {
                    // Steps 2 … n − 1 are the inner bars; steps 1 and n are the references, which
                    // are not recreated.
                    IList<Curve> rebarCurveList = getRebarCurvesListOnRebarset(listSegmentRebA, listSegmentRebFirstB, step, numBarreInStep, isLinearDistributione, splines);
                    // Plane normal for the new bar: for a single segment it is the segment
                    // direction crossed with A's normal, otherwise the cross product of the first
                    // two segment directions.
                    XYZ normaleRset = rebarCurveList.Count == 1 ? (rebarCurveList[0] as Line).Direction.CrossProduct(normalA).Normalize() : (rebarCurveList[0] as Line).Direction.CrossProduct((rebarCurveList[1] as Line).Direction).Normalize();
                    RebarBarType rebarType = doc.GetElement(rebar.GetTypeId()) as RebarBarType;
                    Parameter firstHookId = rebar.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_START_TYPE);
                    Parameter secondHookld = rebar.get_Parameter(BuiltInParameter.REBAR_ELEM_HOOK_END_TYPE);
                    RebarHookType firstHookType = (RebarHookType)doc.GetElement(firstHookId.AsElementId());
                    RebarHookType secondHookType = (RebarHookType)doc.GetElement(secondHookld.AsElementId());

                    // The new bar takes bar type, hooks and style from rebar, the step reference
                    // passed in, not from A or B, and is hosted by A's host; both hook
                    // orientations are Left, and both reusing an existing shape and creating a new
                    // one are allowed.
                    Rebar rebarIJ = Rebar.CreateFromCurves(doc, rs.RebarStyle, rebarType, firstHookType, secondHookType, doc.GetElement(rebSetA.GetHostId()), normaleRset, rebarCurveList, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                    //scrivo nel rebar shap i valori nella forma

                    copyRebarsetParameterToRebarI(rebar, rsds, rebarIJ, index);

                    index++;
                    // Copies rebar's solid and unobscured setting in every 3D view to the new bar,
                    // so generated bars display like the reference.
                    foreach (View3D v3d in new List<View3D>(new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>().ToList()))
                    {
                        rebarIJ.SetSolidInView(v3d, rebar.IsSolidInView(v3d));
                        rebarIJ.SetUnobscuredInView(v3d, rebar.IsUnobscuredInView(v3d));
                    }
                }
            }
        }

        /// <summary>
        /// Alternative regeneration that copies a bar of the set for each inner position, then sets
        /// its shape parameters and moves and rotates it into place, instead of creating bars from
        /// curves. It binds the rebar-set parameters when any is missing, then exits unless rebar
        /// is a step reference of a set numbered 1 or more. Here a type value of 1 selects the
        /// fixed Number per step, and the count from spacing is truncated without prior rounding.
        /// </summary>
        internal void AggiornaRebarSet__(Rebar rebar, Document doc)
        {
            IList<OA.ElementId> paramsId = Cs_Filtri.getAllRebarShapeParameter(doc, doc.GetElement(rebar.GetShapeId()) as RebarShape);

            Parameter rebarSetNumber = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET);
            Parameter rebSetMaster = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef);
            Parameter IntBarN = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number);
            Parameter MeasB = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing);
            Parameter isNumerDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type);
            Parameter isLinearDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear);
            Parameter GUIDE_REBAR_SET_index = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index);

            if (rebarSetNumber == null || rebSetMaster == null || IntBarN == null || MeasB == null || isNumerDistributione == null || isLinearDistributione == null)
            {
                // After binding, every parameter is read again, since the earlier lookups returned
                // null.
                Instance().CreateSharedParameterForRebarset(doc);
                rebarSetNumber = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET);
                rebSetMaster = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef);
                IntBarN = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number);
                MeasB = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing);
                isNumerDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type);
                isLinearDistributione = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear);
                GUIDE_REBAR_SET_index = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index);
            }
            if (rebarSetNumber == null) return;
            if (rebarSetNumber.AsInteger() < 1) return;
            if (!(rebSetMaster.AsInteger() == 1)) return;
            int rebarSetInt = rebarSetNumber.AsInteger();
            double MeasBdouble = MeasB.AsDouble();
            int IntBarNInt = IntBarN.AsInteger();
            int isNumerDistributioneInt = isNumerDistributione.AsInteger();
            bool isLinearDistributioneBool = isLinearDistributione.AsInteger() == 1;
            IList<Rebar> listRebarSet = Cs_Filtri.getRebarset(doc, rebarSetInt);
            IList<Rebar> rebSetSteps = listRebarSet.Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1).OrderBy(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).AsInteger()).ToList();
            IList<Rebar> rebSetNoStep = listRebarSet.Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 0).ToList();

            //delete LastRef Step
            foreach (Rebar rrr in rebSetNoStep) doc.Delete(rrr.Id);


            //creo la geometria datasta
            RebarShape rs = doc.GetElement(rebar.GetShapeId()) as RebarShape;
            RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            int nSegment = rsds.NumberOfSegments;
            IList<IList<XYZ>> listPointSplit = getCurveVerticiRebarset(nSegment, rebSetSteps);

            IList<HermiteSpline> splines = null;
            if (!isLinearDistributioneBool) splines = getCurveVerticiRebarset(listPointSplit);

            int index = 1;
            for (int i = 0; i < rebSetSteps.Count - 1; i++)
            {
                Rebar rebSetA = rebSetSteps[i];
                Rebar rebSetB = rebSetSteps[i + 1];
                IList<Curve> listSegmentRebA = rebSetA.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                IList<Curve> listSegmentRebFirstB = rebSetB.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                XYZ normalA = rebSetA.GetShapeDrivenAccessor().Normal.Normalize();
                XYZ normalB = rebSetB.GetShapeDrivenAccessor().Normal.Normalize();

                XYZ primoPuntoQuickA = listSegmentRebA.First().GetEndPoint(0);
                XYZ primoPuntoQuickB = listSegmentRebFirstB.First().GetEndPoint(0);
                XYZ normaleAngoloLimite = normalA.CrossProduct(normalB).Normalize();

                //se non devo mostrare numero ma misure
                int numBarreInStep;
                if (isNumerDistributioneInt == 1)
                    numBarreInStep = IntBarNInt;
                else
                {
                    double interasse = normaleAngoloLimite.GetLength() > 0 ? (primoPuntoQuickB - primoPuntoQuickA).GetLength() : Math.Abs((primoPuntoQuickB - primoPuntoQuickA).DotProduct(normalA));
                    // Plain truncation: 1.1 ft / 0.25 ft = 4.4 → 4 → 5 bars including both
                    // references.
                    numBarreInStep = (int)(interasse / MeasBdouble) + 1;

                }
                rebSetA.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(index);
                rebSetB.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(index + numBarreInStep - 1);
                index++;


                //ho bisogno ddi conoscere anche i punti del rebarSet slave e confronatre le normali
                for (int step = 2; step < numBarreInStep; step++)
                {
                    // Each inner bar starts as a copy of the first bar in the set list, lifted
                    // 0.001 ft by CopyRebarFromStepRef, and is then marked as generated with
                    // StepRef 0 and given the next index.
                    Rebar stepRebarset = CopyRebarFromStepRef(listRebarSet[0], doc);
                    stepRebarset.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).Set(0);
                    stepRebarset.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index).Set(index);
                    index++;
                    XYZ normaleAngoloLimiteLocal = null;

                    //Ora prendo il segmento che congiunto la i-esima barra della mia prima e ultima barra e splitto in due parti e ne estraggo
                    //il punto di mezzo
                    for (int k = 0; k < listSegmentRebA.Count; k++)
                    {
                        XYZ pnt1RebA = listSegmentRebA[k].GetEndPoint(0);
                        XYZ pnt2RebA = listSegmentRebA[k].GetEndPoint(1);
                        XYZ pnt1RebB = listSegmentRebFirstB[k].GetEndPoint(0);
                        XYZ pnt2RebB = listSegmentRebFirstB[k].GetEndPoint(1);
                        XYZ barPnt1 = pnt1RebA + (step - 1) * ((pnt1RebB - pnt1RebA) / (numBarreInStep - 1));
                        XYZ barPnt2 = pnt2RebA + (step - 1) * ((pnt2RebB - pnt2RebA) / (numBarreInStep - 1));
                        // On the first segment this stores the vector from A's first-segment start
                        // to B's first-segment end; it later serves, unnormalized, as the rotation
                        // axis for aligning the second segment.
                        if (k == 0)
                            normaleAngoloLimiteLocal = (pnt2RebB - pnt1RebA);
                        // Same spline projection as in getRebarCurvesListOnRebarset: both ends are
                        // moved onto their vertices' splines through a cutting plane that contains
                        // the segment.
                        if (!isLinearDistributioneBool)
                        {
                            HermiteSpline splneStart = splines[k];
                            HermiteSpline splineEnd = splines[k + 1];
                            XYZ normal = ((pnt1RebB - pnt1RebA).CrossProduct(barPnt2 - barPnt1)).Normalize();
                            XYZ normaleTaglio = normal.CrossProduct(barPnt2 - barPnt1).Normalize();
                            barPnt1 = GetCurvePlaneIntersection(splneStart, normaleTaglio, barPnt1);
                            barPnt2 = GetCurvePlaneIntersection(splineEnd, normaleTaglio, barPnt1);
                        }
                        IList<RebarShapeConstraint> constraints = rsds.GetSegment(k).GetConstraints();
                        foreach (RebarShapeConstraint cons in constraints)
                        {
                            ElementId paramID = cons.GetParamId();
                            Parameter par = (from Parameter p in stepRebarset.Parameters select p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();
                            Parameter parRefA = (from Parameter p in rebSetA.Parameters select p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();
                            Parameter parRefB = (from Parameter p in rebSetB.Parameters select p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();
                            // Segment-length constraints take the new segment's length directly.
                            if (cons.GetType() == typeof(RebarShapeConstraintSegmentLength))
                            {
                                par.Set((barPnt2 - barPnt1).GetLength());
                            }
                            else if (cons.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength))
                            {
                                // Projected lengths scale the copy's current value by new length
                                // over B's segment length; e.g. value 2.0, B segment 4.0 and new
                                // segment 3.0 give 1.5.
                                double totalRefLength = listSegmentRebFirstB[k].Length;
                                double actualLength = (barPnt2 - barPnt1).GetLength();
                                par.Set(par.AsDouble() / totalRefLength * actualLength);
                            }
                            else if (cons.GetType() == typeof(RebarShapeConstraintAngleFromFixedDir))
                            {
                                double actAngle = par.AsDouble();
                                double constrInicAngle = parRefA.AsDouble();
                                double constrEndAngle = parRefB.AsDouble();
                                // Fixed-direction angles are interpolated between A's and B's
                                // values; e.g. 0 and 0.4 rad over n = 5 give 0.1 rad at step 2.
                                double angleStep = (constrEndAngle - constrInicAngle) / (numBarreInStep - 1);
                                double angleActual = constrInicAngle + (step - 1) * angleStep;

                                par.Set(angleActual);
                            }
                        }
                        //movo il rebar
                        if (k == 0)
                        {
                            // First segment: the copy is translated so its first centerline point
                            // sits on barPnt1, then rotated about the axis perpendicular to
                            // current and target directions by the angle between them, so the
                            // segment points at barPnt2. When that axis has zero length the
                            // rotation is skipped.
                            Line rotationAxisStep1 = stepRebarset.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0] as Line;
                            stepRebarset.Location.Move(barPnt1 - rotationAxisStep1.GetEndPoint(0));
                            XYZ rotationAxisVect1 = rotationAxisStep1.Direction.CrossProduct((barPnt2 - barPnt1)).Normalize();
                            if (rotationAxisVect1.GetLength() > 0)
                                stepRebarset.Location.Rotate(Line.CreateUnbound(barPnt1, rotationAxisVect1), rotationAxisStep1.Direction.AngleTo(barPnt2 - barPnt1));

                        }
                        if (k == 1)
                        {

                            // Second segment: (v·a)·a, with a being normaleAngoloLimiteLocal, is
                            // subtracted from both the current and the target direction, and the
                            // copy is rotated about a through barPnt1 by the angle between the
                            // results. Segments after the second are shaped only by their
                            // parameters.
                            Line sl = stepRebarset.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[1] as Line;
                            XYZ slVectorPresent = sl.Direction;
                            XYZ slVectorNew = (barPnt2 - barPnt1).Normalize();
                            slVectorPresent -= slVectorPresent.DotProduct(normaleAngoloLimiteLocal) * normaleAngoloLimiteLocal;
                            slVectorNew -= slVectorNew.DotProduct(normaleAngoloLimiteLocal) * normaleAngoloLimiteLocal;
                            stepRebarset.Location.Rotate(Line.CreateUnbound(barPnt1, normaleAngoloLimiteLocal), slVectorPresent.AngleTo(slVectorNew));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Approximates where a curve meets a plane: the curve is tessellated, each point is mapped
        /// onto the plane with ProjectPointOnPlane, and the mapped point of the tessellation point
        /// nearest the plane is returned. The result lies on the plane but is only as close to the
        /// curve as the tessellation spacing allows; when the curve never reaches the plane, the
        /// image of its nearest point is returned instead.
        /// </summary>
        internal XYZ GetCurvePlaneIntersection(Curve curve, XYZ planeNormal, XYZ planeOrigin)
        {
            IList<XYZ> points = curve.Tessellate();
            IList<double> distance = new List<double>();
            IList<XYZ> planeProjectPoints = new List<XYZ>();
            foreach (XYZ p in points)
            {
                XYZ ppp = CS_Matematica.ProjectPointOnPlane(p, planeNormal, planeOrigin);
                planeProjectPoints.Add(ppp);
                distance.Add((ppp - p).GetLength());
            }
            double min = distance.Min();
            return planeProjectPoints[distance.IndexOf(min)];
        }

        /// <summary>
        /// Copies a bar 0.001 internal units (feet) up along Z and gives the copy the original's
        /// solid and unobscured settings in every 3D view; needs the caller's transaction.
        /// </summary>
        internal Rebar CopyRebarFromStepRef(Rebar rebar, Document doc)
        {
            Rebar newRebar = doc.GetElement(ElementTransformUtils.CopyElement(doc, rebar.Id, 0.001 * XYZ.BasisZ).First()) as Rebar;
            List<View3D> v3Ds = new List<View3D>(new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>()).ToList();
            foreach (View3D v3d in v3Ds)
            {
                newRebar.SetSolidInView(v3d, rebar.IsSolidInView(v3d));
                newRebar.SetUnobscuredInView(v3d, rebar.IsUnobscuredInView(v3d));
            }

            return newRebar;
        }
        /// <summary>
        /// Creates section views around a structural column, foundation or framing element, opens
        /// them, tiles the windows and optionally writes a view-group name and element type into
        /// them. Other categories get no views and the method returns before touching the UI. The
        /// section builders commit their own transactions; the group parameters are written in one
        /// transaction per view.
        /// </summary>
        internal void CreaSezioni(UIDocument Uidoc, Element element, string SuffixName, ViewFamilyType vft, View viewTemplate, bool closeAll, string viewGroupName)
        {
            IList<ViewSection> viewToActivate = new List<ViewSection>();
            Int32 elementType = 0;
            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralColumns))
            {
                viewToActivate = CreaSezioniPilastro(Uidoc, element, SuffixName, vft);
                elementType = Cs_Costanti.ElementTypeColumn;
            }
            else if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFoundation))
            {
                viewToActivate = CreaSezioniFondazione(Uidoc, element, SuffixName, vft);
                elementType = Cs_Costanti.ElementTypeFonda;
            }
            else if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFraming))
            {
                viewToActivate = CreaSezioniFrame(Uidoc, element, SuffixName, vft);
                elementType = Cs_Costanti.ElementTypeFrame;
            }
            // Open views are captured before the new sections are activated, so with closeAll
            // every view open before the call is closed except the first new section.
            IList<UIView> listOpenView = Uidoc.GetOpenUIViews();
            if (viewToActivate.Count < 1) return;
            View firstView = viewToActivate[0];
            Uidoc.ActiveView = firstView;

            if (closeAll)
            {
                foreach (UIView uiv in listOpenView)
                    if (uiv.ViewId != firstView.Id) uiv.Close();
            }
            // Activating each section in turn opens all of them, so the posted TileWindows command
            // lays them side by side; a posted command runs only after the current API call
            // returns.
            foreach (ViewSection vs in viewToActivate) Uidoc.ActiveView = vs;
            RevitCommandId commandId = RevitCommandId.LookupPostableCommandId(PostableCommand.TileWindows);
            Uidoc.Application.PostCommand(commandId);
            // An empty viewGroupName skips writing the grouping parameters.
            if (!viewGroupName.Equals(""))
            {
                OA.Parameter paramNAme = firstView.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName);
                OA.Parameter paramType = firstView.get_Parameter(Cs_Costanti.GUIDE_ViewGroupType);
                // The binding check is made on the first section only; binding applies to the
                // whole category of that view.
                if (paramNAme == null || paramType == null)
                    CreateViewGropuNameSharedParameter(Uidoc.Document, firstView.Category);
                foreach (ViewSection vs in viewToActivate)
                {
                    paramNAme = vs.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName);
                    paramType = vs.get_Parameter(Cs_Costanti.GUIDE_ViewGroupType);
                    if (vs == null)
                    {
                        break;
                    }
                    using (Transaction t = new Transaction(Uidoc.Document))
                    {
                        t.Start("Bind FireRating Shared Parameter");
                        paramNAme.Set(viewGroupName);
                        paramType.Set(elementType);
                        if (viewTemplate != null)
                        {
                            // Excluding the two parameters from the template's control keeps the
                            // template from overwriting the group name and type just set; the
                            // template is then applied to the section.
                            viewTemplate.SetNonControlledTemplateParameterIds(new List<ElementId>() { paramNAme.Id, paramType.Id });
                            vs.ViewTemplateId = viewTemplate.Id;
                        }
                        t.Commit();
                    }

                }
            }
        }

        /// <summary>
        /// Binds the group-name and group-type definitions of the View detail group in the add-in's
        /// shared parameter file to cat as instance parameters under Identity Data. A null cat
        /// returns without binding, and any failure such as a missing group or definition is
        /// swallowed, so callers only see that the parameters are still absent.
        /// </summary>
        private void CreateViewGropuNameSharedParameter(Document doc, Category cat)
        {
            string fileName = CS_FileUtility.GetSharedParameterFile();
            doc.Application.SharedParametersFilename = fileName;
            DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
            try
            {
                if (cat == null) return;
                DefinitionGroups myDefinitionGroups = definitionFile.Groups;
                DefinitionGroup myGroup = myDefinitionGroups.get_Item("View detail");


                ExternalDefinition myDefinition = myGroup.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewGroupName) as ExternalDefinition;
                ExternalDefinition myDefinition2 = myGroup.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewGroupType) as ExternalDefinition;
                CategorySet myCategories = doc.Application.Create.NewCategorySet();
                myCategories.Insert(cat);
                using (Transaction t = new Transaction(doc))
                {
                    t.Start("Bind FireRating Shared Parameter");
                    Binding binding = doc.Application.Create.NewInstanceBinding(myCategories);
                    doc.ParameterBindings.Insert(myDefinition, binding, BuiltInParameterGroup.PG_IDENTITY_DATA);
                    doc.ParameterBindings.Insert(myDefinition2, binding, BuiltInParameterGroup.PG_IDENTITY_DATA);
                    t.Commit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates two sections centred on the midpoint of the beam's location curve: a
        /// longitudinal one looking across the beam horizontally and a cross-section looking along
        /// its axis. Both boxes share the same extents: half the horizontal length plus 10% on each
        /// side, ±10 ft vertically and a depth equal to that 10%. E.g. an 8 ft level beam gives
        /// −4.4…4.4 across and a 0.4 ft far clip.
        /// </summary>
        private IList<ViewSection> CreaSezioniFrame(UIDocument Uidoc, Element element, string SuffixName, ViewFamilyType vft)
        {
            Document doc = Uidoc.Document;
            XYZ viewDir, upDir, rightDir;
            XYZ pnt = XYZ.Zero;
            XYZ zz = XYZ.BasisZ;
            OA.Curve frameCurve = (element.Location as LocationCurve).Curve;
            pnt = frameCurve.GetEndPoint(0);
            XYZ dirAxe = frameCurve.GetEndPoint(1) - pnt;
            pnt += dirAxe.Normalize() * dirAxe.GetLength() / 2.0;
            // viewDir is the beam axis flattened to horizontal; with rightDir = viewDir × Z and
            // upDir = rightDir × viewDir the basis is right-handed, viewDir × upDir giving
            // rightDir.
            viewDir = new XYZ(dirAxe.X, dirAxe.Y, 0).Normalize();
            rightDir = viewDir.CrossProduct(zz).Normalize(); ;
            upDir = rightDir.CrossProduct(viewDir).Normalize(); ;

            double dist = dirAxe.DotProduct(viewDir) / 2;
            double distAdd = 0.1 * dist;
            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
            Transform t = Transform.Identity;
            t.Origin = pnt;
            t.BasisX = viewDir;
            t.BasisY = upDir;
            t.BasisZ = rightDir;
            sectionBox.Transform = t;
            XYZ minxx = new XYZ(-dist - distAdd, -10, 0);
            XYZ maxx = new XYZ(dist + distAdd, 10, distAdd);

            sectionBox.Min = minxx;
            sectionBox.Max = maxx;
            BoundingBoxXYZ SectionBox2 = new BoundingBoxXYZ();
            Transform t2 = Transform.Identity;
            // The cross-section follows the real axis, slope included: BasisZ is the axis and
            // BasisY = axis × (Z × axis), which points straight up for a level beam.
            XYZ viewDir2 = dirAxe.Normalize();
            XYZ upDir2 = zz.CrossProduct(viewDir2).Normalize();
            XYZ rightDir2 = viewDir2.CrossProduct(upDir2);
            t2.Origin = pnt;
            t2.BasisX = upDir2;
            t2.BasisY = rightDir2;
            t2.BasisZ = viewDir2;
            SectionBox2.Transform = t2;
            SectionBox2.Min = minxx;
            SectionBox2.Max = maxx;
            ViewSection vs1, vs2;

            using (Transaction t3 = new Transaction(doc))
            {
                t3.Start("Create Wall Section View");
                vs1 = ViewSection.CreateSection(doc, vft.Id, sectionBox);
                vs2 = ViewSection.CreateSection(doc, vft.Id, SectionBox2);

                // GetViewFreeName provides names not yet used by any view, since Revit refuses a
                // duplicate view name.
                vs1.Name = GetViewFreeName(doc, SuffixName + "1");
                vs2.Name = GetViewFreeName(doc, SuffixName + "2");

                t3.Commit();
            }
            return new List<ViewSection>() { vs1, vs2 };
        }
        /// <summary>
        /// Creates two vertical sections through a point-based foundation, one along its rotation
        /// direction and one across it. Widths come from the bounding-box corners projected on each
        /// direction, heights from the box's Z range relative to the insertion point plus 10% of
        /// the first width above and below; the far clip depth is that same 10%. The element must
        /// have a LocationPoint.
        /// </summary>
        private IList<ViewSection> CreaSezioniFondazione(UIDocument Uidoc, Element element, string SuffixName, ViewFamilyType vft)
        {
            Document doc = Uidoc.Document;
            XYZ viewDir, upDir, rightDir;
            OA.LocationPoint columnLocation = element.Location as OA.LocationPoint;
            XYZ pnt = columnLocation.Point;
            double rot = columnLocation.Rotation;
            viewDir = new XYZ(Math.Cos(rot), Math.Sin(rot), 0);
            XYZ zz = XYZ.BasisZ;
            rightDir = viewDir.CrossProduct(zz);
            BoundingBoxXYZ bbox = element.get_BoundingBox(null);
            double min1 = bbox.Min.DotProduct(viewDir);
            double max1 = bbox.Max.DotProduct(viewDir);
            double min2 = bbox.Max.Z - pnt.Z;
            double min3 = bbox.Min.Z - pnt.Z;
            // E.g. corners projecting to 2 and 6 on viewDir give wid = 4, so the box spans −4…4
            // around the origin and addDist = 0.4.
            double wid = Math.Abs(min1 - max1);
            double wid3 = Math.Abs(bbox.Min.DotProduct(rightDir) - bbox.Max.DotProduct(rightDir));
            double addDist = 0.1 * wid;
            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
            Transform t = Transform.Identity;
            t.Origin = pnt;
            t.BasisX = viewDir;
            t.BasisY = zz;
            t.BasisZ = rightDir;
            sectionBox.Transform = t;
            XYZ minxx = new XYZ(-wid, min3 - addDist, 0.0);
            XYZ maxx = new XYZ(wid, min2 + addDist, addDist);
            sectionBox.Min = minxx;
            sectionBox.Max = maxx;
            BoundingBoxXYZ SectionBox2 = new BoundingBoxXYZ();
            Transform t2 = Transform.Identity;
            t2.Origin = pnt;
            t2.BasisX = rightDir;
            t2.BasisY = zz;
            // BasisZ = rightDir × Z keeps the second box right-handed; with rot = 0, rightDir is
            // −Y and this BasisZ is −X.
            t2.BasisZ = rightDir.CrossProduct(zz);
            SectionBox2.Transform = t2;
            SectionBox2.Min = new XYZ(-wid3, min3 - addDist, 0.0);
            SectionBox2.Max = new XYZ(wid3, min2 + addDist, addDist);
            ViewSection vs1, vs2;
            using (Transaction t3 = new Transaction(doc))
            {
                t3.Start("Create Wall Section View");
                vs1 = ViewSection.CreateSection(doc, vft.Id, sectionBox);
                vs2 = ViewSection.CreateSection(doc, vft.Id, SectionBox2);

                vs1.Name = GetViewFreeName(doc, SuffixName + "1");
                vs2.Name = GetViewFreeName(doc, SuffixName + "2");

                t3.Commit();
            }
            return new List<ViewSection>() { vs1, vs2 };
        }
        /// <summary>
        /// Returns name unchanged when no view uses it; otherwise appends _Copy until the name is
        /// free. The first pass adds an empty suffix, so a taken "S1" yields "S1_Copy", and if that
        /// is taken too, "S1_Copy_Copy".
        /// </summary>
        private string GetViewFreeName(Document doc, string name)
        {
            var elem = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(x => name == x.Name).FirstOrDefault();
            string Suffix = "";
            while (elem != null)
            {
                name += Suffix;
                elem = (new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>().Where(x => name == x.Name)).FirstOrDefault();
                Suffix = "_Copy";
            }
            return name;
        }
        /// <summary>
        /// Creates three sections for a column: two vertical ones through its insertion point,
        /// along and across its orientation, and a horizontal one at mid-height of its bounding box
        /// looking down. A point-based column supplies its rotation; for a curve-based one the
        /// angle between its axis and X is used.
        /// </summary>
        private IList<ViewSection> CreaSezioniPilastro(UIDocument Uidoc, Element element, string SuffixName, ViewFamilyType vft)
        {
            Document doc = Uidoc.Document;
            XYZ viewDir, upDir, rightDir;
            XYZ pnt = new XYZ();
            XYZ zz = XYZ.BasisZ;
            double rot = 0;
            if (element.Location.GetType() == typeof(OA.LocationPoint))
            {
                OA.LocationPoint columnLocation = element.Location as OA.LocationPoint;
                pnt = columnLocation.Point;
                rot = columnLocation.Rotation;
            }
            else if (element.Location.GetType() == typeof(OA.LocationCurve))
            {
                OA.Curve columnLocation = (element.Location as OA.LocationCurve).Curve;
                pnt = columnLocation.GetEndPoint(0);
                XYZ dd = columnLocation.GetEndPoint(1) - pnt;
                // AngleTo gives 0…π, so a vertical column axis yields π/2 and viewDir = (0, 1, 0).
                rot = dd.AngleTo(XYZ.BasisX);
            }

            viewDir = new XYZ(Math.Cos(rot), Math.Sin(rot), 0);
            rightDir = viewDir.CrossProduct(zz);
            BoundingBoxXYZ bbox = element.get_BoundingBox(null);
            double min1 = bbox.Min.DotProduct(viewDir);
            double max1 = bbox.Max.DotProduct(viewDir);
            double min10 = bbox.Min.DotProduct(rightDir);
            double max10 = bbox.Max.DotProduct(rightDir);
            double min2 = bbox.Max.Z - pnt.Z;
            double min3 = bbox.Min.Z - pnt.Z;
            double wid = Math.Abs(min1 - max1);
            double wid2 = min2 - min3;
            double addDist = 0.1 * wid;
            BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
            Transform t = Transform.Identity;
            t.Origin = pnt;
            t.BasisX = viewDir;
            t.BasisY = zz;
            t.BasisZ = rightDir;
            sectionBox.Transform = t;
            XYZ minxx = new XYZ(-wid, min3 - addDist, 0.0);
            XYZ maxx = new XYZ(wid, min2 + addDist, addDist);
            sectionBox.Min = minxx;
            sectionBox.Max = maxx;

            double wid3 = Math.Abs(min10 - max10);
            BoundingBoxXYZ SectionBoxFront = new BoundingBoxXYZ();
            Transform t4 = Transform.Identity;
            t4.Origin = pnt;
            t4.BasisX = rightDir;
            t4.BasisY = zz;
            t4.BasisZ = rightDir.CrossProduct(zz);
            SectionBoxFront.Transform = t4;
            XYZ minxxSB = new XYZ(-wid3, min3 - addDist, 0.0);
            XYZ maxxSB = new XYZ(wid3, min2 + addDist, addDist);
            SectionBoxFront.Min = minxxSB;
            SectionBoxFront.Max = maxxSB;

            BoundingBoxXYZ SectionBox2 = new BoundingBoxXYZ();
            Transform t2 = Transform.Identity;
            // Origin at pnt + (min3 + wid2/2)·Z, the middle of the bounding box's height; e.g. a
            // box from −1 to 9 relative to the base point gives +4.
            t2.Origin = pnt + (min3 + (wid2 / 2)) * zz;
            t2.BasisX = viewDir;
            t2.BasisY = (zz * -1).CrossProduct(viewDir);
            // BasisZ = −Z with BasisY = (−Z) × viewDir keeps the box right-handed; the plan
            // extents are ±wid along viewDir and ±wid3 across it.
            t2.BasisZ = (zz * -1);
            SectionBox2.Transform = t2;
            XYZ minxxSB2 = new XYZ(-wid, -wid3, 0.0);
            XYZ maxxSB2 = new XYZ(wid, wid3, addDist);
            SectionBox2.Min = minxxSB2;
            SectionBox2.Max = maxxSB2;

            ViewSection vs1, vs2, vs3;
            using (Transaction t3 = new Transaction(doc))
            {
                t3.Start("Create Column Section View");
                vs1 = ViewSection.CreateSection(doc, vft.Id, sectionBox);
                vs2 = ViewSection.CreateSection(doc, vft.Id, SectionBoxFront);
                vs3 = ViewSection.CreateSection(doc, vft.Id, SectionBox2);

                vs1.Name = GetViewFreeName(doc, SuffixName + "1");
                vs2.Name = GetViewFreeName(doc, SuffixName + "2");
                vs3.Name = GetViewFreeName(doc, SuffixName + "3");

                t3.Commit();
            }
            return new List<ViewSection>() { vs1, vs2, vs3 };
        }
        /// <summary>
        /// Shows the shape shared-parameter check form modally; the form does its own work and its
        /// result is not acted on here.
        /// </summary>
        internal void CheckShapeSharedParameter(Document doc, UIDocument uiDoc)
        {
            using (FRM_CheckShapeSharedParameter frm = new FRM_CheckShapeSharedParameter(doc, uiDoc))
            {
                var result = frm.ShowDialog();
                if (result == DialogResult.Yes)
                {
                }
            }
        }
        /// <summary>
        /// Lets the user pick one element accepted by elementHostRebarFilter; pressing Esc makes
        /// PickObject throw OperationCanceledException, which reaches the caller.
        /// </summary>
        internal Element SelectIstanzaElementHostRebar(Document doc)
        {
            UIDocument uidoc = new UIDocument(doc);
            Selection sel = uidoc.Selection;
            Reference selRef;
            ISelectionFilter isf = new elementHostRebarFilter();
            selRef = sel.PickObject(ObjectType.Element, isf, Cs_PannelloSimplicity.rm.GetString("MESSAGE_SelectElement", Cs_PannelloSimplicity.cI));
            Element selectEl = doc.GetElement(selRef);
            return selectEl;
        }
        /// <summary>
        /// Shows the detail-release check form modally; its result is not acted on here.
        /// </summary>
        internal void CheckDetailsRelease(Document doc, UIDocument uiDoc)
        {
            using (FRM_CheckDetailsRelease frm = new FRM_CheckDetailsRelease(doc, uiDoc))
            {
                var result = frm.ShowDialog();
                if (result == DialogResult.Yes)
                {
                }
            }
        }
        /// <summary>
        /// Lists all rebars in the un-detailed check form; on Yes it places a detail for the rebar
        /// and symbol chosen in the form, when both are set, and returns 1, otherwise 0. The return
        /// value tells whether the user confirmed, not whether a detail was placed.
        /// </summary>
        internal int CheckUnDetailed(Document doc, UIDocument uiDoc)
        {
            IList<Rebar> rebar = Cs_Filtri.getAllRebar(doc);
            using (FRM_CheckUnDetailde frm = new FRM_CheckUnDetailde(rebar, doc, uiDoc))
            {
                var result = frm.ShowDialog();
                if (result == DialogResult.Yes)
                {
                    Rebar rrr = frm.rebar;
                    FamilySymbol f = frm.fs;
                    if (rrr != null && f != null) CheckAndAddDetailRebar(doc, rrr, f);
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Switches each detail to symbolUpdated and redraws it from its linked rebar, one
        /// transaction per detail with a failures preprocessor attached. The tag head is put back
        /// where it was, and for rebars facing the view the detail's rotation is cleared and, when
        /// the bar has a start hook, the detail is shifted. Redraw errors are swallowed while the
        /// type change is still committed. Esc stops after the current detail, and the collected
        /// failures and exceptions are listed at the end.
        /// </summary>
        internal void ReplaceFamilySymbolDetails(Document doc, List<FamilyInstance> listDetails, FamilySymbol symbolUpdated)
        {
            Lst_failur.Clear();

            using (FRM_ProgressBar _frm = new FRM_ProgressBar())
            {
                _frm.TopMost = true;
                _frm.Show();
                MyMessageFilter msgF = new MyMessageFilter();
                // The filter's bCanceled flag is polled after each detail to stop the loop, while
                // DoEvents keeps the progress form responsive; the filter is removed after the
                // loop.
                System.Windows.Forms.Application.AddMessageFilter(msgF);
                _frm.TopMost = true;
                _frm.setProgressMax(listDetails.Count);
                Lst_failur.Clear();
                Lst_exception.Clear();

                for (int ii = 0; ii < listDetails.Count; ii++)
                {
                    FamilyInstance rebarDetail = listDetails[ii];
                    View v = doc.GetElement(rebarDetail.OwnerViewId) as View;

                    LocationPoint locationPoint = rebarDetail.Location as LocationPoint;
                    using (Transaction t = new Transaction(doc))
                    {
                        FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                        // Failure messages of each transaction go first to
                        // DetailChangeFailurOption, and are cleared if the transaction rolls back.
                        failOpt.SetClearAfterRollback(true);
                        failOpt.SetFailuresPreprocessor(new DetailChangeFailurOption());
                        t.SetFailureHandlingOptions(failOpt);
                        if (t.Start("ChangeFamily") == TransactionStatus.Started)
                        {
                            IndependentTag iit = Cs_Filtri.getDetailTag(doc, rebarDetail);
                            // The tag head position is saved before the type change so it can be
                            // restored afterwards; a detail without a tag keeps null and skips the
                            // restore.
                            XYZ tagOriginPos = iit?.TagHeadPosition;
                            rebarDetail.ChangeTypeId(symbolUpdated.Id);

                            try
                            {
                                // The linked rebar's id is stored as an integer in the detail's
                                // link parameter.
                                Rebar rebar = doc.GetElement(new ElementId(rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger())) as Rebar;
                                AggiornaDettaglioBarra(doc, rebarDetail, rebar);
                                XYZ normal = rebar.GetShapeDrivenAccessor().Normal;
                                // Only for rebars whose plane faces the view, normal parallel to
                                // the view direction in either sense: rotating by −Rotation about
                                // the view direction brings the detail back to zero rotation.
                                if (normal.IsAlmostEqualTo(v.ViewDirection) || normal.IsAlmostEqualTo(v.ViewDirection * -1))
                                {
                                    rebarDetail.Location.Rotate(Line.CreateUnbound(locationPoint.Point, v.ViewDirection), -locationPoint.Rotation);
                                    if (doc.GetElement(rebar.GetHookTypeId(0)) != null)
                                    {
                                        IList<Curve> crvs = rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeAllMultiplanarCurves, 0);
                                        XYZ pnt1 = crvs[0].GetEndPoint(0);
                                        XYZ pnt2 = crvs[1].GetEndPoint(1);
                                        // With hooks included in the centerline, the detail is
                                        // shifted by the vector from the start of the first curve
                                        // to the end of the second.
                                        rebarDetail.Location.Move(pnt2 - pnt1);
                                    }
                                }
                                XYZ z = iit?.TagHeadPosition;
                                // Moving by saved minus current position puts the tag head back
                                // where it was before the redraw.
                                if (z != null && tagOriginPos != null)
                                    iit.Location.Move(-z + tagOriginPos);
                            }
                            catch (Exception)
                            {
                            }

                            // Commit runs even when the redraw threw, so the new type stays
                            // applied to this detail.
                            t.Commit();

                            _frm.aggiornaBarra(ii);
                            _frm.setLabelTxt("Detail " + ii + " of " + listDetails.Count());
                            _frm.Refresh();
                            System.Windows.Forms.Application.DoEvents();
                            if (msgF.bCanceled)
                            {
                                break;
                            }
                        }
                        else
                        {
                            t.RollBack();
                        }
                    }
                }
                System.Windows.Forms.Application.RemoveMessageFilter(msgF);
                _frm.Visible = false;

                if ((Lst_failur.Count + Lst_exception.Count) > 0)
                {
                    using (FRM_FailureList frm = new FRM_FailureList(Lst_failur, Lst_exception, doc))
                    {
                        frm.TopMost = true;
                        frm.ShowDialog();
                    }
                }
            }
        }
        /// <summary>
        /// Creates a Detail Items schedule restricted by a hidden Type Comments filter to the rebar
        /// detail family, adds the rebar shared-parameter columns and the image column, and reports
        /// the schedule's name. Any exception is shown with its text and gives false. No
        /// transaction is opened here, so the caller must have one running.
        /// </summary>
        internal bool AddSchedule(Document doc)
        {
            try
            {
                //Creo la legenda
                ViewSchedule vs = ViewSchedule.CreateSchedule(doc, new ElementId(BuiltInCategory.OST_DetailComponents));
                doc.Regenerate();
                ScheduleDefinition definition = vs.Definition;
                IList<SchedulableField> sfList = vs.Definition.GetSchedulableFields();
                SchedulableField sfT = sfList.FirstOrDefault(x => x.ParameterId == new ElementId(OA.BuiltInParameter.ALL_MODEL_TYPE_COMMENTS));
                // Only rows whose type comment equals the TYPE_COMMENT_DET_BAR resource text are
                // kept; when Type Comments is not schedulable the filter is skipped and every
                // detail item is listed.
                if (sfT != null)
                {
                    ScheduleField field3 = vs.Definition.AddField(sfT);
                    field3.IsHidden = true;

                    // Filtra nelle colonne il tipo di Detail Item
                    ScheduleFilter filter = new ScheduleFilter(field3.FieldId, ScheduleFilterType.Equal, Resources.TYPE_COMMENT_DET_BAR);
                    vs.Definition.AddFilter(filter);
                }

                // Each shared parameter becomes a visible column only if the schedule offers it as
                // a field; otherwise AddRegularFieldToSchedule adds nothing.
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_DiametroBarra), false);
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_Interasse), false);
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_RebarNumber), false);
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_Partition), false);
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_Pos), false);
                AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, Cs_Costanti.GUIDE_RebarRadius), false);
                foreach (Guid guid in Cs_Costanti.GUIDE_ATxt) AddRegularFieldToSchedule(vs, Cs_Filtri.getDocumentSharedParameter(doc, guid), false);

                SchedulableField sfD = sfList.FirstOrDefault(x => x.ParameterId == new ElementId(OA.BuiltInParameter.ALL_MODEL_IMAGE));
                ScheduleField field4 = vs.Definition.AddField(sfD);
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_shcedulecreated", Cs_PannelloSimplicity.cI) + vs.Name);
                return true;
            }
            catch (Exception e)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ErrorInCreating", Cs_PannelloSimplicity.cI) + "\n" + e.ToString());
                return false;
            }
        }
        internal FamilySymbol FindDefaultFamilySymbol(Document doc)
        {
            return Cs_Filtri.getRebarDetailSymbol_UltimaRelease(doc);
        }
        /// <summary>
        /// Adds the schedulable field whose parameter id matches param, with the given hidden flag;
        /// nothing is added when the schedule cannot show that parameter.
        /// </summary>
        public static void AddRegularFieldToSchedule(ViewSchedule schedule, SharedParameterElement param, bool hidden)
        {
            ScheduleDefinition definition = schedule.Definition;
            IList<SchedulableField> schedulableFields = schedule.Definition.GetSchedulableFields();
            SchedulableField sfN = schedulableFields.FirstOrDefault(x => x.ParameterId == param.Id);
            if (sfN != null)
            {
                ScheduleField field4 = definition.AddField(sfN);
                field4.IsHidden = hidden;
            }
        }
        /// <summary>
        /// Composes a mailto URI asking for offline activation: localized subject and body, the
        /// user name from CS_Licenza and a placeholder line for the code, %0D%0A being an encoded
        /// line break. The URI is passed to the shell, which opens the default mail client; nothing
        /// is sent automatically.
        /// </summary>
        internal void RichiediOffLine()
        {

            String mailToString = "mailto:support@vendor.example?";
            //subject
            mailToString += "subject=" + Cs_PannelloSimplicity.rm.GetString("MESSAGE_MailSubjectAskActivation", Cs_PannelloSimplicity.cI);
            //body
            string mailToStringBody = "&body=" + Cs_PannelloSimplicity.rm.GetString("MESSAGE_MailAskActivation", Cs_PannelloSimplicity.cI) + @"%0D%0A";
            mailToStringBody += "User = " + CS_Licenza.getUser() + @"%0D%0A";
            mailToStringBody += "Code = <" + Cs_PannelloSimplicity.rm.GetString("MESSAGE_MailAskCodice", Cs_PannelloSimplicity.cI) + @">%0D%0A";
            Process.Start(mailToString + mailToStringBody);
        }
        internal void DettagliLicenza()
        {
            using (FRM_DettagliLicenza frm = new FRM_DettagliLicenza())
            {
                frm.ShowDialog();
            }
        }
        internal void AttivaLicenza()
        {

            // When a local registration with days left exists, only its code is shown and the
            // activation form is not opened.
            if (CS_Variabili.licence.isLocalRegistered && CS_Variabili.licence.daysLeft > 0)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_AllReadtRegistered", Cs_PannelloSimplicity.cI) + "\n" + CS_Variabili.licence.code);
                return;
            }
            using (FRM_AttivaLicenza frm = new FRM_AttivaLicenza())
            {
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Returns whether dir exists; when it does not, the user is told which path is missing
        /// before false is returned.
        /// </summary>
        public static bool CheckPathDir(string dir)
        {
            if (!Directory.Exists(dir))
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_PathNotFound", Cs_PannelloSimplicity.cI) + dir);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes every rebar detail tag; a tag that cannot be deleted is reported and the loop
        /// goes on. Needs the caller's transaction.
        /// </summary>
        internal void RimuoviTutteEtichette(Document doc)
        {
            List<Element> tags = Cs_Filtri.getAllRebarDetailTags(doc);
            foreach (IndependentTag tag in tags)
            {
                try
                {
                    doc.Delete(tag.Id);
                }
                catch (Exception e)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ErrorInDeleting", Cs_PannelloSimplicity.cI) + tag.Id?.ToString() + "/n" + e.ToString());
                }
            }
        }
        /// <summary>
        /// Breaks the link of every detail by writing −1 into its link parameter; −1 is the invalid
        /// element id, so CheckUnLinked then lists these details as unlinked. Needs the caller's
        /// transaction.
        /// </summary>
        internal void RimuoviTuttiLink(Document doc)
        {
            var rebarDetaills = Cs_Filtri.getAllRebarDetails(doc);
            foreach (FamilyInstance rebarDetail in rebarDetaills)
            {
                Parameter p = rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento);
                try
                {
                    p.Set(-1);
                }
                catch (Exception e)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ErrorInModifing", Cs_PannelloSimplicity.cI) + rebarDetail.Id?.ToString() + "/n" + e.ToString());
                }
            }
        }
        /// <summary>
        /// Deletes every rebar detail instance, reporting each one that fails and continuing; needs
        /// the caller's transaction.
        /// </summary>
        internal void RimuoviTutto(Document doc)
        {
            List<FamilyInstance> rebarDetaills = Cs_Filtri.getAllRebarDetails(doc);
            foreach (FamilyInstance rebarDetail in rebarDetaills)
            {
                try
                {
                    doc.Delete(rebarDetail.Id);
                }
                catch (Exception e)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ErrorInDeleting", Cs_PannelloSimplicity.cI) + rebarDetail.Id?.ToString() + "/n" + e.ToString());
                }
            }
        }
        /// <summary>
        /// Collects details whose link cannot be read (a missing parameter included), points to no
        /// element, or points to something other than a Rebar, shows them in the result form, and
        /// returns true only when the form closes with OK.
        /// </summary>
        internal bool CheckUnLinked(Document doc, UIDocument uiDoc)
        {
            IList<FamilyInstance> rebarDetaills = Cs_Filtri.getAllRebarDetails(doc);
            List<FamilyInstance> unLinkedDetails = new List<FamilyInstance>();
            foreach (FamilyInstance rebarDetail in rebarDetaills)
            {
                int _ID;
                try
                {
                    _ID = rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger();
                }
                catch (Exception)
                {
                    unLinkedDetails.Add(rebarDetail);
                    continue;
                }

                Element rebar_ = doc.GetElement(new ElementId(_ID));

                if (rebar_ == null)
                {
                    unLinkedDetails.Add(rebarDetail);
                    continue;
                }
                if (rebar_.GetType() != typeof(Rebar))
                {
                    unLinkedDetails.Add(rebarDetail);
                    continue;
                }
            }
            using (FRM_checkResult frm = new FRM_checkResult(unLinkedDetails, doc, uiDoc))
            {
                var result = frm.ShowDialog();
                if (result == DialogResult.OK)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Tags, in the active view, each rebar detail that has no tag yet, using the tag type the
        /// user picks; cancelling the picker returns without changes. Tags go to each detail's
        /// location point through InserisciTagDettaglioArmatura, which reports its own errors.
        /// Needs the caller's transaction.
        /// </summary>
        internal void TagAll(Document doc)
        {
            var rebarDetaills = Cs_Filtri.getAllRebarDetails(doc);
            View v = doc.ActiveView;
            Element selectedSymbol;
            //cerc il symbol da asociare a ciascun rebar detail
            if (!ComboSelection(Cs_Filtri.getAllRebarDetailTagsSymbol(doc), Cs_PannelloSimplicity.rm.GetString("DLGName_tag", Cs_PannelloSimplicity.cI), out selectedSymbol)) return;
            FamilySymbol symbol = (FamilySymbol)selectedSymbol;
            if (symbol == null)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_TypeTagNotFound", Cs_PannelloSimplicity.cI));
                return;
            }
            foreach (FamilyInstance rd in rebarDetaills)
            {
                if (Cs_Filtri.getDetailTag(doc, rd) != null)
                {
                    continue;
                }
                Reference rebarDetailRef = new Reference(rd);
                LocationPoint lp = (LocationPoint)rd.Location;
                XYZ pnt = lp.Point;

                InserisciTagDettaglioArmatura(doc, symbol, pnt, rebarDetailRef, v);
            }
        }

        /// <summary>
        /// Places a detail for rebar beside the bar in the active view, redraws it from the bar and
        /// aligns it with ReorderOnetouch. Activation, placement, redraw and alignment each run in
        /// their own transaction, so a failed redraw or alignment rolls back only that step while
        /// the placed, linked detail remains.
        /// </summary>
        public void CheckAndAddDetailRebar(Document doc, Rebar rebar, FamilySymbol fs)
        {
            View v = doc.ActiveView;
            UIDocument _uidoc = new UIDocument(doc);

            if (fs.IsActive == false)
            {
                using (Transaction t = new Transaction(doc))
                {
                    t.Start("Activate Symbol");
                    fs.Activate();
                    t.Commit();
                }
            }
            FamilyInstance fi = null;


            using (Transaction t = new Transaction(doc))
            {
                if (t.Start("Inserisci esplose") == TransactionStatus.Started)
                {
                    BoundingBoxXYZ bb = rebar.get_BoundingBox(doc.ActiveView);
                    XYZ mC = bb.Max;
                    XYZ ine = bb.Min;
                    double lX = Math.Abs((mC - ine).DotProduct(v.RightDirection));
                    double lY = Math.Abs((mC - ine).DotProduct(v.UpDirection));

                    Element rebarHost = doc.GetElement(rebar.GetHostId());
                    XYZ whereEvaer = new XYZ();
                    // Offset from the bar's start: 1.2 times the bounding-box size along the
                    // view's right direction, or downward along the up direction for
                    // foundation-hosted bars; e.g. a bar 2 ft wide in the view puts the detail 2.4
                    // ft to its right.
                    if (rebarHost.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralColumns))
                    {
                        whereEvaer = v.RightDirection.Normalize() * lX * 1.2;
                    }
                    else if (rebarHost.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFoundation))
                    {
                        whereEvaer = -v.UpDirection.Normalize() * lY * 1.2;
                    }
                    else
                    {
                        whereEvaer = v.RightDirection.Normalize() * lX * 1.2;
                    }
                    OA.Curve cc = rebar.GetCenterlineCurves(false, false, true, MultiplanarOption.IncludeAllMultiplanarCurves, 0).FirstOrDefault();
                    XYZ pntRebar = new XYZ();
                    // Without any centerline curve the offset is measured from the model origin.
                    if (cc != null) pntRebar = cc.GetEndPoint(0);
                    try
                    {
                        fi = InserisciDettaglioArmatura(doc, rebar, fs, pntRebar + whereEvaer, v);
                    }
                    catch (Exception e)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), e.Message);
                    }

                    // Commit runs even when placement failed; fi then stays null and the following
                    // steps are skipped.
                    t.Commit();
                }
                else
                {
                    t.RollBack();
                }
            }
            if (fi != null)
            {
                using (Transaction t = new Transaction(doc))
                {
                    if (t.Start("Aggiorna") == TransactionStatus.Started)
                    {
                        try
                        {
                            AggiornaDettaglioBarra(doc, fi, rebar);
                            // Commits only if the redraw left the transaction open.
                            if (t.GetStatus() == TransactionStatus.Started) t.Commit();
                        }
                        catch (Exception)
                        {
                            t.RollBack();
                        }
                    }
                    else
                    {
                        t.RollBack();
                    }
                }
            }

            if (fi != null)
            {
                using (Transaction t = new Transaction(doc))
                {
                    if (t.Start("SpostaOneClick") == TransactionStatus.Started)
                    {
                        try
                        {
                            ReorderOnetouch(fi, _uidoc);
                            t.Commit();
                        }
                        catch (Exception)
                        {
                            t.RollBack();
                        }
                    }
                    else
                    {
                        t.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// Slides an unrotated detail so it lines up with its linked rebar's start point on one
        /// view axis, the axis on which the two are already closer. E.g. detail at (10, 3) and bar
        /// start at (2, 4) in view right/up terms: |dx| = 8, |dy| = 1, so the detail moves +1 up to
        /// (10, 4) and keeps its horizontal gap. Rotated details, missing links and links to
        /// non-rebars are left alone; bars not facing the view get a warning.
        /// </summary>
        public void ReorderOnetouch(Element elm, UIDocument uidoc)
        {
            if (elm.GetType() != typeof(FamilyInstance)) return;
            FamilyInstance rd = elm as FamilyInstance;
            LocationPoint lp = rd.Location as LocationPoint;
            XYZ pnt = lp.Point;
            double rot = lp.Rotation;
            if (rot != 0) return;

            XYZ viewDir = uidoc.ActiveView.ViewDirection;
            XYZ viewRight = uidoc.ActiveView.RightDirection;
            XYZ viewUp = uidoc.ActiveView.UpDirection;
            double _x = pnt.DotProduct(viewRight);
            double _y = pnt.DotProduct(viewUp);
            Parameter par = rd.get_Parameter(Cs_Costanti.GUIDE_IDelemento);
            if (par == null) return;
            ElementId _lD = new ElementId(par.AsInteger());
            Element _l1 = uidoc.Document.GetElement(_lD);
            if (_l1.GetType() != typeof(Rebar)) return;
            Rebar rb = _l1 as Rebar;
            XYZ nor = rb.GetShapeDrivenAccessor().Normal;
            if (!nor.IsAlmostEqualTo(viewDir) && !nor.IsAlmostEqualTo(-1 * viewDir))
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_notNormalToDetailView", Cs_PannelloSimplicity.cI));
                return;
            }

            OA.Curve cc = rb.GetCenterlineCurves(false, false, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).FirstOrDefault();
            XYZ pntFromCC = cc.GetEndPoint(0);
            double __x = pntFromCC.DotProduct(viewRight);
            double __y = pntFromCC.DotProduct(viewUp);
            XYZ wof;
            if (Math.Abs(_x - __x) < Math.Abs(_y - __y)) wof = viewRight * (-_x + __x); else wof = viewUp * (-_y + __y);
            rd.Location.Move(wof);

        }

        /// <summary>
        /// Shows the picker over oggetti with prompt testo; returns true with the chosen element
        /// only on OK, otherwise false with elm null.
        /// </summary>
        public bool ComboSelection(List<Element> oggetti, string testo, out Element elm)
        {
            elm = null;
            using (UserComboSelection frm = new UserComboSelection(oggetti, testo))
            {
                frm.ShowDialog();
                if (frm.DialogResult == DialogResult.OK)
                {
                    elm = frm.elementoSelezionato;
                    return true;
                }
                else return false;
            }
        }

        /// <summary>
        /// Redraws one detail from its rebar in three guarded stages: the detail symbol's release
        /// parameter must equal LAST_RELEASE, CS_ModificaDettagli is built, and AggironaBarra runs
        /// with the mid-plane flag taken from the segment-dimension setting. Any stage failure is
        /// appended to Lst_exception and rethrown as a plain Exception, so callers only learn that
        /// it failed and read the reason from the list. Needs the caller's transaction.
        /// </summary>
        public void AggiornaDettaglioBarra(Document doc, FamilyInstance dettaglio, Rebar rebar)
        {
            try
            {
                Parameter param = dettaglio.Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE);
                bool isLatestRelease = param.AsString().Equals(Resources.LAST_RELEASE);
                // An old-release symbol is recorded as RebarDetailException with notUpdateIssues
                // and stops the update before any geometry changes; a missing release parameter is
                // recorded as well through the generic branch.
                if (!isLatestRelease) throw new RebarDetailException(dettaglio.Id, RebarDetailException.notUpdateIssues);
            }
            catch (Exception e1)
            {
                if (e1.GetType() == typeof(RebarDetailException))
                {
                    RebarDetailException e2 = e1 as RebarDetailException;
                    Lst_exception.Add(e2);
                    throw new Exception();
                }
                Lst_exception.Add(e1);
                throw new Exception();
            }
            CS_ModificaDettagli modificaDettaglio;
            try
            {
                modificaDettaglio = new CS_ModificaDettagli(doc, dettaglio, rebar);
            }
            catch (Exception e1)
            {
                if (e1.GetType() == typeof(RebarDetailException))
                {
                    Lst_exception.Add((RebarDetailException)e1 as RebarDetailException);
                    throw new Exception();
                }
                Lst_exception.Add(e1);
                throw new Exception();

            }
            try
            {
                modificaDettaglio.AggironaBarra(CS_Variabili.rebarSegmentDimensionType == Cs_Costanti.SegmentDimensionMidPlane);
            }
            catch (Exception e1)
            {
                if (e1.GetType() == typeof(RebarDetailException))
                {
                    RebarDetailException e2 = e1 as RebarDetailException;
                    Lst_exception.Add(e2);
                    throw new Exception();
                }
                Lst_exception.Add(e1);
                throw new Exception();
            }
        }

        /// <summary>
        /// Registers the shared updater, created on first use with addInId, and adds its trigger;
        /// any exception gives false.
        /// </summary>
        public bool RegisterUpdater(AddInId addInId)
        {
            try
            {
                if (updater == null)
                    updater = new FamilyInstanceUpdater(addInId);
                UpdaterRegistry.RegisterUpdater(updater);
                var rebarCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Rebar);
                var floorCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Floors);
                var foundationCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_StructuralFoundation);
                var walltCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_Walls);
                var frameCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_StructuralFraming);
                var slabEdgeCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_EdgeSlab);
                var colCategoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_StructuralColumns);
                IList<ElementFilter> listFilter = new List<ElementFilter>();
                listFilter.Add(floorCategoryFilter);
                listFilter.Add(foundationCategoryFilter);
                listFilter.Add(walltCategoryFilter);
                listFilter.Add(frameCategoryFilter);
                listFilter.Add(slabEdgeCategoryFilter);
                listFilter.Add(colCategoryFilter);

                _ = new LogicalOrFilter(listFilter);

                // The trigger watches the Rebar category only, for every change type.
                UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), rebarCategoryFilter, Element.GetChangeTypeAny());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Unregisters the updater whose id comes from a new FamilyInstanceUpdater built with the
        /// active add-in id, and keeps that new object in the shared field. Returns true when no
        /// exception occurred, which AggiornaTuttiRebarset uses to decide whether to register
        /// again.
        /// </summary>
        public bool UnregisterUpdater(Document doc)
        {
            try
            {
                updater = new FamilyInstanceUpdater(doc.Application.ActiveAddInId);
                UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Picks one element through RebarSelectionFilter and casts it to Rebar; Esc makes
        /// PickObject throw rather than return.
        /// </summary>
        public Rebar SelectIstanzaRebar(Document doc)
        {
            UIDocument uidoc = new UIDocument(doc);
            Selection sel = uidoc.Selection;
            Reference selRef;
            ISelectionFilter isf = new RebarSelectionFilter();
            selRef = sel.PickObject(ObjectType.Element, isf, Cs_PannelloSimplicity.rm.GetString("MESSAGE_SelectRebar", Cs_PannelloSimplicity.cI));
            Element selectEl = doc.GetElement(selRef);
            return (Rebar)selectEl;
        }
        /// <summary>
        /// Activates the symbol if needed, places a view-specific instance at pnt in specificView
        /// and stores the rebar id in it. Errors are shown to the user and give null; the caller's
        /// transaction is required.
        /// </summary>
        public FamilyInstance InserisciDettaglioArmatura(Document doc, Rebar rebar, FamilySymbol sym, XYZ pnt, View specificView)
        {
            try
            {
                if (sym.IsActive == false) sym.Activate();
                FamilyInstance reb1 = doc.Create.NewFamilyInstance(pnt, sym, specificView);
                LinkDetailToRebar(reb1, rebar);
                return reb1;
            }
            catch (Exception e)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), e.Message);
                return null;
            }
        }
        /// <summary>
        /// Tags the detail reference by category in specificView with a free-ended leader: leader
        /// end on pnt, elbow 1.5 ft up along the view, head 1.5 ft left of the elbow, e.g. pnt at
        /// (0, 0) in view right/up gives elbow (0, 1.5) and head (−1.5, 1.5). A given sym replaces
        /// the default tag type; errors are shown and give false.
        /// </summary>
        public bool InserisciTagDettaglioArmatura(Document doc, FamilySymbol sym, XYZ pnt, Reference dettaglio, View specificView)
        {
            try
            {
                XYZ ydir = specificView.UpDirection;
                XYZ xdir = specificView.RightDirection;

                double ElbowDist = 1.5; // Distance above rebar detail that leader bends
                XYZ ElbowPoint = pnt.Add(ElbowDist * ydir);
                XYZ TheadPoint = ElbowPoint.Add(-ElbowDist * xdir);
                IndependentTag tag = IndependentTag.Create(doc, specificView.Id, dettaglio, true, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, pnt);

                if (sym != null)
                {
                    tag.ChangeTypeId(sym.Id);
                }
                tag.LeaderEndCondition = LeaderEndCondition.Free;
                tag.LeaderEnd = pnt;
                tag.LeaderElbow = ElbowPoint;
                tag.TagHeadPosition = TheadPoint;
                return true;
            }
            catch (Exception e)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), e.Message);
                return false;
            }
        }
        /// <summary>
        /// Stores the rebar's integer id in the detail's link parameter, which the other methods
        /// read to find the bar; a detail without that parameter is left unchanged, and true is
        /// returned in every case.
        /// </summary>
        public bool LinkDetailToRebar(FamilyInstance dettaglio, Rebar rebar)
        {
            Parameter par = dettaglio.get_Parameter(Cs_Costanti.GUIDE_IDelemento);
            if (par != null) par.Set(rebar.Id.IntegerValue);
            return true;
        }
        /// <summary>
        /// Lets the user pick a detail and then a rebar, links them and redraws the detail in one
        /// transaction. An exception from AggiornaDettaglioBarra is not caught here, so the
        /// transaction is disposed without commit and the link is rolled back with the redraw.
        /// </summary>
        public void CollegaDettaglio(Document doc)
        {
            Reference dettaglio = SelectDettaglioRebar(doc);
            Element elem2 = doc.GetElement(dettaglio);
            FamilyInstance rebarDetail = (FamilyInstance)elem2;
            if (rebarDetail == null)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_notValidDetail", Cs_PannelloSimplicity.cI));
                return;
            }
            Rebar rebar = SelectIstanzaRebar(doc);
            if (rebar == null)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_Text2", Cs_PannelloSimplicity.cI));
                return;
            }
            using (Transaction t = new Transaction(doc))
            {
                if (t.Start("Collega Dettaglio") == TransactionStatus.Started)
                {
                    LinkDetailToRebar(rebarDetail, rebar);
                    AggiornaDettaglioBarra(doc, rebarDetail, rebar);
                    t.Commit();
                }
                else
                {
                    t.RollBack();
                }
            }
        }
        /// <summary>
        /// Returns the user's pick among elements accepted by DettaglioBarraSelectionFilter; Esc
        /// makes PickObject throw.
        /// </summary>
        public Reference SelectDettaglioRebar(Document doc)
        {
            UIDocument uidoc = new UIDocument(doc);
            Selection sel = uidoc.Selection;
            Reference selRef;
            ISelectionFilter isf = new DettaglioBarraSelectionFilter();
            selRef = sel.PickObject(ObjectType.Element, isf, Cs_PannelloSimplicity.rm.GetString("MESSAGE_SelectDetail", Cs_PannelloSimplicity.cI));

            return selRef;
        }

        /// <summary>
        /// Renders a PNG for each rebar's shape-and-hooks combination, imports it as an image type
        /// and assigns it to the image parameter of every detail linked to that rebar, all in one
        /// transaction. Rebars are grouped by shape; within a group every combination is
        /// regenerated until the first successful render, after which only combinations without an
        /// image type are rendered. Esc stops between shape groups and the work done so far is
        /// still committed.
        /// </summary>
        public void AggiornaImmagini(Document doc)
        {

            string specialPath = doc.PathName.Replace(doc.Title + ".rvt", "");
            specialPath = specialPath + "image";

            IList<Rebar> reb = Cs_Filtri.getAllRebar(doc);
            IList<IGrouping<ElementId, Rebar>> shpeRebar = reb.GroupBy(e => e.GetShapeId()).ToList();
            using (FRM_ProgressBar _progress = new FRM_ProgressBar())
            {
                _progress.TopMost = true;
                _progress.setProgressMax(shpeRebar.Count);
                int max = shpeRebar.Count;
                _progress.setLabelTxt("Rebar shape " + 0 + " of " + max);
                _progress.Show();
                _progress.Refresh();
                MyMessageFilter msgF = new MyMessageFilter();
                System.Windows.Forms.Application.AddMessageFilter(msgF);
                int _i = 0;
                using (Transaction t = new Transaction(doc))
                {
                    t.Start("Image creator");
                    foreach (IGrouping<ElementId, Rebar> r in shpeRebar)
                    {

                        var rshId = r.Key;
                        var rsh = doc.GetElement(rshId) as RebarShape;
                        bool bb = true;
                        foreach (var rr in r)
                        {
                            var hookStart = doc.GetElement(rr.GetHookTypeId(0)) as RebarHookType;
                            var hookEnd = doc.GetElement(rr.GetHookTypeId(1)) as RebarHookType;
                            String imgName = rsh.Name;
                            if (hookStart != null) imgName += "_" + hookStart.Name;
                            // Image name: shape name plus _hook name for each hook present, with
                            // characters invalid in file names replaced by _; e.g. shape S1 with
                            // only an end hook H90 gives S1_H90.
                            if (hookEnd != null) imgName += "_" + hookEnd.Name;

                            foreach (char c in Path.GetInvalidFileNameChars())
                            {
                                imgName = imgName.Replace(c.ToString(), "_");
                            }
                            // Existing image types are matched by their name minus its last 4
                            // characters, the length of the .png extension added below.
                            ImageType imT =
                             new FilteredElementCollector(doc).OfClass(typeof(ImageType)).Cast<ImageType>().Where(
                             e => e.Name.Remove(e.Name.Length - 4) == imgName).ToList().FirstOrDefault();

                            if (bb || imT == null)
                            {
                                Bitmap bmpRs = CS_Grafica.CreteRebarShapeImage(rr);
                                // Images are written under the user's application-data folder and
                                // imported from there; saving overwrites any earlier file of the
                                // same name.
                                String imgPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Local\Autodesk\Revit\Simplicity\";
                                if (!Directory.Exists(imgPath)) Directory.CreateDirectory(imgPath);
                                imgPath += imgName + ".png";
                                try
                                {
                                    bmpRs.Save(imgPath, ImageFormat.Png);
                                    // The old image type is deleted only after the new file was
                                    // saved, then recreated from that file, so the details updated
                                    // below point to the fresh image.
                                    if (imT != null) doc.Delete(imT.Id);
                                    imT = ImageType.Create(doc, new ImageTypeOptions(imgPath, false, ImageTypeSource.Import));
                                    // Once one render in the group succeeded, further combinations
                                    // in the group are rendered only when no image type with their
                                    // name exists.
                                    bb = false;
                                }
                                catch (Exception)
                                {

                                }
                            }
                            IList<FamilyInstance> ff = Cs_Filtri.getAllRebarDetailFromLinkedID(doc, rr.Id).Cast<FamilyInstance>().ToList();
                            foreach (FamilyInstance detail in ff)
                            {
                                Parameter parIMG = detail.get_Parameter(OA.BuiltInParameter.ALL_MODEL_IMAGE);
                                parIMG.Set(imT.Id);
                            }

                        }


                        _i++;

                        _progress.aggiornaBarra(_i);
                        _progress.setLabelTxt("Rebarshape " + _i + " of " + max);
                        _progress.Refresh();
                        System.Windows.Forms.Application.DoEvents();
                        if (msgF.bCanceled)
                        {
                            break;
                        }
                    }
                    t.Commit();
                }
                System.Windows.Forms.Application.RemoveMessageFilter(msgF);
            }
        }

        /// <summary>
        /// Redraws every rebar detail, first offering to resume when a previous run was cancelled.
        /// Exceptions from the redraw are swallowed.
        /// </summary>
        public void AggiornaTuttiDettaglibarre(Document doc)
        {
            List<FamilyInstance> rebarDetts = Cs_Filtri.getAllRebarDetails(doc);
            if (lastUpdatedDetailBeforeEsc > 0)
            {
                TaskDialog dl = new TaskDialog(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI));
                dl.MainContent = Cs_PannelloSimplicity.rm.GetString("MESSAGE_UpdatingWasStopped", Cs_PannelloSimplicity.cI);
                dl.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Cs_PannelloSimplicity.rm.GetString("MESSAGE_continue", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_continue_fromLastStop", Cs_PannelloSimplicity.cI));
                dl.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Cs_PannelloSimplicity.rm.GetString("MESSAGE_restart", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_restart", Cs_PannelloSimplicity.cI));
                dl.CommonButtons = TaskDialogCommonButtons.Close;
                TaskDialogResult result = dl.Show();
                // Restart sets the start index to 0; any other answer, closing included, resumes,
                // with the index clamped to the last detail in case details were removed since,
                // e.g. saved 120 with 100 details gives 99.
                if ((int)result == (int)TaskDialogResult.CommandLink2)
                    lastUpdatedDetailBeforeEsc = 0;
                else lastUpdatedDetailBeforeEsc = Math.Min(rebarDetts.Count - 1, lastUpdatedDetailBeforeEsc);
            }
            try
            {
                AggiornaDettaglibarre(doc, rebarDetts);

            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Runs the shrinking variant of the detail redraw on each detail, one transaction per
        /// detail; errors of one detail are swallowed and its transaction is still committed.
        /// </summary>
        public void AggiornaDettaglibarreRiduciDimensioni(Document doc, List<FamilyInstance> rebarDetts)
        {
            for (int i = 0; i < rebarDetts.Count; i++)
            {
                using (Transaction t = new Transaction(doc))
                {
                    t.Start("Rimpicc");
                    FamilyInstance rebarDetail = rebarDetts[i];
                    Element elem = doc.GetElement(new ElementId(rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger()));
                    if (!(elem is Rebar)) continue;
                    Rebar rebar = (Rebar)elem;

                    try
                    {
                        CS_ModificaDettagli modificaDettaglio = new CS_ModificaDettagli(doc, rebarDetail, rebar);
                        modificaDettaglio.AggironaBarraRimpicciolisci();
                    }
                    catch (Exception)
                    {

                    }
                    t.Commit();
                }
            }
        }

        /// <summary>
        /// Main batch redraw: ensures the detail family carries the rebar's shared parameters, then
        /// redraws details from the resume index on, each in its own transaction with a failures
        /// preprocessor, followed by a second transaction that puts the detail's tag head back. All
        /// transactions belong to one group assimilated into a single undo step. Esc saves the
        /// current index for resuming; collected failures and exceptions are listed at the end
        /// unless stopBoringMe is set.
        /// </summary>
        public void AggiornaDettaglibarre(Document doc, List<FamilyInstance> rebarDetts)
        {

            CheckAndAddFamilyParameter(doc);
            bool stopped = false;

            using (FRM_ProgressBar _frm = new FRM_ProgressBar())
            {
                _frm.TopMost = true;
                _frm.setProgressMax(rebarDetts.Count);
                _frm.setLabelTxt("Detail " + 1 + " of " + rebarDetts.Count());
                _frm.Show();
                _frm.Refresh();

                Lst_failur.Clear();
                Lst_exception.Clear();

                MyMessageFilter msgF = new MyMessageFilter();
                System.Windows.Forms.Application.AddMessageFilter(msgF);
                IndependentTag tag;
                XYZ relocT = null;

                TransactionGroup transactionGroup = new TransactionGroup(doc);
                try
                {
                    transactionGroup.Start("Aggiorna");
                    for (int i = lastUpdatedDetailBeforeEsc; i < rebarDetts.Count; i++)
                    {
                        FamilyInstance rebarDetail = rebarDetts[i];
                        Element elem = doc.GetElement(new ElementId(rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger()));
                        // The tag head position is saved before the redraw so the follow-up
                        // transaction can restore it.
                        tag = Cs_Filtri.getDetailTag(doc, rebarDetail);
                        if (tag != null) relocT = tag.TagHeadPosition;
                        using (Transaction t = new Transaction(doc))
                        {
                            try
                            {
                                FailureHandlingOptions failOpt = t.GetFailureHandlingOptions();
                                failOpt.SetClearAfterRollback(true);
                                failOpt.SetFailuresPreprocessor(new DetailChangeFailurOption());
                                t.SetFailureHandlingOptions(failOpt);
                                t.Start("AggiornaTutto");
                                // A detail linked to something other than a rebar leaves the using
                                // block through continue, and its started transaction is rolled
                                // back on disposal.
                                if (!(elem is Rebar)) continue;
                                Rebar rebar = (Rebar)elem;
                                try
                                {
                                    AggiornaDettaglioBarra(doc, rebarDetail, rebar);
                                }
                                catch (Exception)
                                {

                                }
                                _frm.aggiornaBarra(i + 1);
                                _frm.setLabelTxt("Detail " + i + " of " + rebarDetts.Count());
                                _frm.Refresh();
                                System.Windows.Forms.Application.DoEvents();
                                if (msgF.bCanceled)
                                {
                                    // On Esc the index is saved and the loop leaves before Commit,
                                    // so this detail's changes are rolled back and a resumed run
                                    // redoes it first.
                                    lastUpdatedDetailBeforeEsc = i;
                                    stopped = true;
                                    break;
                                }
                                else
                                {
                                    // A pass that is not cancelled clears the resume index, so a
                                    // completed run starts from 0 next time.
                                    if (!stopped) lastUpdatedDetailBeforeEsc = 0;
                                }
                                t.Commit();
                            }
                            catch (Exception)
                            {
                                t.RollBack();
                            }
                        }
                        using (Transaction t = new Transaction(doc))
                        {
                            try
                            {
                                t.Start("Aggirona tag");
                                // Restores the saved tag head; with no tag this assignment throws
                                // and the transaction is rolled back.
                                tag.TagHeadPosition = relocT;
                                t.Commit();
                            }
                            catch (Exception)
                            {
                                t.RollBack();
                            }
                        }
                    }

                    // Assimilate merges every committed transaction of the run into one undo
                    // entry; if an exception skips it, disposing the started group in finally
                    // rolls the whole run back.
                    transactionGroup.Assimilate();
                }
                finally
                {
                    transactionGroup?.Dispose();
                }

                System.Windows.Forms.Application.RemoveMessageFilter(msgF);
                _frm.Visible = false;
            }

            if ((Lst_failur.Count + Lst_exception.Count) > 0 && !stopBoringMe)
            {
                using (FRM_FailureList frm = new FRM_FailureList(Lst_failur, Lst_exception, doc))
                {
                    frm.ShowDialog();

                }
            }


        }

        /// <summary>
        /// Adds to the latest-release detail family every shared parameter that the document's
        /// first rebar has and the family lacks, except H1, H2, J, K and R. Missing definitions are
        /// created in the ExternalParameter group of the add-in's shared parameter file with the
        /// rebar parameter's data type, added to the family as instance parameters under Geometry,
        /// and the family is loaded back into doc. Without that group nothing changes; a parameter
        /// that fails is skipped.
        /// </summary>
        public void CheckAndAddFamilyParameter(Document doc)
        {
            OA.Family fam = Cs_Filtri.getRebarDetailSymbol_UltimaRelease(doc).Family;
            Document familyDoc = doc.EditFamily(fam);
            Rebar firstRebar = Cs_Filtri.getAllRebar(doc).FirstOrDefault();
            IList<string> excludedNames = new List<string>() { "H1", "H2", "J", "K", "R" };
            // Only shared parameters of elements whose category name reads Structural Rebar are
            // considered, and each is compared with the family by name.
            IList<Parameter> sharedRebarParams = firstRebar.Parameters.Cast<Parameter>().Where(e => e.IsShared && e.Element.Category.Name == "Structural Rebar" && fam.LookupParameter(e.Definition.Name) == null && !excludedNames.Contains(e.Definition.Name)).ToList();
            IList<Parameter> missingParams = sharedRebarParams.Where(e => fam.LookupParameter(e.Definition.Name) == null).ToList();
            if (missingParams.Count > 0)
            {
                string fileName = CS_FileUtility.GetSharedParameterFile();
                doc.Application.SharedParametersFilename = fileName;
                DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
                DefinitionGroups definitionGroups = definitionFile.Groups;
                DefinitionGroup externalGroup = definitionGroups.get_Item("ExternalParameter");
                // The group must already exist in the shared parameter file; it is never created
                // here.
                if (externalGroup == null) return;
                using (Transaction t = new Transaction(familyDoc))
                {
                    if (t.Start("createFamilies") == TransactionStatus.Started)
                    {
                        foreach (Parameter p in missingParams)
                        {
                            try
                            {
                                ExternalDefinition extDef = externalGroup.Definitions.FirstOrDefault(d => (d as ExternalDefinition).Name == p.Definition.Name) as ExternalDefinition;
                                if (extDef == null)
                                {
                                    // Creating a definition writes it into the shared parameter
                                    // file, so later runs find it there.
                                    externalGroup.Definitions.Create(new ExternalDefinitionCreationOptions(p.Definition.Name, p.Definition.GetDataType()));
                                }
                                extDef = externalGroup.Definitions.FirstOrDefault(d => (d as ExternalDefinition).Name == p.Definition.Name) as ExternalDefinition;
                                familyDoc.FamilyManager.AddParameter(extDef, BuiltInParameterGroup.PG_GEOMETRY, true);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // The edited family is loaded back into doc through CustomFamilyLoadOption
                        // before the family transaction commits.
                        familyDoc.LoadFamily(doc, new CustomFamilyLoadOption());
                        t.Commit();
                    }
                    else t.RollBack();
                }
            }
        }
        /// <summary>
        /// Batch redraw that opens no transaction of its own, so the caller's must be running. Esc
        /// saves the resume index as in AggiornaDettaglibarre and a full pass resets it to 0;
        /// collected failures and exceptions are listed unless stopBoringMe is set.
        /// </summary>
        public void AggiornaDettaglibarreUpdater(Document doc, List<FamilyInstance> rebarDetts)
        {
            bool stopped = false;

            using (FRM_ProgressBar _frm = new FRM_ProgressBar())
            {
                // The progress form is shown only for more than 200 details; smaller runs proceed
                // without a visible form.
                if (rebarDetts.Count > 200) _frm.Show();
                _frm.TopMost = true;
                _frm.setProgressMax(rebarDetts.Count);

                Lst_failur.Clear();
                Lst_exception.Clear();

                MyMessageFilter msgF = new MyMessageFilter();
                System.Windows.Forms.Application.AddMessageFilter(msgF);
                for (int i = lastUpdatedDetailBeforeEsc; i < rebarDetts.Count; i++)
                {
                    FamilyInstance rebarDetail = rebarDetts[i];
                    Element elem = doc.GetElement(new ElementId(rebarDetail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger()));
                    if (!(elem is Rebar)) continue;
                    Rebar rebar = (Rebar)elem;
                    try
                    {
                        AggiornaDettaglioBarra(doc, rebarDetail, rebar);
                    }
                    catch (Exception)
                    {
                    }

                    _frm.aggiornaBarra(i);
                    _frm.setLabelTxt("Detail " + i + " of " + rebarDetts.Count());
                    _frm.Refresh();
                    System.Windows.Forms.Application.DoEvents();
                    if (msgF.bCanceled)
                    {
                        lastUpdatedDetailBeforeEsc = i;
                        stopped = true;
                        break;
                    }


                }
                if (!stopped) lastUpdatedDetailBeforeEsc = 0;
                System.Windows.Forms.Application.RemoveMessageFilter(msgF);

                _frm.Visible = false;

            }

            if ((Lst_failur.Count + Lst_exception.Count) > 0 && !stopBoringMe)
            {
                using (FRM_FailureList frm = new FRM_FailureList(Lst_failur, Lst_exception, doc))
                {
                    frm.TopMost = true;
                    frm.ShowDialog();
                }
            }

        }

        /// <summary>
        /// Lets the user pick a detail and tags it in the active view with sym. A sketch plane
        /// through the view origin, normal to the view direction, becomes the view's work plane
        /// first. Needs the caller's transaction.
        /// </summary>
        public bool AddTag(Document doc, FamilySymbol sym)
        {

            View v = doc.ActiveView;
            Reference dettaglio = SelectDettaglioRebar(doc);
            FamilyInstance rebarDetail = doc.GetElement(dettaglio) as FamilyInstance;
            if (dettaglio == null)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_Text2", Cs_PannelloSimplicity.cI));
                return false;
            }

            // Create a sketch plane to locate the RebarDetail

            Plane geomPlane = Plane.CreateByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            SketchPlane sketch = SketchPlane.Create(doc, geomPlane);
            doc.ActiveView.SketchPlane = sketch;

            LocationPoint lp = (LocationPoint)rebarDetail.Location;
            XYZ pnt = lp.Point;
            InserisciTagDettaglioArmatura(doc, sym, pnt, dettaglio, v);

            return true;
        }




        /// <summary>
        /// Returns the text between [&lt;par] and [par&gt;], 6 being the opening marker's length;
        /// e.g. "[&lt;par]Len[par&gt;]" gives Len. Missing markers make Substring throw.
        /// </summary>
        public string GetParamNameFromScript(string script)
        {
            return script.Substring(script.IndexOf("[<par]") + 6, script.IndexOf("[par>]") - script.IndexOf("[<par]") - 6);
        }
    }
}
