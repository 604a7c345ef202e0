/*
 * A numeric spin box made of a text box and +/- buttons over a decimal value held between Minimum
 * and Maximum. Buttons and the Up/Down keys step the value by Factor through the Value setter,
 * while typed text is filtered key by key and parsed when the box validates. Each change passes
 * through OnPropertyChanged, which rewrites the text, enables or disables the buttons and raises
 * PropertyChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace DSP_Studio {
	public partial class NumericUpDown : UserControl
	{
		private decimal m_Maximum = 100;
		private decimal m_Factor = 1;
		private int m_DecimalPlaces;
		private decimal m_Minimum;
		private decimal m_Value;
		
		public NumericUpDown()
		{
			InitializeComponent();
		}
		public decimal Factor {
			get { return m_Factor; }
			set {
				bool inval = (m_Factor != value);
				m_Factor = value;
				if (inval)
					OnPropertyChanged(NumericUpDownProperties.Factor);
			}
		}
		public int DecimalPlaces {
			get { return m_DecimalPlaces; }
			set {
				if (value < 0)
					return;
				bool inval = (m_DecimalPlaces != value);
				m_DecimalPlaces = value;
				if (inval)
					OnPropertyChanged(NumericUpDownProperties.DecimalPlaces);
			}
		}
		public decimal Minimum {
			get { return m_Minimum; }
			set {
				bool inval = (m_Minimum != value);
				m_Minimum = value;
				if (inval)
					OnPropertyChanged(NumericUpDownProperties.Minimum);
			}
		}
		public decimal Maximum {
			get { return m_Maximum; }
			set {
				bool inval = (m_Maximum != value);
				m_Maximum = value;
				if (inval)
					OnPropertyChanged(NumericUpDownProperties.Maximum);
			}
		}
		/// <summary>
		/// Clamps to the range, with Minimum checked last so it wins if Minimum exceeds Maximum;
		/// the change test compares the unclamped input, so with Maximum 100 and Value 100, setting
		/// 150 still refreshes the text.
		/// </summary>
		public decimal Value {
			get { return m_Value; }
			set {
				decimal nv = value;
				bool inval = (m_Value != value);
				if (value > m_Maximum)
					nv = m_Maximum;
				if (value < m_Minimum)
					nv = m_Minimum;
				m_Value = nv;
				if (inval)
					OnPropertyChanged(NumericUpDownProperties.Value);
			}
		}
		public virtual void Change() {}
		/// <summary>
		/// Steps go through the Value setter, so they are clamped to the range.
		/// </summary>
		public virtual void Change_Up() { Value += m_Factor; }
		public virtual void Change_Down() { Value -= m_Factor; }

		private enum NumericUpDownProperties
		{
			DecimalPlaces,
			Minimum,
			Maximum,
			Value,
			Factor
		}

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(NumericUpDownProperties property)
		{
			switch (property)
			{
				// Recurses into the Value case so the text is reformatted; PropertyChanged then
				// fires for Value before DecimalPlaces.
				case NumericUpDownProperties.DecimalPlaces:
					OnPropertyChanged(NumericUpDownProperties.Value);
					break;

				case NumericUpDownProperties.Value:
					int selStart = txt.SelectionStart;
					// With two places this builds "{0:F2}", so 3.14159 shows as "3.14"; the caret
					// position is kept across the text rewrite.
					string f = "{0:F" + m_DecimalPlaces.ToString() + "}";
					txt.Text = string.Format(f, m_Value);
					txt.SelectionStart = selStart;
					btnUp.Enabled = m_Value < m_Maximum;
					btnDown.Enabled = m_Value > m_Minimum;
					break;
			}

			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(property.ToString()));
		}
		/// <summary>
		/// Parses with the current culture; on failure the text is rewritten from the stored value,
		/// discarding the input.
		/// </summary>
		private void txt_Validating(object sender, CancelEventArgs e)
		{
			decimal? val = null;
			try
			{
				val = decimal.Parse(txt.Text);
			}
			catch (Exception) { }
			if (val.HasValue) Value = val.Value;
			else OnPropertyChanged(NumericUpDownProperties.Value);
		}
		private void txt_KeyPress(object sender, KeyPressEventArgs e)
		{
			NumberFormatInfo info = CultureInfo.CurrentCulture.NumberFormat;
			string sDec = info.NumberDecimalSeparator;
			string sGroup = info.NumberGroupSeparator;
			string sNeg = info.NegativeSign;
			string keyInput = e.KeyChar.ToString();

			// Allows digits, the culture's decimal, group and negative signs, and backspace (8);
			// every other key is swallowed.
			if (char.IsDigit(e.KeyChar) || keyInput.Equals(sDec) || keyInput.Equals(sGroup) || keyInput.Equals(sNeg) || e.KeyChar == 8) { }
			else { e.Handled = true; }

			if (e.KeyChar == '\r')
				this.Validate();
		}
		private void btnUp_Click(object sender, EventArgs e) { Change_Up(); }
		private void btnDown_Click(object sender, EventArgs e) { Change_Down(); }
		private void txt_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter is suppressed so the box does not beep, and validation commits the typed text.
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
				e.Handled = true;
				this.Validate();
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				Change_Down();
				e.Handled = true;
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
				Change_Up();
				e.Handled = true;
			}
		}

		private void txt_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
		}
	}
}
