/*
 * Code-behind for a popup of month-day check boxes bound to a MonthDays flag set. When
 * SelectedMonths changes, the handler finds the distinct month lengths of the chosen months and
 * drops day flags past the longest. It also decides whether a separate 'last day' choice means
 * anything, then writes the result back to Days, whose handler refreshes the display text. Each
 * check box maps to a flag through its name and toggles that flag when clicked. On load, it takes
 * its checked state and visibility from the fields set by the month handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Seagull.IntegrationUI.Builder.Main.Utilities;
using BarTender.Services.Integrations.Integrations;
using BarTender.Services.Integrations;
using DevExpress.XtraScheduler;

namespace Seagull.IntegrationUI.Builder.Main.Views.Integrations.ScheduledEventIntegration
{
    public partial class MonthDaysComboBox
    {
        /// <summary>
        /// The default is the first day, so a new control starts with day 1 selected.
        /// </summary>
        public static readonly DependencyProperty DaysProperty =
            DependencyProperty.Register("Days", typeof(MonthDays), typeof(MonthDaysComboBox),
                new UIPropertyMetadata(MonthDays.Day01, OnDaysChanged));
        public static readonly DependencyProperty SelectedMonthsProperty =
            DependencyProperty.Register("SelectedMonths", typeof(global::BarTender.Services.Integrations.Integrations.Months), typeof(MonthDaysComboBox),
                new UIPropertyMetadata(global::BarTender.Services.Integrations.Integrations.Months.January, OnMonthsChanged));

        /// <summary>
        /// Longest length among the selected months. It starts at 31, so all day boxes show before
        /// any month change.
        /// </summary>
        private int _theLastMonthDay = 31;

        /// <summary>
        /// Visible when the selected months differ in length and hidden when they share one length.
        /// Before any month change it holds Visible, the enum's zero value.
        /// </summary>
        private Visibility _lastDayVisibility;

        public MonthDaysComboBox()
        {
            this.InitializeComponent();
        }

        public MonthDays Days
        {
            get { return (MonthDays)GetValue(DaysProperty); }
            set
            {
                SetValue(DaysProperty, value);
            }
        }

        public global::BarTender.Services.Integrations.Integrations.Months SelectedMonths
        {
            get { return (global::BarTender.Services.Integrations.Integrations.Months)GetValue(SelectedMonthsProperty); }
            set
            {
                SetValue(SelectedMonthsProperty, value);
            }
        }

        private static void OnDaysChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (MonthDaysComboBox)o;
            // Only the text is refreshed here; check box states are read from Days when each box
            // loads.
            comboBox.popupBaseEdit.Text = TimeUnitsHelp.ConvertToStringDays(comboBox.Days);
        }

        private static void OnMonthsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (MonthDaysComboBox)o;
            var determinedMonthDays = new List<int>();
            var monthList = comboBox.SelectedMonths.ToNumberList();
            // February's length comes from the current year, so the same selection can give 28 or
            // 29.
            if (GetMatchedMonths(monthList, new List<int> { 2 }) && GetLastDayOfMonth(2) == 28)
            {
                determinedMonthDays.Add(28);
            }
            else if (GetMatchedMonths(monthList, new List<int> { 2 }) && GetLastDayOfMonth(2) == 29)
            {
                determinedMonthDays.Add(29);
            }
            if (GetMatchedMonths(monthList, new List<int> { 4, 6, 9, 11 }))
            {
                determinedMonthDays.Add(30);
            }
            if (GetMatchedMonths(monthList, new List<int> { 1, 3, 5, 7, 8, 10, 12 }))
            {
                determinedMonthDays.Add(31);
            }
            var md = comboBox.Days;
            // If no month is selected, the list is empty and the days are left as they are.
            if (determinedMonthDays.Count == 0)
            {
                return;
            }
            // Example: January with February in a non-leap year gives {28, 31}, so the maximum is
            // 31 and no day flags are removed. April with June gives {30}, which removes Day31.
            comboBox._theLastMonthDay = determinedMonthDays.Max();
            if (comboBox._theLastMonthDay == 30)
            {
                md = md.Remove(MonthDays.Day31);
            }
            else if (comboBox._theLastMonthDay == 29)
            {
                md = md.Remove(MonthDays.Day31);
                md = md.Remove(MonthDays.Day30);
            }
            else if (comboBox._theLastMonthDay == 28)
            {
                md = md.Remove(MonthDays.Day31);
                md = md.Remove(MonthDays.Day30);
                md = md.Remove(MonthDays.Day29);
            }
            // More than one distinct length means 'last day' differs from any fixed day, so the
            // option stays visible. With a single length it equals that day.
            comboBox._lastDayVisibility = determinedMonthDays.Count > 1 ? Visibility.Visible : Visibility.Hidden;

            if (comboBox._lastDayVisibility == Visibility.Hidden)
            {
                // With a single length, a selected DayLast becomes the explicit day; for example,
                // April and June turn DayLast into Day30.
                if (md.HasFlag(MonthDays.DayLast))
                {
                    md = md.Remove(MonthDays.DayLast);
                    md = md.Include(comboBox._theLastMonthDay.ConvertToMonthDays());
                }
            }

            // If no numeric days remain, the longest month's last day is selected, so a month
            // change leaves at least that day.
            if (md.ConvertToIntegerDays().Count() == 0)
            {
                md = md.Include(comboBox._theLastMonthDay.ConvertToMonthDays());
            }

            // Setting the dependency property runs OnDaysChanged when the value differs, which
            // updates the text.
            comboBox.Days = md;
        }

        void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var monthDays = CheckBoxToMonthDays(checkBox);
            // IsChecked is a nullable bool. Only true adds the flag; false or null removes it.
            if (checkBox.IsChecked == true)
            {
                Days = Days.Include(monthDays);
            }
            else
            {
                Days = Days.Remove(monthDays);
            }
        }

        void CheckBox_Loaded(object sender, EventArgs e)
        {
            var checkBox = sender as CheckBox;
            var monthDays = CheckBoxToMonthDays(checkBox);
            checkBox.IsChecked = Days.HasFlag(monthDays);
            switch (monthDays)
            {
                case MonthDays.Day29:
                    checkBox.Visibility = _theLastMonthDay < 29 ? Visibility.Hidden : Visibility.Visible;
                    break;
                case MonthDays.Day30:
                    checkBox.Visibility = _theLastMonthDay < 30 ? Visibility.Hidden : Visibility.Visible;
                    break;
                case MonthDays.Day31:
                    checkBox.Visibility = _theLastMonthDay < 31 ? Visibility.Hidden : Visibility.Visible;
                    break;
                case MonthDays.DayLast:
                    // Two check boxes stand for DayLast. When 31 is the longest month, 'DayLast32'
                    // follows _lastDayVisibility and 'DayLast31' collapses; at 30 it is the
                    // reverse; at 28 or 29 both collapse.
                    if (_theLastMonthDay == 31)
                    {
                        if (checkBox.Name == "DayLast32")
                            checkBox.Visibility = _lastDayVisibility;
                        else if(checkBox.Name == "DayLast31")
                            checkBox.Visibility = Visibility.Collapsed;
                        
                    }
                    else if (_theLastMonthDay == 30)
                    {
                        if (checkBox.Name == "DayLast31")
                            checkBox.Visibility = _lastDayVisibility;
                        else if (checkBox.Name == "DayLast32")
                            checkBox.Visibility = Visibility.Collapsed; 
                    }
                    else
                    {
                        checkBox.Visibility = Visibility.Collapsed;
                    }
                    break;
            }
        }

        private static MonthDays CheckBoxToMonthDays(CheckBox checkBox)
        {
            if (checkBox.Name == "DayLast32" || checkBox.Name == "DayLast31")
            {
                return MonthDays.DayLast;
            }

            // Other names must contain 'Day' and two digits. An unmatched name gives an empty
            // group, which Convert.ToInt32 rejects with a FormatException. 'Day05' yields 1L << 5,
            // which is 32, so day n is at bit n.
            var match = Regex.Match(checkBox.Name, @"Day(?<dayCount>\d{2})");
            var dayCountInt = (Convert.ToInt32(match.Groups["dayCount"].Value));
            return (MonthDays)(1L << dayCountInt);
        }


        private static bool GetMatchedMonths(List<int> monthList, List<int> candidates)
        {
            // True when any selected month is among the candidates; only a non-empty join is
            // tested, so duplicates do not matter.
            var match = monthList.Join(candidates, mon => mon, matching => matching, (mon, matching) => mon).ToList();
            return match.Count() > 0 ? true : false;
        }


        private static int GetLastDayOfMonth(int month)
        {
            // Uses the current year, so February gives 29 only in a leap year.
            return DateTime.DaysInMonth(DateTime.Now.Year, month);
        }
    }
}
