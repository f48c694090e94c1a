/*
 * Modal wait window for a long operation run elsewhere. Shown starts the BackgroundWorker, whose
 * loop refreshes the label every 300 ms from comm.postepProcentowy. The loop runs until comm.opEnd
 * or the local przerwij flag is set. Its completion handler then closes the window with OK, or
 * keeps the Abort result set by the Przerwij button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace TorbeRa
{
    public class oknoPostepu : Form
    {
        private delegate void ustawLabelDelegate(String txt);

        private String typOperacji = "";
        /// <summary>
        /// Volatile so that the worker thread sees the button click written on the UI thread.
        /// </summary>
        volatile bool przerwij = false;

        private System.ComponentModel.IContainer components = null;
        private Label labelCzekaj;
        private Button bPrzerwij;
        private BackgroundWorker bw;

        public oknoPostepu(String txt)
        {
            InitializeComponent();
            typOperacji = txt;
        }

        private void ustawLabel(String txt)
        {
            if (this.labelCzekaj.InvokeRequired)
            {
                ustawLabelDelegate d = new ustawLabelDelegate(ustawLabel);
                this.Invoke(d, new object[] { txt });
            }
            else
                this.labelCzekaj.Text = txt;
        }

        private void bPrzerwij_Click(object sender, EventArgs e)
        {
            // Setting the shared comm.opEnd as well as przerwij ends the worker loop, which tests
            // both flags.
            comm.opEnd = true;
            przerwij = true;

            this.DialogResult = DialogResult.Abort;
        }

        private void oknoPostepu_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!przerwij && !comm.opEnd)
            {
                Application.DoEvents();
                // With typOperacji "odczyt" and progress 40, the label reads "Czekaj, trwa
                // odczyt... (40%)".
                ustawLabel("Czekaj, trwa " + typOperacji + "... (" + comm.postepProcentowy + "%)");
                Thread.Sleep(300);
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an abort, DialogResult is already Abort and is not overwritten with OK.
            if (!przerwij)
                this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void oknoPostepu_Shown(object sender, EventArgs e)
        {
            bw.RunWorkerAsync();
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
            this.labelCzekaj = new Label();
            this.bPrzerwij = new Button();
            this.bw = new BackgroundWorker();
            this.SuspendLayout();
            // 
            // labelCzekaj
            // 
            this.labelCzekaj.AutoEllipsis = true;
            this.labelCzekaj.AutoSize = true;
            this.labelCzekaj.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 238);
            this.labelCzekaj.Location = new Point(96, 25);
            this.labelCzekaj.Name = "labelCzekaj";
            this.labelCzekaj.Size = new Size(78, 20);
            this.labelCzekaj.TabIndex = 0;
            this.labelCzekaj.Text = "Czekaj...";
            // 
            // bPrzerwij
            // 
            this.bPrzerwij.AutoSize = true;
            this.bPrzerwij.Location = new Point(181, 86);
            this.bPrzerwij.Name = "bPrzerwij";
            this.bPrzerwij.Size = new Size(94, 23);
            this.bPrzerwij.TabIndex = 1;
            this.bPrzerwij.Text = "&Przerwij";
            this.bPrzerwij.UseVisualStyleBackColor = true;
            this.bPrzerwij.Click += new EventHandler(this.bPrzerwij_Click);
            // 
            // bw
            // 
            this.bw.WorkerSupportsCancellation = true;
            this.bw.DoWork += new DoWorkEventHandler(this.bw_DoWork);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);
            // 
            // oknoPostepu
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new Size(450, 144);
            this.ControlBox = false;
            this.Controls.Add(this.bPrzerwij);
            this.Controls.Add(this.labelCzekaj);
            this.Name = "oknoPostepu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormClosing += new FormClosingEventHandler(this.oknoPostepu_FormClosing);
            this.Shown += new EventHandler(this.oknoPostepu_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
