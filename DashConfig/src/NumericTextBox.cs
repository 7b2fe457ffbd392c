/*
 * A TextBox that keeps a decimal clamped between Minimum and Maximum and raises ValueChanged when
 * it changes. Typed keys and clipboard pastes are filtered to digits, one decimal separator and a
 * leading minus. Each text edit is parsed in OnTextChanged, which updates the stored value. The
 * text is rewritten with the stored value when focus leaves, so an out-of-range entry is shown
 * clamped only then.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;

namespace DashConfig
{
    public class NumericTextBox : TextBox
    {
        private decimal _minimum;
        private decimal _maximum = 100m;
        /// <summary>
        /// Always within the limits, except after the text is cleared, when it becomes 0 without
        /// clamping. Text may show a different number until OnLeave.
        /// </summary>
        private decimal _value;

        [DefaultValue(0)]
        public decimal Minimum
        {
            get { return _minimum; }
            set 
            { 
                // Raising the minimum above the current value pulls the value up through the Value
                // setter, so ValueChanged fires.
                _minimum = value;
                if (_value < _minimum)
                {
                    Value = _minimum;
                }
            }
        }

        [DefaultValue(100)]
        public decimal Maximum
        {
            get { return _maximum; }
            set 
            { 
                _maximum = value;
                if (_value > _maximum)
                {
                    Value = _maximum;
                }
            }
        }

        [DefaultValue(0)]
        public decimal Value
        {
            get { return _value; }
            set
            {
                // Clamps with the minimum applied last. With minimum 10, maximum 5 and input 7:
                // Min(5,7)=5, then Max(10,5)=10.
                var newValue = Math.Max(_minimum, Math.Min(_maximum, value));
                if (_value != newValue)
                {
                    // _value is stored before Text is written, so the OnTextChanged that follows
                    // parses the same number, finds it equal and raises no second event.
                    _value = newValue;
                    this.Text = _value.ToString(CultureInfo.InvariantCulture);
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler ValueChanged;

        public NumericTextBox()
        {
            this.Text = _value.ToString(CultureInfo.InvariantCulture);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Posted with BeginInvoke so SelectAll runs after the current message has been
            // handled.
            this.BeginInvoke(new Action(() => this.SelectAll()));
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Детальна обробка комбінацій клавіш
            if (keyData == (Keys.C | Keys.Control))
            {
                if (!string.IsNullOrEmpty(this.SelectedText))
                {
                    Clipboard.SetText(this.SelectedText);
                }
                else if (!string.IsNullOrEmpty(this.Text))
                {
                    Clipboard.SetText(this.Text);
                }
                // Returns true even when nothing was copied, so the base class does not handle
                // Ctrl+C.
                return true;
            }
            
            if (keyData == (Keys.V | Keys.Control))
            {
                if (Clipboard.ContainsText())
                {
                    string clipText = Clipboard.GetText();
                    // If the filtered text is empty, or the spliced result does not parse, the
                    // paste is dropped without notice.
                    string filteredText = FilterNumericText(clipText);
                    
                    if (!string.IsNullOrEmpty(filteredText))
                    {
                        int selStart = this.SelectionStart;
                        // The filtered text replaces the selection. With Text "12", the caret at 1
                        // and clipboard "a3", the filtered text is "3" and the result is "132".
                        string newText = this.Text.Remove(selStart, this.SelectionLength)
                                                  .Insert(selStart, filteredText);
                        
                        // Commas become dots because parsing uses the invariant culture.
                        if (decimal.TryParse(newText.Replace(',', '.'), 
                            NumberStyles.Number, 
                            CultureInfo.InvariantCulture, 
                            out _))
                        {
                            this.Text = newText;
                            this.SelectionStart = selStart + filteredText.Length;
                        }
                    }
                }
                return true;
            }
            
            if (keyData == (Keys.X | Keys.Control))
            {
                if (!string.IsNullOrEmpty(this.SelectedText))
                {
                    Clipboard.SetText(this.SelectedText);
                    int selStart = this.SelectionStart;
                    // Writing Text runs OnTextChanged, which re-parses the shortened number.
                    this.Text = this.Text.Remove(selStart, this.SelectionLength);
                    this.SelectionStart = selStart;
                }
                return true;
            }
            
            if (keyData == (Keys.A | Keys.Control))
            {
                this.SelectAll();
                return true;
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private string FilterNumericText(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            
            var sb = new StringBuilder();
            // A separator inside the selection is removed by the paste, so one may be pasted
            // again. With Text "1.5" fully selected, pasting "2.7" keeps its dot.
            bool hasDecimalSeparator = Text.Contains(".") || Text.Contains(",");
            
            // Перевірка наявності роздільника в частині що залишається
            if (!string.IsNullOrEmpty(this.SelectedText))
            {
                if (this.SelectedText.Contains(".") || this.SelectedText.Contains(","))
                {
                    hasDecimalSeparator = false;
                }
            }

            foreach (char c in text)
            {
                if (char.IsDigit(c))
                {
                    sb.Append(c);
                }
                else if ((c == '.' || c == ',') && !hasDecimalSeparator)
                {
                    // Both separators are normalised to a dot, and only the first is kept.
                    sb.Append('.');
                    hasDecimalSeparator = true;
                }
                else if (c == '-' && sb.Length == 0 && SelectionStart == 0)
                {
                    sb.Append(c);
                }
            }
            
            return sb.ToString();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control characters such as Backspace pass through. A minus cannot be typed; it can
            // only be pasted.
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) 
                && e.KeyChar != '.' && e.KeyChar != ',')
            {
                e.Handled = true;
                return;
            }
            
            if (e.KeyChar == '.' || e.KeyChar == ',')
            {
                // This checks the whole text, not the selection, so typing over a selected
                // separator is refused.
                if (Text.IndexOf('.') > -1 || Text.IndexOf(',') > -1)
                {
                    e.Handled = true;
                    return;
                }
            }
            
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            
            if (string.IsNullOrWhiteSpace(Text))
            {
                // Clearing the text sets 0 without clamping and without raising ValueChanged.
                _value = 0;
                return;
            }
            
            if (decimal.TryParse(Text.Replace(',', '.'), 
                NumberStyles.Number, 
                CultureInfo.InvariantCulture, 
                out decimal newValue))
            {
                // Unparsable text leaves the stored value unchanged. With maximum 100, typing 250
                // stores 100 while the text still shows 250.
                var clampedValue = Math.Max(_minimum, Math.Min(_maximum, newValue));
                if (_value != clampedValue)
                {
                    _value = clampedValue;
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Shows the stored value, so the 250 above becomes "100" when focus leaves.
            this.Text = _value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
