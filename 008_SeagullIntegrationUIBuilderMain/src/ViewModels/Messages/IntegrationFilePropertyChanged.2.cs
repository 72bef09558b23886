namespace Seagull.IntegrationUI.Builder.Main.ViewModels.Messages
{
    /// <summary>
    /// Message sent when setting is changed.  Value can be used for scripting purposes.
    /// </summary>
    public class IntegrationFilePropertyChanged
    {
        /// <summary>
        /// Setting name.
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// Setting value.
        /// </summary>
        public object PropertyValue { get; set; }
        /// <summary>
        /// New Setting value.
        /// </summary>
        public IntegrationFilePropertyChanged(string name, object value)
        {
            // Value is kept as an object, so value types are boxed and receivers must cast.
            PropertyName = name;
            PropertyValue = value;
        }
    }
}
