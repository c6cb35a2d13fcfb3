using System.Collections.Generic;
using System.Drawing;

namespace SPObjects
{
    /// <summary>
    /// Finds the elements that overlap a rectangle by sweep and prune: the container's elements
    /// are kept sorted by their left edge (rebuilt after SPContainer.Reset), a binary search bounds
    /// the run that can overlap on x, and the y test prunes the rest.
    /// </summary>
    public class classSweepAndPrune_Engine
    {
        public static List<classSweepAndPrune_Element> Search(Rectangle rec, ref SPContainer SPContainer)
        {
            List<classSweepAndPrune_Element> lstSorted = SPContainer.lstElements_SortedByLeft;
            // no element wider than the widest can reach rec from further left than this
            classSweepAndPrune_ElementFind cFind = new classSweepAndPrune_ElementFind();
            cFind.intStart = FirstIndex(lstSorted, rec.Left - SPContainer.intElements_MaxWidth);
            cFind.intEnd = FirstIndex(lstSorted, rec.Right);
            for (int i = cFind.intStart; i < cFind.intEnd; i++)
            {
                classSweepAndPrune_Element cEle = lstSorted[i];
                if (cEle.recSP.IntersectsWith(rec))
                    cFind.lstElements.Add(cEle);
            }
            return cFind.lstElements;
        }

        /// <summary>
        /// The index of the first element whose left edge is at or past intLeft.
        /// </summary>
        private static int FirstIndex(List<classSweepAndPrune_Element> lstSorted, int intLeft)
        {
            int intLow = 0;
            int intHigh = lstSorted.Count;
            while (intLow < intHigh)
            {
                int intMid = (intLow + intHigh) / 2;
                if (lstSorted[intMid].recSP.Left < intLeft)
                    intLow = intMid + 1;
                else
                    intHigh = intMid;
            }
            return intLow;
        }
    }
}
