/*
 * Binds a fixed set of nested line and arc detail instances, and a fixed set of dimensions, in one
 * already drawn family document to shared parameters from the "Rebar detail" group of a shared
 * parameter file. ReadEditExternalParam is the only routine. For each kind of parameter it works
 * in the same order: it finds each ExternalDefinition by a GUID held in Cs_Costanti and adds it to
 * familyDoc through FamilyManager. It then fetches the new FamilyParameter by GUID and sets a
 * starting value, associates a nested instance parameter with it, or uses it as a dimension label.
 * The static id lists are shared state. They name elements by numeric id in that specific
 * document, and their positions pair with positions in the Cs_Costanti GUID arrays.
 */
#region Using directives
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using System.Windows.Documents;
using System.Diagnostics;
using System.Windows;
using dbg=System.Diagnostics.Debug;
using c = System.Console;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using View = Autodesk.Revit.DB.View;
using Parameter = Autodesk.Revit.DB.Parameter;
using Autodesk.Revit.UI.Events;
using System.Data.Common;
using System.Windows.Interop;
using System.Windows.Forms.VisualStyles;
using Line = Autodesk.Revit.DB.Line;
using Plane = Autodesk.Revit.DB.Plane;
using System;

using System.Collections.Concurrent;
using Microsoft.Win32;
using Document = Autodesk.Revit.DB.Document;
using DI = Autodesk.Revit.DB.DirectShape;
using static System.Net.Mime.MediaTypeNames;
using Application = Autodesk.Revit.ApplicationServices.Application;
using System.Windows.Forms;
using Autodesk.Revit.Creation;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;

using System.Windows.Media.Media3D;

#endregion

namespace Simplicity
{
    /// <summary>
    /// Keeps the hard-coded ids of the nested instances and dimensions that ReadEditExternalParam
    /// edits; nothing in the class changes these fields after initialization.
    /// </summary>
    internal static class CS_createFamily
    {

        /// <summary>
        /// Nine nested instances handled as straight segments. Index i pairs with index i of
        /// GUIDE_ATxt, GUIDE_viewLine, GUIDE_X1_Line, GUIDE_Y1_Line, GUIDE_Xf_Line, GUIDE_Yf_Line
        /// and GUIDE_ViewDim, so those arrays need at least nine entries. Reordering this list
        /// changes which parameter drives which segment. Every id must resolve to a FamilyInstance,
        /// because the loops call LookupParameter on the cast result without a null check.
        /// </summary>
        private static List<ElementId> LineIDs = new List<ElementId> {
            new ElementId(4570733),
            new ElementId(4570736),
            new ElementId(4570739),
            // linee chiusura una
            new ElementId(4570871),
            new ElementId(4570872),
            new ElementId(4570873),
            new ElementId(4570874),
            new ElementId(4570875),
            new ElementId(4570876),
    };
        /// <summary>
        /// Nine nested instances handled as arcs. Position i pairs with position i of GUIDE_viewArc
        /// and of the GUIDE_*_arc / *_Arc arrays, which therefore need at least nine entries each.
        /// As with LineIDs, each id must resolve to a FamilyInstance, or the later LookupParameter
        /// and get_Parameter calls dereference null.
        /// </summary>
        private static List<ElementId> ArcIDs = new List<ElementId>
        {
            new ElementId(4570803),
            new ElementId(4570802),
            new ElementId(4570804),
            new ElementId(4570756),
            // linee chiusura una
            new ElementId(4570924),
            new ElementId(4570925),
            new ElementId(4570926),
            new ElementId(4570927),
            new ElementId(4574851)
        };



