/*
 * Shows the cash register's clock, refreshed about once a second. Shown starts a background thread
 * running odczytujCzas, which loops until zakonczOdczyt is set by the OK button or by FormClosing.
 * Each pass reads the time through comm, either with comm.odczytZegara or by sending a two-byte
 * request on comm.port. It hands the formatted text to ustawCzas, which marshals it to the label.
 * A read failure writes an error text and ends the thread, leaving the window open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TorbeRa
{
    public class odczytZegara : Form
    {
        const byte ACK = 6;
        const byte NAK = 21;
        const byte ESC = 27;

        private delegate void ustawCzasDelegate(String czas);

        Thread zeg;
        bool zakonczOdczyt = false;

        private System.ComponentModel.IContainer components = null;
        private Button pOK;
        private Label label1;
        private Label lCzas;

        public odczytZegara()
        {
            InitializeComponent();
        }

        private void pOK_Click(object sender, EventArgs e)
        {
            // The polling thread sees the flag only at its next loop test, so one more ustawCzas
            // call can arrive after the window closes; ustawCzas tolerates that.
            zakonczOdczyt = true;
            this.Close();
        }

        /// <summary>
        /// Called from the polling thread, so the label update is passed to the UI thread through
        /// Invoke. Once the window has closed its handle is gone, Invoke throws and the text is
        /// dropped.
        /// </summary>
        private void ustawCzas(String czas)
        {
            if (this.lCzas.InvokeRequired)
            {
                ustawCzasDelegate d = new ustawCzasDelegate(ustawCzas);
                try { this.lCzas.Invoke(d, new object[] { czas }); } catch (InvalidOperationException) { }
            }
            else
                lCzas.Text = czas;
        }

        private void odczytujCzas()
        {
            while (!zakonczOdczyt)
            {
                if (comm.kasaMelviriaE)
                {
                    String czas = "";
                    // The reply is a digit string split into two-character fields, so
                    // "240315123045" is shown as "2024r03.15, g.12:30:45".
                    if (comm.odczytZegara(ref czas))
                        ustawCzas("20"+czas.Substring(0, 2)+"r"+ czas.Substring(2, 2)+"."+	czas.Substring(4, 2)+", g." +czas.Substring(6, 2)+":"+czas.Substring(8, 2)+":" +	czas.Substring(10));
                    else
                    {
                        ustawCzas("Błąd połączenia:\n" + comm.bladPolaczenia);
                        return;
                    }
                }
                else
                {
                    // Only the first two bytes are sent. Slots 2 to 14 later hold the 13 reply
                    // bytes.
                    byte[] ramka = new byte[20];
                    ramka[0] = ESC;
                    ramka[1] = 0x40;

                    if (!comm.port.IsOpen)
                    {
                        this.ustawCzas("Port został zamknięty!!!");
                        return;
                    }
                    
                    try
                    {
                        // Drops any earlier bytes so that the reply read below starts at its first
                        // byte.
                        comm.port.DiscardInBuffer();
                        comm.port.Write(ramka, 0, 2);
                        Thread.Sleep(100);
                        // Reads until all 13 bytes are in; a register that stops short ends in the
                        // timeout below.
                        Array.Copy(tetasw.odpowiedzStarszej(12), 0, ramka, 2, 13);

                        // Each following byte is printed as its decimal value, so bytes
                        // 2,4,0,3,1,5,1,2,3,0,4,5 give "2024r03-15  g.12:30:45". A byte above 9
                        // adds two characters.
                        if (ramka[2] == ACK)
                        {
                            ustawCzas("20" + ramka[3].ToString() + ramka[4].ToString() + "r" + ramka[5].ToString() + ramka[6].ToString() + "-" + ramka[7].ToString() + ramka[8].ToString() + "  g." + ramka[9].ToString() + ramka[10].ToString() + ":" + ramka[11].ToString() + ramka[12].ToString() + ":" + ramka[13].ToString() + ramka[14].ToString());
                        }
                        else
                        {
                            ustawCzas("Błąd odczytu zegara");
                            return;
                        }
                    }
                    catch (TimeoutException)
                    {
                        ustawCzas("Timeout odbierania!!");
                        return;
                    }
                }
                // Sets the polling interval, on top of the 100 ms wait in the serial path.
                Thread.Sleep(1000);
            }
        }

        private void blad(String s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The thread starts only once the window is shown, so the label's handle already exists
        /// when the first Invoke is made.
        /// </summary>
        private void odczytZegara_Shown(object sender, EventArgs e)
        {
            this.zeg = new Thread(odczytujCzas);
            this.zeg.Start();
        }

        private void odczytZegara_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.zakonczOdczyt = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(odczytZegara));
            this.pOK = new Button();
            this.label1 = new Label();
            this.lCzas = new Label();
            this.SuspendLayout();
            // 
            // pOK
            // 
            this.pOK.AutoSize = true;
            this.pOK.DialogResult = DialogResult.Cancel;
            this.pOK.Location = new Point(94, 124);
            this.pOK.Name = "pOK";
            this.pOK.Size = new Size(75, 23);
            this.pOK.TabIndex = 0;
            this.pOK.Text = "&OK";
            this.pOK.UseVisualStyleBackColor = true;
            this.pOK.Click += new EventHandler(this.pOK_Click);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.label1.Location = new Point(52, 26);
            this.label1.Name = "label1";
            this.label1.Size = new Size(171, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Data i godzina w kasie:";
            // 
            // lCzas
            // 
            this.lCzas.AutoSize = true;
            this.lCzas.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.lCzas.Location = new Point(62, 80);
            this.lCzas.Name = "lCzas";
            this.lCzas.Size = new Size(0, 16);
            this.lCzas.TabIndex = 2;
            // 
            // odczytZegara
            // 
            this.AcceptButton = this.pOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.pOK;
            this.ClientSize = new Size(267, 165);
            this.ControlBox = false;
            this.Controls.Add(this.lCzas);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pOK);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "odczytZegara";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Bieżący czas w kasie";
            this.FormClosing += new FormClosingEventHandler(this.odczytZegara_FormClosing);
            this.Shown += new EventHandler(this.odczytZegara_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
