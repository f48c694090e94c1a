/*
 * A modal dialog that asks for a new file name. The field is prefilled with the given stem, and
 * nazwa is filled only when OK is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// Nowa nazwa pliku bez rozszerzenia; po OK w polu nazwa.
    /// </summary>
    public class zmianaNazwy : Form
    {
        public string nazwa = "";

        private TextBox tNazwa;
        private Label label1;
        private Button bOK;
        private Button bAnuluj;

        public zmianaNazwy(string stem)
        {
            InitializeComponent();
            tNazwa.Text = stem;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            // The trimmed text is accepted even when empty. OK is returned anyway, so the caller
            // must handle a blank nazwa itself.
            nazwa = tNazwa.Text.Trim();
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tNazwa = new TextBox();
            this.bOK = new Button();
            this.bAnuluj = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Text = "Nowa nazwa:";
            this.tNazwa.Location = new Point(90, 12);
            this.tNazwa.Name = "tNazwa";
            this.tNazwa.Size = new Size(160, 20);
            this.tNazwa.TabIndex = 0;
            this.bOK.Location = new Point(94, 48);
            this.bOK.Name = "bOK";
            this.bOK.Size = new Size(75, 23);
            this.bOK.TabIndex = 1;
            this.bOK.Text = "&OK";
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
            this.Controls.Add(this.tNazwa);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bAnuluj);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "zmianaNazwy";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zmiana nazwy pliku";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