        /// <summary>
        /// Dimension ids for the first closing line, one per coordinate x1, y1, x2, y2. They are
        /// cast with "as Dimension" and then given a FamilyLabel, so an id that is missing or not a
        /// dimension ends in a NullReferenceException.
        /// </summary>
        private static ElementId id_X1_LineeChiusura1 = new ElementId(4577466);
        private static ElementId id_Y1_LineeChiusura1 = new ElementId(4577459);
        private static ElementId id_X2_LineeChiusura1 = new ElementId(4577473);
        private static ElementId id_Y2_LineeChiusura1 = new ElementId(4577481);
        /// <summary>
        /// Same four coordinate dimensions, this time for the second closing line; they are labeled
        /// in the block right after the first line's four.
        /// </summary>
        private static ElementId id_X1_LineeChiusura2 = new ElementId(4577488);
        private static ElementId id_Y1_LineeChiusura2 = new ElementId(4577497);
        private static ElementId id_X2_LineeChiusura2 = new ElementId(4577512);
        private static ElementId id_Y2_LineeChiusura2 = new ElementId(4577504);



        /// <summary>
        /// Adds every shared parameter the detail family needs, seeds starting values on the
        /// current family type, and links nested element parameters and dimensions to them. Steps
        /// run in a required order: a FamilyParameter is fetched by GUID only after AddParameter
        /// has created it. Before that, get_Parameter finds nothing and the associate or Set calls
        /// get a null parameter. All calls modify familyDoc, so the caller must already hold an
        /// open transaction on it.
        /// </summary>
        public static void ReadEditExternalParam(DefinitionFile file, Autodesk.Revit.DB.Document familyDoc)
        {

            DefinitionGroups groups = file.Groups;
            // get_Item returns null when the file has no group of this name. The method then
            // returns before touching familyDoc, leaving the family unchanged.
            DefinitionGroup group = groups.get_Item("Rebar detail");
            if (group == null)
            {
                return;
            }
            // The cast inside the lambda assumes every definition in the group is an
            // ExternalDefinition. FirstOrDefault yields null when no definition carries the GUID,
            // and AddParameter has no null check here, so each GUID looked up this way must exist
            // in the group.
            ExternalDefinition param_DiametoBarra = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_DiametroBarra) as ExternalDefinition;
            // The final true makes it an instance parameter, so every placed copy of the family
            // can carry its own bar diameter. The same applies to every AddParameter call below
            // that passes true.
            familyDoc.FamilyManager.AddParameter(param_DiametoBarra, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            // Starting diameter written to the current family type as a raw double; one value is
            // shared by all eighteen nested elements below.
            var value = 0.016;
            // associazione a parametri di famiglia D bar
            foreach (var item in LineIDs)
            {
                /// recovery parameter family instance
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                var genElem = instance.LookupParameter("D bar");
                // Every iteration fetches the same family parameter by GUID. A single diameter
                // therefore drives the "D bar" of all nine segments, and the arc loop below reuses
                // it for all nine arcs.
                var familyPar = familyDoc.FamilyManager.get_Parameter(param_DiametoBarra.GUID);
                /// set external parameter and associate family parameter
                familyDoc.FamilyManager.Set(familyPar, value);
                // After association, the nested instance's "D bar" follows the family parameter.
                // LookupParameter returns null if the nested family has no parameter with exactly
                // that name.
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);
            }
            // Arcs receive the same diameter parameter. Repeating Set with the same 0.016 value on
            // each pass does not change the result.
            foreach (var item in ArcIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                var genElem = instance.LookupParameter("D bar");
                var familyPar = familyDoc.FamilyManager.get_Parameter(param_DiametoBarra.GUID);
                familyDoc.FamilyManager.Set(familyPar, value);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);
            }
            // List order follows GUIDE_ATxt, and that order decides which segment each length
            // parameter drives in the "L net" loop.
            List<ExternalDefinition> LenghtParameters = new List<ExternalDefinition>();
            foreach (var guid in Cs_Costanti.GUIDE_ATxt)
            {
                LenghtParameters.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var item in LenghtParameters)
            {
                // Parameter groups such as PG_VISIBILITY only decide the heading under which Revit
                // lists the parameter; they do not affect how it behaves.
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_VISIBILITY, true);
            }
            // Shared index across LineIDs and the parameter lists; it is reset to 0 before every
            // later pairing loop.
            int counter = 0;
            //associazione a parametri di famiglia L net
            foreach (var item in LineIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                var genElem = instance.LookupParameter("L net");
                // Pairs by position: the third segment, LineIDs[2], gets LenghtParameters[2]. If
                // GUIDE_ATxt held fewer than nine GUIDs, indexing here would throw
                // ArgumentOutOfRangeException.
                var familyPar = familyDoc.FamilyManager.get_Parameter(LenghtParameters[counter].GUID);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);
                counter++;
            }
            // line visualizzazione
            List<ExternalDefinition> LineVisParameters = new List<ExternalDefinition>();
            // Per-segment display parameters, paired by position with LineIDs in the loop that
            // follows.
            foreach (var guid in Cs_Costanti.GUIDE_viewLine)
            {
                LineVisParameters.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var item in LineVisParameters)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            counter = 0;
            //associazione a parametri di famiglia LineDetail lenth
            foreach (var item in LineIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                // Uses the built-in length parameter of each nested instance rather than a named
                // one, so this link does not depend on a parameter name in the nested family.
                var genElem = instance.get_Parameter(BuiltInParameter.DETAIL_LINE_LENGTH_PARAM);
                var familyPar = familyDoc.FamilyManager.get_Parameter(LineVisParameters[counter].GUID);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);
                counter++;
            }
            // arc visualizzazione
            List<ExternalDefinition> arcVisParameters = new List<ExternalDefinition>();
            // Per-arc display parameters, paired by position with ArcIDs.
            foreach (var guid in Cs_Costanti.GUIDE_viewArc)
            {
                arcVisParameters.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var item in arcVisParameters)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            counter = 0;
            //associazione a parametri di famiglia arcDetail lenth
            foreach (var item in ArcIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                // Same built-in length link as for segments, now tied to each arc's display
                // parameter.
                var genElem = instance.get_Parameter(BuiltInParameter.DETAIL_LINE_LENGTH_PARAM);
                var familyPar = familyDoc.FamilyManager.get_Parameter(arcVisParameters[counter].GUID);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);
                counter++;
            }
            // Definito nello chedulario l assegno alla fam
            ExternalDefinition viewTopQuote = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewBottomQuote) as ExternalDefinition;
            // The variable names are crossed with the constants. viewTopQuote holds the definition
            // for GUIDE_ViewBottomQuote, and viewBottomQuote holds the one for GUIDE_ViewTopQuote.
            ExternalDefinition viewBottomQuote = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewTopQuote) as ExternalDefinition;
            familyDoc.FamilyManager.AddParameter(viewTopQuote, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(viewBottomQuote, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            // foreach associazione a parametri Quote
            foreach (var item in LineIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                
                var genElem = instance.LookupParameter("view Top Annotation");

                // Because of that crossing, "view Top Annotation" ends up bound to the definition
                // found by GUIDE_ViewTopQuote. Both segments-wide parameters drive all nine
                // segments at once.
                var familyPar = familyDoc.FamilyManager.get_Parameter(viewBottomQuote.GUID);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem, familyPar);

                var genElem2 = instance.LookupParameter("view Bottom Annotation");
                // Likewise, "view Bottom Annotation" is bound to the definition from
                // GUIDE_ViewBottomQuote, through the crossed variable viewTopQuote.
                var familyPar2 = familyDoc.FamilyManager.get_Parameter(viewTopQuote.GUID);
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElem2, familyPar2);
            }

            var fp = familyDoc.FamilyManager.get_Parameter(viewBottomQuote.GUID);
            var fp2 = familyDoc.FamilyManager.get_Parameter(viewTopQuote.GUID);

            // Definito nello chedulario l assegno alla fam realShowDim

            ExternalDefinition showRealDim = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_showRealDim) as ExternalDefinition;
            // Each of these lookups must succeed, since the AddParameter calls below receive the
            // results unchecked.
            ExternalDefinition IDelemento = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_IDelemento) as ExternalDefinition;
            ExternalDefinition Partition = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_Partition) as ExternalDefinition;
            ExternalDefinition Pos = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_Pos) as ExternalDefinition;
            ExternalDefinition Quantity = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_Quantity) as ExternalDefinition;
            ExternalDefinition RebarNumber = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarNumber) as ExternalDefinition;
            ExternalDefinition RebarLenght = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenght) as ExternalDefinition;
            ExternalDefinition Interasse = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_Interasse) as ExternalDefinition;
            ExternalDefinition TOTAL_PARTITION_NUMBER = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_TOTAL_PARTITION_NUMBER) as ExternalDefinition;
            ExternalDefinition RELEASE = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RELEASE) as ExternalDefinition;
            ExternalDefinition commento = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_commento) as ExternalDefinition;
            ExternalDefinition RebarLenghtMax = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenghtMax) as ExternalDefinition;
            ExternalDefinition RebarLenghtMin = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenghtMin) as ExternalDefinition;
            ExternalDefinition RebarLenghtAprox = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenghtAprox) as ExternalDefinition;
            ExternalDefinition RebarLenghtAproxMax = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenghtAproxMax) as ExternalDefinition;
            ExternalDefinition RebarLenghtAproxMin = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarLenghtAproxMin) as ExternalDefinition;
            ExternalDefinition SegmentNumber = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_SegmentNumber) as ExternalDefinition;
            ExternalDefinition hook1 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewQoteHook1) as ExternalDefinition;
            ExternalDefinition hook2 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_ViewQoteHook2) as ExternalDefinition;
            ExternalDefinition RebarRadius = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_RebarRadius) as ExternalDefinition;



            // Rebar data goes under PG_REBAR_ARRAY, identification and notes under PG_DATA, and
            // display switches under PG_DIVISION_GEOMETRY.
            familyDoc.FamilyManager.AddParameter(showRealDim, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(IDelemento, BuiltInParameterGroup.PG_DATA, true);
            familyDoc.FamilyManager.AddParameter(Partition, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(Pos, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(Quantity, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarNumber, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarLenght, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(Interasse, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(TOTAL_PARTITION_NUMBER, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            // RELEASE is the only one added with false, making it a type parameter: one value per
            // family type rather than per placed instance.
            familyDoc.FamilyManager.AddParameter(RELEASE, BuiltInParameterGroup.PG_DATA, false);
            familyDoc.FamilyManager.AddParameter(commento, BuiltInParameterGroup.PG_DATA, true);
            familyDoc.FamilyManager.AddParameter(RebarLenghtMax, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarLenghtMin, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarLenghtAprox, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarLenghtAproxMax, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(RebarLenghtAproxMin, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(SegmentNumber, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(hook1, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(hook2, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(RebarRadius, BuiltInParameterGroup.PG_VISIBILITY, true);
            var RELEASE_param = familyDoc.FamilyManager.get_Parameter(RELEASE.GUID);

            // Stamps the current family type with the release string stored in the project
            // resources.
            familyDoc.FamilyManager.Set(RELEASE_param, Properties.Resources.LAST_RELEASE);

            // Despite its name, this variable holds the showRealDim parameter, which starts at 1
            // on the current type.
            var partition_param = familyDoc.FamilyManager.get_Parameter(showRealDim.GUID);
            familyDoc.FamilyManager.Set(partition_param, 1);

            // Aggiungo i nomi delle Quote return from familyDoc.FamilyManager.AddParameter()
            List<ExternalDefinition> x1LPars = new List<ExternalDefinition>();
            List<ExternalDefinition> y1LPars = new List<ExternalDefinition>();
            List<ExternalDefinition> x2LPars = new List<ExternalDefinition>();
            List<ExternalDefinition> y2LPars = new List<ExternalDefinition>();
            // One list per coordinate role; entry i of each list belongs to segment LineIDs[i].
            List<ExternalDefinition> viewPars = new List<ExternalDefinition>();


            // GUIDE_Xf_Line and GUIDE_Yf_Line fill the x2 and y2 lists.
            foreach (var guid in Cs_Costanti.GUIDE_X1_Line)
            {
                x1LPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_Y1_Line)
            {
                y1LPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_Xf_Line)
            {
                x2LPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_Yf_Line)
            {
                y2LPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_ViewDim)
            {
                viewPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            // All segment coordinate and viewDim parameters are grouped under
            // PG_ELECTRICAL_ENGINEERING.
            foreach (var item in x1LPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in y1LPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in x2LPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);


            foreach (var item in y2LPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in viewPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            counter = 0;
            // For each segment, the starting values are set first and then the five nested
            // parameters are linked. The links go to the family parameters that were just seeded.
            foreach (var item in LineIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                var genElemX1 = instance.LookupParameter("x1");
                var genElemY1 = instance.LookupParameter("y1");
                var genElemX2 = instance.LookupParameter("x2");
                var genElemy2 = instance.LookupParameter("y2");
                var genElemv = instance.LookupParameter("viewDim");


                // Set resolves the parameter through the Definition overload of get_Parameter,
                // while the associations below use the GUID overload. Both reach the same shared
                // parameter. Every segment starts at x1 = y1 = 0, x2 = y2 = 0.1 and viewDim = 1.
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(x1LPars[counter]), 0);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(y1LPars[counter]), 0);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(x2LPars[counter]), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(y2LPars[counter]), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(viewPars[counter]), 1);


                // Each nested segment's x1, y1, x2, y2 and viewDim now follow their own family
                // parameters, so segments can be edited independently on a placed instance.
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemX1, familyDoc.FamilyManager.get_Parameter(x1LPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemY1, familyDoc.FamilyManager.get_Parameter(y1LPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemX2, familyDoc.FamilyManager.get_Parameter(x2LPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemy2, familyDoc.FamilyManager.get_Parameter(y2LPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemv, familyDoc.FamilyManager.get_Parameter(viewPars[counter].GUID));


                counter++;
            }


            // Aggiungo x Y arc

            // Aggiungo i nomi delle Quote return from familyDoc.FamilyManager.AddParameter()
            List<ExternalDefinition> x1ArcPars = new List<ExternalDefinition>();
            // As for segments, entry i of each arc list belongs to ArcIDs[i].
            List<ExternalDefinition> y1ArcPars = new List<ExternalDefinition>();
            List<ExternalDefinition> xcArcPars = new List<ExternalDefinition>();
            List<ExternalDefinition> ycArcPars = new List<ExternalDefinition>();
            // diametro arco 
            List<ExternalDefinition> amp = new List<ExternalDefinition>(); //A1rco lenght
            // Limite dell angolo
            List<ExternalDefinition> x1sArcPars = new List<ExternalDefinition>();
            List<ExternalDefinition> y1sArcPars = new List<ExternalDefinition>();
            List<ExternalDefinition> x1dArcPars = new List<ExternalDefinition>();
            List<ExternalDefinition> y1dArcPars = new List<ExternalDefinition>();


            // GUIDE_XC_arc and GUIDE_YC_arc fill the xc and yc lists, and GUIDE_Ampiezza_arc fills
            // amp.
            foreach (var guid in Cs_Costanti.GUIDE_X1_arc)
            {
                x1ArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_Y1_arc)
            {
                y1ArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_XC_arc)
            {
                xcArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_YC_arc)
            {
                ycArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_X1s_Arc)
            {
                x1sArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_y1s_Arc)
            {
                y1sArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_X1d_Arc)
            {
                x1dArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }
            foreach (var guid in Cs_Costanti.GUIDE_y1d_Arc)
            {
                y1dArcPars.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }

            foreach (var guid in Cs_Costanti.GUIDE_Ampiezza_arc)
            {
                amp.Add(group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == guid) as ExternalDefinition);
            }



            // Every arc parameter is added as an instance parameter under
            // PG_ELECTRICAL_ENGINEERING before the pairing loop, which needs them to exist.
            foreach (var item in x1ArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in y1ArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in xcArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);


            foreach (var item in ycArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in x1sArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in y1sArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in x1dArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in y1dArcPars)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            foreach (var item in amp)
                familyDoc.FamilyManager.AddParameter(item, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);

            counter = 0;
            // Same pattern as the segment loop: look up nine named parameters on the nested arc,
            // seed the family parameters, then associate them.
            foreach (var item in ArcIDs)
            {
                var instance = (familyDoc.GetElement(item) as FamilyInstance);
                var genElemX1 = instance.LookupParameter("x1");
                var genElemY1 = instance.LookupParameter("y1");
                var genElemXc = instance.LookupParameter("xc");
                var genElemYc = instance.LookupParameter("yc");

                var genElemX1s = instance.LookupParameter("x1s");
                var genElemY1s = instance.LookupParameter("y1s");
                var genElemX1d = instance.LookupParameter("x1d");
                var genElemY1d = instance.LookupParameter("y1d");

                var genElemm = instance.LookupParameter("Ampiezza"); //arclenght

                // Each arc starts with identical values: x1 = y1 = 0.1, xc = 0.2, yc = 0.05,
                // Ampiezza = 0.5, and all four limit coordinates at 0.1.
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(x1ArcPars[counter].GUID), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(y1ArcPars[counter].GUID), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(xcArcPars[counter].GUID), 0.2);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(ycArcPars[counter].GUID), 0.05);
                // diam
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(amp[counter].GUID), 0.5);

                // limit angles
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(x1sArcPars[counter].GUID), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(y1sArcPars[counter].GUID), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(x1dArcPars[counter].GUID), 0.1);
                familyDoc.FamilyManager.Set(familyDoc.FamilyManager.get_Parameter(y1dArcPars[counter].GUID), 0.1);


                // A parameter name missing from the nested arc family gives a null element
                // parameter here, because LookupParameter results are used unchecked.
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemX1, familyDoc.FamilyManager.get_Parameter(x1ArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemY1, familyDoc.FamilyManager.get_Parameter(y1ArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemXc, familyDoc.FamilyManager.get_Parameter(xcArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemYc, familyDoc.FamilyManager.get_Parameter(ycArcPars[counter].GUID));

                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemm, familyDoc.FamilyManager.get_Parameter(amp[counter].GUID));

                // ass limit
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemX1s, familyDoc.FamilyManager.get_Parameter(x1sArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemY1s, familyDoc.FamilyManager.get_Parameter(y1sArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemX1d, familyDoc.FamilyManager.get_Parameter(x1dArcPars[counter].GUID));
                familyDoc.FamilyManager.AssociateElementParameterToFamilyParameter(genElemY1d, familyDoc.FamilyManager.get_Parameter(y1dArcPars[counter].GUID));


                counter++;
            }

            // guid linee chiusura 


            ExternalDefinition x1LineLCh1 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_x1LineChiusura1) as ExternalDefinition;
            // Coordinates of the first closing line. These are labels for dimensions rather than
            // links to nested instances, so each is a single parameter and not a list.
            ExternalDefinition y1LineLCh1 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_y1LineChiusura1) as ExternalDefinition;
            ExternalDefinition x2LineLCh1 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_x2LineChiusura1) as ExternalDefinition;
            ExternalDefinition y2LineLCh1 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_y2LineChiusura1) as ExternalDefinition;


            // The four coordinates are spread over three groups: x1 under PG_DIVISION_GEOMETRY, y1
            // under PG_DATA, and x2 and y2 under PG_REBAR_ARRAY.
            familyDoc.FamilyManager.AddParameter(x1LineLCh1, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(y1LineLCh1, BuiltInParameterGroup.PG_DATA, true);
            familyDoc.FamilyManager.AddParameter(x2LineLCh1, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(y2LineLCh1, BuiltInParameterGroup.PG_REBAR_ARRAY, true);



            // Same four coordinate definitions for the second closing line, added to the same
            // groups as the first.
            ExternalDefinition x1LineLCh2 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_x1LineChiusura2) as ExternalDefinition;
            ExternalDefinition y1LineLCh2 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_y1LineChiusura2) as ExternalDefinition;
            ExternalDefinition x2LineLCh2 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_x2LineChiusura2) as ExternalDefinition;
            ExternalDefinition y2LineLCh2 = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_y2LineChiusura2) as ExternalDefinition;

            familyDoc.FamilyManager.AddParameter(x1LineLCh2, BuiltInParameterGroup.PG_DIVISION_GEOMETRY, true);
            familyDoc.FamilyManager.AddParameter(y1LineLCh2, BuiltInParameterGroup.PG_DATA, true);
            familyDoc.FamilyManager.AddParameter(x2LineLCh2, BuiltInParameterGroup.PG_REBAR_ARRAY, true);
            familyDoc.FamilyManager.AddParameter(y2LineLCh2, BuiltInParameterGroup.PG_REBAR_ARRAY, true);

            // add dimensions

            Dimension x1Line1 = (familyDoc.GetElement(id_X1_LineeChiusura1) as Dimension);
            // The ids come from the static fields. The cast gives null for an id that is missing
            // or not a dimension, and the FamilyLabel assignments below would then throw.
            Dimension x2Line1 = (familyDoc.GetElement(id_X2_LineeChiusura1) as Dimension);
            Dimension y1Line1 = (familyDoc.GetElement(id_Y1_LineeChiusura1) as Dimension);
            Dimension y2Line1 = (familyDoc.GetElement(id_Y2_LineeChiusura1) as Dimension);
            Dimension x1Line2 = (familyDoc.GetElement(id_X1_LineeChiusura2) as Dimension);
            Dimension x2Line2 = (familyDoc.GetElement(id_X2_LineeChiusura2) as Dimension);
            Dimension y1Line2 = (familyDoc.GetElement(id_Y1_LineeChiusura2) as Dimension);
            Dimension y2Line2 = (familyDoc.GetElement(id_Y2_LineeChiusura2) as Dimension);

            // FamilyParameter param for dims



            var x1LineLCh1Param = familyDoc.FamilyManager.get_Parameter(x1LineLCh1.GUID);

            // Setting FamilyLabel labels the dimension with the family parameter, so the
            // dimension's value is governed by that parameter. The parameter's type has to suit a
            // dimension for Revit to accept the label.
            x1Line1.FamilyLabel = x1LineLCh1Param;
            var x2LineLCh1Param = familyDoc.FamilyManager.get_Parameter(x2LineLCh1.GUID);
            x2Line1.FamilyLabel = x2LineLCh1Param;
            var y1LineLCh1Param = familyDoc.FamilyManager.get_Parameter(y1LineLCh1.GUID);
            y1Line1.FamilyLabel = y1LineLCh1Param;
            var y2LineLCh1Param = familyDoc.FamilyManager.get_Parameter(y2LineLCh1.GUID);
            y2Line1.FamilyLabel = y2LineLCh1Param;

            /// 2 vertical 

            var x1LineLCh2Param = familyDoc.FamilyManager.get_Parameter(x1LineLCh2.GUID);
            // Second closing line, labeled in the same x1, x2, y1, y2 order as the first.
            x1Line2.FamilyLabel = x1LineLCh2Param;
            var x2LineLCh2Param = familyDoc.FamilyManager.get_Parameter(x2LineLCh2.GUID);
            x2Line2.FamilyLabel = x2LineLCh2Param;
            var y1LineLCh2Param = familyDoc.FamilyManager.get_Parameter(y1LineLCh2.GUID);
            y1Line2.FamilyLabel = y1LineLCh2Param;
            var y2LineLCh2Param = familyDoc.FamilyManager.get_Parameter(y2LineLCh2.GUID);
            y2Line2.FamilyLabel = y2LineLCh2Param;

            // The origin axis dimensions use ids written inline rather than static fields; they
            // too must exist as dimensions in familyDoc.
            Dimension orX = (familyDoc.GetElement(new ElementId(4586773)) as Dimension);
            Dimension orY = (familyDoc.GetElement(new ElementId(4586780)) as Dimension);
            ExternalDefinition x_org = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_X_asseOrigin) as ExternalDefinition;
            ExternalDefinition y_org = group.Definitions.FirstOrDefault(d => (d as ExternalDefinition).GUID == Cs_Costanti.GUIDE_Y_asseOrigin) as ExternalDefinition;
            familyDoc.FamilyManager.AddParameter(x_org, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);
            familyDoc.FamilyManager.AddParameter(y_org, BuiltInParameterGroup.PG_ELECTRICAL_ENGINEERING, true);
            // The Definition overload of get_Parameter finds the origin parameters just added.
            // After these two labels, the method ends with every listed element tied to a family
            // parameter.
            orX.FamilyLabel = familyDoc.FamilyManager.get_Parameter(x_org);
            orY.FamilyLabel = familyDoc.FamilyManager.get_Parameter(y_org);

        }

    }
}
