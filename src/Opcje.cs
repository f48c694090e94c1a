/*
 * Edits three boolean settings held in static fields of tetasw. Load copies the fields into the
 * checkboxes. Save copies the checkboxes back into the fields, persists all three through rejestr
 * under the key "opcje" and closes with OK. Cancel closes without touching the fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    public class Opcje : Form
    {
        private System.ComponentModel.IContainer components = null;
        private CheckBox cLaczAutomatycznie;
        private CheckBox cAutomatycznieWyszukujPorty;
        private CheckBox cAutomatycznieSprawdzajAktualizacje;
        private Button bZapisz;
        private Button bAnuluj;

        public Opcje()
        {
            InitializeComponent();
        }

        private void bAnuluj_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void bZapisz_Click(object sender, EventArgs e)
        {
            // Each chained assignment updates the shared field and also keeps a local copy, which
            // is used to build the stored string.
            bool laczAutomatycznie = tetasw.laczAutomatycznie = this.cLaczAutomatycznie.Checked;
            bool automatycznieWyszukujPorty = tetasw.automatycznieWyszukujPorty = this.cAutomatycznieWyszukujPorty.Checked;
            bool automatycznieSprawdzajAktualizacje = tetasw.automatycznieSprawdzajAktualizacje = this.cAutomatycznieSprawdzajAktualizacje.Checked;

            // Stored as three lines tagged A, B and C in this order, each tag followed by
            // Utils.getBool of the matching option.
            rejestr.zapisRejestru("opcje", "A" + Utils.getBool(laczAutomatycznie) + "\nB" + Utils.getBool(automatycznieWyszukujPorty) + "\nC" + Utils.getBool(automatycznieSprawdzajAktualizacje));
            MessageBox.Show(this, "Opcje zostały zapamietane", "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void Opcje_Load(object sender, EventArgs e)
        {
            // Runs after InitializeComponent, so these values replace the designer default, which
            // has every box checked.
            cLaczAutomatycznie.Checked = tetasw.laczAutomatycznie;
            cAutomatycznieWyszukujPorty.Checked = tetasw.automatycznieWyszukujPorty;
            cAutomatycznieSprawdzajAktualizacje.Checked = tetasw.automatycznieSprawdzajAktualizacje;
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
            this.cLaczAutomatycznie = new CheckBox();
            this.cAutomatycznieWyszukujPorty = new CheckBox();
            this.cAutomatycznieSprawdzajAktualizacje = new CheckBox();
            this.bZapisz = new Button();
            this.bAnuluj = new Button();
            this.SuspendLayout();
            // 
            // cLaczAutomatycznie
            // 
            this.cLaczAutomatycznie.AutoEllipsis = true;
            this.cLaczAutomatycznie.AutoSize = true;
            this.cLaczAutomatycznie.Checked = true;
            this.cLaczAutomatycznie.CheckState = CheckState.Checked;
            this.cLaczAutomatycznie.Location = new Point(28, 30);
            this.cLaczAutomatycznie.Name = "cLaczAutomatycznie";
            this.cLaczAutomatycznie.Size = new Size(249, 17);
            this.cLaczAutomatycznie.TabIndex = 0;
            this.cLaczAutomatycznie.Text = "Łą&cz automatycznie po uruchomieniu programu";
            this.cLaczAutomatycznie.UseVisualStyleBackColor = true;
            // 
            // cAutomatycznieWyszukujPorty
            // 
            this.cAutomatycznieWyszukujPorty.AutoEllipsis = true;
            this.cAutomatycznieWyszukujPorty.AutoSize = true;
            this.cAutomatycznieWyszukujPorty.Checked = true;
            this.cAutomatycznieWyszukujPorty.CheckState = CheckState.Checked;
            this.cAutomatycznieWyszukujPorty.Location = new Point(28, 54);
            this.cAutomatycznieWyszukujPorty.Name = "cAutomatycznieWyszukujPorty";
            this.cAutomatycznieWyszukujPorty.Size = new Size(167, 17);
            this.cAutomatycznieWyszukujPorty.TabIndex = 1;
            this.cAutomatycznieWyszukujPorty.Text = "Automatycznie &wyszukuj porty";
            this.cAutomatycznieWyszukujPorty.UseVisualStyleBackColor = true;
            // 
            // cAutomatycznieSprawdzajAktualizacje
            // 
            this.cAutomatycznieSprawdzajAktualizacje.AutoEllipsis = true;
            this.cAutomatycznieSprawdzajAktualizacje.AutoSize = true;
            this.cAutomatycznieSprawdzajAktualizacje.Checked = true;
            this.cAutomatycznieSprawdzajAktualizacje.CheckState = CheckState.Checked;
            this.cAutomatycznieSprawdzajAktualizacje.Location = new Point(28, 77);
            this.cAutomatycznieSprawdzajAktualizacje.Name = "cAutomatycznieSprawdzajAktualizacje";
            this.cAutomatycznieSprawdzajAktualizacje.Size = new Size(204, 17);
            this.cAutomatycznieSprawdzajAktualizacje.TabIndex = 2;
            this.cAutomatycznieSprawdzajAktualizacje.Text = "A&utomatycznie sprawdzaj aktualizacje";
            this.cAutomatycznieSprawdzajAktualizacje.UseVisualStyleBackColor = true;
            // 
            // bZapisz
            // 
            this.bZapisz.AutoEllipsis = true;
            this.bZapisz.AutoSize = true;
            this.bZapisz.Location = new Point(64, 136);
            this.bZapisz.Name = "bZapisz";
            this.bZapisz.Size = new Size(75, 23);
            this.bZapisz.TabIndex = 3;
            this.bZapisz.Text = "&Zapisz";
            this.bZapisz.UseVisualStyleBackColor = true;
            this.bZapisz.Click += new EventHandler(this.bZapisz_Click);
            // 
            // bAnuluj
            // 
            this.bAnuluj.AutoEllipsis = true;
            this.bAnuluj.AutoSize = true;
            this.bAnuluj.Location = new Point(258, 136);
            this.bAnuluj.Name = "bAnuluj";
            this.bAnuluj.Size = new Size(75, 23);
            this.bAnuluj.TabIndex = 4;
            this.bAnuluj.Text = "&Anuluj";
            this.bAnuluj.UseVisualStyleBackColor = true;
            this.bAnuluj.Click += new EventHandler(this.bAnuluj_Click);
            // 
            // Opcje
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new Size(428, 190);
            this.ControlBox = false;
            this.Controls.Add(this.bAnuluj);
            this.Controls.Add(this.bZapisz);
            this.Controls.Add(this.cAutomatycznieSprawdzajAktualizacje);
            this.Controls.Add(this.cAutomatycznieWyszukujPorty);
            this.Controls.Add(this.cLaczAutomatycznie);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Name = "Opcje";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Opcje";
            this.Load += new EventHandler(this.Opcje_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
