using System;

using System.Windows.Forms;



using System.ComponentModel;

using Seagull.Framework.Utility;

using Seagull.Librarian.Core;



namespace Seagull.Librarian.LocationSetup

{
  /// <summary>

  /// Represents a user-specific location setting

  /// </summary>
  public class SetupLocation : INotifyPropertyChanged

  {

    private LocationSetup _setup;

    private LocationManager _manager;

    private ILocationStrategy _strategy;

    private string _pendingValue;

    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged;



    private bool _isModified;



    private void OnPropertyChanged(string propertyName)

    {

      // Copied to a local so that an unsubscribe between the check and the call cannot leave a
      // null handler.
      var handler = PropertyChanged;

      if (handler != null) handler(this,

        new PropertyChangedEventArgs(propertyName));

    }



    /// <summary>

    /// Gets the location setting for the configuration

    /// </summary>

    public LocationSetting Setting { get; private set; }



    /// <summary>

    /// The id of this location setting, as defined in <see cref="LocationSettingId"/>

    /// </summary>

    public int SettingId { get; private set; }

    /// <summary>

    /// Gets the localized display name of this location setting

    /// </summary>

    public string LocalizedName { get; private set; }

    /// <summary>

    /// Gets the current user value of this location setting

    /// </summary>

    /// <value>The current user value / UI value.</value>

    public string CurrentUserValue

    {

      get { return IsModified ? _pendingValue : Setting.UserValue; }

    }

    /// <summary>

    /// Whether this location is modified

    /// </summary>

    /// <value><see langword="true"/> if modified; otherwise, <see langword="false"/>.</value>

    public bool IsModified

    {

      get { return _isModified; }

      private set

      {

        _isModified = value;

        // CurrentUserValue, IsUsingDefault and CurrentPath all depend on IsModified, so each is
        // announced again.
        OnPropertyChanged(PropertyUtility.GetPropertyName(() => IsModified));

        OnPropertyChanged(PropertyUtility.GetPropertyName(() => CurrentUserValue));

        OnPropertyChanged(PropertyUtility.GetPropertyName(() => IsUsingDefault));

        OnPropertyChanged(PropertyUtility.GetPropertyName(() => CurrentPath));

      }

    }

    /// <summary>

    /// Gets the type of the location (File/Web)

    /// </summary>

    /// <value>The type of the location.</value>

    public LocationType LocationType

    {

      get { return _strategy.LocationType; }

    }

    /// <summary>

    /// Gets the status of this location

    /// </summary>

    /// <value>The status.</value>

    public LocationStatus Status

    {

      get

      {

        // Status is queried with all UI suppressed, so reading this property cannot bring up
        // prompts.
        using (new ScopedSecurityContext(

          ScopedSecurityContext.UISuppression.SuppressAll))

        {

          return _strategy.Status(CurrentPath);

        }

      }

    }



    /// <summary>

    /// Gets whether this location is using the default location

    /// </summary>

    /// <value><see langword="true"/> if is using default; otherwise, <see langword="false"/>.</value>

    public bool IsUsingDefault

    {

      // While modified, a null pending value means a reset to the default is pending.
      get { return IsModified ? _pendingValue == null : Setting.IsUsingDefault; }

    }



    public SetupLocation(LocationSetup setup, LocationSetting setting,

      int settingId, string localizedName, ILocationStrategy strategy)

    {

      _setup = setup;

      _manager = setup.Manager;

      Setting = setting;

      // Committed changes to the setting are forwarded as changes to this object's own properties.
      Setting.PropertyChanged += OnSettingPropertyChanged;

      SettingId = settingId;

      LocalizedName = localizedName;

      _strategy = strategy;

    }



    private void OnSettingPropertyChanged(object sender, PropertyChangedEventArgs e)

    {

      switch (e.PropertyName)

      {

        case "UserValue":

          OnPropertyChanged(PropertyUtility.GetPropertyName(() => CurrentUserValue));

          break;

        case "IsUsingDefault":

          OnPropertyChanged(PropertyUtility.GetPropertyName(() => IsUsingDefault));

          break;

      }

    }



    /// <summary>

    /// Gets the current (resolved) path of this setting. If <see cref="IsModified"/>

    /// is <see langword="true"/> the path will be the path selected in the configurator,

    /// unless <see cref="CommitSelection"/> or <see cref="UndoSelection"/> has been

    /// called.

    /// </summary>

    /// <value>The current path.</value>

    public string CurrentPath

    {

      get

      {

        // Fall back to the default value if user value is null

        string value = CurrentUserValue ?? Setting.DefaultValue;

        return _manager.ResolveRelativePath(value);

      }

    }



    /// <summary>

    /// Displays a dialog that lets the user select the location (using whatever

    /// dialog is most appropriate for the strategy used by this location)

    /// </summary>

    /// <param name="parent">The parent.</param>

    /// <returns><see langword="true"/> if the user selected a new location;

    /// otherwise, <see langword="false"/>.</returns>

