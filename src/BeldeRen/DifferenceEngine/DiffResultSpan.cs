using System;

namespace DifferenceEngine
{
    /// <summary>
    /// One run of the diff result: Length items starting at SourceIndex in the source list and/or
    /// DestIndex in the destination list, with what happened to them. An index is -1 on the side
    /// a span does not touch (DeleteSource has no destination, AddDestination no source).
    /// </summary>
    public class DiffResultSpan : IComparable
    {
        private const int BAD_INDEX = -1;
        private int m_DestIndex;
        private int m_SourceIndex;
        private int m_Length;
        private DiffResultSpanStatus m_Status;

        public int DestIndex { get { return m_DestIndex; } }
        public int SourceIndex { get { return m_SourceIndex; } }
        public int Length { get { return m_Length; } }
        public DiffResultSpanStatus Status { get { return m_Status; } }

        protected DiffResultSpan(DiffResultSpanStatus status, int destIndex, int sourceIndex, int length)
        {
            m_Status = status;
            m_DestIndex = destIndex;
            m_SourceIndex = sourceIndex;
            m_Length = length;
        }

        public static DiffResultSpan CreateNoChange(int destIndex, int sourceIndex, int length)
        {
            return new DiffResultSpan(DiffResultSpanStatus.NoChange, destIndex, sourceIndex, length);
        }

        public static DiffResultSpan CreateReplace(int destIndex, int sourceIndex, int length)
        {
            return new DiffResultSpan(DiffResultSpanStatus.Replace, destIndex, sourceIndex, length);
        }

        public static DiffResultSpan CreateDeleteSource(int sourceIndex, int length)
        {
            return new DiffResultSpan(DiffResultSpanStatus.DeleteSource, BAD_INDEX, sourceIndex, length);
        }

        public static DiffResultSpan CreateAddDestination(int destIndex, int length)
        {
            return new DiffResultSpan(DiffResultSpanStatus.AddDestination, destIndex, BAD_INDEX, length);
        }

        /// <summary>
        /// Grows the span by one item; used while adjacent items of the same status are merged.
        /// </summary>
        internal void AddLength(int i)
        {
            m_Length += i;
        }

        public override string ToString()
        {
            return string.Format("{0} (Dest: {1},Source: {2}) {3}", m_Status, m_DestIndex, m_SourceIndex, m_Length);
        }

        /// <summary>
        /// Orders spans by destination index.
        /// </summary>
        public int CompareTo(object obj)
        {
            return m_DestIndex.CompareTo(((DiffResultSpan)obj).m_DestIndex);
        }
    }
}
