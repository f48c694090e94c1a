/*
 * A modal dialog for choosing the serial port. It lists the ports the system reports, adds the
 * last-used port if it is missing, and preselects it. After Połącz, the caller reads nazwaPortu
 * and checks DialogResult.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace WyborPortu
{
    /// <summary>
    /// Wybór portu szeregowego kasy: porty systemu i ostatnio używany port.
    /// </summary>
    public class wyborPortu : Form
    {
        /// <summary>
        /// Holds the trimmed combo text only after Połącz is clicked. On Anuluj it keeps its
        /// earlier value.
        /// </summary>
        public string nazwaPortu = "";

        private ComboBox cPorty;
        private Label label1;
        private Button bOK;
        private Button bAnuluj;

        public wyborPortu(string ostatniPort)
        {
            InitializeComponent();
            foreach (string p in SerialPort.GetPortNames()) cPorty.Items.Add(p);
            // A port remembered from an earlier run may not be present now. It is still added, so
            // it can be preselected and chosen again.
            if (ostatniPort != "" && !cPorty.Items.Contains(ostatniPort)) cPorty.Items.Add(ostatniPort);
            // Setting Text rather than SelectedIndex lets the remembered name show even when the
            // user may type a different one. With no remembered port, the first listed port is
            // chosen. If there are no ports at all, the box stays empty.
            if (ostatniPort != "") cPorty.Text = ostatniPort;
            else if (cPorty.Items.Count > 0) cPorty.SelectedIndex = 0;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            nazwaPortu = cPorty.Text.Trim();
            // bOK has no DialogResult of its own, so this assignment closes the modal form. Blank
            // text turns Połącz into a Cancel, so OK always comes with a non-empty nazwaPortu.
            DialogResult = nazwaPortu == "" ? DialogResult.Cancel : DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.cPorty = new ComboBox();
            this.bOK = new Button();
            this.bAnuluj = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Port kasy:";
            this.cPorty.Location = new Point(80, 12);
            this.cPorty.Name = "cPorty";
            this.cPorty.Size = new Size(170, 21);
            this.cPorty.TabIndex = 0;
            this.bOK.Location = new Point(94, 48);
            this.bOK.Name = "bOK";
            this.bOK.Size = new Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.Text = "&Połącz";
            this.bOK.Click += new EventHandler(this.bOK_Click);
            this.bAnuluj.DialogResult = DialogResult.Cancel;
            this.bAnuluj.Location = new Point(175, 48);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new Size(75, 23);
            this.bAnuluj.TabIndex = 2;
            this.bAnuluj.Text = "&Anuluj";
            this.AcceptButton = this.bOK;
            this.CancelButton = this.bAnuluj;
            this.ClientSize = new Size(264, 84);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cPorty);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bAnuluj);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "wyborPortu";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Wybór portu";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
