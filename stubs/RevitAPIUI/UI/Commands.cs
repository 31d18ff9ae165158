// Stand-in for Autodesk Revit's API (RevitAPIUI.dll): external commands, applications, events and the
// UI application. Only what Simplicity calls, plus the host's members marked "stand-in's own".
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public partial class ExternalCommandData
    {
        /// <summary>Stand-in's own: what the host hands a command it runs.</summary>
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    public partial class UIApplication
    {
        private static readonly ConditionalWeakTable<Application, UIDocument> active = new ConditionalWeakTable<Application, UIDocument>();
        private static readonly List<RevitCommandId> posted = new List<RevitCommandId>();

        public UIApplication(Application application) { Application = application; }

        public Application Application { get; }
        public UIDocument ActiveUIDocument => active.TryGetValue(Application, out UIDocument d) ? d : null;

        /// <summary>Stand-in's own: opens a document and makes it the active one, as the user does.</summary>
        public UIDocument OpenAndActivate(Document document)
        {
            active.Remove(Application);
            var uidoc = new UIDocument(document);
            active.Add(Application, uidoc);
            return uidoc;
        }

        public void PostCommand(RevitCommandId commandId)
        {
            if (commandId == null) throw new ArgumentNullException(nameof(commandId));
            posted.Add(commandId);
        }

        /// <summary>Stand-in's own: the commands posted to run once the current one ends; the host takes them.</summary>
        public static IList<RevitCommandId> TakePostedCommands()
        {
            var list = new List<RevitCommandId>(posted);
            posted.Clear();
            return list;
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public partial class IdlingEventArgs : EventArgs { }
}

namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted, Pending }

    public partial class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> raised = new List<ExternalEvent>();
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public ExternalEventRequest Raise()
        {
            if (raised.Contains(this)) return ExternalEventRequest.Pending;
            raised.Add(this);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose() => raised.Remove(this);

        /// <summary>Stand-in's own: Revit calls the raised handlers when it is idle; the host calls this then.</summary>
        public static void RunPending(UIApplication application)
        {
            var list = new List<ExternalEvent>(raised);
            raised.Clear();
            foreach (ExternalEvent e in list) e.handler.Execute(application);
        }
    }

    public enum PostableCommand { TileViews, TileWindows }

    public partial class RevitCommandId
    {
        private RevitCommandId(string name) { Name = name; }

        public string Name { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand command) => new RevitCommandId("ID_" + command);

        /// <summary>Finds a command by its name; an add-in's button is named after its place in the ribbon.</summary>
        public static RevitCommandId LookupCommandId(string name) =>
            name != null && (name.StartsWith("ID_") || Ribbon.HasCommand(name)) ? new RevitCommandId(name) : null;
    }
}
