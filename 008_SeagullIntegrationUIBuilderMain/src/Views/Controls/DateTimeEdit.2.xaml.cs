/*
 * A popup date-and-time editor that keeps a committed string, DateTimeString, apart from the
 * editable Text. Opening the popup parses DateTimeString into the calendar and clock fields.
 * Setting DateValue or TimeValue from the popup merges that part into Text and keeps the other
 * part. Closing the popup copies Text back into DateTimeString. GetDateTime does the parsing at
 * every step and falls back to the current time when the text does not parse.
 */
namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    using System;
    using System.Windows;
    using System.ComponentModel;
    using Seagull.IntegrationUI.Builder.Main.Utilities;
    using System.Runtime.CompilerServices;
    using System.Linq.Expressions;
    using DevExpress.Xpf.Editors;
    using System.Windows.Controls;
    using System.Globalization;

    /// <summary>
    /// Interaction logic for DateTimeEdit.xaml
    /// </summary>
    public partial class DateTimeEdit : PopupBaseEdit, INotifyPropertyChanged
    {
        /// <summary>
        /// Bindable committed value, null by default; OnDateTimeStringChanged mirrors each change
        /// into Text.
        /// </summary>
        public static readonly DependencyProperty DateTimeStringProperty = DependencyProperty.Register("DateTimeString", typeof(string), typeof(DateTimeEdit), new FrameworkPropertyMetadata(null, OnDateTimeStringChanged));
        public static readonly DependencyProperty DateTimeFormatProperty = DependencyProperty.Register("DateTimeFormat", typeof(string), typeof(DateTimeEdit), new FrameworkPropertyMetadata("", null));
        public static readonly DependencyProperty TimeFormatProperty = DependencyProperty.Register("TimeFormat", typeof(string), typeof(DateTimeEdit), new FrameworkPropertyMetadata("", null));
        /// <summary>
        /// Decides both how text is parsed (as local or as universal time) and the Kind of the
        /// values built; defaults to Utc.
        /// </summary>
        public static readonly DependencyProperty DateTimeTypeProperty = DependencyProperty.Register("DateTimeType", typeof(DateTimeKind), typeof(DateTimeEdit), new FrameworkPropertyMetadata(DateTimeKind.Utc, null));

        private DateTime _calendarDate;
        private DateTime _timeClock;

        public event PropertyChangedEventHandler PropertyChanged;

        public DateTimeEdit()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Copies the new DateTimeString into Text only when the two differ, so an equal value does
        /// not reassign Text.
        /// </summary>
        private static void OnDateTimeStringChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DateTimeEdit dateTimeEdit = o as DateTimeEdit;
            if (dateTimeEdit != null)
            {
                if (string.Compare(dateTimeEdit.Text, dateTimeEdit.DateTimeString) != 0)
                {
                    dateTimeEdit.Text = dateTimeEdit.DateTimeString;
                }
            }
        }

        public string DateTimeString
        {
            get
            {
                return (string)this.GetValue(DateTimeStringProperty);
            }
            set
            {
                this.SetValue(DateTimeStringProperty, value);
            }
        }
        public string DateTimeFormat
        {
            get { return (string)this.GetValue(DateTimeFormatProperty); }
            set { this.SetValue(DateTimeFormatProperty, value); }
        }
        public string TimeFormat
        {
            get { return (string)this.GetValue(TimeFormatProperty); }
            set { this.SetValue(TimeFormatProperty, value); }
        }
        public DateTimeKind DateTimeType
        {
            get { return (DateTimeKind)this.GetValue(DateTimeTypeProperty); }
            set { this.SetValue(DateTimeTypeProperty, value); }
        }
        public DateTime DateValue
        {
            get
            {
                return _calendarDate;
            }
            set
            {
                _calendarDate = value;

                // Keeps the time of day that is now in Text. If Text parses to 14:30:05.250, that
                // time is joined to the year, month and day of the new value and reformatted with
                // DateTimeFormat. Text that does not parse gives the current time instead.
                var edit = this.GetDateTime(this.Text);
                this.Text = new DateTime(_calendarDate.Year, _calendarDate.Month, _calendarDate.Day,
                            edit.Hour, edit.Minute, edit.Second, edit.Millisecond, this.DateTimeType).ToString(this.DateTimeFormat);

                this.NotifyOfPropertyChange(() => this.DateValue);
            }
        }
        public DateTime TimeValue
        {
            get
            {
                return _timeClock;
            }
            set
            {
                _timeClock = value;

                // Reverse of DateValue: the date comes from the parsed Text, and only the hour,
                // minute, second and millisecond come from the new value.
                var edit = this.GetDateTime(this.Text);
                this.Text = new DateTime(edit.Year, edit.Month, edit.Day,
                            _timeClock.Hour, _timeClock.Minute, _timeClock.Second, _timeClock.Millisecond, this.DateTimeType).ToString(this.DateTimeFormat);

                this.NotifyOfPropertyChange(() => this.TimeValue);
            }
        }
        private void DateTimeEdit_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Text is committed to DateTimeString only here, so edits made while the popup is open
            // reach bindings when it closes.
            this.DateTimeString = this.Text;
        }
        private void DateTimeEdit_PopupOpening(object sender, OpenPopupEventArgs e)
        {
            var dt = this.GetDateTime(this.DateTimeString);
            // Writing the fields rather than the properties leaves Text unchanged and raises no
            // PropertyChanged.
            _calendarDate = dt;
            _timeClock = dt;
        }
        public void NotifyOfPropertyChange<T>(Expression<Func<T>> propertyLambda)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to invoking null.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda)));
            }
        }

        private DateTime GetDateTime(string text)
        {
            DateTime result = default(DateTime);
            // Local reads the text as local time. Utc and Unspecified read text without an offset
            // as UTC and return a UTC result.
            var styles = this.DateTimeType == DateTimeKind.Local ? DateTimeStyles.AssumeLocal : DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
            if (!DateTime.TryParseExact(text, this.DateTimeFormat, null, styles, out result))
            {
                // Null, empty or non-matching text gives the current time: UtcNow for Utc, local
                // Now for Local and Unspecified.
                result = this.DateTimeType == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
            }
            return result;
        }
    }
}
