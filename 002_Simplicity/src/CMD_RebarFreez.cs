/*
 * Records a frozen snapshot of rebar geometry in shared parameters: a freeze flag, the start point
 * of the bar's centerline, and a copy of each length and angle shape parameter under its name with
 * "_Freezed" appended. Execute works on the selected plain Rebar elements, or on all rebar in the
 * document when nothing is selected, and calls Freez for each one inside one transaction. Freez
 * binds any missing parameter on the fly through two CreaSharedParameter overloads. One binds by
 * GUID for the fixed flag and coordinates, and the other by name for the per-shape copies, adding
 * them to the group when absent.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Simplicity
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CMD_RebarFreez : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarViewSolid")) { return Result.Failed; }
            CS_ModuloComandi comandi = new CS_ModuloComandi();

            //Revit Document
            Document doc = commandData.Application.ActiveUIDocument.Document;

            List<Rebar> barreSelected = new List<Rebar>();
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            IList<ElementId> lista = uiDoc.Selection.GetElementIds().ToList();
            // An empty selection means the rebar of the whole document is processed, with no
            // confirmation asked.
            if (lista.Count == 0)
            {
                barreSelected = new List<Rebar>(new FilteredElementCollector(doc)
                    .OfClass(typeof(Rebar))
                    .Cast<Rebar>()).ToList();
            }
            else
            {
                // The exact type comparison drops non-rebar elements and any Rebar subclass from
                // the selection.
                lista = lista.Where(r => doc.GetElement(r).GetType() == typeof(Rebar)).ToList();

                foreach (ElementId id in lista)
                    barreSelected.Add(doc.GetElement(id) as Rebar);
            }
            using (Transaction trans = new Transaction(doc))
            {
                TransactionStatus status = trans.Start("Freez");

                if (status == TransactionStatus.Started)
                {
                    foreach (Rebar bar in barreSelected)
                    {
                        // A bar that throws is skipped. Whatever parameters it had already written
                        // before the exception stay in the transaction and are committed with the
                        // others.
                        try
                        {
                            Freez(bar, doc);
                        }
                        catch (Exception e)
                        {
                            continue;
                        }
                    }

                    trans.Commit();
                }
                else
                {
                    trans.RollBack();
                }
            }

            // Succeeded is returned even when the transaction could not start and nothing was
            // written.
            return Result.Succeeded;
        }

        private void Freez(Rebar rebar, Document doc)
        {
            RebarShape shape = doc.GetElement(rebar.GetShapeId()) as RebarShape;
            RebarShapeDefinitionBySegments rebarDef = shape.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;

            IList<Parameter> rebarParams = Cs_Filtri.getAllRebarSharedParameter(doc, rebar);

            //guardo se esiste il parametro condiviso False/True del freeze
            Parameter freezed = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarFreezed);
            Parameter x0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarX0Freezed);
            Parameter y0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarY0Freezed);
            Parameter z0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarZ0Freezed);

            // get_Parameter returns null while the GUID is not bound to the Rebar category; once
            // it is bound, reading again on the same element returns the new parameter. Binding at
            // this point works because Freez runs inside Execute's open transaction.
            if (freezed == null)
            {
                CreaSharedParameter(Cs_Costanti.GUIDE_RebarFreezed, doc);
                freezed = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarFreezed);
            }

            if (x0 == null)
            {
                CreaSharedParameter(Cs_Costanti.GUIDE_RebarX0Freezed, doc);
                x0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarX0Freezed);
            }
            if (y0 == null)
            {
                CreaSharedParameter(Cs_Costanti.GUIDE_RebarY0Freezed, doc);
                y0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarY0Freezed);
            }
            if (z0 == null)
            {
                CreaSharedParameter(Cs_Costanti.GUIDE_RebarZ0Freezed, doc);
                z0 = rebar.get_Parameter(Cs_Costanti.GUIDE_RebarZ0Freezed);
            }

            freezed.Set(1);
            // Takes the start point of the first centerline curve of the bar at position 0, with
            // hooks and bend radii suppressed and only planar curves included. The coordinates are
            // stored in Revit internal units (feet).
            XYZ inizioAssi = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).FirstOrDefault().GetEndPoint(0);
            x0.Set(inizioAssi.X);
            y0.Set(inizioAssi.Y);
            z0.Set(inizioAssi.Z);


            // Only constraints that carry a numeric length or angle are copied, and each one names
            // its shape parameter through GetParamId.
            for (int i = 0; i < rebarDef.NumberOfSegments; i++)
            {
                IList<RebarShapeConstraint> constraints = rebarDef.GetSegment(i).GetConstraints();
                foreach (var c in constraints)
                {
                    if (c.GetType() == typeof(RebarShapeConstraintSegmentLength) ||
                       c.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength) ||
                       c.GetType() == typeof(RebarShapeConstraintAngleFromFixedDir))
                    {
                        ElementId paramID = c.GetParamId();
                        // The shape parameter is found by matching its ElementId among all
                        // parameters of the bar.
                        Parameter param = rebar.Parameters.Cast<Parameter>().Select(p => p).ToList().Where(p_ => p_.Id == paramID).FirstOrDefault();
                        // For a shape parameter named B the copy is B_Freezed. It is created with
                        // the same data type, so a length is stored as a length and an angle as an
                        // angle.
                        string pName = param.Definition.Name + "_Freezed";
                        Parameter newParam = rebar.Parameters.Cast<Parameter>().Select(p => p).ToList().Where(p_ => p_.Definition.Name == pName).FirstOrDefault();
                        if (newParam == null)
                            CreaSharedParameter(pName, param.Definition.GetDataType(), doc);

                        // The lookup is repeated because a binding just added is only visible on
                        // the element after CreaSharedParameter has run. If the copy is still
                        // absent, the constraint is skipped.
                        newParam = rebar.Parameters.Cast<Parameter>().Select(p => p).ToList().Where(p_ => p_.Definition.Name == pName).FirstOrDefault();
                        if (newParam == null)
                            continue;

                        // AsDouble returns the value in internal units, so a bar where B is 0.5 ft
                        // stores 0.5 in B_Freezed.
                        newParam.Set(param.AsDouble());
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same route as the GUID overload, but matches the definition by name. When
        /// the group has none, it creates one there as visible and user-modifiable with the given
        /// data type, which writes the new definition into the shared parameter file itself.
        /// </summary>
        private void CreaSharedParameter(string pName, ForgeTypeId ptype, Document doc)
        {
            string beamPATH = CS_FileUtility.GetSharedParameterFile();
            doc.Application.SharedParametersFilename = beamPATH;
            //Creo il file di parametri condivisi
            DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
            DefinitionGroups definitionGroups = definitionFile.Groups;
            DefinitionGroup definitionGroup = definitionGroups.get_Item("RebarFreezParameter");

            Definition parametro = definitionGroup.Definitions.Select(d => d).FirstOrDefault(d => (d as ExternalDefinition).Name == pName);
            if (parametro == null)
            {
                //creo una definizione per il parametro
                ExternalDefinitionCreationOptions option = new ExternalDefinitionCreationOptions(pName, ptype);
                option.Visible = true;
                option.UserModifiable = true;
                parametro = definitionGroup.Definitions.Create(option);
            }

            //Creo il categories -
            Category category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar);
            CategorySet categorySet = doc.Application.Create.NewCategorySet();
            categorySet.Insert(category);

            //Associazioni
            Autodesk.Revit.DB.InstanceBinding instanceBinding = doc.Application.Create.NewInstanceBinding(categorySet);
            doc.ParameterBindings.Insert(parametro, instanceBinding, BuiltInParameterGroup.PG_DATA);
        }


        /// <summary>
        /// The definition is matched by GUID and never created, so the flag and coordinate
        /// definitions must already be in the RebarFreezParameter group of the file returned by
        /// CS_FileUtility.
        /// </summary>
        private void CreaSharedParameter(Guid guid, Document doc)
        {
            string beamPATH = CS_FileUtility.GetSharedParameterFile();
            doc.Application.SharedParametersFilename = beamPATH;
            //Creo il file di parametri condivisi
            DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
            DefinitionGroups definitionGroups = definitionFile.Groups;
            DefinitionGroup definitionGroup = definitionGroups.get_Item("RebarFreezParameter");
            Definition parametro = definitionGroup.Definitions.Select(d => d).FirstOrDefault(d => (d as ExternalDefinition).GUID == guid);

            //Creo il categories -
            Category category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar);
            CategorySet categorySet = doc.Application.Create.NewCategorySet();
            categorySet.Insert(category);

            //Associazioni
            Autodesk.Revit.DB.InstanceBinding instanceBinding = doc.Application.Create.NewInstanceBinding(categorySet);
            doc.ParameterBindings.Insert(parametro, instanceBinding, BuiltInParameterGroup.PG_DATA);
        }
    }
}
