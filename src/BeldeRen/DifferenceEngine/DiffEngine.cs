using System;

namespace DifferenceEngine
{
    /// <summary>
    /// This interface defines lists that can be compared using the DiffEngine
    /// </summary>
    public interface IDiffList
    {
        System.IComparable GetByIndex(int index);
        int Count();
    }

    internal enum DiffStatus
    {
        Matched = 1,
        NoMatch = -1,
        Unknown = -2
    }

    /// <summary>
    /// Kind of change a result span records between the source and destination lists.
    /// </summary>
    public enum DiffResultSpanStatus
    {
        NoChange, Replace, DeleteSource, AddDestination
    }

    public enum CompareItem
    {
        Current = 1,
        History = 2,
        // Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
        CurrentVersion = Current,
        HistoryVersion = History
    }

    public enum DiffEngineLevel
    {
        FastImperfect,
        Medium,
        SlowPerfect,
        // Names the code uses. Aliases carry the same number as the member they name; the others continue the sequence.
        SlightlyFiner = Medium
    }
}
