/*
 * Three Revit external commands, for beams, columns and foundations, follow one flow: a licence
 * check, an optional notice dialog, then gathering target family instances, and finally handing
 * them to CS_Add3DRebars. Targets come from the current selection or, when nothing is selected,
 * from an interactive pick. The notice is governed by the shared flag
 * CS_Variabili.showAvvisoVerioneProva3dRebar, so dismissing it in one command silences it in the
 * other two. Dismissing it for good also writes the setting to the language file, so later
 * sessions skip it. Each command returns Failed on a refused licence, an empty collection or an
 * escaping exception, and Cancelled when the pick is aborted.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ComboBox = Autodesk.Revit.UI.ComboBox;


namespace Simplicity
{
    /// <summary>
    /// comando per aggiungere ferri 3D ad una solo trave
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    class CMD_AddFrameRebars : IExternalCommand   //Beam
    {
        /// <summary>
        /// Result rules: Failed for a refused licence, an empty collection or any exception, with
        /// message never set; Cancelled only when the pick is aborted; Succeeded once the beams
        /// have been passed on.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            // The licence check sits outside the try, so an exception it throws is not turned into
            // Failed here; each command uses its own key.
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AddFrameRebar"))
                return Result.Failed;
            
            try
            {
                // The notice appears only while the shared flag is true. Answering No skips the
                // reminder form, but the command still goes on to collect beams, so the dialog
                // never blocks rebar creation.
                if (CS_Variabili.showAvvisoVerioneProva3dRebar)
                {
                    TaskDialog mainDialog = new TaskDialog("Simplicity NT")
                    {

                        MainInstruction = Cs_PannelloSimplicity.rm.GetString("MESSAGE_showAvvisoProva3DRebar", Cs_PannelloSimplicity.cI),
                        VerificationText = Cs_PannelloSimplicity.rm.GetString("MESSAGE_stopBorrowme", Cs_PannelloSimplicity.cI),
                        CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No
                    };

                    TaskDialogResult taskDialogResult = mainDialog.Show();

                    if (taskDialogResult == TaskDialogResult.Yes)
                    {
                        // Ticking the verification box turns the notice off in two places: in
                        // memory for the rest of the session, and through WriteParameter in the
                        // language file for later sessions.
                        if (mainDialog.WasVerificationChecked())
                        {
                            CS_Variabili.showAvvisoVerioneProva3dRebar = false;
                            // The settings file is looked for in the folder of the executing
                            // assembly, joined with a backslash to the file name taken from the
                            // resources.
                            string DefaultLanguageFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            string languageFile = DefaultLanguageFilePath + "\\" + Properties.Resources.DEFAULT_LanguageFileName;
                            CS_FileUtility.WriteParameter(languageFile, Cs_Costanti.showAvvisoProva3DRebar, "False");
                        }


                        // The reminder form's answer is not used; showing it modally only pauses
                        // the command until the user closes it.
                        using (FRM_messaggioVersioneBeta3DRebar messaggioPromemoria = new FRM_messaggioVersioneBeta3DRebar())
                        {
                            if (messaggioPromemoria.ShowDialog() == DialogResult.Yes)
                            {
                            }
                        }
                    }
                }


                Document doc = commandData.Application.ActiveUIDocument.Document;
                // A new UIDocument wrapper over the active document, used here only to reach its
                // Selection.
                UIDocument uiDoc = new UIDocument(doc);

                IList<FamilyInstance> columsCollected = new List<FamilyInstance>();
                //ottengo selezione in corso se esiste
                Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

                // Elements already selected take priority and are narrowed by
                // Cs_Filtri.filstraTraviDaSelezione. No pick is offered even if that filtered list
                // turns out empty, which then ends as Failed.
                if (!(sel is null) && sel.GetElementIds().Count > 0)
                {     //se la selezione non è null e il numero di elementi selezionati è >0

                    columsCollected = Cs_Filtri.filstraTraviDaSelezione(doc, sel);
                }
                else //nessuna selezione => pick manuale
                {
                    // With nothing selected, the user picks several elements, restricted by
                    // ConcreteFrameSelectionFilter; the prompt passed is a single space.
                    ISelectionFilter selFilter = new ConcreteFrameSelectionFilter();

                    IList<Reference> pickedRefs = null;

                    try
                    {
                        // PickObjects runs until the user finishes the selection or presses Esc;
                        // Esc throws OperationCanceledException and ends the command as Cancelled.
                        pickedRefs = sel.PickObjects(ObjectType.Element, selFilter, " ");
                    }
                    catch (OperationCanceledException)
                    {
                        //nessun eccezione viene segnalata oltre l'up dell'ESC da tastiera, quindi l'utente può in questo modo anche annullare tutte le selezioni già fatte, cosa non molto piacevole.
                        return Result.Cancelled;
                    }

                    if (!(pickedRefs is null) && pickedRefs.Count > 0)
                    {
                        foreach (Reference iElementRefer in pickedRefs)
                        {
                            // Each reference is resolved to its element and cast with as, so an
                            // element that is not a FamilyInstance would be added as null rather
                            // than throw.
                            columsCollected.Add(doc.GetElement(iElementRefer) as FamilyInstance);

                        }
                    }
                }

                // The collection is handed on only when it holds at least one entry; zero beams
                // from either path yields Failed with no dialog.
                if (!(columsCollected is null) && columsCollected.Count > 0)
                {  //se ci sono colonne da calcolare
                    CS_Add3DRebars.addFrameRebars(doc, columsCollected);
                    return Result.Succeeded;
                }
                else
                {
                    return Result.Failed;
                }

            }
            catch (Exception)
            {
                // Any exception from the dialogs, the filtering, the pick or the rebar creation
                // ends here as Failed.
                return Result.Failed;;
            }
        }
    }



    /// <summary>
    /// comando per aggiungere ferri 3D ad una solo pilastro
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    class CMD_AddColumRebars : IExternalCommand //ColumnReinfCreation
    {
        /// <summary>
        /// Same flow as the beam command, with licence key "AddColumnRebar",
        /// Cs_Filtri.filstraColonnaDaSelezione for an existing selection,
        /// ConcreteColumnSelectionFilter for picking and CS_Add3DRebars.addColumnRebars as the last
        /// step.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AddColumnRebar"))
                return Result.Failed;

            try
            {

                if (CS_Variabili.showAvvisoVerioneProva3dRebar)
                {
                    TaskDialog mainDialog = new TaskDialog("Simplicity NT")
                    {

                        MainInstruction = Cs_PannelloSimplicity.rm.GetString("MESSAGE_showAvvisoProva3DRebar", Cs_PannelloSimplicity.cI),
                        VerificationText = Cs_PannelloSimplicity.rm.GetString("MESSAGE_stopBorrowme", Cs_PannelloSimplicity.cI),
                        CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No
                    };

                    TaskDialogResult taskDialogResult = mainDialog.Show();

                    if (taskDialogResult == TaskDialogResult.Yes)
                    {
                        if (mainDialog.WasVerificationChecked())
                        {
                            // Clearing the shared flag here also silences the notice in the beam
                            // and foundation commands for the rest of the session.
                            CS_Variabili.showAvvisoVerioneProva3dRebar = false;
                            string DefaultLanguageFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            string languageFile = DefaultLanguageFilePath + "\\" + Properties.Resources.DEFAULT_LanguageFileName;
                            CS_FileUtility.WriteParameter(languageFile, Cs_Costanti.showAvvisoProva3DRebar, "False");
                        }


                        using (FRM_messaggioVersioneBeta3DRebar messaggioPromemoria = new FRM_messaggioVersioneBeta3DRebar())
                        {
                            if (messaggioPromemoria.ShowDialog() == DialogResult.Yes)
                            {
                            }
                        }
                    }
                }

                Document doc = commandData.Application.ActiveUIDocument.Document;
                UIDocument uiDoc = new UIDocument(doc);

                IList<FamilyInstance> columsCollected = new List<FamilyInstance>();
                //ottengo selezione in corso se esiste
                Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

                // A non-empty selection always wins over picking; if it contains no columns, the
                // filtered list is empty and the command returns Failed.
                if (!(sel is null) && sel.GetElementIds().Count > 0)
                {     //se la selezione non è null e il numero di elementi selezionati è >0
                    columsCollected = Cs_Filtri.filstraColonnaDaSelezione(doc, sel);
                }
                else //nessuna selezione => pick manuale
                {
                    ISelectionFilter selFilter = new ConcreteColumnSelectionFilter();

                    IList<Reference> pickedRefs = null;
                    try
                    {
                        pickedRefs = sel.PickObjects(ObjectType.Element, selFilter, " ");
                    }
                    catch (OperationCanceledException)
                    {
                        //nessun eccezione viene segnalata oltre l'up dell'ESC da tastiera, quindi l'utente può in questo modo anche annullare tutte le selezioni già fatte, cosa non molto piacevole.
                        return Result.Cancelled;
                    }

                    if (!(pickedRefs is null) && pickedRefs.Count > 0)
                    {
                        foreach (Reference iElementRefer in pickedRefs)
                        {
                            columsCollected.Add(doc.GetElement(iElementRefer) as FamilyInstance);

                        }

                    }
                }

                if (!(columsCollected is null) && columsCollected.Count > 0)
                {  //se ci sono colonne da calcolare
                    // Succeeded is returned as soon as addColumnRebars returns; an exception
                    // thrown inside it is caught below and reported as Failed.
                    CS_Add3DRebars.addColumnRebars(doc, columsCollected);
                    return Result.Succeeded;
                }
                else
                {
                    return Result.Failed;
                }

            }
            catch (Exception)
            {
                
                return Result.Failed;
            }


        }
    }



    /// <summary>
    /// comando per aggiungere ferri 3D ad una solo fondazione
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    class CMD_AddFoundationRebars : IExternalCommand  //FondationReinfCreation
    {
        /// <summary>
        /// Foundation variant of the same flow: licence key "AddFoundaRebar",
        /// Cs_Filtri.filstraFondazioniDaSelezione, FondazioneSelectionFilter and
        /// CS_Add3DRebars.addFoundationRebars.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AddFoundaRebar"))
                return Result.Failed;

            try
            {
                if (CS_Variabili.showAvvisoVerioneProva3dRebar)
                {
                    TaskDialog mainDialog = new TaskDialog("Simplicity NT")
                    {

                        MainInstruction = Cs_PannelloSimplicity.rm.GetString("MESSAGE_showAvvisoProva3DRebar", Cs_PannelloSimplicity.cI),
                        VerificationText = Cs_PannelloSimplicity.rm.GetString("MESSAGE_stopBorrowme", Cs_PannelloSimplicity.cI),
                        CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No
                    };

                    TaskDialogResult taskDialogResult = mainDialog.Show();

                    if (taskDialogResult == TaskDialogResult.Yes)
                    {
                        if (mainDialog.WasVerificationChecked())
                        {
                            CS_Variabili.showAvvisoVerioneProva3dRebar = false;
                            string DefaultLanguageFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            string languageFile = DefaultLanguageFilePath + "\\" + Properties.Resources.DEFAULT_LanguageFileName;
                            CS_FileUtility.WriteParameter(languageFile, Cs_Costanti.showAvvisoProva3DRebar, "False");
                        }


                        using (FRM_messaggioVersioneBeta3DRebar messaggioPromemoria = new FRM_messaggioVersioneBeta3DRebar())
                        {
                            if (messaggioPromemoria.ShowDialog() == DialogResult.Yes)
                            {
                            }
                        }
                    }
                }

                Document doc = commandData.Application.ActiveUIDocument.Document;
                UIDocument uiDoc = new UIDocument(doc);
                IList<FamilyInstance> fondationCollected = new List<FamilyInstance>();

                //ottengo selezione in corso se esiste
                Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

                if (!(sel is null) && sel.GetElementIds().Count > 0)
                {     //se la selezione non è null e il numero di elementi selezionati è >0
                    fondationCollected = Cs_Filtri.filstraFondazioniDaSelezione(doc, sel);
                }
                else //nessuna selezione => pick manuale
                {
                    ISelectionFilter selFilter = new FondazioneSelectionFilter();

                    IList<Reference> pickedRefs = null;
                    try
                    {
                        // As in the other two commands, Esc during picking ends the command as
                        // Cancelled, even after elements have been chosen.
                        pickedRefs = sel.PickObjects(ObjectType.Element, selFilter, " ");
                    }
                    catch (OperationCanceledException)
                    {
                        //nessun eccezione viene segnalata oltre l'up dell'ESC da tastiera, quindi l'utente può in questo modo anche annullare tutte le selezioni già fatte, cosa non molto piacevole.
                        return Result.Cancelled;
                    }

                    if (!(pickedRefs is null) && pickedRefs.Count > 0)
                    {
                        foreach (Reference iElementRefer in pickedRefs)
                        {
                            fondationCollected.Add(doc.GetElement(iElementRefer) as FamilyInstance);

                        }

                    }
                }

                // Only a non-empty list of foundation instances reaches addFoundationRebars;
                // otherwise the command returns Failed.
                if (!(fondationCollected is null) && fondationCollected.Count > 0)
                {  //se ci sono colonne da calcolare
                    CS_Add3DRebars.addFoundationRebars(doc, fondationCollected);
                    return Result.Succeeded;
                }
                else
                {
                    return Result.Failed;
                }
            }
            catch (Exception)
            {
                
                return Result.Failed;
            }
        }
    }
}
