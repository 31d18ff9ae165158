/*
 * Simplicity's Revit entry point. OnStartup runs in a fixed order: settings from file, then the
 * culture from their Language value, then the licence, then the ribbon, updater registration and
 * the Idling subscription; OnShutdown removes the subscription, the updater and the filter event.
 * Each ribbon button is bound by class name to a command type in the Simplicity namespace of this
 * assembly. Two buttons and the filter text box are kept in fields so toggles can swap icons and
 * commands can read the filter. On each idle pass AggiornaInSospeso empties the three pending
 * lists of CS_Variabili and applies them in one transaction with the updater unregistered.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>
    /// L'applicazione che Revit avvia: legge le impostazioni e la licenza, crea la scheda "Simplicity" con i
    /// suoi pannelli e registra l'updater delle barre; quando Revit è inattivo porta a termine ciò che
    /// l'updater ha lasciato in sospeso (cloni, rebar set, script).
    /// </summary>
    public class Cs_PannelloSimplicity : IExternalApplication
    {
        /// <summary>
        /// Used both to create the tab and to place every panel in it.
        /// </summary>
        internal const string Tab = "Simplicity";
        internal const string SplitCheck = "splitChek";

        /// <summary>
        /// Lookups pass cI, which OnStartup replaces with the culture from the Language setting.
        /// </summary>
        internal static ResourceManager rm = new ResourceManager("Simplicity.Properties.Language", typeof(Cs_PannelloSimplicity).Assembly);
        internal static CultureInfo cI = CultureInfo.InvariantCulture;
        internal static CultureInfo cultureInfo = CultureInfo.InvariantCulture;
        /// <summary>
        /// Both fields get the same object in OnStartup; GetSharedParameterFilter reads Instance.
        /// </summary>
        internal static Cs_PannelloSimplicity Instance;
        internal static Cs_PannelloSimplicity _csPannelloSimplicity;

        /// <summary>
        /// Kept so the toggle methods can change these buttons' icons after the ribbon is built.
        /// </summary>
        private PushButton bottoneScript;
        private PushButton bottoneStepRef;
        private Autodesk.Revit.UI.TextBox filtroParametro;
        /// <summary>
        /// Created on the first ShowFormFiltra, reused afterwards and disposed in OnShutdown.
        /// </summary>
        private ExternalEvent eventoFiltra;

        public Result OnStartup(UIControlledApplication application)
        {
            // Set first, before anything that could reach the static Instance.
            Instance = _csPannelloSimplicity = this;
            CS_Variabili.LeggiImpostazioni(CS_FileUtility.GetSettingsFile());
            // Cultura reads Language, so the settings must already be loaded.
            cI = cultureInfo = CS_Variabili.Cultura();
            // The licence file is read once here; daysLeft is counted against today's date at this
            // moment.
            CS_Variabili.licence = new CS_Licenza();

            CreaRibbon(application);
            // Registered after the ribbon; OnShutdown unregisters it only when
            // CS_ModuloComandi.updater is set.
            CS_ModuloComandi.Instance().RegisterUpdater(application.ActiveAddInId);
            application.Idling += Idling;
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            application.Idling -= Idling;
            if (CS_ModuloComandi.updater != null)
                UpdaterRegistry.UnregisterUpdater(CS_ModuloComandi.updater.GetUpdaterId());
            eventoFiltra?.Dispose();
            return Result.Succeeded;
        }

        #region ribbon

        private void CreaRibbon(UIControlledApplication application)
        {
            application.CreateRibbonTab(Tab);

            RibbonPanel dettagli = application.CreateRibbonPanel(Tab, "Rebar details");
            Bottone(dettagli, "Add all", "CMD_AddAll", Resources.ico_AddAll);
            Bottone(dettagli, "Update selected", "CMD_AggiornaSelected", Resources.Reload_32x32);
            Bottone(dettagli, "Move details", "CMD_ReorderDetails", Resources.reorder32x32);
            Bottone(dettagli, "Reorder one touch", "CMD_ReorderDetail_OneTouch", Resources.reorder16x16);
            Bottone(dettagli, "Reorder all", "CMD_ReorderDetail_TheBigBang", Resources.reorder32x32);
            Bottone(dettagli, "Select linked detail", "CMD_SelectLinkedDetail", Resources.SelctLinkedDet);
            Bottone(dettagli, "Select linked rebar", "CMD_SelectLinkedReb", Resources.SelctLinkedReb);
            Bottone(dettagli, "Link detail", "CMD_CollegaDettaglio", Resources.ReLink_32x32);
            Bottone(dettagli, "Update all", "CMD_AggiornaTuttiDettaglibarre", Resources.Reload_32x32);
            Bottone(dettagli, "Update images", "CMD_AggiornaImmagini", Resources.Reload_16x16_Image);
            Bottone(dettagli, "Reduce details", "CMD_AggiornaDettaglibarreRiduciDimensioni", Resources.Rubber_16x16);
            Bottone(dettagli, "Remove all links", "CMD_RimuoviTuttiLink", Resources.RemoveLink_32x32);
            Bottone(dettagli, "Remove all details", "CMD_RimuoviTutto", Resources.Delete_32x32);
            Bottone(dettagli, "Details schedule", "CMD_AddSchedule", Resources.tables_icon_32x32);

            RibbonPanel etichette = application.CreateRibbonPanel(Tab, "Tags");
            Bottone(etichette, "Tag all", "CMD_TagAll", Resources.TagAll_32x32);
            Bottone(etichette, "Add tag", "CMD_AddTag", Resources.AddTag_32x32);
            Bottone(etichette, "Remove all tags", "CMD_RimuoviTutteEtichette", Resources.RemoveAllTag_32x32);

            RibbonPanel controlli = application.CreateRibbonPanel(Tab, rm.GetString("RibPanel_Check", cI));
            // The split button is a PulldownButton, so its items go through the second Bottone
            // overload, which names each item after its text.
            SplitButton split = (SplitButton)controlli.AddItem(new SplitButtonData(SplitCheck, rm.GetString("RibPanel_Check", cI)));
            Bottone(split, rm.GetString("BottonName_CheckRelease", cI), "CMD_CheckDetailsRelease", Resources.Check_32x32);
            Bottone(split, "Check shape parameters", "CMD_CheckShapeParameter", Resources.Check_32x32);
            Bottone(split, "Error list", "CMD_CheskErrorMessage", Resources.ErrorMessage_32x32);
            Bottone(split, "Unlinked details", "CMD_CheckUnLinked", Resources.Check_32x32);
            Bottone(split, "Rebars without detail", "CMD_CheckUnDetailed", Resources.Check_32x32);

            RibbonPanel rebarSet = application.CreateRibbonPanel(Tab, "Rebar set");
            Bottone(rebarSet, "Rebar set", "CMD_RebarSet", Resources.RebarSet_32x32);
            Bottone(rebarSet, "Update rebar set", "CMD_RebarSetAggiorna", Resources.Reload_32x32);
            Bottone(rebarSet, "Rebuild rebar set", "CMD_RebarSetRebuild", Resources.Reload_24x24);
            Bottone(rebarSet, "Copy rebar set", "CMD_RebarSetCopy", Resources.copy_16x16);
            Bottone(rebarSet, "Select rebar set", "CMD_RebarSetSelect", Resources.HandPointer_16x16);
            Bottone(rebarSet, "Explode rebar set", "CMD_RebarSetExplode", Resources.RebarSetExplosion_16x16);
            Bottone(rebarSet, "Control bars", "CMD_RebarSetAddRemoveControl", Resources.ControlBar_16x16);
            bottoneStepRef = Bottone(rebarSet, "Show control bars", "CMD_RebarSetShowStepRefOnly", Resources.LightON_16x16);
            Bottone(rebarSet, "Update all rebar sets", "CMD_AggiornaTuttiRebarset", Resources.Reload_16x16_World);

            RibbonPanel barre = application.CreateRibbonPanel(Tab, "Rebar");
            Bottone(barre, "Clone", "CMD_RebarCreateClone", Resources.copy_16x16);
            Bottone(barre, "Freeze", "CMD_RebarFreez", Resources.Lock_32x32);
            Bottone(barre, "Solid view", "CMD_RebarSoildOscured", Resources.Solid_16x16);
            Bottone(barre, "Filter", "CMD_Filter3DRebar", Resources.Filter_32x32);
            Bottone(barre, "Select by parameter", "CMD_Filter3DRebarPick", Resources.HandPointer_16x16);
            Bottone(barre, "Select and align", "CMD_Filter3DRebarPickAndAlign", Resources.Align_16x16);
            filtroParametro = (Autodesk.Revit.UI.TextBox)barre.AddItem(new TextBoxData("SharedParameterFilter") { ToolTip = "Shared parameter that selects the rebars" });

            RibbonPanel script = application.CreateRibbonPanel(Tab, "Script");
            Bottone(script, "Parameter script", "CMD_ParameterScript", Resources.Script_16x16);
            Bottone(script, "Run scripts", "CMD_ScriptSetAggiorna", Resources.Reload_16x16);
            bottoneScript = Bottone(script, "Automatic scripts", "CMD_AttivaModificaDinamicaScript", Resources.Switch_off_32x32);

            RibbonPanel rebar3D = application.CreateRibbonPanel(Tab, "3D rebar");
            Bottone(rebar3D, "Beams", "CMD_AddFrameRebars", Resources.Framerebar_32x32);
            Bottone(rebar3D, "Columns", "CMD_AddColumRebars", Resources.ColumReb_32x32);
            Bottone(rebar3D, "Foundations", "CMD_AddFoundationRebars", Resources._3DBarFonda);
            Bottone(rebar3D, "Videos", "CMD_Video", Resources.video_32x32);

            RibbonPanel viste = application.CreateRibbonPanel(Tab, "Views");
            Bottone(viste, "Sections", "CMD_CreateSection", Resources.Seziona_32x32);
            Bottone(viste, "Elements tree", "CMD_ElementsTree", Resources.Tree_32x32);
            Bottone(viste, "RC Section", "CMD_RCSection", Resources.RCSec_64x64);

            RibbonPanel esporta = application.CreateRibbonPanel(Tab, "Export");
            Bottone(esporta, "Schedule to Word", "CMD_ExportSchedule", Resources.Word32x32_);
            Bottone(esporta, "Schedule to text", "CMD_ExportExcelSchedule", Resources.Excel_icon_32X32);
            Bottone(esporta, "FEM from Robot", "CMD_EsportFEMFromRobot", Resources.transfer_icon_32x32);

            RibbonPanel info = application.CreateRibbonPanel(Tab, "Info");
            Bottone(info, "New release", "CMD_VerificaNewRelease", Resources.NewRelease32x32);
            Bottone(info, "Forms", "CMD_Forms", Resources.Help_32x32);

            RibbonPanel impostazioni = application.CreateRibbonPanel(Tab, "Settings");
            Bottone(impostazioni, "Settings", "CMD_Impostazioni", Resources.Impostazioni_16x16);
            Bottone(impostazioni, "Load families", "CMD_LoadFamilies", Resources.Load_32x32);

            RibbonPanel licenza = application.CreateRibbonPanel(Tab, "Licence");
            Bottone(licenza, "Activate licence", "CMD_AttivaLicenza", Resources.Key_32x32);
            Bottone(licenza, "Request offline", "CMD_RichiediOffLine", Resources.RichiediOffLine_32x32);
            Bottone(licenza, "Licence details", "CMD_DettagliLicenza", Resources.Key_16x16);
        }

        private static PushButtonData Dati(string nome, string testo, string classe, Bitmap immagine)
        {
            // The class is found by full name, namespace plus the given class: "CMD_AddAll"
            // becomes "Simplicity.CMD_AddAll" in this same assembly.
            PushButtonData dati = new PushButtonData(nome, testo, Assembly.GetExecutingAssembly().Location, typeof(Cs_PannelloSimplicity).Namespace + "." + classe);
            // Routed through Immagine so no WPF type is touched when wpf is false; the button then
            // has no icon.
            Immagine(() => dati.LargeImage = ImmagineWpf(immagine));
            return dati;
        }

        /// <summary>
        /// Panel buttons use the command class as their internal name.
        /// </summary>
        private static PushButton Bottone(RibbonPanel pannello, string testo, string classe, Bitmap immagine) =>
            (PushButton)pannello.AddItem(Dati(classe, testo, classe, immagine));

        /// <summary>Nel gruppo il bottone si chiama come il suo testo: così FRM_FailureList ne ricava il comando.</summary>
        private static PushButton Bottone(PulldownButton gruppo, string testo, string classe, Bitmap immagine) =>
            gruppo.AddPushButton(Dati(testo, testo, classe, immagine));

        /// <summary>Le icone della ribbon sono immagini WPF; dove WPF manca (Mono) i bottoni restano senza.</summary>
        private static readonly bool wpf = Type.GetType("System.Windows.Media.ImageSource, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;

        /// <summary>
        /// Taking an Action defers the WPF code inside the lambda until wpf has been checked.
        /// </summary>
        private static void Immagine(Action imposta)
        {
            if (wpf) imposta();
        }

        private static ImageSource ImmagineWpf(Bitmap immagine)
        {
            // Converts through a GDI bitmap handle into a WPF BitmapSource; Int32Rect.Empty takes
            // the whole image.
            return Imaging.CreateBitmapSourceFromHBitmap(immagine.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        #endregion

        #region comandi

        internal static string GetSharedParameterFilter()
        {
            // Empty string when there is no instance yet, no text box, or a non-string value.
            return Instance?.filtroParametro?.Value as string ?? "";
        }

        internal void ToggleAttivaDynamicScript()
        {
            // Flips the flag first, so the icon below shows the new state: on gives Switch_on, off
            // gives Switch_off.
            CS_Variabili.dynamicScriptRefreshActivated = !CS_Variabili.dynamicScriptRefreshActivated;
            if (bottoneScript != null)
                Immagine(() => bottoneScript.LargeImage = ImmagineWpf(CS_Variabili.dynamicScriptRefreshActivated ? Resources.Switch_on_32x32 : Resources.Switch_off_32x32));
        }

        /// <summary>Barre intermedie dei rebar set: visibili (0), in mezzatinta (1), nascoste (2).</summary>
        internal void ToggleRebarsetHideNotStepRef()
        {
            // Modulo 3 cycles the state: 0 to 1, 1 to 2, 2 back to 0. Icons: 2 gives
            // LightOFF_Hide, 1 gives LightOFF, 0 gives LightON.
            CS_Variabili.HideNotStepRef = (CS_Variabili.HideNotStepRef + 1) % 3;
            if (bottoneStepRef != null)
                Immagine(() => bottoneStepRef.LargeImage = ImmagineWpf(CS_Variabili.HideNotStepRef == 2 ? Resources.LightOFF_16x16_Hide
                    : CS_Variabili.HideNotStepRef == 1 ? Resources.LightOFF_16x16 : Resources.LightON_16x16));
        }

        internal void ShowFormFiltra(UIApplication app)
        {
            // One ExternalEvent and handler are shared by every filter form opened in the session.
            if (eventoFiltra == null) eventoFiltra = ExternalEvent.Create(new ExternalEventFiltraHandler());
            // Show is modeless, so the command returns while the form stays open with the active
            // document and the shared event.
            FRM_FiltraRebar form = new FRM_FiltraRebar(app.ActiveUIDocument, eventoFiltra);
            form.Show();
        }

        #endregion

        #region aggiornamenti in sospeso

        private void Idling(object sender, IdlingEventArgs e)
        {
            // Revit passes the UIApplication as sender; with no open document nothing runs.
            Document doc = (sender as UIApplication)?.ActiveUIDocument?.Document;
            if (doc != null) AggiornaInSospeso(doc);
        }

        /// <summary>Porta le modifiche delle barre ai loro cloni, ricostruisce i rebar set e ricalcola gli script.</summary>
        internal static void AggiornaInSospeso(Document doc)
        {
            // Snapshot then clear: IDs added while this runs wait for the next idle pass, and if a
            // step below throws, this batch is dropped rather than retried.
            List<ElementId> cloni = CS_Variabili.pendingModifiedClonedRebar.ToList();
            List<ElementId> rebarSet = CS_Variabili.pendingModifiedRebarSet.ToList();
            List<ElementId> script = CS_Variabili.pendingModifiedRebar.ToList();
            CS_Variabili.pendingModifiedClonedRebar.Clear();
            CS_Variabili.pendingModifiedRebarSet.Clear();
            CS_Variabili.pendingModifiedRebar.Clear();
            // Nothing pending means no transaction is started and the updater is not touched.
            if (cloni.Count + rebarSet.Count + script.Count == 0) return;

            CS_ModuloComandi c = CS_ModuloComandi.Instance();
            // Unregistered for the whole transaction so the edits made here are not seen by the
            // updater.
            c.UnregisterUpdater(doc);
            try
            {
                using (Transaction t = new Transaction(doc, "Simplicity"))
                {
                    t.Start();
                    // IDs that no longer resolve to a Rebar are skipped by OfType. Each remaining
                    // model pushes its changes to its clones.
                    foreach (Rebar modello in cloni.Select(doc.GetElement).OfType<Rebar>())
                    {
                        int clone = modello.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger();
                        RebarShape forma = doc.GetElement(modello.GetShapeId()) as RebarShape;
                        // A copy must share the model's clone ID and shape: with clone ID 7 and
                        // shape S, every other rebar with 7 and S is updated; bars without the
                        // parameter give null and never match.
                        foreach (Rebar copia in Cs_Filtri.getAllRebar(doc).Where(r => r.Id != modello.Id
                            && r.get_Parameter(Cs_Costanti.GUIDE_CloneId)?.AsInteger() == clone && r.GetShapeId() == modello.GetShapeId()))
                            CS_ModuloComandi.CloneRebar(copia, modello, forma);
                    }
                    // Order inside one transaction: clones first, then rebar sets, then scripts,
                    // with a single Commit for all three.
                    foreach (Rebar barra in rebarSet.Select(doc.GetElement).OfType<Rebar>())
                        c.AggiornaRebarSet(barra, doc);
                    foreach (Rebar barra in script.Select(doc.GetElement).OfType<Rebar>())
                        c.AggiornaScript(barra, doc);
                    // If any step throws before this, disposing the uncommitted transaction rolls
                    // back every change in the batch.
                    t.Commit();
                }
            }
            finally
            {
                // In finally, so the updater is registered again even when a step or the
                // transaction fails.
                c.RegisterUpdater(doc.Application.ActiveAddInId);
            }
        }

        #endregion
    }
}
