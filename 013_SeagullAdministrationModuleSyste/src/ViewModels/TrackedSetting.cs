using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Seagull.Wpf.Mvvm;

namespace Seagull.Administration.Module.SystemDb.ViewModels
{
    /// <summary>
    /// Change-tracked page values that mirror a stored setting.
    /// </summary>
    internal static class TrackedSetting
    {
        /// <summary>
        /// A tracked value that counts as unchanged whenever it equals the stored value, so the
        /// values a model reports when it loads are no edits; <paramref name="changed"/> is
        /// called with the property name after each change.
        /// </summary>
        public static AutoNotifyPropertyWithChangeTracking<T> Create<T>(Expression<Func<T>> property, Func<T> stored, Action<string> changed)
        {
            AutoNotifyPropertyWithChangeTracking<T> setting = null;
            setting = new AutoNotifyPropertyWithChangeTracking<T>(property,
                                                                  name =>
                                                                  {
                                                                      if (EqualityComparer<T>.Default.Equals(setting.Value, stored()))
                                                                      {
                                                                          setting.AcceptChanges();
                                                                      }

                                                                      changed(name);
                                                                  },
                                                                  true);
            return setting;
        }
    }
}
