/*
 * Dialog that reads two currency exchange rates, each with a three-character name, from a device
 * over the shared serial port comm.port, lets the user edit them and writes the ticked ones back.
 * The constructor calls odczyt, which for currency 1 and then currency 2 sends a read command and
 * decodes the reply into decimal text and a name, ticking that currency's checkbox. The checkbox
 * handlers then enable that currency's boxes. The Save click checks the owner's program version,
 * the owner's status check and that ticked names are not blank, and then zapisz encodes each
 * ticked rate the same way and sends it. Key events on the rate boxes pass a shared cyfra flag
 * from KeyDown to KeyPress to filter typed characters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    public class kursyWalut : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies the version check, the status check and the blad and info message calls used
        /// throughout; it must be set before odczyt runs.
        /// </summary>
        private tetasw owner;

        /// <summary>
        /// These four fields are filled by odczyt with the same text it puts into the rate and name
        /// boxes; this class never reads them back.
        /// </summary>
        public string strkurs1 = "";
        public string strkurs2 = "";
        public string strnazwa1 = "";
        public string strnazwa2 = "";
        /// <summary>
        /// Set by czyCyfra on KeyDown and consumed by the next KeyPress of either rate box, which
        /// clears it, so a KeyPress with no accepted KeyDown before it is suppressed.
        /// </summary>
        private bool cyfra = false;
        private Label label9;
        private GroupBox groupBox1;
        private CheckBox cW1;
        private Label label6;
        private TextBox nazwa1;
        private TextBox kurs1;
        private Label label5;
        private GroupBox groupBox2;
        private CheckBox cW2;
        private Label label7;
        private TextBox nazwa2;
        private TextBox kurs2;
        private Label label8;
        private Button pZapisz;
        private Button pAnuluj;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Control byte codes; ESC is the first byte of every command sent below.
        /// </summary>
        private const byte ALWI  =  0;
        private const byte CB    =  1;
        private const byte ACK   =  6;
        private const byte NAK   = 21;
        private const byte ESC   = 27;

        public kursyWalut(tetasw o)
        {
            // Controls must exist before odczyt fills them, and owner must be set before it
            // because odczyt reports errors through it; the serial read therefore runs
            // synchronously while the form is being constructed.
            InitializeComponent();
            owner = o;
            odczyt();
        }
        //******************************************************************
        private void pZapisz_Click(object sender, EventArgs e)
        {
            // Older device program versions are refused before any status check or serial traffic.
            if (owner.wersjaProgramu() < 3)
            {
                owner.blad("Opcja dostępna dopiero od wersji 3 programu pracy kasy!");
                return;
            }

            // A false result from the owner's status check ends the click before validation or
            // writing.
            if (!owner.pokazStatus(owner.protokol, true)) return;
            // With neither currency ticked there is nothing to write, so the dialog just closes.
            if (!cW1.Checked && !cW2.Checked)
            {
                Close();
                return;
            }
            // A ticked currency needs a name that is not blank; the rate text is only checked
            // later, in zapisz.
            if (cW1.Checked)
                if (nazwa1.Text.Trim() == "")
                {
                    owner.blad("Nie wpisano nazwy waluty 1");
                    return;
                }
            if (cW2.Checked)
                if (nazwa2.Text.Trim() == "")
                {
                    owner.blad("Nie wpisano nazwy waluty 2");
                    return;
                }
            zapisz();
        }
        //**************************************************************
        private void odczyt()
        {
            // Each currency uses the same exchange: ESC and 137 go out first, then after 100 ms
            // the subcommand 48 and the currency number, and after another 100 ms the reply is
            // read. A reply longer than two bytes carries the value as a little-endian 32-bit
            // integer in bytes 2 to 5, the number of decimal digits in byte 6 and three name bytes
            // in bytes 7 to 9. A shorter reply leaves that currency unticked and its boxes
            // disabled.
            string sk;
            int dl;

            byte[] dane = new byte[100];

            dane[0] = ESC;
            dane[1] = 137;
            dane[2] = 48;
            dane[3] = 1;

            // Drops stale input so that the Read below sees only this command's reply.
            comm.port.DiscardInBuffer();
            comm.port.Write(dane, 0, 2);
            System.Threading.Thread.Sleep(100);

            if (dane[0] == NAK)
            {
                owner.blad("NAK");
                return;
            }

            comm.port.Write(dane, 2, 2);
            System.Threading.Thread.Sleep(100);

            // Zeroes the start of the buffer so that bytes past a short reply read as zero.
            Array.Clear(dane, 0, 30);
            int n = comm.port.Read(dane, 0, 50);

            if (n > 2)
            {
                cW1.Checked = true;

                // Example: bytes 2 to 5 giving 41234, with byte 6 equal to 4, yield dl 1 and the
                // text 4,1234.
                sk = (dane[2] + (dane[3] << 8) + (dane[4] << 16) + (dane[5] << 24)).ToString();
                dl = sk.Length - dane[6];

                // When the digit count exceeds the number's length, zeros are prepended: 5 with
                // count 3 becomes 005 with dl 0, then ,005, and after the check below 0,005.
                while (dl < 0)
                {
                    sk = sk.Insert(0, "0");
                    dl++;
                }

                sk = sk.Insert(dl, ",");

                if (sk.StartsWith(",")) sk = "0" + sk;
                // A digit count of zero leaves the comma at the end, where it is removed, so 41234
                // with count 0 shows as 41234.
                if (sk.EndsWith(",")) sk = sk.Replace(",", "");
                kurs1.Text = strkurs1 = sk;

                // Each of the three name bytes is converted by Utils.lat2win into one character of
                // the name.
                nazwa1.Text = strnazwa1 =
                    Utils.lat2win(dane[7]).ToString() +
                    Utils.lat2win(dane[8]).ToString() +
                    Utils.lat2win(dane[9]).ToString();

            }

            // The same exchange for currency 2, reusing the buffer.
            dane[0] = ESC;
            dane[1] = 137;
            dane[2] = 48;
            dane[3] = 2;

            comm.port.DiscardInBuffer();
            comm.port.Write(dane, 0, 2);
            System.Threading.Thread.Sleep(100);

            if (dane[0] == NAK)
            {
                owner.blad("Błąd odczytu kursu");
                return;
            }

            comm.port.Write(dane, 2, 2);
            System.Threading.Thread.Sleep(100);

            Array.Clear(dane, 0, 30);
            n = comm.port.Read(dane, 0, 30);

            if (n > 2)
            {
                cW2.Checked = true;

                sk = (dane[2] + (dane[3] << 8) + (dane[4] << 16) + (dane[5] << 24)).ToString();
                dl = sk.Length - dane[6];

                // The post-increment loop pads the same way as the first block: with dl at -1 it
                // inserts one zero and leaves dl at 1, so the comma goes in at dl - 1 = 0.
                while (dl++ < 0)
                    sk = sk.Insert(0, "0");

                sk = sk.Insert(dl - 1, ",");

                if (sk.StartsWith(",")) sk = "0" + sk;
                if (sk.EndsWith(",")) sk = sk.Replace(",", "");
                kurs2.Text = strkurs2 = sk;

                nazwa2.Text = strnazwa2 =
                    Utils.lat2win(dane[7]).ToString() +
                    Utils.lat2win(dane[8]).ToString() +
                    Utils.lat2win(dane[9]).ToString();
            }
        }
        //********************************************************************
        private void zapisz()
        {
            // Writes each ticked currency in turn, 1 before 2, each in its own exchange. Any error
            // message or exception returns at once and leaves the dialog open, so a failure on
            // currency 2 comes after currency 1 has already been sent. Only when the loop finishes
            // does it report success and close.
            int n,wa;
            string s, nz;
            double val;
            char[] cnazwa;
            byte[] dane = new byte[30];

            try
            {
                for (wa = 1; wa <= 2; wa++)
                {
                    byte kropka = 0;
                    s = "";
                    nz = "";

                    if (wa == 1)
                    {
                        if (!cW1.Checked) continue;

                        // double.Parse uses the current culture, and the format keeps at most
                        // eight decimals; the separator is then forced to a comma so that its
                        // position can be found.
                        val = double.Parse(kurs1.Text);
                        s = string.Format("{0:0.########}", val);
                        s = s.Replace(".", ",");
                        // The comma's index equals the number of digits before it; with no comma,
                        // IndexOf gives -1, which the byte cast turns into 255. Example: 0,5
                        // becomes s 05 with kropka 1, so the digit count sent is 2 - 1 = 1 with
                        // value 5, which odczyt turns back into 0,5.
                        kropka = (byte)s.IndexOf(',');
                        s = s.Replace(",", "");
                        nz = nazwa1.Text;
                    }
                    
                    if (wa == 2)
                    {
                        if (!cW2.Checked) continue;

                        val = double.Parse(kurs2.Text);
                        s = string.Format("{0:0.########}", val);
                        s = s.Replace(".", ",");
                        kropka = (byte)s.IndexOf(',');
                        s = s.Replace(",", "");
                        nz = nazwa2.Text;
                    }

                    if (s.Length == 0)
                    {
                        owner.blad("Nie podano wartości kursu");
                        return;
                    }

                    dane[0] = ESC;
                    dane[1] = 137;
                    dane[2] = 47;

                    // ESC and 137 go out alone; after 100 ms the rest of the command follows in
                    // one write of bytes 2 to 11: 47, the currency number, four value bytes, the
                    // digit count and three name bytes.
                    comm.port.DiscardInBuffer();
                    comm.port.Write(dane, 0, 2);
                    System.Threading.Thread.Sleep(100);

                    if (dane[0] == NAK)
                    {
                        owner.blad("Błąd przy zapisie kursów");
                        return;
                    }

                    dane[3] = (byte)wa;

                    // int.Parse throws if the digits exceed the int range, and the catch below
                    // shows that as a message.
                    n = int.Parse(s);

                    // The value bytes go out little-endian in bytes 4 to 7, the same order in
                    // which odczyt decodes them.
                    dane[4] = (byte)(n & 0xFF);
                    dane[5] = (byte)((n & 0xFF00) >> 8);
                    dane[6] = (byte)((n & 0xFF0000) >> 16);
                    dane[7] = (byte)((n & 0xFF000000) >> 24);
                    dane[8] = (byte)(s.Length - kropka);

                    // With no comma (kropka 255) the digit count is zero, so the value 0, which
                    // the label offers for clearing a rate, goes out as value 0 with count 0.
                    if (kropka == 255)
                        dane[8] = 0;

                    // Three spaces pad names shorter than three characters so that indexes 0 to 2
                    // exist; the name boxes cap names at three characters.
                    cnazwa = (nz + "   ").ToCharArray();
                    dane[9] = Utils.win2lat(cnazwa[0]);
                    dane[10] = Utils.win2lat(cnazwa[1]);
                    dane[11] = Utils.win2lat(cnazwa[2]);

                    comm.port.DiscardInBuffer();
                    comm.port.Write(dane, 2, 10);
                    // The device gets 300 ms to reply, and any first reply byte other than 0 is
                    // treated as a rejected write.
                    System.Threading.Thread.Sleep(300);

                    n = comm.port.Read(dane, 0, 10);
                    if (dane[0] != 0)
                    {
                        owner.blad("Błąd przy zapisie kursu waluty " + wa.ToString());
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Parse, serial and any other exceptions end the save, show the exception text and
                // leave the dialog open.
                owner.blad(e.ToString());
                return;
            }
            owner.info("Dane zapisano poprawnie");
            Close();
        }
        //******************************************************************
        private void cW1_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking a currency enables its rate and name boxes, and odczyt ticks a currency
            // after a valid reply, which makes the rates it read editable. Save stays enabled
            // while at least one currency is ticked.
            if (cW1.Checked)
            {
                kurs1.Enabled = true;
                nazwa1.Enabled = true;
            }
            else
            {
                kurs1.Enabled = false;
                nazwa1.Enabled = false;
            }
            if ((!cW1.Checked) && (!cW2.Checked)) pZapisz.Enabled = false;
            else pZapisz.Enabled = true;
        }
        //******************************************************************
        private void cW2_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors cW1_CheckedChanged for currency 2.
            if (cW2.Checked)
            {
                kurs2.Enabled = true;
                nazwa2.Enabled = true;
            }
            else
            {
                kurs2.Enabled = false;
                nazwa2.Enabled = false;
            }

            if ((!cW1.Checked) && (!cW2.Checked)) pZapisz.Enabled = false;
            else pZapisz.Enabled = true;
        }
        //******************************************************************
        private void czyCyfra(object sender, Keys znak)
        {
            // Decides on KeyDown whether the coming KeyPress may insert its character. KeyData
            // includes modifier flags, so Shift with a digit falls outside both ranges and is
            // refused.
            cyfra = true;
            // Eight characters without a comma is the most integer digits allowed, though a comma
            // can still be typed because of the rule below.
            if (
                (((TextBox)sender).Text.Length == 8) &&
                (((TextBox)sender).Text.IndexOf(',') < 0)
                ) cyfra = false;
            // 48 to 57 are the key codes of the top-row digits, and 96 to 105 those of the
            // numeric-keypad digits.
            if (((int)znak < '0') || ((int)znak > '9'))
                if (((int)znak < 96) || ((int)znak > 105))
                    cyfra = false;
            if (znak == Keys.Back) cyfra = true;
            // Only one comma is accepted, from either the keypad Decimal key or the comma key.
            if (
                (((TextBox)sender).Text.IndexOf(',') < 0) &&
                ((znak == Keys.Decimal) || (znak == Keys.Oemcomma))
                ) cyfra = true;
        }
        //******************************************************************
        private void kurs1_KeyDown(object sender, KeyEventArgs e)
        {
            czyCyfra(sender, e.KeyData);
        }
        //******************************************************************
        private void kurs1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Handled suppresses the character, and cyfra is reset so that each KeyPress needs its
            // own accepted KeyDown.
            if (!cyfra) e.Handled = true;
            cyfra = false;
        }
        //******************************************************************
        private void kurs2_KeyDown(object sender, KeyEventArgs e)
        {
            czyCyfra(sender, e.KeyData);
        }
        //******************************************************************
        private void kurs2_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The same filter for currency 2; both boxes share the one flag.
            if (!cyfra) e.Handled = true;
            cyfra = false;
        }
        //******************************************************************
        private void pAnuluj_Click(object sender, EventArgs e)
        {
            // Closes without writing anything to the device.
            Close();
        }
        //******************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //******************************************************************
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(kursyWalut));
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cW1 = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nazwa1 = new System.Windows.Forms.TextBox();
            this.kurs1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cW2 = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.nazwa2 = new System.Windows.Forms.TextBox();
            this.kurs2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.pZapisz = new System.Windows.Forms.Button();
            this.pAnuluj = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label9.Location = new System.Drawing.Point(90, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(344, 16);
            this.label9.TabIndex = 16;
            this.label9.Text = "Żeby skasować kurs należy wpisać wartość 0";
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.Controls.Add(this.cW1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.nazwa1);
            this.groupBox1.Controls.Add(this.kurs1);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(12, 69);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(207, 158);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Waluta 1";
            // 
            // cW1
            // 
            this.cW1.AutoSize = true;
            this.cW1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cW1.Location = new System.Drawing.Point(24, 122);
            this.cW1.Name = "cW1";
            this.cW1.Size = new System.Drawing.Size(146, 17);
            this.cW1.TabIndex = 3;
            this.cW1.Text = "Zapisz dane waluty 1";
            this.cW1.UseVisualStyleBackColor = true;
            this.cW1.CheckedChanged += new System.EventHandler(this.cW1_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label6.Location = new System.Drawing.Point(21, 85);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Nazwa";
            // 
            // nazwa1
            // 
            this.nazwa1.Enabled = false;
            this.nazwa1.Location = new System.Drawing.Point(78, 78);
            this.nazwa1.MaxLength = 3;
            this.nazwa1.Name = "nazwa1";
            this.nazwa1.Size = new System.Drawing.Size(100, 20);
            this.nazwa1.TabIndex = 2;
            // 
            // kurs1
            // 
            this.kurs1.Enabled = false;
            this.kurs1.Location = new System.Drawing.Point(78, 29);
            this.kurs1.MaxLength = 9;
            this.kurs1.Name = "kurs1";
            this.kurs1.Size = new System.Drawing.Size(100, 20);
            this.kurs1.TabIndex = 1;
            this.kurs1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kurs1_KeyDown);
            this.kurs1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.kurs1_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label5.Location = new System.Drawing.Point(22, 29);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(32, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Kurs";
            // 
            // groupBox2
            // 
            this.groupBox2.AutoSize = true;
            this.groupBox2.Controls.Add(this.cW2);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.nazwa2);
            this.groupBox2.Controls.Add(this.kurs2);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Location = new System.Drawing.Point(264, 69);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(213, 158);
            this.groupBox2.TabIndex = 18;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Waluta 2";
            // 
            // cW2
            // 
            this.cW2.AutoSize = true;
            this.cW2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.cW2.Location = new System.Drawing.Point(24, 122);
            this.cW2.Name = "cW2";
            this.cW2.Size = new System.Drawing.Size(146, 17);
            this.cW2.TabIndex = 6;
            this.cW2.Text = "Zapisz dane waluty 2";
            this.cW2.UseVisualStyleBackColor = true;
            this.cW2.CheckedChanged += new System.EventHandler(this.cW2_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label7.Location = new System.Drawing.Point(21, 85);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(45, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "Nazwa";
            // 
            // nazwa2
            // 
            this.nazwa2.Enabled = false;
            this.nazwa2.Location = new System.Drawing.Point(78, 78);
            this.nazwa2.MaxLength = 3;
            this.nazwa2.Name = "nazwa2";
            this.nazwa2.Size = new System.Drawing.Size(100, 20);
            this.nazwa2.TabIndex = 5;
            // 
            // kurs2
            // 
            this.kurs2.Enabled = false;
            this.kurs2.Location = new System.Drawing.Point(78, 29);
            this.kurs2.MaxLength = 9;
            this.kurs2.Name = "kurs2";
            this.kurs2.Size = new System.Drawing.Size(100, 20);
            this.kurs2.TabIndex = 4;
            this.kurs2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kurs2_KeyDown);
            this.kurs2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.kurs2_KeyPress);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label8.Location = new System.Drawing.Point(22, 29);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(32, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Kurs";
            // 
            // pZapisz
            // 
            this.pZapisz.AutoSize = true;
            this.pZapisz.Location = new System.Drawing.Point(115, 241);
            this.pZapisz.Name = "pZapisz";
            this.pZapisz.Size = new System.Drawing.Size(75, 23);
            this.pZapisz.TabIndex = 7;
            this.pZapisz.Text = "&Zapisz";
            this.pZapisz.UseVisualStyleBackColor = true;
            this.pZapisz.Click += new System.EventHandler(this.pZapisz_Click);
            // 
            // pAnuluj
            // 
            this.pAnuluj.AutoSize = true;
            this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pAnuluj.Location = new System.Drawing.Point(305, 241);
            this.pAnuluj.Name = "pAnuluj";
            this.pAnuluj.Size = new System.Drawing.Size(75, 23);
            this.pAnuluj.TabIndex = 8;
            this.pAnuluj.Text = "&Anuluj";
            this.pAnuluj.UseVisualStyleBackColor = true;
            this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
            // 
            // kursyWalut
            // 
            this.AcceptButton = this.pZapisz;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.CancelButton = this.pAnuluj;
            this.ClientSize = new System.Drawing.Size(489, 293);
            this.ControlBox = false;
            this.Controls.Add(this.pAnuluj);
            this.Controls.Add(this.pZapisz);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label9);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "kursyWalut";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kursy walut";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
