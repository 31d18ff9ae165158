/*
 * Defines the add-in's ribbon commands as thin Revit entry points, each of which hands its work to
 * a new CS_ModuloComandi. Each command except the four licence and settings ones first checks the
 * licence under its own name and returns Failed, without touching the document, if that check is
 * refused. Eight commands wrap their call in one named transaction. Those whose call can be
 * refused or cancelled roll it back and return Failed or Cancelled; the rest commit it. The others
 * open no transaction here, which under TransactionMode.Manual leaves any model change to
 * transactions started by the called method.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>Etichetta tutti i dettagli barra non ancora etichettati, con il tipo di etichetta che l'utente sceglie.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_TagAll : IExternalCommand
    {
        /// <summary>
        /// The string passed to the licence check is this command's own name; the command stops
        /// here if the check fails.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("TagAll"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // All the tagging happens in one transaction, so a single undo removes every tag
            // placed. If an exception escapes, the using block disposes the uncommitted
            // transaction, and Revit rolls it back.
            using (Transaction t = new Transaction(doc, "Tag all"))
            {
                t.Start();
                moudlo.TagAll(doc);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Etichetta il dettaglio barra scelto, con la prima etichetta di Simplicity del progetto.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AddTag : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AddTag"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // sym is null when the project has none of these symbols, or when the first one is not
            // a FamilySymbol; it is passed on as it is.
            FamilySymbol sym = Cs_Filtri.getAllRebarDetailTagsSymbol(doc).FirstOrDefault() as FamilySymbol;

            using (Transaction t = new Transaction(doc, "Add tag"))
            {
                t.Start();
                // A false result from AddTag and a cancelled pick both roll back, so nothing made
                // so far in this transaction is kept; only a true result commits.
                try
                {
                    if (!moudlo.AddTag(doc, sym))
                    {
                        t.RollBack();
                        return Result.Failed;
                    }
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // Revit raises OperationCanceledException when the user escapes a pick. Here
                    // it becomes Cancelled rather than an error.
                    t.RollBack();
                    return Result.Cancelled;
                }
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Cancella tutte le etichette dei dettagli barra.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_RimuoviTutteEtichette : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RimuoviTutteEtichette"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // One transaction covers the whole removal, so one undo brings every tag back.
            using (Transaction t = new Transaction(doc, "Remove all tags"))
            {
                t.Start();
                moudlo.RimuoviTutteEtichette(doc);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Scollega tutti i dettagli barra dalle loro barre.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_RimuoviTuttiLink : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RimuoviTuttiLink"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // Unlinking every detail is a single undoable step.
            using (Transaction t = new Transaction(doc, "Remove all links"))
            {
                t.Start();
                moudlo.RimuoviTuttiLink(doc);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Cancella tutti i dettagli barra.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_RimuoviTutto : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RimuoviTutto"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // The whole removal is one transaction, so undo restores every detail at once.
            using (Transaction t = new Transaction(doc, "Remove all details"))
            {
                t.Start();
                moudlo.RimuoviTutto(doc);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Elenca i dettagli barra la cui barra non c'è più (FRM_checkResult, che può cancellarli).</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_CheckUnLinked : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CheckUnLinked"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            // The transaction stays open while the called method runs and is committed unless an
            // exception escapes. Any deletion made there therefore becomes part of this one undo
            // step.
            using (Transaction t = new Transaction(doc, "Check unlinked details"))
            {
                t.Start();
                moudlo.CheckUnLinked(doc, uidoc);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Elenca le barre senza dettaglio (FRM_CheckUnDetailde) e aggiunge il dettaglio a quella scelta.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_CheckUnDetailed : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CheckUnDetailed"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            Document doc = uidoc.Document;

            // No transaction is opened here, so any change the called method makes has to go
            // through transactions it starts itself.
            moudlo.CheckUnDetailed(doc, uidoc);

            return Result.Succeeded;
        }
    }

    /// <summary>Collega il dettaglio barra scelto alla barra scelta e lo aggiorna.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_CollegaDettaglio : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CollegaDettaglio"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // There is no transaction here either. A cancelled pick anywhere inside the call
            // arrives as OperationCanceledException and is reported as Cancelled; any other
            // exception propagates to Revit.
            try
            {
                moudlo.CollegaDettaglio(doc);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Rigenera le immagini delle forme delle barre nei dettagli.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AggiornaImmagini : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AggiornaImmagini"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // Called outside any transaction of this command; document changes, if any, are made
            // within the called method.
            moudlo.AggiornaImmagini(doc);

            return Result.Succeeded;
        }
    }

    /// <summary>Crea l'abaco dei dettagli barra.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AddSchedule : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AddSchedule"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            using (Transaction t = new Transaction(doc, "Add schedule"))
            {
                t.Start();
                // A false result rolls the transaction back, so a failed attempt leaves nothing
                // behind; only true commits.
                if (!moudlo.AddSchedule(doc))
                {
                    t.RollBack();
                    return Result.Failed;
                }
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Carica le famiglie di Simplicity: forme, etichette e il dettaglio barra, dalle cartelle accanto all'add-in.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_LoadFamilies : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("LoadFamilies"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // Built from the add-in's own folder. For folder A, subfolder S from
            // DEFAULT_DetBarFamilyPath and name N from DEFAULT_DetailName, Path.Combine gives
            // A\S\N.rfa. Only this one path is passed on.
            string generalRebar = Path.Combine(CS_FileUtility.GetAddinDirectory(), Resources.DEFAULT_DetBarFamilyPath, Resources.DEFAULT_DetailName + ".rfa");

            using (Transaction t = new Transaction(doc, "Load families"))
            {
                t.Start();
                moudlo.LoadFamilies(doc, generalRebar);
                t.Commit();
            }

            return Result.Succeeded;
        }
    }

    /// <summary>Riporta alle dimensioni minime i dettagli barra selezionati.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AggiornaDettaglibarreRiduciDimensioni : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AggiornaDettaglibarreRiduciDimensioni"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            // The selection is read first. Then only rebar details whose id is in it are kept, so
            // other selected elements drop out; an empty selection gives an empty list, which is
            // still passed on.
            ICollection<ElementId> id = commandData.Application.ActiveUIDocument.Selection.GetElementIds();

            List<FamilyInstance> lstRebarDetail = Cs_Filtri.getAllRebarDetails(doc).Where(e => id.Contains(e.Id)).ToList();
            moudlo.AggiornaDettaglibarreRiduciDimensioni(doc, lstRebarDetail);

            return Result.Succeeded;
        }
    }

    /// <summary>Aggiorna tutti i dettagli barra del progetto.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AggiornaTuttiDettaglibarre : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AggiornaTuttiDettaglibarre"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // No transaction is opened by this command; the called method takes care of its own.
            moudlo.AggiornaTuttiDettaglibarre(doc);

            return Result.Succeeded;
        }
    }

    /// <summary>Rigenera tutti i rebar set del progetto.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AggiornaTuttiRebarset : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AggiornaTuttiRebarset"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;

            // No transaction is opened by this command either.
            moudlo.AggiornaTuttiRebarset(doc);

            return Result.Succeeded;
        }
    }

    /// <summary>Attiva la licenza (FRM_AttivaLicenza). Senza controllo di licenza: è così che la si ottiene.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AttivaLicenza : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // commandData is not read, so nothing in this command depends on an open document.
            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            moudlo.AttivaLicenza();
            return Result.Succeeded;
        }
    }

    /// <summary>Chiede l'attivazione per posta. Senza controllo di licenza.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_RichiediOffLine : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Like the activation command, this one touches neither commandData nor the licence
            // check.
            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            moudlo.RichiediOffLine();
            return Result.Succeeded;
        }
    }

    /// <summary>Mostra i dati della licenza (FRM_DettagliLicenza). Senza controllo di licenza.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_DettagliLicenza : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Only shows licence data; no document or transaction is involved.
            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            moudlo.DettagliLicenza();
            return Result.Succeeded;
        }
    }

    /// <summary>Apre le impostazioni (FRM_impostazioni). Senza controllo di licenza.</summary>
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_Impostazioni : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // ShowDialog blocks until the window closes. Its result is ignored, the using block
            // disposes the form, and Succeeded is returned in every case.
            using (FRM_impostazioni frm = new FRM_impostazioni())
            {
                frm.ShowDialog();
            }
            return Result.Succeeded;
        }
    }
}
