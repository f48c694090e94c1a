/*
 * A seconds field built from a NumericUpDown with an "s" label beside it. The limits and the value
 * are read and written straight on the inner control. setValue clamps integers into the allowed
 * range, and getValue reads the value back as an int.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// Czas w sekundach w granicach minValue..maxValue.
    /// </summary>
    public class timeSetter : UserControl
    {
        private NumericUpDown nSekundy;
        private Label label1;

        public timeSetter()
        {
            InitializeComponent();
        }

        public decimal minValue
        {
            get { return nSekundy.Minimum; }
            set { nSekundy.Minimum = value; }
        }

        public decimal maxValue
        {
            get { return nSekundy.Maximum; }
            set { nSekundy.Maximum = value; }
        }

        /// <summary>
        /// Wartość spoza zakresu przyjmuje najbliższą granicę.
        /// </summary>
        public void setValue(int sekundy)
        {
            // Clamps into [minValue, maxValue] before assigning, so an out-of-range value never
            // reaches NumericUpDown.Value. With limits 0..100, setValue(250) stores 100 and
            // setValue(-5) stores 0.
            nSekundy.Value = Math.Min(maxValue, Math.Max(minValue, sekundy));
        }

        public void setValue(string sekundy)
        {
            // int.Parse throws on empty or non-numeric text instead of clamping. Only numbers that
            // parse reach the clamp.
            setValue(int.Parse(sekundy));
        }

        public int getValue()
        {
            // The cast to int drops any fraction. The field is set only through the integer
            // setValue overloads, so no fraction arises that way.
            return (int)nSekundy.Value;
        }

        private void InitializeComponent()
        {
            this.nSekundy = new NumericUpDown();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.nSekundy)).BeginInit();
            this.SuspendLayout();
            this.nSekundy.Location = new Point(0, 3);
            this.nSekundy.Name = "nSekundy";
            this.nSekundy.Size = new Size(70, 20);
            this.nSekundy.TabIndex = 0;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(74, 5);
            this.label1.Text = "s";
            this.Controls.Add(this.nSekundy);
            this.Controls.Add(this.label1);
            this.Name = "timeSetter";
            this.Size = new Size(134, 26);
            ((System.ComponentModel.ISupportInitialize)(this.nSekundy)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
