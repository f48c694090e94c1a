/*
 * Dialog for a two-character register number and a two-character operator code. The constructor
 * turns four device bytes into text with Utils.lat2win, and Save converts the first two characters
 * of each box back with Utils.win2lat into the public byte fields before closing. Cancel only sets
 * k1 to 255 and closes. The number box accepts only digits and backspace through the cyfra flag,
 * while the code box has no key filter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    public class numerIKod : System.Windows.Forms.Form
    {
        /// <summary>
        /// k1 and k2 come from the code box and n1 and n2 from the number box; they are filled only
        /// by a Save click made with both boxes full.
        /// </summary>
        public byte k1, k2, n1, n2;

        private Label label1;
        private Label label2;
        private TextBox tNumer;
        private TextBox tKod;
        private Button pAnuluj;
        private Button pZapisz;

        private bool cyfra = false;
        private System.ComponentModel.IContainer components = null;

        public numerIKod(byte b1, byte b2, byte b3, byte b4)
        {
            InitializeComponent();
            // b1 and b2 form the register number, and b3 and b4 the operator code.
            tNumer.Text = Utils.lat2win(b1).ToString() + Utils.lat2win(b2).ToString();
            tKod.Text = Utils.lat2win(b3).ToString() + Utils.lat2win(b4).ToString();
        }
        //**********************************************************************
        private void czyCyfra(object sender, Keys znak)
        {
            // The same digit rule as in the kursyWalut rate boxes, without the comma or length
            // checks, because MaxLength already caps the box at two.
            cyfra = true;
            if (((int)znak < '0') || ((int)znak > '9'))
                if (((int)znak < 96) || ((int)znak > 105)) cyfra = false;
            if (znak == Keys.Back) cyfra = true;
        }
        //**********************************************************************
        private void tNumer_KeyDown(object sender, KeyEventArgs e)
        {
            czyCyfra(sender, e.KeyData);
        }
        //**********************************************************************
        private void tNumer_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A refused character is swallowed, and the flag is reset for the next key.
            if (!cyfra) e.Handled = true;
            cyfra = false;
        }
        //**********************************************************************
        private void pZapisz_Click(object sender, EventArgs e)
        {
            // Takes the first two characters of each box, which MaxLength caps at two; with
            // fewer in either box the click is ignored, as a rejected key is.
            if (tKod.Text.Length < 2 || tNumer.Text.Length < 2) return;
            char[] dane = tKod.Text.ToCharArray();
            k1 = Utils.win2lat(dane[0]);
            k2 = Utils.win2lat(dane[1]);

            dane = tNumer.Text.ToCharArray();
            n1 = Utils.win2lat(dane[0]);
            n2 = Utils.win2lat(dane[1]);

            Close();
        }
        //**********************************************************************
        private void pAnuluj_Click(object sender, EventArgs e)
        {
            // 255 in k1 marks a cancel; the Escape key also arrives here, since this is the form's
            // CancelButton.
            k1 = 255;
            Close();
        }
        //**********************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //**********************************************************************
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(numerIKod));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tNumer = new System.Windows.Forms.TextBox();
            this.tKod = new System.Windows.Forms.TextBox();
            this.pAnuluj = new System.Windows.Forms.Button();
            this.pZapisz = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(23, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Numer kasy";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.Location = new System.Drawing.Point(23, 119);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(162, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Kod obsługującego";
            // 
            // tNumer
            // 
            this.tNumer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tNumer.Location = new System.Drawing.Point(207, 66);
            this.tNumer.MaxLength = 2;
            this.tNumer.Name = "tNumer";
            this.tNumer.Size = new System.Drawing.Size(58, 26);
            this.tNumer.TabIndex = 1;
            this.tNumer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tNumer_KeyDown);
            this.tNumer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tNumer_KeyPress);
            // 
            // tKod
            // 
            this.tKod.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tKod.Location = new System.Drawing.Point(207, 119);
            this.tKod.MaxLength = 2;
            this.tKod.Name = "tKod";
            this.tKod.Size = new System.Drawing.Size(58, 26);
            this.tKod.TabIndex = 2;
            // 
            // pAnuluj
            // 
            this.pAnuluj.AutoSize = true;
            this.pAnuluj.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pAnuluj.Location = new System.Drawing.Point(173, 194);
            this.pAnuluj.Name = "pAnuluj";
            this.pAnuluj.Size = new System.Drawing.Size(75, 23);
            this.pAnuluj.TabIndex = 4;
            this.pAnuluj.Text = "&Anuluj";
            this.pAnuluj.UseVisualStyleBackColor = true;
            this.pAnuluj.Click += new System.EventHandler(this.pAnuluj_Click);
            // 
            // pZapisz
            // 
            this.pZapisz.AutoSize = true;
            this.pZapisz.Location = new System.Drawing.Point(50, 194);
            this.pZapisz.Name = "pZapisz";
            this.pZapisz.Size = new System.Drawing.Size(75, 23);
            this.pZapisz.TabIndex = 3;
            this.pZapisz.Text = "&Zapisz";
            this.pZapisz.UseVisualStyleBackColor = true;
            this.pZapisz.Click += new System.EventHandler(this.pZapisz_Click);
            // 
            // numerIKod
            // 
            this.AcceptButton = this.pZapisz;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.pAnuluj;
            this.ClientSize = new System.Drawing.Size(291, 245);
            this.ControlBox = false;
            this.Controls.Add(this.pZapisz);
            this.Controls.Add(this.pAnuluj);
            this.Controls.Add(this.tKod);
            this.Controls.Add(this.tNumer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "numerIKod";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Numer kasy i kod obsługującego";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
