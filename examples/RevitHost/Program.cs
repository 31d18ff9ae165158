// The example: it does Revit's part for the Simplicity add-in, and no more. It reads the manifest, loads the
// add-in, starts it, prints the ribbon it built, lays out a small model, runs the command named on its command
// line on that model and prints the command's result, then shuts the add-in down.
// Usage: RevitHost.exe [CommandClass]     e.g. RevitHost.exe CMD_AddAll
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace RevitHost
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement addIn = XDocument.Load(Path.Combine(folder, "Simplicity.addin")).Root.Element("AddIn");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
            var app = (IExternalApplication)Activator.CreateInstance(assembly.GetType(addIn.Element("FullClassName").Value, true));

            var application = new Application { ActiveAddInId = new AddInId(new Guid(addIn.Element("AddInId").Value)) };
            var controlled = new UIControlledApplication(new ControlledApplication(application));
            Console.WriteLine("OnStartup: " + app.OnStartup(controlled));
            PrintRibbon(controlled);

            var uiapp = new UIApplication(application);
            UIDocument uidoc = uiapp.OpenAndActivate(SmallModel.Create(application));
            int exit = 0;
            if (args.Length > 0)
            {
                var command = (IExternalCommand)Activator.CreateInstance(assembly.GetTypes().Single(t => t.Name == args[0]));
                string message = "";
                Result result = command.Execute(new ExternalCommandData(uiapp), ref message, new ElementSet());
                Console.WriteLine(args[0] + ": " + result + (message.Length > 0 ? " (" + message + ")" : ""));
                exit = result == Result.Failed ? 1 : 0;
                ExternalEvent.RunPending(uiapp);
                controlled.RaiseIdling(uiapp);
            }
            Console.WriteLine("OnShutdown: " + app.OnShutdown(controlled));
            return exit;
        }

        private static void PrintRibbon(UIControlledApplication controlled)
        {
            foreach (string tab in controlled.GetRibbonTabNames())
                foreach (RibbonPanel panel in controlled.GetRibbonPanels(tab))
                {
                    Console.WriteLine(tab + " | " + panel.Name);
                    foreach (RibbonItem item in panel.GetItems())
                    {
                        Console.WriteLine("    " + Describe(item));
                        if (item is PulldownButton group)
                            foreach (PushButton button in group.GetItems()) Console.WriteLine("        " + Describe(button));
                    }
                }
        }

        private static string Describe(RibbonItem item) =>
            item is PushButton b ? b.ItemText + " -> " + b.ClassName : item.Name + " (" + item.GetType().Name + ")";
    }
}
