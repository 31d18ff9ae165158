/*
 * Exception for rebar detail problems whose Message is expected to be one of the key strings
 * below, optionally tied to the id of the element at fault. GetDescription and GetSolution map
 * that key to localized text through the shared resource manager and culture. The message
 * therefore works as a code rather than as readable text.
 */
using Autodesk.Revit.DB;
using System;

namespace Simplicity
{
    public class RebarDetailException : Exception
    {
        /// <summary>
        /// Keys compared against Message. segmentLineIssues and generalIssue have no branch of
        /// their own, so they, like any other message, get the general texts.
        /// </summary>
        internal static string sharedParameterNotFound = "sharedParameterNotFound";
        internal static string rebarParameterNotFound = "rebarParameterNotFound";
        internal static string segmentLineIssues = "segmentLineIssues";
        internal static string generalIssue = "generalIssue";
        internal static string notUpdateIssues = "notUpdateIssues";

        /// <summary>
        /// Null unless set through the id constructor or SetElementID; the other two constructors
        /// leave it unset.
        /// </summary>
        private ElementId id;

        public RebarDetailException(ElementId _id, string message) : base(message)
        {
            id = _id;
        }

        public RebarDetailException(string message)
            : base(message)
        { }

        public RebarDetailException(string message, Exception inner)
            : base(message, inner)
        { }

        public ElementId GetElementID()
        {
            return id;
        }

        public void SetElementID(ElementId _id)
        {
            id = _id;
        }

        public string GetDescription()
        {
            // Equals is an exact, case-sensitive match. A message built from any other text, for
            // example one wrapping the key with extra words, falls through to the general
            // description.
            if (this.Message.Equals(RebarDetailException.notUpdateIssues))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_notUpdated_description", 
                                                                 Cs_PannelloSimplicity.cI);
            else if (this.Message.Equals(RebarDetailException.sharedParameterNotFound))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_sharedParameterNotFound",
                                                                 Cs_PannelloSimplicity.cI);
            else if (this.Message.Equals(RebarDetailException.rebarParameterNotFound))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_reabrParameterNotFound",
                                                                 Cs_PannelloSimplicity.cI);
            else
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_general_description",
                                                                 Cs_PannelloSimplicity.cI);
        }

        public string GetSolution()
        {
            // Same key order and fallback as GetDescription, so each key always gets a matching
            // description and solution pair.
            if (this.Message.Equals(RebarDetailException.notUpdateIssues))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_notUpdated_Solution",
                                                                 Cs_PannelloSimplicity.cI);
            else if (this.Message.Equals(RebarDetailException.sharedParameterNotFound))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_sharedParameterNotFoundSolution",
                                                                 Cs_PannelloSimplicity.cI);
            else if (this.Message.Equals(RebarDetailException.rebarParameterNotFound))
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_reabrParameterNotFound_Solution",
                                                                 Cs_PannelloSimplicity.cI);
            else
                return Cs_PannelloSimplicity.rm.GetString("EXCEPTION_general_Solution",
                                                                 Cs_PannelloSimplicity.cI);
        }
    }
}
