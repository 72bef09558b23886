namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// The buttons a notification shows. The alternative spellings callers use name the same sets:
    /// a single affirmative button (Ok, OK, OkOnly, Yes), and Yes/No/Cancel (YesNoCancel,
    /// Yes_No_Cancel, Cancel).
    /// </summary>
    public enum NotificationResultOption
    {
        None,
        Ok,
        OK = Ok,
        OkOnly = Ok,
        Yes = Ok,
        OkCancel,
        OKCancel = OkCancel,
        YesNo,
        YesNoCancel,
        Yes_No_Cancel = YesNoCancel,
        Cancel = YesNoCancel,
        RetryCancel,
        Close
    }
}
