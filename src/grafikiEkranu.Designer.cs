namespace TorbeRa
{
    partial class grafikiEkranu
    {
        private System.ComponentModel.IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.bUsunPlik = new System.Windows.Forms.Button();
            this.bOdczytZPliku = new System.Windows.Forms.Button();
            this.bOdczytZKasy = new System.Windows.Forms.Button();
            this.bZapiszDoDkasy = new System.Windows.Forms.Button();
            this.bZamknij = new System.Windows.Forms.Button();
            this.bZmienNazwe = new System.Windows.Forms.Button();
            this.bZapisDoPliku = new System.Windows.Forms.Button();
            this.listaNazw = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lNazwaPliku = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaNazw)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Pliki w kasie";
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox.Location = new System.Drawing.Point(138, 21);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(442, 268);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox.TabIndex = 2;
            this.pictureBox.TabStop = false;
            // 
            // bUsunPlik
            // 
            this.bUsunPlik.AutoSize = true;
            this.bUsunPlik.Location = new System.Drawing.Point(12, 317);
            this.bUsunPlik.Name = "bUsunPlik";
            this.bUsunPlik.Size = new System.Drawing.Size(137, 23);
            this.bUsunPlik.TabIndex = 3;
            this.bUsunPlik.Text = "&Usuń zaznaczony plik";
            this.bUsunPlik.UseVisualStyleBackColor = true;
            this.bUsunPlik.Click += new System.EventHandler(this.bUsunPlik_Click);
            // 
            // bOdczytZPliku
            // 
            this.bOdczytZPliku.AutoSize = true;
            this.bOdczytZPliku.Location = new System.Drawing.Point(202, 317);
            this.bOdczytZPliku.Name = "bOdczytZPliku";
            this.bOdczytZPliku.Size = new System.Drawing.Size(132, 23);
            this.bOdczytZPliku.TabIndex = 4;
            this.bOdczytZPliku.Text = "&Odczyt z pliku";
            this.bOdczytZPliku.UseVisualStyleBackColor = true;
            this.bOdczytZPliku.Click += new System.EventHandler(this.bOdczytZPliku_Click);
            // 
            // bOdczytZKasy
            // 
            this.bOdczytZKasy.AutoSize = true;
            this.bOdczytZKasy.Location = new System.Drawing.Point(12, 346);
            this.bOdczytZKasy.Name = "bOdczytZKasy";
            this.bOdczytZKasy.Size = new System.Drawing.Size(137, 23);
            this.bOdczytZKasy.TabIndex = 5;
            this.bOdczytZKasy.Text = "Odczytaj zaznaczony &plik";
            this.bOdczytZKasy.UseVisualStyleBackColor = true;
            this.bOdczytZKasy.Click += new System.EventHandler(this.bOdczytZKasy_Click);
            // 
            // bZapiszDoDkasy
            // 
            this.bZapiszDoDkasy.AutoSize = true;
            this.bZapiszDoDkasy.Enabled = false;
            this.bZapiszDoDkasy.Location = new System.Drawing.Point(370, 317);
            this.bZapiszDoDkasy.Name = "bZapiszDoDkasy";
            this.bZapiszDoDkasy.Size = new System.Drawing.Size(132, 23);
            this.bZapiszDoDkasy.TabIndex = 6;
            this.bZapiszDoDkasy.Text = "&Zapis do kasy";
            this.bZapiszDoDkasy.UseVisualStyleBackColor = true;
            this.bZapiszDoDkasy.Click += new System.EventHandler(this.bZapiszDoDkasy_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.AutoSize = true;
            this.bZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bZamknij.Location = new System.Drawing.Point(436, 380);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new System.Drawing.Size(132, 23);
            this.bZamknij.TabIndex = 7;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            // 
            // bZmienNazwe
            // 
            this.bZmienNazwe.AutoSize = true;
            this.bZmienNazwe.Location = new System.Drawing.Point(12, 375);
            this.bZmienNazwe.Name = "bZmienNazwe";
            this.bZmienNazwe.Size = new System.Drawing.Size(137, 23);
            this.bZmienNazwe.TabIndex = 8;
            this.bZmienNazwe.Text = "Zmień &nazwę pliku";
            this.bZmienNazwe.UseVisualStyleBackColor = true;
            this.bZmienNazwe.Click += new System.EventHandler(this.bZmienNazwe_Click);
            // 
            // bZapisDoPliku
            // 
            this.bZapisDoPliku.AutoSize = true;
            this.bZapisDoPliku.Enabled = false;
            this.bZapisDoPliku.Location = new System.Drawing.Point(202, 346);
            this.bZapisDoPliku.Name = "bZapisDoPliku";
            this.bZapisDoPliku.Size = new System.Drawing.Size(132, 23);
            this.bZapisDoPliku.TabIndex = 9;
            this.bZapisDoPliku.Text = "Zap&is do pliku";
            this.bZapisDoPliku.UseVisualStyleBackColor = true;
            this.bZapisDoPliku.Click += new System.EventHandler(this.bZapisDoPliku_Click);
            // 
            // listaNazw
            // 
            this.listaNazw.AllowUserToAddRows = false;
            this.listaNazw.AllowUserToDeleteRows = false;
            this.listaNazw.AllowUserToResizeColumns = false;
            this.listaNazw.AllowUserToResizeRows = false;
            this.listaNazw.BackgroundColor = System.Drawing.SystemColors.Control;
            this.listaNazw.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listaNazw.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            this.listaNazw.Location = new System.Drawing.Point(3, 21);
            this.listaNazw.MultiSelect = false;
            this.listaNazw.Name = "listaNazw";
            this.listaNazw.ReadOnly = true;
            this.listaNazw.RowHeadersVisible = false;
            this.listaNazw.ShowEditingIcon = false;
            this.listaNazw.Size = new System.Drawing.Size(129, 268);
            this.listaNazw.TabIndex = 10;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.HeaderText = "Nazwa pliku";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // lNazwaPliku
            // 
            this.lNazwaPliku.AutoSize = true;
            this.lNazwaPliku.Location = new System.Drawing.Point(149, 5);
            this.lNazwaPliku.Name = "lNazwaPliku";
            this.lNazwaPliku.Size = new System.Drawing.Size(0, 13);
            this.lNazwaPliku.TabIndex = 11;
            // 
            // grafikiEkranu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.CancelButton = this.bZamknij;
            this.ClientSize = new System.Drawing.Size(585, 413);
            this.ControlBox = false;
            this.Controls.Add(this.lNazwaPliku);
            this.Controls.Add(this.listaNazw);
            this.Controls.Add(this.bZapisDoPliku);
            this.Controls.Add(this.bZmienNazwe);
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bZapiszDoDkasy);
            this.Controls.Add(this.bOdczytZKasy);
            this.Controls.Add(this.bOdczytZPliku);
            this.Controls.Add(this.bUsunPlik);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "grafikiEkranu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pliki graficzne ekranów";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.grafikiEkranu_FormClosing);
            this.Load += new System.EventHandler(this.grafikiEkranu_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listaNazw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Button bUsunPlik;
        private System.Windows.Forms.Button bOdczytZPliku;
        private System.Windows.Forms.Button bOdczytZKasy;
        private System.Windows.Forms.Button bZapiszDoDkasy;
        private System.Windows.Forms.Button bZamknij;
        private System.Windows.Forms.Button bZmienNazwe;
        private System.Windows.Forms.Button bZapisDoPliku;
        private System.Windows.Forms.DataGridView listaNazw;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.Label lNazwaPliku;
    }
}
