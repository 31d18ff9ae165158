/*
 * Empty serializable base type for concrete materials, extended by CMaterialeCls_Normativa.
 */
using System;

namespace RCSection.Materiali
{
    [Serializable]
    public class CMaterialeCls
    {
    }
}
