/*
 * A DevExpress PopupBaseEdit that edits a date-time as formatted text. DateTimeString is the bound
 * value: a change to it is copied into Text, and Text is copied back only when the popup closes.
 * When the popup opens, DateTimeString is parsed into the calendar and clock fields. Setting
 * DateValue or TimeValue then rewrites Text, taking one part from the new value and the other from
 * the current Text. Parsing and formatting both use DateTimeFormat.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using DevExpress.Xpf.Editors;
using Seagull.IntegrationUI.Builder.Main.Utilities;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public partial class DateTimeEdit : PopupBaseEdit, INotifyPropertyChanged
    {
        #region Data members

        /// <summary>
        /// Outside changes are pushed into Text by OnDateTimeStringChanged.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DateTimeStringProperty =
            System.Windows.DependencyProperty.Register("DateTimeString", typeof(string), typeof(DateTimeEdit), new System.Windows.FrameworkPropertyMetadata(null, OnDateTimeStringChanged));

        public static readonly System.Windows.DependencyProperty DateTimeFormatProperty =
            System.Windows.DependencyProperty.Register("DateTimeFormat", typeof(string), typeof(DateTimeEdit), new System.Windows.FrameworkPropertyMetadata(""));

        public static readonly System.Windows.DependencyProperty TimeFormatProperty =
            System.Windows.DependencyProperty.Register("TimeFormat", typeof(string), typeof(DateTimeEdit), new System.Windows.FrameworkPropertyMetadata(""));

        /// <summary>
        /// Defaults to Utc. Only Local text is parsed as local time, so Unspecified text is parsed
        /// as UTC, yet a parse failure falls back to local now.
        /// </summary>
        public static readonly System.Windows.DependencyProperty DateTimeTypeProperty =
            System.Windows.DependencyProperty.Register("DateTimeType", typeof(DateTimeKind), typeof(DateTimeEdit), new System.Windows.FrameworkPropertyMetadata(DateTimeKind.Utc));

        /// <summary>
        /// Working copies seeded when the popup opens and overwritten by the DateValue and
        /// TimeValue setters.
        /// </summary>
        private DateTime _calendarDate;
        private DateTime _timeClock;

        #endregion // Data members

        #region Constructor

        public DateTimeEdit()
        {
            InitializeComponent();
        }

        #endregion // Constructor

        #region Public properties

        public string DateTimeString
        {
            get { return (string)GetValue(DateTimeStringProperty); }
            set { SetValue(DateTimeStringProperty, value); }
        }

        public string DateTimeFormat
        {
            get { return (string)GetValue(DateTimeFormatProperty); }
            set { SetValue(DateTimeFormatProperty, value); }
        }

        public string TimeFormat
        {
            get { return (string)GetValue(TimeFormatProperty); }
            set { SetValue(TimeFormatProperty, value); }
        }

        public DateTimeKind DateTimeType
        {
            get { return (DateTimeKind)GetValue(DateTimeTypeProperty); }
            set { SetValue(DateTimeTypeProperty, value); }
        }

        public DateTime DateValue
        {
            get
            {
                return _calendarDate;
            }

            set
            {
                // Keeps the time of day from the current Text and takes only the date from the
                // value: with Text at 10:30:15, picking a new date gives that date at 10:30:15.
                // Text that does not parse supplies the current time instead.
                _calendarDate = value;
                var currentTime = GetDateTime(Text);
                Text = new DateTime(_calendarDate.Year, _calendarDate.Month, _calendarDate.Day,
                    currentTime.Hour, currentTime.Minute, currentTime.Second, currentTime.Millisecond, DateTimeType).ToString(DateTimeFormat);
                NotifyOfPropertyChange(() => DateValue);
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
                // Mirror of DateValue: the date comes from Text, and only the time of day comes
                // from the value.
                _timeClock = value;
                var currentTime = GetDateTime(Text);
                Text = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day,
                    _timeClock.Hour, _timeClock.Minute, _timeClock.Second, _timeClock.Millisecond, DateTimeType).ToString(DateTimeFormat);
                NotifyOfPropertyChange(() => TimeValue);
            }
        }

        #endregion // Public properties

        #region Event handler

        private static void OnDateTimeStringChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var edit = o as DateTimeEdit;
            // Writes Text only when it differs, using a case-sensitive comparison.
            if (edit != null && string.Compare(edit.Text, edit.DateTimeString, false) != 0)
            {
                edit.Text = edit.DateTimeString;
            }
        }

        private void DateTimeEdit_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // The edited text reaches the bound property only here, when the popup closes.
            DateTimeString = Text;
        }

        private void DateTimeEdit_PopupOpening(object sender, OpenPopupEventArgs e)
        {
            // Seeds both fields from the committed value rather than from Text.
            var currentTime = GetDateTime(DateTimeString);
            _calendarDate = currentTime;
            _timeClock = currentTime;
        }

        #endregion // Event handler

        #region INotifyPropertyChanged Utility Members

        /// <summary>
        /// Starts with an empty delegate so the event can be raised without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public void NotifyOfPropertyChange<T>(Expression<Func<T>> propertyLambda)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(Utility.GetPropertyName(propertyLambda)));
        }

        #endregion // INotifyPropertyChanged Utility Members

        #region Helper methods

        private DateTime GetDateTime(string text)
        {
            DateTime converted = default(DateTime);
            // A null provider means the current culture is used for parsing.
            DateTimeStyles dateTimeStyles = (DateTimeType == DateTimeKind.Local) ? DateTimeStyles.AssumeLocal : (DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            if (!DateTime.TryParseExact(text, DateTimeFormat, null, dateTimeStyles, out converted))
            {
                // Text that does not match DateTimeFormat, including empty text, yields the
                // current time. That time is in UTC only when DateTimeType is Utc.
                converted = DateTimeType == DateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now;
            }

            return converted;
        }

        #endregion // Helper methods
    }
}
