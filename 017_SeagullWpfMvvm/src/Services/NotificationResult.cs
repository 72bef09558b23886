namespace Seagull.Wpf.Mvvm.Services
{
    /// <summary>
    /// The button that closed a notification. Callers name the buttons either by their text or
    /// by their place: the first button (Ok or Yes) is the primary one, the second (No) the
    /// secondary one, and Cancel is also what Escape gives.
    /// </summary>
    public enum NotificationResult
    {
        None,
        Ok,
        OK = Ok,
        Yes = Ok,
        PrimaryButton = Ok,
        No,
        SecondaryButton = No,
        Cancel,
        CancelOrEscapePressed = Cancel,
        Retry,
        Close
    }
}
