/*
 * Sets up a Revit session for each test. It builds an Application with a fixed add-in id, runs the
 * add-in's OnStartup through a UIControlledApplication, then opens and activates one Document for
 * the test to work on. Helpers run a command class by name, capture console output, read and close
 * a WinForms message box from a timer, and reach private fields and handlers by reflection.
 * Dispose runs OnShutdown and empties the static pending-rebar collections in CS_Variabili. Test
 * parallelization is off for the assembly because sessions share that static state and
 * Console.Out.
 */
using System;
using System.IO;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Simplicity.Tests
{
    /// <summary>Does Revit's part for a test: starts the add-in as Revit does and opens a document.</summary>
    internal sealed class RevitSession : IDisposable
    {
        /// <summary>
        /// Run resolves command classes in this assembly.
        /// </summary>
        internal static readonly Assembly AddIn = typeof(Cs_PannelloSimplicity).Assembly;

        /// <summary>
        /// The add-in id is set on the Application before the add-in starts, so OnStartup sees it.
        /// </summary>
        internal readonly Application Application = new Application { ActiveAddInId = new AddInId(new Guid("7f3d5a2e-9c41-4b6e-8d0a-5e2f1c9b7a34")) };
        internal readonly UIControlledApplication Controlled;
        internal readonly Cs_PannelloSimplicity App = new Cs_PannelloSimplicity();
        internal readonly UIApplication UIApp;
        internal readonly Document Doc;

        internal RevitSession()
        {
            // Controlled must exist before OnStartup; the UIApplication and Document are only made
            // after startup has succeeded.
            Controlled = new UIControlledApplication(new ControlledApplication(Application));
            Assert.Equal(Result.Succeeded, App.OnStartup(Controlled));
            UIApp = new UIApplication(Application);
            Doc = new Document(Application);
            // This makes Doc the ActiveUIDocument that UIDoc returns.
            UIApp.OpenAndActivate(Doc);
        }

        internal UIDocument UIDoc => UIApp.ActiveUIDocument;

        /// <summary>Runs a command as Revit runs a ribbon button's command.</summary>
        internal Result Run(string commandClass)
        {
            // GetType is called with throwOnError true, so a misspelled class name throws
            // TypeLoadException. The class needs a public parameterless constructor.
            var command = (IExternalCommand)Activator.CreateInstance(AddIn.GetType("Simplicity." + commandClass, true));
            // The message the command may set is not returned.
            string message = "";
            return command.Execute(new ExternalCommandData(UIApp), ref message, new ElementSet());
        }

        /// <summary>What the code wrote to standard output (TaskDialogs, ...) while the action ran.</summary>
        internal static string Output(Action action)
        {
            TextWriter previous = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            // Restoring in finally keeps Console redirected to nothing if the action throws; in
            // that case no text is returned.
            try { action(); }
            finally { Console.SetOut(previous); }
            return writer.ToString();
        }

        /// <summary>The text of the WinForms message box that the action showed (closed at once), or null.</summary>
        internal static string MessageBoxText(Action action)
        {
            string said = null;
            // A WinForms timer ticks through the thread's message loop, which a modal MessageBox
            // keeps running, so the tick fires while action is blocked in the box.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (o, e) =>
                {
                    System.Windows.Forms.Form message = null;
                    foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                        if (form.GetType().Name == "MessageBoxForm") message = form;
                    // Until the box is open, each tick returns and polling goes on.
                    if (message == null) return;
                    timer.Stop();
                    said = Field<string>(message, "msgbox_text");
                    message.Close();
                };
                timer.Start();
                action();
            }
            // Stays null when no box opened while the action ran.
            return said;
        }

        /// <summary>
        /// Only instance fields are searched, public or not.
        /// </summary>
        internal static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>
        /// The handler is called with owner as sender and EventArgs.Empty, so it must take (object,
        /// EventArgs) and be an instance method.
        /// </summary>
        internal static void Invoke(object owner, string method) =>
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] { owner, EventArgs.Empty });

        /// <summary>Shuts the add-in down; what the updater left for Revit's next idle belonged to this document.</summary>
        public void Dispose()
        {
            App.OnShutdown(Controlled);
            // These collections are static, so without clearing them here they would carry into
            // the next test's session.
            CS_Variabili.pendingModifiedRebarSet.Clear();
            CS_Variabili.pendingModifiedClonedRebar.Clear();
            CS_Variabili.pendingModifiedRebar.Clear();
        }
    }
}
