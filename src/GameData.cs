/*
 * Defines Day, a calendar day stored as year and day-of-year, with an equality comparer for
 * dictionary keys and a DateTime extension that builds one.
 */
using DG.Tweening.Core.Easing;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public struct Day
{
    public int Year;
    public int DayOfYear;

    public Day(int year, int dayOfYear)
    {
        Year = year;
        DayOfYear = dayOfYear;
    }

    public bool IsEqualDay(DateTime dateTime)
    {
        return dateTime.Year == Year && dateTime.DayOfYear == DayOfYear;
    }

    // A save writes a Day dictionary key with ToString and reads it back through this cast.
    public override string ToString()
    {
        return Year + "-" + DayOfYear;
    }

    public static explicit operator Day(string s)
    {
        // Splits at '-', so "12-45" becomes Year 12 and DayOfYear 45; int.Parse throws on a part
        // that is not a number.
        string[] arr = s.Split('-');
        return new Day(int.Parse(arr[0]), int.Parse(arr[1]));
    }
}

[Serializable]
public class DayEqualityComparer : IEqualityComparer<Day>
{
    public bool Equals(Day x, Day y)
    {
        return x.Year == y.Year && x.DayOfYear == y.DayOfYear;
    }

    public int GetHashCode(Day obj)
    {
        // XOR of both fields, so days with swapped numbers share a hash; Equals still tells them
        // apart.
        return (obj.Year ^ obj.DayOfYear);
    }
}

public static class DateTimeExtension
{
    public static Day GetDay(this DateTime dateTime)
    {
        return new Day(dateTime.Year, dateTime.DayOfYear);
    }
}
