// Stand-in for DevExpress WPF: types from the DevExpress data library that the WPF parts use (error info, week days, default boolean).
using System;

namespace DevExpress.Utils
{
    /// <summary>True, False, or the control's default.</summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None,
        Default,
        Information,
        Warning,
        Critical
    }

    /// <summary>An error message and its severity, filled in by <see cref="IDXDataErrorInfo"/>.</summary>
    public class ErrorInfo
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    /// <summary>An object that reports errors of its properties (and of itself) to the editors showing it.</summary>
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);

        void GetError(ErrorInfo info);
    }
}

namespace DevExpress.XtraScheduler
{
    /// <summary>Days of the week as flags, so several can be combined.</summary>
    [Flags]
    public enum WeekDays
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        WeekendDays = Sunday | Saturday,
        WorkDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        EveryDay = WeekendDays | WorkDays
    }
}
