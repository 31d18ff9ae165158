// Stand-in for Autodesk Revit's API (RevitAPIUI.dll): the task dialog writes its title and text to standard
// output and returns the answer that the host queued for it (OK by default). Only what Simplicity calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public partial class TaskDialog
    {
        private static readonly Queue<(TaskDialogResult, bool)> answers = new Queue<(TaskDialogResult, bool)>();
        private readonly List<string> links = new List<string>();
        private bool verificationChecked;

        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string VerificationText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.Ok;

        /// <summary>Stand-in's own: the host queues the user's answer to the next dialog.</summary>
        public static void QueueAnswer(TaskDialogResult result, bool verificationChecked = false) => answers.Enqueue((result, verificationChecked));

        public static TaskDialogResult Show(string title, string mainInstruction) =>
            new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons }.Show();

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) => AddCommandLink(id, mainContent, "");
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingContent) =>
            links.Add((int)id - 1000 + ". " + mainContent + (string.IsNullOrEmpty(supportingContent) ? "" : " - " + supportingContent));

        public TaskDialogResult Show()
        {
            Console.WriteLine("[TaskDialog] " + Title + ": " + MainInstruction + (string.IsNullOrEmpty(MainContent) ? "" : " " + MainContent));
            foreach (string link in links) Console.WriteLine("[TaskDialog]   " + link);
            if (!string.IsNullOrEmpty(VerificationText)) Console.WriteLine("[TaskDialog]   [ ] " + VerificationText);
            TaskDialogResult result = TaskDialogResult.Ok;
            // Unlike Revit, where the user can only answer with a button the dialog shows, this
            // stub returns Ok when nothing is queued, even if CommonButtons leaves Ok out. It also
            // returns a queued result whether or not that button is shown.
            if (answers.Count > 0) (result, verificationChecked) = answers.Dequeue();
            return result;
        }

        public bool WasVerificationChecked() => verificationChecked;
    }
}
