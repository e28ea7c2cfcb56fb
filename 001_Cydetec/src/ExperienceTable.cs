/*
 * Fills a list of experience thresholds from a text resource once, in the static constructor,
 * taking one integer per line and skipping blank or non-numeric lines. Next answers lookups by
 * level.
 */
using System.Collections.Generic;
using System.IO;
using Cydetec;
using UnityEngine;

public static class ExperienceTable
{
    private static List<int> table;

    static ExperienceTable()
    {
        table = new List<int>();
        Load("data/table/experience");
    }

    public static int Next(int level)
    {
        // A level beyond the table returns -1, which Status reads as the maximum level.
        return (level < table.Count) ? table[level] : -1;
    }

    private static void Load(string path)
    {
        var ta = CydetecResources.Load(path) as TextAsset;
        using (var sr = new StringReader(ta.text))
        {
            string text;
            while ((text = sr.ReadLine()) != null)
            {
                if (string.IsNullOrEmpty(text.Trim()))
                {
                    continue;
                }

                int item;
                if (int.TryParse(text.Trim(), out item))
                {
                    table.Add(item);
                }
            }
        }
    }
}
