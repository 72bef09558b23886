namespace Seagull.Data.Configuration.Components.ViewModels
{
    /// <summary>   A date among the values of a filter column's combo box. </summary>
    public class DxDateItemViewModel
    {
        /// <summary>   Initializes a new instance of the <see cref="DxDateItemViewModel"/> class. </summary>
        /// <param name="value">    The date. </param>
        public DxDateItemViewModel(object value)
        {
            Value = value;
        }

        /// <summary>   Gets the date. </summary>
        public object Value { get; private set; }
    }
}
