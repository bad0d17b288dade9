using System;
using System.Collections;

namespace DifferenceEngine
{
    /// <summary>
    /// Compares two IDiffList lists item by item (items are equal when CompareTo gives 0) and
    /// reports the result as DiffResultSpan runs in list order. The comparison finds a longest
    /// common subsequence, so the matched items are as many as possible. DiffEngineLevel sets how
    /// far the search for a better match goes: FastImperfect matches only the common start and end
    /// of both lists and treats the middle as changed, Medium and SlowPerfect search the middle too.
    /// </summary>
    public class DiffEngine
    {
        private IDiffList m_Source;
        private IDiffList m_Dest;
        private ArrayList m_Report = new ArrayList();
        private DiffEngineLevel m_Level = DiffEngineLevel.SlowPerfect;

        public DiffEngine()
        {
        }

        /// <summary>
        /// Compares the lists with the SlowPerfect level. Returns the time taken in seconds.
        /// </summary>
        public double ProcessDiff(IDiffList source, IDiffList destination)
        {
            return ProcessDiff(source, destination, DiffEngineLevel.SlowPerfect);
        }

        /// <summary>
        /// Compares the lists and keeps the result for DiffReport. Returns the time taken in seconds.
        /// </summary>
        public double ProcessDiff(IDiffList source, IDiffList destination, DiffEngineLevel level)
        {
            DateTime dtStart = DateTime.Now;
            m_Source = source;
            m_Dest = destination;
            m_Level = level;
            m_Report = new ArrayList();

            int iSourceCount = source.Count();
            int iDestCount = destination.Count();

            // Common start and end are matched first; only the middle needs the full search.
            int iStart = 0;
            while (iStart < iSourceCount && iStart < iDestCount && Equal(iStart, iStart))
                iStart++;
            int iEnd = 0;
            while (iEnd < iSourceCount - iStart && iEnd < iDestCount - iStart
                && Equal(iSourceCount - 1 - iEnd, iDestCount - 1 - iEnd))
                iEnd++;

            AddSpan(DiffResultSpanStatus.NoChange, iStart, 0, 0, iStart);

            int iSourceMid = iSourceCount - iStart - iEnd;
            int iDestMid = iDestCount - iStart - iEnd;
            if (level == DiffEngineLevel.FastImperfect || iSourceMid == 0 || iDestMid == 0)
            {
                AddChanged(iStart, iSourceMid, iStart, iDestMid);
            }
            else
            {
                MatchMiddle(iStart, iSourceMid, iStart, iDestMid);
            }

            AddSpan(DiffResultSpanStatus.NoChange, iEnd, iSourceCount - iEnd, iDestCount - iEnd, iEnd);
            return (DateTime.Now - dtStart).TotalSeconds;
        }

        /// <summary>
        /// The result of the last ProcessDiff: DiffResultSpan items covering both lists in order.
        /// </summary>
        public ArrayList DiffReport()
        {
            return m_Report;
        }

        private bool Equal(int iSource, int iDest)
        {
            return m_Source.GetByIndex(iSource).CompareTo(m_Dest.GetByIndex(iDest)) == 0;
        }

        /// <summary>
        /// Longest common subsequence of the middle part by dynamic programming, then a walk that
        /// emits matched runs and the changed runs between them.
        /// </summary>
        private void MatchMiddle(int iSourceStart, int iSourceLen, int iDestStart, int iDestLen)
        {
            int[,] lcs = new int[iSourceLen + 1, iDestLen + 1];
            for (int s = iSourceLen - 1; s >= 0; s--)
            {
                for (int d = iDestLen - 1; d >= 0; d--)
                {
                    if (Equal(iSourceStart + s, iDestStart + d))
                        lcs[s, d] = lcs[s + 1, d + 1] + 1;
                    else
                        lcs[s, d] = Math.Max(lcs[s + 1, d], lcs[s, d + 1]);
                }
            }

            int si = 0, di = 0;
            int iChangedSource = 0, iChangedDest = 0;
            while (si < iSourceLen && di < iDestLen)
            {
                if (Equal(iSourceStart + si, iDestStart + di) && lcs[si, di] == lcs[si + 1, di + 1] + 1)
                {
                    AddChanged(iSourceStart + si - iChangedSource, iChangedSource, iDestStart + di - iChangedDest, iChangedDest);
                    iChangedSource = iChangedDest = 0;
                    AddSpan(DiffResultSpanStatus.NoChange, 1, iSourceStart + si, iDestStart + di, 1);
                    si++;
                    di++;
                }
                else if (lcs[si + 1, di] >= lcs[si, di + 1])
                {
                    si++;
                    iChangedSource++;
                }
                else
                {
                    di++;
                    iChangedDest++;
                }
            }
            iChangedSource += iSourceLen - si;
            iChangedDest += iDestLen - di;
            AddChanged(iSourceStart + iSourceLen - iChangedSource, iChangedSource, iDestStart + iDestLen - iChangedDest, iChangedDest);
        }

        /// <summary>
        /// Unmatched runs: paired items become Replace, the rest DeleteSource or AddDestination.
        /// </summary>
        private void AddChanged(int iSource, int iSourceLen, int iDest, int iDestLen)
        {
            int iReplace = Math.Min(iSourceLen, iDestLen);
            AddSpan(DiffResultSpanStatus.Replace, iReplace, iSource, iDest, iReplace);
            AddSpan(DiffResultSpanStatus.DeleteSource, iSourceLen - iReplace, iSource + iReplace, -1, iSourceLen - iReplace);
            AddSpan(DiffResultSpanStatus.AddDestination, iDestLen - iReplace, -1, iDest + iReplace, iDestLen - iReplace);
        }

        /// <summary>
        /// Appends a span of the given length (nothing when it is 0), merged with the last span
        /// when that one has the same status and ends where this one starts.
        /// </summary>
        private void AddSpan(DiffResultSpanStatus status, int iCount, int iSource, int iDest, int iLength)
        {
            if (iCount <= 0)
                return;
            if (m_Report.Count > 0)
            {
                DiffResultSpan last = (DiffResultSpan)m_Report[m_Report.Count - 1];
                if (last.Status == status
                    && (status == DiffResultSpanStatus.AddDestination || last.SourceIndex + last.Length == iSource)
                    && (status == DiffResultSpanStatus.DeleteSource || last.DestIndex + last.Length == iDest))
                {
                    last.AddLength(iLength);
                    return;
                }
            }
            switch (status)
            {
                case DiffResultSpanStatus.NoChange:
                    m_Report.Add(DiffResultSpan.CreateNoChange(iDest, iSource, iLength));
                    break;
                case DiffResultSpanStatus.Replace:
                    m_Report.Add(DiffResultSpan.CreateReplace(iDest, iSource, iLength));
                    break;
                case DiffResultSpanStatus.DeleteSource:
                    m_Report.Add(DiffResultSpan.CreateDeleteSource(iSource, iLength));
                    break;
                case DiffResultSpanStatus.AddDestination:
                    m_Report.Add(DiffResultSpan.CreateAddDestination(iDest, iLength));
                    break;
            }
        }
    }
}
