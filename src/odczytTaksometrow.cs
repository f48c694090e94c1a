/*
 * Reads the eight taxi meter records from an older register in the constructor and fills three
 * columns of labels with their names, registration numbers and side numbers. status stays 0 unless
 * the read succeeds, so the caller should check it before showing the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt taksometrów starszej kasy: nazwy, numery rejestracyjne i boczne ośmiu taksometrów
    /// oraz liczba używanych; pokazany (ShowDialog) wyświetla odczytane dane.
    /// </summary>
    // Rozkaz ESC 1A z tabeli poleceń odczytu w stubs/kasa.py: ACK, n, 8 x (10 + 6 + 10 znaków).
    public class odczytTaksometrow : Form
    {
        /// <summary>0 - odczyt nieudany</summary>
        public int status = 0;
        /// <summary>Indeks ostatniego używanego wiersza (wiersze 0..indeksOstatniegoWpisu).</summary>
        public int indeksOstatniegoWpisu = 0;

        public Label[] nazwyTaksometrow = new Label[8];
        public Label[] numeryRejestracyjne = new Label[8];
        public Label[] numeryBoczne = new Label[8];

        private Label label1;
        private Label label2;
        private Label label3;
        private Button pOK;

        public odczytTaksometrow()
        {
            InitializeComponent();
            odczyt();
        }

        private void odczyt()
        {
            // The reply holds the count byte plus 8 × 26 record bytes, 209 in all, so the buffer
            // is 210 bytes including the ACK. If there is no reply, the labels stay empty.
            byte[] b = tetasw.rozkazStarszej(0x1A, 209);
            if (b == null) return;
            // A count of 3 gives an index of 2, meaning rows 0 to 2. A count of 0 gives -1.
            indeksOstatniegoWpisu = b[1] - 1;
            // Rekord taksometru: 10 znaków numeru rejestracyjnego, 6 bocznego, 10 nazwy.
            for (int i = 0; i < 8; i++)
            {
                // Records start after the ACK and the count byte, so meter i = 3 begins at 2 + 78
                // = 80.
                int p = 2 + i * 26;
                numeryRejestracyjne[i].Text = tekst(b, p, 10);
                numeryBoczne[i].Text = tekst(b, p + 10, 6);
                nazwyTaksometrow[i].Text = tekst(b, p + 16, 10);
            }
            status = 1;
        }

        private string tekst(byte[] b, int od, int ile)
        {
            string s = "";
            // Each byte goes through Utils.lat2win. TrimEnd removes the trailing spaces that pad a
            // fixed-width field.
            for (int i = od; i < od + ile; i++) s += Utils.lat2win(b[i]).ToString();
            return s.TrimEnd();
        }

        private void pOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.pOK = new Button();
            this.SuspendLayout();
            Font pogrubiona = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            Font stala = new Font("Courier New", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.label1.AutoSize = true;
            this.label1.Font = pogrubiona;
            this.label1.Location = new Point(12, 20);
            this.label1.Text = "Taksometr";
            this.label2.AutoSize = true;
            this.label2.Font = pogrubiona;
            this.label2.Location = new Point(160, 20);
            this.label2.Text = "Numer rejestracyjny";
            this.label3.AutoSize = true;
            this.label3.Font = pogrubiona;
            this.label3.Location = new Point(340, 20);
            this.label3.Text = "Numer boczny";
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            for (int i = 0; i < 8; i++)
            {
                int y = 55 + i * 32;
                nazwyTaksometrow[i] = new Label();
                numeryRejestracyjne[i] = new Label();
                numeryBoczne[i] = new Label();
                nazwyTaksometrow[i].Location = new Point(12, y);
                numeryRejestracyjne[i].Location = new Point(160, y);
                numeryBoczne[i].Location = new Point(340, y);
                foreach (Label l in new Label[] { nazwyTaksometrow[i], numeryRejestracyjne[i], numeryBoczne[i] })
                {
                    l.AutoSize = true;
                    l.Font = stala;
                    this.Controls.Add(l);
                }
            }
            this.pOK.AutoSize = true;
            this.pOK.DialogResult = DialogResult.Cancel;
            this.pOK.Location = new Point(210, 320);
            this.pOK.Size = new Size(75, 23);
            this.pOK.Text = "&OK";
            this.pOK.UseVisualStyleBackColor = true;
            this.pOK.Click += new EventHandler(this.pOK_Click);
            this.Controls.Add(this.pOK);
            this.AcceptButton = this.pOK;
            this.CancelButton = this.pOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new Size(500, 360);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "odczytTaksometrow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Taksometry w kasie";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
