/*
 * Groups bar positions for one rebar set number; barPositions stays null until assigned.
 */
using System.Collections.Generic;
using static Simplicity.CS_ThreadRebarset;

namespace Simplicity
{
    public class CS_PendingRebarset
    {
        public IList<CS_rebarsetPosition> barPositions { get; set; }
        public int rebarSetNumber { get; set; }

        public CS_PendingRebarset(int _rebSet)
        {
            rebarSetNumber = _rebSet;
        }
    }

}
