/*
 * Turns a DevExpress ButtonEdit into a spin box for decimal values. A custom spin button and the
 * Up and Down keys step Value by Increment, clamped to MinValue through MaxValue. Value and the
 * text in EditValue are kept in step in both directions; each change handler writes the other side
 * only when needed, and all parsing and formatting use the current UI culture. Validation rejects
 * typed values outside the range. When focus leaves, the text is rewritten without trailing zeros.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using IntegrationBuilderResources = Seagull.IntegrationUI.Builder.Main.Properties.Resources;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;

namespace Seagull.IntegrationUI.Builder.Main.Views.Controls
{
    public class DecimalSpinEdit : ButtonEdit
    {
        /// <summary>
        /// Step size for the spin button and the arrow keys; defaults to 1.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register("Increment", typeof(decimal), typeof(DecimalSpinEdit), new PropertyMetadata(1m));

        /// <summary>
        /// Defaults to 0; its change callback copies the value into EditValue as text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(DecimalSpinEdit), new PropertyMetadata(0m, OnValuePropertyChanged));

        /// <summary>
        /// Together with MaxValue, this defaults to the full decimal range, so no clamping happens
        /// until a bound is set.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal), typeof(DecimalSpinEdit), new PropertyMetadata(decimal.MinValue));

        public static readonly DependencyProperty MaxValueProperty
            = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(DecimalSpinEdit), new PropertyMetadata(decimal.MaxValue));

        static DecimalSpinEdit()
        {
            // These defaults apply to every instance: the numeric mask "N" is used as the display
            // format, content is right-aligned, the default button is hidden in favour of the spin
            // button added in the constructor, and EditValue changes are routed to
            // OnEditValueChanged.
            MaskProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata("N"));
            MaskTypeProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata(MaskType.Numeric));
            HorizontalContentAlignmentProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata(HorizontalAlignment.Right));
            MaskUseAsDisplayFormatProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata(true));
            AllowDefaultButtonProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata(false));
            EditValueProperty.OverrideMetadata(typeof(DecimalSpinEdit), new FrameworkPropertyMetadata(OnEditValuePropertyChanged));
        }

        public DecimalSpinEdit()
        {
            SpinButtonInfo spinButtonInfo = new SpinButtonInfo();
            spinButtonInfo.SpinUpClick += OnSpinUpClick;
            spinButtonInfo.SpinDownClick += OnSpinDownClick;
            this.Validate += DecimalSpinEdit_Validate;
            this.IsKeyboardFocusWithinChanged += DecimalSpinEdit_IsKeyboardFocusWithinChanged;
            this.Buttons.Add(spinButtonInfo);
        }

        private static void OnValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DecimalSpinEdit)sender).OnValueChanged(e);
        }

        private static void OnEditValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((DecimalSpinEdit)sender).OnEditValueChanged(e);
        }

        public decimal Increment
        {
            get { return (decimal)this.GetValue(IncrementProperty); }
            set { this.SetValue(IncrementProperty, value); }
        }

        public decimal Value
        {
            get { return (decimal)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public decimal MinValue
        {
            get { return (decimal)this.GetValue(MinValueProperty); }
            set { this.SetValue(MinValueProperty, value); }
        }

        public decimal MaxValue
        {
            get { return (decimal)this.GetValue(MaxValueProperty); }
            set { this.SetValue(MaxValueProperty, value); }
        }

        private void DecimalSpinEdit_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only runs when keyboard focus leaves and the text is not empty. The text is parsed
            // and rewritten with at most five decimals, rounding the rest; in en-US, "12.50000"
            // becomes "12.5".
            if (!((Boolean)(e.NewValue)) && !String.IsNullOrEmpty(this.Text))
            {
                decimal decimalvalue = Convert.ToDecimal(this.Text, Thread.CurrentThread.CurrentUICulture);
                this.Text = decimalvalue.ToString("0.#####", Thread.CurrentThread.CurrentUICulture);
            }
        }

        private void OnSpinUpClick(object sender, RoutedEventArgs e)
        {
            this.Increase();
        }

        private void OnSpinDownClick(object sender, RoutedEventArgs e)
        {
            this.Decrease();
        }

        private void DecimalSpinEdit_Validate(object sender, ValidationEventArgs e)
        {
            string strValue = this.EditValue as string;
            if (!String.IsNullOrEmpty(strValue))
            {
                // Parses e.Value, the value being validated, and does so only when EditValue is a
                // non-empty string. For example, with MinValue 0 and MaxValue 10, entering 12
                // marks the input invalid and shows the out-of-range resource message.
                decimal decValue = Convert.ToDecimal(e.Value, Thread.CurrentThread.CurrentUICulture);
                if (decValue > Math.Min(this.MaxValue, decimal.MaxValue) ||
                    decValue < Math.Max(this.MinValue, decimal.MinValue))
                {
                    e.IsValid = false;
                    e.ErrorContent = IntegrationBuilderResources.DecimalSpinEdit_ValueOutOfRange;
                }
            }
        }

        private void OnValueChanged(DependencyPropertyChangedEventArgs e)
        {
            // Setting EditValue triggers OnEditValueChanged. That handler parses the text back,
            // finds it equal to Value and stops, which ends the round trip.
            this.EditValue = Value.ToString(Thread.CurrentThread.CurrentUICulture);
        }

        private void OnEditValueChanged(DependencyPropertyChangedEventArgs e)
        {
            string strValue = this.EditValue as string;
            if (!String.IsNullOrEmpty(strValue))
            {
                try
                {
                    decimal value = Convert.ToDecimal(this.EditValue, Thread.CurrentThread.CurrentUICulture);
                    // This equality check stops the Value to EditValue to Value cycle from
                    // repeating.
                    if (!(value.Equals(Value)))
                    {
                        Value = value;
                    }
                }
                catch
                {
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Up and Down step the value and are not passed to the base class; every other key is
            // handled by the base class as usual.
            if (e.Key == Key.Up)
            {
                this.Increase();
            }
            else if (e.Key == Key.Down)
            {
                this.Decrease();
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }
        }

        private void Increase()
        {
            // Adds Increment, then clamps the result into the range. For example, Value 9.5,
            // Increment 1 and MaxValue 10 give 10.5, which is clamped to 10.
            Value = Math.Min(
                        Math.Max(Value + Increment,
                                    Math.Max(MinValue, decimal.MinValue)),
                                Math.Min(MaxValue, decimal.MaxValue));
        }

        private void Decrease()
        {
            // Mirrors Increase: Value 0.5, Increment 1 and MinValue 0 give -0.5, which is clamped
            // to 0.
            Value = Math.Min(
                        Math.Max(Value - Increment,
                                    Math.Max(MinValue, decimal.MinValue)),
                                Math.Min(MaxValue, decimal.MaxValue));
        }
    }
}
