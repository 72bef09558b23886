/*
 * Pairs a display text with a stored value for list entries. It adds lookups over sequences of
 * them: by display text, trying exact case first and then ignoring case, and by exact value.
 */
using System;
using System.Collections.Generic;

namespace Seagull.Forms.Controls {
  public class DataEntryListItem {
    public DataEntryListItem() {
    }
    /// <summary>
    /// Uses the one string as both display text and value.
    /// </summary>
    public DataEntryListItem(string value) {
      DisplayText = value;
      Value = value;
    }
    public DataEntryListItem(string displayText, string value) {
      DisplayText = displayText;
      Value = value;
    }

    public override string ToString() {
      return DisplayText;
    }

    public string DisplayText { get; set; }
    public string Value { get; set; }
  }

  public static class DataEntryListItemExtensions {
    /// <summary>
    /// The sequence is enumerated twice, and a case-insensitive hit is returned only when no exact
    /// match exists anywhere. For example, with "ABC" and "abc" present, searching "abc" returns
    /// the second item, though the first also matches ignoring case. Returns null when neither pass
    /// matches.
    /// </summary>
    public static DataEntryListItem FindDisplayText(this IEnumerable<DataEntryListItem> items, string displayText) {
      foreach (DataEntryListItem item in items) {
        if (String.Compare(item.DisplayText, displayText, false) == 0) {
          return item;
        }
      }

      // ignore case search
      foreach (DataEntryListItem item in items) {
        if (String.Compare(item.DisplayText, displayText, true) == 0) {
          return item;
        }
      }
      return null;
    }

    public static DataEntryListItem FindValue(this IEnumerable<DataEntryListItem> items, string value) {
      foreach (DataEntryListItem item in items) {
        // Ordinal string equality; a null value matches an item whose Value is null.
        if (item.Value == value) {
          return item;
        }
      }
      return null;
    }
  }
}
