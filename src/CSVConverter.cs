using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the config tables under Resources/Config: one header line, then one row per line with
/// cells separated by ','. A list inside a cell is separated by ';', and groups of lists by '|'.
/// </summary>
public static class CSVConverter
{
    public static string[][] SerializeCSVData(TextAsset textAsset)
    {
        string[] lines = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                rows.Add(lines[i].Split(','));
            }
        }
        return rows.ToArray();
    }

    /// <summary>
    /// "1;2;3" to { 1, 2, 3 }; numbers in the invariant culture. An empty cell gives an empty array.
    /// </summary>
    public static T[] ConvertToArray<T>(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new T[0];
        }
        string[] cells = str.Split(';');
        T[] result = new T[cells.Length];
        for (int i = 0; i < cells.Length; i++)
        {
            result[i] = (T)Convert.ChangeType(cells[i].Trim(), typeof(T), CultureInfo.InvariantCulture);
        }
        return result;
    }

    /// <summary>
    /// "0;100|1;5" to { { 0, 100 }, { 1, 5 } }.
    /// </summary>
    public static T[][] ConvertToMultiArray<T>(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return new T[0][];
        }
        string[] groups = str.Split('|');
        T[][] result = new T[groups.Length][];
        for (int i = 0; i < groups.Length; i++)
        {
            result[i] = ConvertToArray<T>(groups[i]);
        }
        return result;
    }
}
