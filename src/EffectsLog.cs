/*
 * This singleton records the camp's text entries in order. When a label is wired, it rewrites the
 * whole label after each addition with all entries joined by newlines. Water-supply change entries
 * are queued separately, first in first out, and never reach the label.
 */
using System.Collections.Generic;

/// <summary>
/// The log of what happens in the camp
/// </summary>
public class EffectsLog : TPSingleton<EffectsLog> {
    #region IN SCENE REF
    public UILabel LogLbl;
    #endregion

    #region FIELDS
    public List<string> Entries = new List<string>();
    public Queue<DLE_WaterSuppliesOffset> DynamicLogEntries = new Queue<DLE_WaterSuppliesOffset>();
    #endregion

    #region GENERAL FUNCTIONS
    public void AddEntry(string text) {
        Entries.Add(text);

        if ( LogLbl != null )
            LogLbl.text = string.Join("\n", Entries);
    }

    public void AddDynamicLogEntry(DLE_WaterSuppliesOffset entry) {
        DynamicLogEntries.Enqueue(entry);
    }
    #endregion
}
