/*
 * Event data holding a changed key or value's old and new text. IsValue is always the inverse of
 * IsKey, fixed at construction, while both strings stay settable afterwards.
 */
using System;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
   public class StringPairChangedEventArgs : EventArgs
   {
      bool _isKey;
      bool _isValue;

      public StringPairChangedEventArgs( bool isKey, string oldString, string newString )
      {
         _isKey = isKey;
         _isValue = !isKey;
         OldString = oldString;
         NewString = newString;
      }

      public bool IsKey
      {
         get
         {
            return _isKey;
         }
      }

      public bool IsValue
      {
         get
         {
            return _isValue;
         }
      }

      public string NewString { get; set; }
      public string OldString { get; set; }
   }
}
