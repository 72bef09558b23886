namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Controls
{
  using Caliburn.Micro;

  /// <summary>
  /// A class that holds a changeable string.
  /// </summary>
  /// <remarks>It has been created to allow UI controls with observable binding to only notify UI elements of changes when the string changes (rather than on any key press if the sending object holds a string).</remarks>
  public class ObservableString : PropertyChangedBase
  {
    #region Fields

    /// <summary>
    /// The private value of the string
    /// </summary>
    private string _stringValue = null;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableString" /> class.
    /// </summary>
    public ObservableString(string source)
    {
      // The value is set directly here and raises no notification. Null is accepted.
      this._stringValue = source;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the string value.
    /// </summary>
    /// <value>The string value.</value>
    public string StringValue
    {
      get
      {
        return this._stringValue;
      }
      set
      {
        // Strings compare by value, so assigning equal text from a different instance raises no
        // notification.
        if (this._stringValue == value)
        {
          return;
        }

        this._stringValue = value;
        this.NotifyOfPropertyChange(() => this.StringValue);
      }
    }

    #endregion
  }
}