    public bool Select(IWin32Window parent)

    {

      string newLocation;

      return DoSelect(parent, out newLocation) && ApplySelection(newLocation);

    }



    /// <summary>

    /// Displays a dialog that lets the user select and copy data to a new location 

    /// (using whatever dialog is most appropriate for the strategy used by this location)

    /// </summary>

    /// <param name="parent">The parent.</param>

    /// <returns><see langword="true"/> if the user selected a new location;

    /// otherwise, <see langword="false"/>.</returns>

    public bool Copy(IWin32Window parent)

    {

      string newLocation;

      // The copy reads CurrentPath before ApplySelection changes it, and a failed copy stops the
      // chain. If validation or creation fails afterwards, the copied data stays but the selection
      // is not applied.
      return

        DoSelect(parent, out newLocation) &&

        _strategy.Copy(CurrentPath, parent, newLocation) &&

        ApplySelection(newLocation);

    }



    /// <summary>

    /// Displays a dialog that lets the user select and move data to a new location 

    /// (using whatever dialog is most appropriate for the strategy used by this location)

    /// </summary>

    /// <param name="parent">The parent.</param>

    /// <returns><see langword="true"/> if the user selected a new location;

    /// otherwise, <see langword="false"/>.</returns>

    public bool Move(IWin32Window parent)

    {

      string newLocation;

      // Validation runs before the move, which reads the old path first. Once the move succeeds the
      // new path is applied, since the data now lives there.
      if (!DoSelect(parent, out newLocation) || !_setup.ValidateSelection(this, newLocation)) return false;

      if (!_strategy.Move(CurrentPath, parent, newLocation)) return false;

      _strategy.Create(newLocation);

      SetPendingValue(newLocation);

      return true;

    }



    /// <summary>

    /// Determines whether the physical location exists

    /// </summary>

    /// <returns><see langword="true"/> if the location exists; otherwise, <see langword="false"/>.</returns>

    public bool Exists()

    {

      using (new ScopedSecurityContext(

        ScopedSecurityContext.UISuppression.SuppressAll))

      {

        return _strategy.Exists(CurrentPath);

      }

    }



    /// <summary>

    /// Opens <see cref="CurrentPath"/> in Explorer

    /// </summary>

    public void Explore()

    {

      _strategy.Explore(CurrentPath);

    }



    private bool DoSelect(IWin32Window parent, out string newLocation)

    {

      // False when the user cancels or picks the current path (compared ignoring case), so
      // selecting the same place again changes nothing.
      return _strategy.SelectLocation(CurrentPath, parent, out newLocation) &&

        string.Compare(CurrentPath, newLocation, StringComparison.InvariantCultureIgnoreCase) != 0;

    }



    private bool ApplySelection(string newLocation)

    {

      // Validation comes before Create, so a rejected path is never created. A pending value is
      // set only after the location has been created.
      if (!_setup.ValidateSelection(this, newLocation)) return false;

      if (!_strategy.Create(newLocation)) return false;

      SetPendingValue(newLocation);



      return true;

    }



    /// <summary>

    /// Sets the value to the default value

    /// </summary>

    public void ResetToDefault()

    {

      SetPendingValue(null);

    }



    internal void SetPendingValue(string path)

    {

      // Compares the raw path with the stored user value, ignoring case. Choosing the stored value
      // again, or passing null while none is stored, clears the modification instead of setting
      // it.
      IsModified = !StringUtility.EqualInvariantCultureIgnoreCase(Setting.UserValue, path);

      // Only a modified value is kept, and it is stored in relative form. CurrentPath resolves it
      // back.
      _pendingValue = IsModified ? _manager.GetRelativePath(path) : null;

      // The IsModified setter sends its notifications before _pendingValue is updated, so these are
      // raised again; otherwise listeners would keep the old pending value.
      OnPropertyChanged(PropertyUtility.GetPropertyName(() => CurrentUserValue));

      OnPropertyChanged(PropertyUtility.GetPropertyName(() => IsUsingDefault));

      OnPropertyChanged(PropertyUtility.GetPropertyName(() => CurrentPath));

    }



    /// <summary>

    /// Commits any changes made within this object

    /// </summary>

    public void CommitSelection()

    {

      if (!IsModified) return;

      // The value is written before the flag is cleared, so CurrentUserValue never shows the old
      // setting in between. A null pending value commits a reset to the default.
      Setting.UserValue = _pendingValue;

      IsModified = false;

    }



    /// <summary>

    /// Undos any changes made witin this object

    /// </summary>

    public void UndoSelection()

    {

      if (!IsModified) return;

      // The order is harmless here, because CurrentUserValue ignores _pendingValue while
      // unmodified.
      IsModified = false;

      _pendingValue = null;

    }



    /// <summary>

    /// Returns a String that represents the current Object.

    /// </summary>

    /// <returns>A String that represents the current Object.</returns>

    public override string ToString()

    {

      return LocalizedName;

    }

  }
}
