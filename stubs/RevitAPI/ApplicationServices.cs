// Stand-in for Autodesk Revit's API (RevitAPI.dll): the application. Only what Simplicity calls.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public Creation.Application Create { get; } = new Creation.Application();
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>The add-in whose code is running; the host sets it before it calls the add-in.</summary>
        public AddInId ActiveAddInId { get; set; }

        public DefinitionFile OpenSharedParameterFile() => DefinitionFile.Open(SharedParametersFilename);
    }

    public partial class ControlledApplication
    {
        public ControlledApplication(Application application) { Application = application; }
        internal Application Application { get; }
        public AddInId ActiveAddInId => Application.ActiveAddInId;
    }
}
