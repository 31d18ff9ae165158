namespace Simplicity
{
    /// <summary>
    /// Opzioni per ricaricare nel progetto la famiglia del dettaglio barra dopo averle aggiunto i parametri condivisi:
    /// la famiglia è stata aperta dal progetto stesso, quindi viene ricaricata sopra quella esistente, come FamilyOption.
    /// </summary>
    public class CustomFamilyLoadOption : FamilyOption
    {
    }
}
