/*
 * Holds Simplicity's settings and shared session state as static fields. LeggiImpostazioni
 * overwrites each setting whose key it finds in the "key = value" file and then builds
 * FormatValueOptions from the chosen unit and accuracy, so FormatValueOptions stays null until it
 * has run. Cs_PannelloSimplicity.OnStartup calls it before Cultura and before creating the
 * licence. The three pending lists are drained by Cs_PannelloSimplicity.AggiornaInSospeso on each
 * idle pass.
 */
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;

namespace Simplicity
{
    /// <summary>
    /// Impostazioni e stato di Simplicity. Le impostazioni si leggono all'avvio dal file che FRM_impostazioni
    /// scrive (chiavi in Cs_Costanti); una chiave assente lascia il valore predefinito.
    /// </summary>
    internal static class CS_Variabili
    {
        #region licenza
        internal static CS_Licenza licence;
        /// <summary>
        /// Base for the request that CS_Licenza.doActivateRemotely builds by appending the escaped
        /// code and user; the settings file can replace it.
        /// </summary>
        internal static string licenceServer = "http://127.0.0.1:8080/simplicity/activate";
        #endregion

        #region impostazioni
        internal static string Language = "en";
        internal static ForgeTypeId RebarLengthUnitTypeId = UnitTypeId.Centimeters;
        /// <summary>
        /// Used as FormatOptions.Accuracy, a rounding step in RebarLengthUnitTypeId rather than a
        /// count of digits: 1.0 with centimetres rounds to whole centimetres.
        /// </summary>
        internal static double RebarLengthDecimalPlace = 1.0;
        internal static FormatValueOptions FormatValueOptions;
        internal static string RebarUnitSymbol = "";
        internal static string PrefissoVariableLength = "";
        internal static string MidVariableLength = "÷";
        internal static string SuffissoVariableLength = "";
        /// <summary>
        /// In Revit internal units (feet), so 100 cm becomes about 3.2808; a value read from the
        /// file is stored as written, with no unit conversion.
        /// </summary>
        internal static double defaultRebarLength = UnitUtils.ConvertToInternalUnits(100, UnitTypeId.Centimeters);
        internal static string hookangleFormat = "#°";
        internal static string hookLengthFormat = "#";
        internal static bool hookLengthShow = true;
        internal static bool hookAngleShow = false;
        internal static int imageTxtHeight = 10;
        internal static int rebarSegmentDimensionType = Cs_Costanti.SegmentDimensionExternal;
        internal static bool showAvvisoVerioneProva3dRebar = true;
        #endregion

        #region stato
        /// <summary>
        /// Stepped 0, 1, 2, 0 by ToggleRebarsetHideNotStepRef.
        /// </summary>
        internal static int HideNotStepRef = 0;
        internal static bool dynamicDetailRefreshActivated = true;
        internal static bool dynamicRebarSetRefreshActivated = true;
        internal static bool dynamicScriptRefreshActivated = false;
        /// <summary>
        /// Each pass of AggiornaInSospeso copies and then clears these lists.
        /// </summary>
        internal static List<ElementId> pendingModifiedRebarSet = new List<ElementId>();
        internal static List<ElementId> pendingModifiedRebar = new List<ElementId>();
        internal static List<ElementId> pendingModifiedClonedRebar = new List<ElementId>();
        #endregion

        /// <summary>Legge le impostazioni dal file; le chiavi assenti restano ai valori predefiniti.</summary>
        internal static void LeggiImpostazioni(string file)
        {
            // Each call reads the whole file again; ReadParameter returns the last line carrying
            // the key, or null when the file or the key is missing.
            string Leggi(string chiave) => CS_FileUtility.ReadParameter(file, chiave);
            string s;
            if ((s = Leggi(Cs_Costanti.Language)) != null) Language = s;
            if ((s = Leggi(Cs_Costanti.licenceServer)) != null) licenceServer = s;
            if ((s = Leggi(Cs_Costanti.RebarLengthUnitTypeId)) != null) RebarLengthUnitTypeId = new ForgeTypeId(s);
            if ((s = Leggi(Cs_Costanti.RebarNumberDecimalPlace)) != null) double.TryParse(s, out RebarLengthDecimalPlace);
            // The ?? form keeps the current default on a missing key, the same rule as the if-form
            // lines.
            RebarUnitSymbol = Leggi(Cs_Costanti.RebarSymbolType) ?? RebarUnitSymbol;
            PrefissoVariableLength = Leggi(Cs_Costanti.RebarPrefixVaryingLength) ?? PrefissoVariableLength;
            MidVariableLength = Leggi(Cs_Costanti.RebarMidVaryingLength) ?? MidVariableLength;
            SuffissoVariableLength = Leggi(Cs_Costanti.RebarSuffixVaryingLength) ?? SuffissoVariableLength;
            if ((s = Leggi(Cs_Costanti.DefaultRebarDim)) != null) double.TryParse(s, out defaultRebarLength);
            hookangleFormat = Leggi(Cs_Costanti.hookangleFormat) ?? hookangleFormat;
            hookLengthFormat = Leggi(Cs_Costanti.hookLengthFormat) ?? hookLengthFormat;
            if ((s = Leggi(Cs_Costanti.hookLengthShow)) != null) bool.TryParse(s, out hookLengthShow);
            if ((s = Leggi(Cs_Costanti.hookanglehShow)) != null) bool.TryParse(s, out hookAngleShow);
            if ((s = Leggi(Cs_Costanti.imageTextHeight)) != null) int.TryParse(s, out imageTxtHeight);
            if ((s = Leggi(Cs_Costanti.rebarSegmentDimensionType)) != null) int.TryParse(s, out rebarSegmentDimensionType);
            if ((s = Leggi(Cs_Costanti.showAvvisoProva3DRebar)) != null) bool.TryParse(s, out showAvvisoVerioneProva3dRebar);

            // Built only after all reads, so a unit and accuracy both taken from the file end up
            // in one FormatOptions.
            FormatOptions formatOptions = new FormatOptions(RebarLengthUnitTypeId);
            formatOptions.Accuracy = RebarLengthDecimalPlace;
            FormatValueOptions = new FormatValueOptions();
            FormatValueOptions.SetFormatOptions(formatOptions);
        }

        internal static CultureInfo Cultura()
        {
            // An unknown language name makes the CultureInfo constructor throw; falling back to
            // the invariant culture keeps startup going.
            try { return new CultureInfo(Language); }
            catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
        }
    }
}
