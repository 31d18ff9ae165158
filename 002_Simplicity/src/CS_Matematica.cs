using Autodesk.Revit.DB;

namespace Simplicity
{
    internal static class CS_Matematica
    {
        /// <summary>
        /// proietta il punto sul piano dato dalla normale e dall'origine
        /// </summary>
        internal static XYZ ProjectPointOnPlane(XYZ point, XYZ planeNormal, XYZ planeOrigin)
        {
            // The normal is normalized so the dot product is a true distance: normal (0,0,2) and
            // point (1,0,5) give 5 and the point (1,0,0).
            XYZ normale = planeNormal.Normalize();
            double distanza = normale.DotProduct(point - planeOrigin);
            return point - distanza * normale;
        }
    }
}
