/*
 * Three occurrence modes with explicit values 0 to 2; All is the default.
 */
using Seagull.Framework.Extensions;

namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Actions {
       public enum OccurrenceType { All = 0,
         FirstOnly = 1,
         FirstOccurrences = 2
   }
}
