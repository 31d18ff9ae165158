// Stand-in for Autodesk Revit's API (RevitAPI.dll): a rebar's normal and the layout of its bar positions, which
// lie along the normal (on its side or the other), the first one at the rebar's own place. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarShapeDrivenAccessor
    {
        private readonly Rebar rebar;
        internal RebarShapeDrivenAccessor(Rebar rebar) { this.rebar = rebar; }

        public XYZ Normal => rebar.state.Normal;

        public void SetLayoutAsSingle() => Lay(RebarLayoutRule.Single, 1, 0, true, true, true);

        /// <summary>The given number of positions over the array length.</summary>
        public void SetLayoutAsFixedNumber(int numberOfBarPositions, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Check(numberOfBarPositions, 1, arrayLength);
            Lay(RebarLayoutRule.FixedNumber, numberOfBarPositions, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        /// <summary>As few positions over the array length as keep the spacing at most the given one.</summary>
        public void SetLayoutAsMaximumSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Check(1, spacing, arrayLength);
            Lay(RebarLayoutRule.MaximumSpacing, (int)Math.Ceiling(arrayLength / spacing - 1.0e-9) + 1, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        /// <summary>The given number of positions at the given spacing.</summary>
        public void SetLayoutAsNumberWithSpacing(int numberOfBarPositions, double spacing, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Check(numberOfBarPositions, spacing, 0);
            Lay(RebarLayoutRule.NumberWithSpacing, numberOfBarPositions, spacing * (numberOfBarPositions - 1), barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        /// <summary>As many positions over the array length as keep the clear space between bars at least the given one.</summary>
        public void SetLayoutAsMinimumClearSpacing(double spacing, double arrayLength, bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            Check(1, spacing, arrayLength);
            int count = (int)Math.Floor(arrayLength / (spacing + rebar.BarType.BarDiameter) + 1.0e-9) + 1;
            Lay(RebarLayoutRule.MinimumClearSpacing, count, arrayLength, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        private static void Check(int count, double spacing, double arrayLength)
        {
            // This stub throws System.ArgumentOutOfRangeException, while the Revit API throws its
            // own Autodesk.Revit.Exceptions type, so a catch for the Revit type misses it here.
            if (count < 1 || spacing <= 0 || arrayLength < 0)
                throw new ArgumentOutOfRangeException(nameof(count), "The number of bars, the spacing or the array length is out of range.");
        }

        private void Lay(RebarLayoutRule rule, int count, double arrayLength, bool normalSide, bool first, bool last) =>
            rebar.Change(rebar.state.With(s =>
            {
                s.Rule = rule;
                s.Count = count;
                s.Spacing = count > 1 ? arrayLength / (count - 1) : 0;
                s.NormalSide = normalSide;
                s.First = first;
                s.Last = last;
            }));
    }
}
