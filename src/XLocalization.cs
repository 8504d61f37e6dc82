/*
 * Translates keys through a tab-separated Localization text resource that is loaded once, on first
 * use, and whose header row names a language for each column. An unknown key gives the key back.
 * So does a key whose cells are empty for both the system language and English.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XLocalization
{
    private static Dictionary<string, Dictionary<string, string>> table;

    public static string Get(string key)
    {
        // Load leaves an empty table when the resource is missing, so a failed load is not
        // retried.
        if (table == null)
            Load();
        Dictionary<string, string> row;
        if (key == null || !table.TryGetValue(key, out row))
            return key;
        string s;
        // The column names must match Application.systemLanguage names, such as English.
        if (row.TryGetValue(Application.systemLanguage.ToString(), out s) && s != "")
            return s;
        if (row.TryGetValue("English", out s) && s != "")
            return s;
        return key;
    }

    private static void Load()
    {
        table = new Dictionary<string, Dictionary<string, string>>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
            return;
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        // Column 0 holds the key, and cells beyond the header's width are dropped.
        string[] header = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            // Skips blank lines and rows without a key. A repeated key keeps the later row.
            if (cells[0] == "")
                continue;
            var row = new Dictionary<string, string>();
            for (int j = 1; j < cells.Length && j < header.Length; j++)
                row[header[j]] = cells[j];
            table[cells[0]] = row;
        }
    }
}
