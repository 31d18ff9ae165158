// Stand-in for Autodesk Revit's API (RevitAPI.dll): assembly attributes.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RevitAPIUI")]
