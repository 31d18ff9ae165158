using Autodesk.Revit.DB;

namespace Simplicity
{
    /// <summary>
    /// Opzioni per ricaricare nel progetto la famiglia del dettaglio barra dopo averle aggiunto i parametri condivisi:
    /// la famiglia è stata aperta dal progetto stesso, quindi viene sempre ricaricata sopra quella esistente.
    /// </summary>
    public class CustomFamilyLoadOption : IFamilyLoadOptions
    {
        public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
        {
            overwriteParameterValues = true;
            return true;
        }

        public bool OnSharedFamilyFound(Family sharedFamily, bool familyInUse, out FamilySource source, out bool overwriteParameterValues)
        {
            source = FamilySource.Family;
            overwriteParameterValues = true;
            return true;
        }
    }
}
