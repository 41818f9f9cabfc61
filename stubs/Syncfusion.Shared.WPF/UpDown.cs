// Stand-in for Syncfusion's UpDown control, which no registry here serves: a text box the user
// types a number into, shown with its NumberFormatInfo; only the members that GDIDrawWPF uses.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Syncfusion.Windows.Shared
{
    public class UpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(UpDown), new PropertyMetadata(0.0, OnValueChanged));

        private NumberFormatInfo m_NumberFormatInfo = NumberFormatInfo.CurrentInfo;

        public event PropertyChangedCallback ValueChanged;

        public UpDown()
        {
            ShowValue();
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public NumberFormatInfo NumberFormatInfo
        {
            get { return m_NumberFormatInfo; }
            set
            {
                m_NumberFormatInfo = value;
                ShowValue();
            }
        }

        private static void OnValueChanged(DependencyObject _d, DependencyPropertyChangedEventArgs _e)
        {
            UpDown _upDown = (UpDown)_d;
            _upDown.ShowValue();
            if (_upDown.ValueChanged != null)
                _upDown.ValueChanged(_d, _e);
        }

        private void ShowValue()
        {
            Text = Value.ToString("N", m_NumberFormatInfo);
        }

        // the typed number becomes the Value on Enter or when the focus leaves; other text is put back
        private void TakeText()
        {
            double _value;
            if (double.TryParse(Text, NumberStyles.Number, m_NumberFormatInfo, out _value))
                Value = _value;
            ShowValue();
        }

        protected override void OnKeyDown(KeyEventArgs _e)
        {
            if (_e.Key == Key.Enter)
                TakeText();
            base.OnKeyDown(_e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs _e)
        {
            TakeText();
            base.OnLostKeyboardFocus(_e);
        }
    }
}
