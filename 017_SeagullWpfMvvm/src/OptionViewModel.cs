using System;
using System.Windows;

namespace Seagull.Wpf.Mvvm
{
    /// <summary>
    /// View model for a generic option object.
    /// </summary>
    /// <typeparam name="TValue">The type of the value assigned to this option.</typeparam>
    public class OptionViewModel<TValue> : PropertyNotifierBase, IComparable<OptionViewModel<TValue>>
    {
        /// <summary>
        /// The value that the sort value is expected to be if it is not set.
        /// </summary>
        protected const int UnsetSortValue = int.MinValue;

        private bool _isEnabled;

        private bool _isSelected;

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the new value of this option.
        /// </summary>
        /// <value>The new value of this option.</value>
        public TValue OptionValue { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets the value used to sort the view model.
        /// </summary>
        /// <value>The value used to sort the view model.</value>
        public int SortValue { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this option is enabled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this option is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsOptionEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                SetProperty(ref _isEnabled,
                            value,
                            () => IsOptionEnabled);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="OptionViewModel&lt;TValue&gt;"/> is selected.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this option is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                SetProperty(ref _isSelected,
                            value,
                            () => IsSelected);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionViewModel&lt;TValue&gt;"/> class.
        /// </summary>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="value">The value.</param>
        /// <param name="sortValue">The sort value.</param>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public OptionViewModel(string displayName,
                               TValue value,
                               int sortValue,
                               bool isEnabled)
        {
            DisplayName = displayName;
            OptionValue = value;
            SortValue = sortValue;
            // Set through the property, so the change notification is raised during construction.
            IsOptionEnabled = isEnabled;
        }

        /// <summary>
        /// Options built without a sort value get UnsetSortValue. They sort after every option that
        /// has one, ordered among themselves by DisplayName.
        /// </summary>
        public OptionViewModel(string displayName,
                               TValue value,
                               bool isEnabled = true)
            : this(displayName,
                   value,
                   UnsetSortValue,
                   isEnabled)
        {
        }

        /// <summary>
        /// Sets this option as selected.
        /// </summary>
        /// <param name="e">The e.</param>
        public void SelectAction(RoutedEventArgs e)
        {
            // Marking the routed event handled stops it from travelling further. Other options are
            // not deselected here.
            IsSelected = true;
            e.Handled = true;
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings:
        ///  &lt; 0 - This object is less than the <paramref name="other" /> parameter.
        ///     0 - This object is equal to <paramref name="other" />.
        ///  &gt; 0 - This object is greater than <paramref name="other" />.
        /// </returns>
        public int CompareTo(OptionViewModel<TValue> other)
        {
            // A null other makes this option come first, so nulls sort last.
            if (other == null)
            {
                return -1;
            }

            // Neither option has a sort value, so ordering uses culture-sensitive string
            // comparison. This instance's DisplayName must not be null here.
            if (SortValue == UnsetSortValue && other.SortValue == UnsetSortValue)
            {
                return DisplayName.CompareTo(other.DisplayName);
            }

            if (SortValue != UnsetSortValue && other.SortValue != UnsetSortValue)
            {
                // For example, options with sort values 5 and 2 order as 2, then 5.
                return SortValue.CompareTo(other.SortValue);
            }

            // Any explicit sort value, even a negative one, precedes an unset one. Passing
            // int.MinValue explicitly counts as unset.
            if (SortValue != UnsetSortValue && other.SortValue == UnsetSortValue)
            {
                return -1;
            }

            return 1;
        }
    }
}
