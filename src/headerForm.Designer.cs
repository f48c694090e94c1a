namespace TorbeRa
{
	partial class headerForm
	{
		/// <summary>
		/// Wymagana zmienna projektanta.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Wyczyść wszystkie używane zasoby.
		/// </summary>
		/// <param name="disposing">prawda, jeżeli zarządzane zasoby powinny zostać zlikwidowane; Fałsz w przeciwnym wypadku.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kod generowany przez Projektanta formularzy systemu Windows

		/// <summary>
		/// Wymagana metoda obsługi projektanta — nie należy modyfikować
		/// jej zawartości w edytorze kodu.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.bWydruk = new System.Windows.Forms.Button();
			this.bOdczytZPliku = new System.Windows.Forms.Button();
			this.bZapiszDoKasy = new System.Windows.Forms.Button();
			this.bOdczyt = new System.Windows.Forms.Button();
			this.bZapisz = new System.Windows.Forms.Button();
			this.bKontynuuj = new System.Windows.Forms.Button();
			this.bPObierzZGUS = new System.Windows.Forms.Button();
			this.headerLine6 = new TorbeRa.headerLine();
			this.headerLine5 = new TorbeRa.headerLine();
			this.headerLine4 = new TorbeRa.headerLine();
			this.headerLine3 = new TorbeRa.headerLine();
			this.headerLine2 = new TorbeRa.headerLine();
			this.headerLine1 = new TorbeRa.headerLine();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoEllipsis = true;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(89, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Centruj";
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// label2
			// 
			this.label2.AutoEllipsis = true;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(471, 15);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(52, 26);
			this.label2.TabIndex = 2;
			this.label2.Text = "Szeroki\r\ngenerator";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.AutoEllipsis = true;
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(548, 15);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(52, 26);
			this.label3.TabIndex = 3;
			this.label3.Text = "Wysoki\r\ngenerator";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// bWydruk
			// 
			this.bWydruk.AutoSize = true;
			this.bWydruk.Location = new System.Drawing.Point(227, 281);
			this.bWydruk.Name = "bWydruk";
			this.bWydruk.Size = new System.Drawing.Size(110, 23);
			this.bWydruk.TabIndex = 18;
			this.bWydruk.Text = "&Wydruk kontrolny";
			this.bWydruk.UseVisualStyleBackColor = true;
			this.bWydruk.Click += new System.EventHandler(this.bWydruk_Click);
			// 
			// bOdczytZPliku
			// 
			this.bOdczytZPliku.AutoSize = true;
			this.bOdczytZPliku.Location = new System.Drawing.Point(47, 281);
			this.bOdczytZPliku.Name = "bOdczytZPliku";
			this.bOdczytZPliku.Size = new System.Drawing.Size(103, 23);
			this.bOdczytZPliku.TabIndex = 17;
			this.bOdczytZPliku.Text = "O&dczyt z pliku";
			this.bOdczytZPliku.UseVisualStyleBackColor = true;
			this.bOdczytZPliku.Click += new System.EventHandler(this.bOdczytZPliku_Click);
			// 
			// bZapiszDoKasy
			// 
			this.bZapiszDoKasy.AutoSize = true;
			this.bZapiszDoKasy.Location = new System.Drawing.Point(400, 310);
			this.bZapiszDoKasy.Name = "bZapiszDoKasy";
			this.bZapiszDoKasy.Size = new System.Drawing.Size(110, 23);
			this.bZapiszDoKasy.TabIndex = 14;
			this.bZapiszDoKasy.Text = "&Zapis do kasy";
			this.bZapiszDoKasy.UseVisualStyleBackColor = true;
			this.bZapiszDoKasy.Click += new System.EventHandler(this.bZapiszDoKasy_Click);
			// 
			// bOdczyt
			// 
			this.bOdczyt.AutoSize = true;
			this.bOdczyt.Location = new System.Drawing.Point(400, 281);
			this.bOdczyt.Name = "bOdczyt";
			this.bOdczyt.Size = new System.Drawing.Size(110, 23);
			this.bOdczyt.TabIndex = 15;
			this.bOdczyt.Text = "&Odczyt z kasy";
			this.bOdczyt.UseVisualStyleBackColor = true;
			this.bOdczyt.Click += new System.EventHandler(this.bOdczyt_Click);
			// 
			// bZapisz
			// 
			this.bZapisz.AutoSize = true;
			this.bZapisz.Location = new System.Drawing.Point(47, 310);
			this.bZapisz.Name = "bZapisz";
			this.bZapisz.Size = new System.Drawing.Size(103, 23);
			this.bZapisz.TabIndex = 16;
			this.bZapisz.Text = "Z&apisz do pliku";
			this.bZapisz.UseVisualStyleBackColor = true;
			this.bZapisz.Click += new System.EventHandler(this.bZapisz_Click);
			// 
			// bKontynuuj
			// 
			this.bKontynuuj.AutoSize = true;
			this.bKontynuuj.Location = new System.Drawing.Point(190, 310);
			this.bKontynuuj.Name = "bKontynuuj";
			this.bKontynuuj.Size = new System.Drawing.Size(187, 23);
			this.bKontynuuj.TabIndex = 19;
			this.bKontynuuj.Text = "&Kontynuuj fiskalizację";
			this.bKontynuuj.UseVisualStyleBackColor = true;
			this.bKontynuuj.Visible = false;
			this.bKontynuuj.Click += new System.EventHandler(this.bKontynuuj_Click);
			// 
			// bPObierzZGUS
			// 
			this.bPObierzZGUS.AutoSize = true;
			this.bPObierzZGUS.Location = new System.Drawing.Point(227, 339);
			this.bPObierzZGUS.Name = "bPObierzZGUS";
			this.bPObierzZGUS.Size = new System.Drawing.Size(113, 23);
			this.bPObierzZGUS.TabIndex = 20;
			this.bPObierzZGUS.Text = "Pobierz dane z &GUS";
			this.bPObierzZGUS.UseVisualStyleBackColor = true;
			this.bPObierzZGUS.Click += new System.EventHandler(this.bPObierzZGUS_Click);
			// 
			// headerLine6
			// 
			this.headerLine6.Location = new System.Drawing.Point(34, 224);
			this.headerLine6.Name = "headerLine6";
			this.headerLine6.Size = new System.Drawing.Size(566, 30);
			this.headerLine6.TabIndex = 8;
			this.headerLine6.Tag = "6";
			// 
			// headerLine5
			// 
			this.headerLine5.Location = new System.Drawing.Point(34, 188);
			this.headerLine5.Name = "headerLine5";
			this.headerLine5.Size = new System.Drawing.Size(566, 30);
			this.headerLine5.TabIndex = 7;
			this.headerLine5.Tag = "5";
			// 
			// headerLine4
			// 
			this.headerLine4.Location = new System.Drawing.Point(34, 152);
			this.headerLine4.Name = "headerLine4";
			this.headerLine4.Size = new System.Drawing.Size(566, 30);
			this.headerLine4.TabIndex = 6;
			this.headerLine4.Tag = "4";
			// 
			// headerLine3
			// 
			this.headerLine3.Location = new System.Drawing.Point(34, 116);
			this.headerLine3.Name = "headerLine3";
			this.headerLine3.Size = new System.Drawing.Size(566, 30);
			this.headerLine3.TabIndex = 5;
			this.headerLine3.Tag = "3";
			// 
			// headerLine2
			// 
			this.headerLine2.Location = new System.Drawing.Point(34, 80);
			this.headerLine2.Name = "headerLine2";
			this.headerLine2.Size = new System.Drawing.Size(566, 30);
			this.headerLine2.TabIndex = 4;
			this.headerLine2.Tag = "2";
			// 
			// headerLine1
			// 
			this.headerLine1.Location = new System.Drawing.Point(34, 44);
			this.headerLine1.Name = "headerLine1";
			this.headerLine1.Size = new System.Drawing.Size(566, 30);
			this.headerLine1.TabIndex = 1;
			this.headerLine1.Tag = "1";
			// 
			// headerForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(612, 365);
			this.Controls.Add(this.bPObierzZGUS);
			this.Controls.Add(this.bKontynuuj);
			this.Controls.Add(this.bWydruk);
			this.Controls.Add(this.bOdczytZPliku);
			this.Controls.Add(this.bZapiszDoKasy);
			this.Controls.Add(this.bOdczyt);
			this.Controls.Add(this.bZapisz);
			this.Controls.Add(this.headerLine6);
			this.Controls.Add(this.headerLine5);
			this.Controls.Add(this.headerLine4);
			this.Controls.Add(this.headerLine3);
			this.Controls.Add(this.headerLine2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.headerLine1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "headerForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dane nagłówka";
			this.Shown += new System.EventHandler(this.headerForm_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

	}
}
