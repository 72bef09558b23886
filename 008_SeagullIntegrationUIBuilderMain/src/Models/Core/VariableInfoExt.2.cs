namespace Seagull.IntegrationUI.Builder.Main.Models.Core
{
  using System;
  using global::BarTender.Services.Integrations;
  using Seagull.IntegrationUI.Builder.Main.Properties;
  using Seagull.IntegrationUI.Builder.Main.Utilities;
  using Seagull.Repository;
  using Seagull.Repository.FileTargets;
  using System.ComponentModel;
  using System.Linq.Expressions;
  using Seagull.IntegrationUI.Builder.Main.Models.Interfaces;
  using System.Windows;
  using Caliburn.Micro;

  /// <summary>
  /// Extension model to a bare VariableInfo from the main application, in order to provide additional filter properties for ListCollectionView filters and other.
  /// </summary>
  public class VariableInfoExt : VariableInfo, INotifyPropertyChanged
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="VariableInfoExt" /> class.
    /// </summary>
    /// <param name="variableInfo">The variable info.</param>
    public VariableInfoExt(VariableInfo variableInfo)
      : base(variableInfo)
    {
      // Re-announces DisplayableSampleValue whenever the base sample value changes, so bindings to
      // it refresh.
      this.SampleValueChangedEvent += (name, value) => { this.NotifyOfPropertyChange(() => this.DisplayableSampleValue); };
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VariableInfoExt" /> class.
    /// </summary>
    /// <param name="variableName">Name of the variable.</param>
    /// <param name="variableType">Type of the variable.</param>
    /// <param name="sampleValue">The sample value.</param>
    public VariableInfoExt(string variableName, Type variableType, object sampleValue)
      : base(variableName, variableType, sampleValue)
    {
      // Same refresh hook as the copying constructor.
      this.SampleValueChangedEvent += (name, value) => { this.NotifyOfPropertyChange(() => this.DisplayableSampleValue); };
    }

    #endregion

    /// <summary>
    /// Occurs when a property value changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Gets the displayable string of the sample value.
    /// </summary>
    /// <value>The displayable sample value.</value>
    public string DisplayableSampleValue
    {
      get
      {
        string displayableSampleValue = string.Empty;
        if (this.SampleValue != null)
        {
          // Only string, int and bool samples are shown. Other types, such as byte[] or
          // FileSystem, display as an empty string.
          if (this.VariableType == typeof(string) || this.VariableType == typeof(int) || this.VariableType == typeof(bool))
          {
            displayableSampleValue = this.SampleValue.ToString();
          }
        }

        return displayableSampleValue;
      }
    }

    /// <summary>
    /// Gets the displayable name of the type.
    /// </summary>
    /// <value>The displayable name of the type.</value>
    public string DisplayableTypeName
    {
      get
      {
        if (this.VariableType == typeof(byte[]))
        {
          return Resources.VariableDataType_Binary;
        }

        if (this.VariableType == typeof(FileSystem))
        {
          return Resources.VariableDataType_FileStorageSite;
        }

        if (this.VariableType == typeof(bool))
        {
          return Resources.VariableDataType_Boolean;
        }

        // Any type not listed above, including string and int, is shown as text.
        return Resources.VariableDataType_Text;
      }
    }

    /// <summary>
    /// Notifies of property change.
    /// </summary>
    /// <typeparam name="T">Property value type</typeparam>
    /// <param name="propertyLambda">The property lambda.</param>
    public void NotifyOfPropertyChange<T>(Expression<Func<T>> propertyLambda)
    {
      // Copied to a local so that an unsubscribe between the null check and the call cannot leave
      // a null handler.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        // Dispatched to the UI thread so WPF bindings update there whichever thread changed the
        // sample value. The property name is resolved when the dispatched call runs.
        Execute.OnUIThread(() => { handler(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda))); });
      }
    }
  }
}
