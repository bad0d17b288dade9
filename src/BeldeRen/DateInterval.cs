/*
 * Lists calendar and clock units, numbered 0 to 9, used to choose a date interval.
 */
namespace BeldeRen
{
    public enum DateInterval
    {
        Day = 0,
        DayOfYear = 1,
        Hour = 2,
        Minute = 3,
        Month = 4,
        Quarter = 5,
        Second = 6,
        Weekday = 7,
        WeekOfYear = 8,
        Year = 9
    }
}
