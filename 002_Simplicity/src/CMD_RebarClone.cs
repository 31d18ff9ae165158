/*
 * Tags the rebar elements the user picks with one shared clone number: the next integer above the
 * highest value already found on rebar. Execute first lets the user pick elements, then reads the
 * current highest clone id inside a try block. Any failure there is taken to mean the parameter is
 * not yet bound, so CreaSharedParameter binds it to the Rebar category in its own transaction and
 * numbering starts at 1. A second transaction then writes the number to every picked element whose
 * type is exactly Rebar.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Simplicity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Simplicity
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for the command, so each model change below
    /// runs inside a transaction started here.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CMD_RebarCreateClone : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("SelectLinkedDetail"))
                return Result.Failed;


            Document doc;
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;

            doc = uiDoc.Document;

            try
            {
                IList<Reference> selectionObject;
                // Cancelling the pick throws OperationCanceledException, which the outer catch
                // turns into Result.Failed.
                selectionObject = uiDoc.Selection.PickObjects(ObjectType.Element
                    , new RebarSelectionFilter());

                if (selectionObject == null)
                {
                    return Result.Failed;
                }
                Rebar rebar = null;
                int i;

                try
                {
                    // Sorting by clone id and taking the last element gives the highest id in use,
                    // so ids 1, 2 and 4 give the new group 5. An empty collection or a missing
                    // parameter throws here and falls into the catch.
                    rebar = Cs_Filtri.getAllRebar(doc).OrderBy(r => r.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger()).Last();
                    i = rebar.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger() + 1;
                }
                catch (Exception e)
                {
                    using (Transaction trans0 = new Transaction(doc))
                    {
                        TransactionStatus status0 = trans0.Start("Clone");

                        if (status0 == TransactionStatus.Started)
                        {
                            // Binding the parameter changes the document, so it has to run inside
                            // trans0 and be committed before the values are written.
                            CreaSharedParameter(Cs_Costanti.GUIDE_CloneId, doc);
                            trans0.Commit();
                        }

                        i = 1;
                    }
                }

                using (Transaction trans2 = new Transaction(doc))
                {
                    TransactionStatus status = trans2.Start("Select");

                    if (status == TransactionStatus.Started)
                    {
                        foreach (Reference r in selectionObject)
                        {
                            Element el = doc.GetElement(r);

                            // The check compares the exact runtime type, so only plain Rebar
                            // elements receive the number.
                            if (el.GetType() != typeof(Rebar))
                            {
                                continue;
                            }

                            Parameter param = el.get_Parameter(Cs_Costanti.GUIDE_CloneId);
                            param.Set(i);
                        }

                        trans2.Commit();
                    }
                    else
                    {
                        trans2.RollBack();
                    }
                }
            }
            catch (Exception e)
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

        private void CreaSharedParameter(Guid guid, Document doc)
        {
            // Points the application at the add-in's shared parameter file, since
            // OpenSharedParameterFile reads whichever file is currently set.
            string beamPATH = CS_FileUtility.GetSharedParameterFile();
            doc.Application.SharedParametersFilename = beamPATH;
            //Creo il file di parametri condivisi
            DefinitionFile definitionFile = doc.Application.OpenSharedParameterFile();
            DefinitionGroups definitionGroups = definitionFile.Groups;
            DefinitionGroup definitionGroup = definitionGroups.get_Item("RebarFreezParameter");
            // The definition is looked up by GUID in the RebarFreezParameter group and is never
            // created here, so it must already exist in the file.
            Definition parametro = definitionGroup.Definitions.Select(d => d).FirstOrDefault(d => (d as ExternalDefinition).GUID == guid);

            //Creo il categories -
            Category category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar);
            CategorySet categorySet = doc.Application.Create.NewCategorySet();
            categorySet.Insert(category);

            //Associazioni
            Autodesk.Revit.DB.InstanceBinding instanceBinding = doc.Application.Create.NewInstanceBinding(categorySet);
            // Binds the definition as an instance parameter of the Rebar category, which is what
            // lets get_Parameter with this GUID find it on rebar afterwards.
            doc.ParameterBindings.Insert(parametro, instanceBinding, BuiltInParameterGroup.PG_DATA);
        }
    }
}
