namespace Seagull.WindowsServices.Interfaces
{
    /// <summary>
    /// What a controller knows of one Windows service; a <c>ServiceResponse</c> copies it across the pipe.
    /// </summary>
    public interface IWindowsServiceController
    {
        string ServiceName { get; }

        bool IsServiceInstalled { get; }

        WindowsServiceControllerStatus ServiceStatus { get; }

        bool HasServiceError { get; }

        string ServiceMessage { get; }
    }
}
