/*
 * Dialog that reads, writes and clears one date and a short note on the device through comm. It
 * uses either the periodic inspection calls or the legalization calls, chosen once by the
 * constructor flag. Reading fills the date picker and note box from a YYMMDD string, and writing
 * formats the picker back into the same form. Clearing writes "000000" with an empty note, which
 * the read side reports as not yet programmed. Writing and clearing first require
 * comm.zworaSerwisowa() to return true; reading does not. Every outcome is reported in a modal
 * message box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace TorbeRa
{
    public class przegladOkresowyLegalizacja : System.Windows.Forms.Form
    {

        private Label label1;
        private DateTimePicker dataPrzegladu;
        private Label label2;
        private TextBox tOpisPrzegladu;
        private Button bOdczyt;
        private Button bZapis;
        private Button bSkasuj;
        private Button bZamknij;
        /// <summary>
        /// Makes every handler use the legalization calls instead of the inspection calls; it is
        /// fixed after construction.
        /// </summary>
        private bool legalizacja = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// In inspection mode the window keeps the title set by InitializeComponent; only
        /// legalization mode replaces it.
        /// </summary>
        public przegladOkresowyLegalizacja(bool legalizacja)
        {
            InitializeComponent();
            this.legalizacja = legalizacja;
            if (legalizacja)
                this.Text = "Legalizacja taksometru";
        }

        private void bOdczyt_Click(object sender, EventArgs e)
        {
            string data="", opis="";
            bool result = false;
            if (legalizacja)
                result = comm.odczytUstawienLegalizacji(ref data,ref opis);
            else
                result = comm.odczytUstawienPrzegladu(ref data, ref opis);
            if (result)
            {
                // "000000" is what bSkasuj_Click writes, so it counts as no date, and the picker
                // and note keep whatever they showed before.
                if (data == "000000")
                {
                    info("Data nie jest jeszcze zaprogramowana");
                }
                else
                {
                    // The date arrives as YYMMDD with the year taken as 2000+YY, within the
                    // picker's range. For example, "310705" becomes 5 July 2031. A malformed date
                    // is reported and the note is still shown.
                    try
                    {
                        dataPrzegladu.Value = new DateTime(2000 + Int32.Parse(data.Substring(0, 2)), Int32.Parse(data.Substring(2, 2)), Int32.Parse(data.Substring(4, 2)));
                    }
                    catch (Exception) { blad("Nieprawidłowa data w kasie: " + data); }
                    tOpisPrzegladu.Text = opis;
                }
            }
            else
                blad("Błąd odczytu: " + comm.bladPolaczenia);
        }

        private void bZapis_Click(object sender, EventArgs e)
        {
            // Writing and clearing stop here with an error, before anything is sent, unless
            // comm.zworaSerwisowa() returns true.
            if (!comm.zworaSerwisowa())
            {
                blad("Zwora serwisowa w położeniu normalnym!");
                return;
            }
            // The note is at most 40 characters, the MaxLength set on the text box.
            string opis = tOpisPrzegladu.Text;
            // Formats the date as YYMMDD to match the read side. For example, 5 July 2031 gives
            // "310705". The picker's 2000–2099 range keeps Year % 100 unambiguous with the 2000+YY
            // reading.
            string data = string.Format("{0:00}{1:00}{2:00}", dataPrzegladu.Value.Year % 100, dataPrzegladu.Value.Month, dataPrzegladu.Value.Day);
            bool result = false;
            if (legalizacja)
                result = comm.zapisUstawienLegalizacji(data, opis);
            else
                result = comm.zapisUstawienPrzegladu(data, opis);
            if (result)
                info("Data została zapisana");
            else
                blad("Błąd zapisu daty: " + comm.bladPolaczenia);
        }

        /// <summary>
        /// Clearing writes the "000000" date and an empty note, which bOdczyt_Click then reports as
        /// not programmed.
        /// </summary>
        private void bSkasuj_Click(object sender, EventArgs e)
        {
            if (!comm.zworaSerwisowa())
            {
                blad("Zwora serwisowa w położeniu normalnym!");
                return;
            }
            bool result = false;
            if (legalizacja)
                result = comm.zapisUstawienLegalizacji("000000", "");
            else
                result = comm.zapisUstawienPrzegladu("000000", "");
            if (result)
                info("Data została skasowana");
            else
                blad("Błąd kasowania daty: " + comm.bladPolaczenia);
        }

        /// <summary>
        /// Wired to bZamknij, which is also the form's CancelButton, so pressing Escape ends here
        /// too.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Both helpers show a modal box owned by this form, which blocks input to the form until
        /// the box is dismissed.
        /// </summary>
        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error); 
        }
        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information); 
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.dataPrzegladu = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.tOpisPrzegladu = new System.Windows.Forms.TextBox();
            this.bOdczyt = new System.Windows.Forms.Button();
            this.bZapis = new System.Windows.Forms.Button();
            this.bSkasuj = new System.Windows.Forms.Button();
            this.bZamknij = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Data przeglądu";
            // 
            // dataPrzegladu
            // 
            this.dataPrzegladu.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dataPrzegladu.Location = new System.Drawing.Point(160, 34);
            this.dataPrzegladu.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dataPrzegladu.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dataPrzegladu.Name = "dataPrzegladu";
            this.dataPrzegladu.Size = new System.Drawing.Size(200, 20);
            this.dataPrzegladu.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(30, 81);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Opis ";
            // 
            // tOpisPrzegladu
            // 
            this.tOpisPrzegladu.Location = new System.Drawing.Point(130, 71);
            this.tOpisPrzegladu.MaxLength = 40;
            this.tOpisPrzegladu.Name = "tOpisPrzegladu";
            this.tOpisPrzegladu.Size = new System.Drawing.Size(230, 20);
            this.tOpisPrzegladu.TabIndex = 3;
            // 
            // bOdczyt
            // 
            this.bOdczyt.AutoSize = true;
            this.bOdczyt.Location = new System.Drawing.Point(35, 131);
            this.bOdczyt.Name = "bOdczyt";
            this.bOdczyt.Size = new System.Drawing.Size(102, 23);
            this.bOdczyt.TabIndex = 4;
            this.bOdczyt.Text = "&Odczyt z kasy";
            this.bOdczyt.UseVisualStyleBackColor = true;
            this.bOdczyt.Click += new System.EventHandler(this.bOdczyt_Click);
            // 
            // bZapis
            // 
            this.bZapis.AutoSize = true;
            this.bZapis.Location = new System.Drawing.Point(229, 131);
            this.bZapis.Name = "bZapis";
            this.bZapis.Size = new System.Drawing.Size(102, 23);
            this.bZapis.TabIndex = 5;
            this.bZapis.Text = "&Zapis do kasy";
            this.bZapis.UseVisualStyleBackColor = true;
            this.bZapis.Click += new System.EventHandler(this.bZapis_Click);
            // 
            // bSkasuj
            // 
            this.bSkasuj.AutoSize = true;
            this.bSkasuj.Location = new System.Drawing.Point(33, 184);
            this.bSkasuj.Name = "bSkasuj";
            this.bSkasuj.Size = new System.Drawing.Size(104, 23);
            this.bSkasuj.TabIndex = 6;
            this.bSkasuj.Text = "&Skasuj datę";
            this.bSkasuj.UseVisualStyleBackColor = true;
            this.bSkasuj.Click += new System.EventHandler(this.bSkasuj_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.AutoSize = true;
            this.bZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bZamknij.Location = new System.Drawing.Point(229, 184);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new System.Drawing.Size(102, 23);
            this.bZamknij.TabIndex = 7;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            this.bZamknij.Click += new System.EventHandler(this.button1_Click);
            // 
            // przegladOkresowyLegalizacja
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.bZamknij;
            this.ClientSize = new System.Drawing.Size(379, 225);
            this.ControlBox = false;
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bSkasuj);
            this.Controls.Add(this.bZapis);
            this.Controls.Add(this.bOdczyt);
            this.Controls.Add(this.tOpisPrzegladu);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dataPrzegladu);
            this.Controls.Add(this.label1);
            this.Name = "przegladOkresowyLegalizacja";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Przegląd okresowy";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
