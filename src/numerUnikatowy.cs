/*
 * Dialog that only displays a device's unique number, either decoded from a reply buffer or passed
 * in as ready text, and closes on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    public class numerUnikatowy : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label lNumer;
        private Button pOK;

        public numerUnikatowy(byte[] dane)
        {
            InitializeComponent();
            // Spaces become question marks in the caller's own array, since arrays are passed by
            // reference. Bytes 1 to 11 are then read as characters and byte 0 is skipped, so the
            // buffer needs at least 12 bytes.
            for (int n = 0; n < dane.Length; n++) if (dane[n] == ' ') dane[n] = (byte)'?';
            lNumer.Text = Convert.ToChar(dane[1]).ToString() + Convert.ToChar(dane[2]).ToString() +
                          Convert.ToChar(dane[3]).ToString() + Convert.ToChar(dane[4]).ToString() +
                          Convert.ToChar(dane[5]).ToString() + Convert.ToChar(dane[6]).ToString() +
                          Convert.ToChar(dane[7]).ToString() + Convert.ToChar(dane[8]).ToString() +
                          Convert.ToChar(dane[9]).ToString() + Convert.ToChar(dane[10]).ToString() +
                          Convert.ToChar(dane[11]).ToString();
        }
        //*********************************************************************
        public numerUnikatowy(string numer)
        {
            InitializeComponent();
            // The text is shown as given, with no replacement of spaces.
            lNumer.Text = numer;
        }
        //*********************************************************************
        private void pOK_Click(object sender, EventArgs e)
        {
            // OK is both the accept and the cancel button, so Enter and Escape also close the
            // dialog through here.
            Close();
        }
        //*********************************************************************
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //*********************************************************************
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(numerUnikatowy));
            this.label1 = new System.Windows.Forms.Label();
            this.lNumer = new System.Windows.Forms.Label();
            this.pOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(12, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(293, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Numer unikatowy podłączonej kasy:";
            // 
            // lNumer
            // 
            this.lNumer.AutoEllipsis = true;
            this.lNumer.AutoSize = true;
            this.lNumer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lNumer.Location = new System.Drawing.Point(103, 77);
            this.lNumer.Name = "lNumer";
            this.lNumer.Size = new System.Drawing.Size(124, 20);
            this.lNumer.TabIndex = 1;
            this.lNumer.Text = "ZAY00000000";
            // 
            // pOK
            // 
            this.pOK.AutoSize = true;
            this.pOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pOK.Location = new System.Drawing.Point(120, 136);
            this.pOK.Name = "pOK";
            this.pOK.Size = new System.Drawing.Size(75, 23);
            this.pOK.TabIndex = 2;
            this.pOK.Text = "&OK";
            this.pOK.UseVisualStyleBackColor = true;
            this.pOK.Click += new System.EventHandler(this.pOK_Click);
            // 
            // numerUnikatowy
            // 
            this.AcceptButton = this.pOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.pOK;
            this.ClientSize = new System.Drawing.Size(313, 194);
            this.ControlBox = false;
            this.Controls.Add(this.pOK);
            this.Controls.Add(this.lNumer);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "numerUnikatowy";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Numer unikatowy";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
