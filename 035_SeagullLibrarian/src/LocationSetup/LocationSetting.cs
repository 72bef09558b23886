using System.ComponentModel;

namespace Seagull.Librarian.LocationSetup
{
  /// <summary>
  /// A location (folder or file) of an application: its default value and the user's own.
  /// Values may begin with a special folder's token (see <see cref="LocationManager"/>).
  /// </summary>
  public class LocationSetting : INotifyPropertyChanged
  {
    private string _userValue;

    internal LocationSetting(string application, string name, string defaultValue)
    {
      Application = application;
      Name = name;
      DefaultValue = defaultValue;
    }

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;

    public string Application { get; private set; }

    public string Name { get; private set; }

    /// <summary>
    /// The value in force while the user has set none.
    /// </summary>
    public string DefaultValue { get; internal set; }

    /// <summary>
    /// The user's value; null while the default is in force.
    /// </summary>
    public string UserValue
    {
      get { return _userValue; }
      set
      {
        _userValue = value;
        OnPropertyChanged("UserValue");
        OnPropertyChanged("IsUsingDefault");
      }
    }

    public bool IsUsingDefault
    {
      get { return _userValue == null; }
    }

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
