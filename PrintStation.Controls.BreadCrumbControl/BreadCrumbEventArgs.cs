using System;

namespace PrintStation.Controls.BreadCrumbControl
{
    /// <summary>
    /// The folder whose crumb was clicked.
    /// </summary>
    public class BreadCrumbEventArgs : EventArgs
    {
        public BreadCrumbEventArgs(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}
