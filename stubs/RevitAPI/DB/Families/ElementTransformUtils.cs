// Stand-in for Autodesk Revit's API (RevitAPI.dll): copying elements. Only what Simplicity calls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static partial class ElementTransformUtils
    {
        /// <summary>Puts a copy of the element into the model, moved by the translation; gives its id.</summary>
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            document.CheckModifiable();
            Element source = document.GetElement(elementToCopy)
                ?? throw new Exceptions.ArgumentException("The element to copy is not in the document.");
            if (source is Structure.Rebar rebar) return new List<ElementId> { rebar.CopyMoved(translation).Id };
            Element copy = document.AddElement(source.CopyForTransform());
            copy.Location?.Move(translation);
            if (copy.Solid != null) copy.Solid = (Solid)copy.Solid.TransformedObject(Transform.CreateTranslation(translation));
            return new List<ElementId> { copy.Id };
        }
    }

    public partial class Element
    {
        /// <summary>The copy that ElementTransformUtils.CopyElement puts into the model: a member-wise copy
        /// with parameters of its own (same values) and a location of its own (a rebar copies itself).</summary>
        internal Element CopyForTransform()
        {
            var copy = (Element)MemberwiseClone();
            copy.parameters = new List<Parameter>();
            foreach (Parameter p in parameters)
            {
                Parameter q = copy.AddParameter(p.Definition, p.HasValue ? p.value : null);
                q.value = p.value;
                q.IsReadOnly = p.IsReadOnly;
            }
            copy.Location = Location?.Copy();
            return copy;
        }
    }
}
