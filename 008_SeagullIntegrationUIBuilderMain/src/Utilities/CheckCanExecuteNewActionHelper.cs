/*
 * Wraps a settable predicate in an indexer that reads false while no predicate is assigned.
 */
using System;

namespace Seagull.IntegrationUI.Builder.Main.Utilities
{
    public class CheckCanExecuteNewActionHelper<T>
    {
        public Func<T, bool> Checker { get; set; }

        public bool this[T category]
        {
            get { return Checker != null && Checker(category); }
        }
    }
}
