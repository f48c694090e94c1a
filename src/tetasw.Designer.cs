namespace TorbeRa
{
    partial class tetasw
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mKasa = new System.Windows.Forms.ToolStripMenuItem();
            this.mPolacz = new System.Windows.Forms.ToolStripMenuItem();
            this.mRozlacz = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mStanKasy = new System.Windows.Forms.ToolStripMenuItem();
            this.mOdczytZegara = new System.Windows.Forms.ToolStripMenuItem();
            this.mNumerUnikatowy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mKoniec = new System.Windows.Forms.ToolStripMenuItem();
            this.mMelviriaE = new System.Windows.Forms.ToolStripMenuItem();
            this.mUstawieniaOgolne = new System.Windows.Forms.ToolStripMenuItem();
            this.mUstawieniaEkranow = new System.Windows.Forms.ToolStripMenuItem();
            this.mGrafikiEkranu = new System.Windows.Forms.ToolStripMenuItem();
            this.mPlatnosci = new System.Windows.Forms.ToolStripMenuItem();
            this.mRodzajeKierowcow = new System.Windows.Forms.ToolStripMenuItem();
            this.mPrzegladOkresowy = new System.Windows.Forms.ToolStripMenuItem();
            this.mLegalizacja = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mNaglowek = new System.Windows.Forms.ToolStripMenuItem();
            this.mLinieDodatkowe = new System.Windows.Forms.ToolStripMenuItem();
            this.mPodgladLinii = new System.Windows.Forms.ToolStripMenuItem();
            this.mStarszaKasa = new System.Windows.Forms.ToolStripMenuItem();
            this.mNaglowekStarszej = new System.Windows.Forms.ToolStripMenuItem();
            this.mNumeryRejestracyjne = new System.Windows.Forms.ToolStripMenuItem();
            this.mKursyWalut = new System.Windows.Forms.ToolStripMenuItem();
            this.mNumerIKod = new System.Windows.Forms.ToolStripMenuItem();
            this.mDane = new System.Windows.Forms.ToolStripMenuItem();
            this.mStawkiPTU = new System.Windows.Forms.ToolStripMenuItem();
            this.mFiskalizacja = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mWymianaDanych = new System.Windows.Forms.ToolStripMenuItem();
            this.mOpcje = new System.Windows.Forms.ToolStripMenuItem();
            this.lInfo = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mKasa, this.mMelviriaE, this.mStarszaKasa, this.mDane, this.mOpcje });
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(640, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mKasa
            // 
            this.mKasa.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mPolacz,
            this.mRozlacz,
            this.toolStripSeparator1,
            this.mStanKasy,
            this.mOdczytZegara,
            this.mNumerUnikatowy,
            this.toolStripSeparator2,
            this.mKoniec});
            this.mKasa.Name = "mKasa";
            this.mKasa.Text = "&Kasa";
            // 
            // mPolacz
            // 
            this.mPolacz.Name = "mPolacz";
            this.mPolacz.Text = "&Połącz...";
            this.mPolacz.Click += new System.EventHandler(this.mPolacz_Click);
            // 
            // mRozlacz
            // 
            this.mRozlacz.Name = "mRozlacz";
            this.mRozlacz.Text = "&Rozłącz";
            this.mRozlacz.Click += new System.EventHandler(this.mRozlacz_Click);
            // 
            // mStanKasy
            // 
            this.mStanKasy.Name = "mStanKasy";
            this.mStanKasy.Text = "&Stan kasy";
            this.mStanKasy.Click += new System.EventHandler(this.mStanKasy_Click);
            // 
            // mOdczytZegara
            // 
            this.mOdczytZegara.Name = "mOdczytZegara";
            this.mOdczytZegara.Text = "&Odczyt zegara";
            this.mOdczytZegara.Click += new System.EventHandler(this.mOdczytZegara_Click);
            // 
            // mNumerUnikatowy
            // 
            this.mNumerUnikatowy.Name = "mNumerUnikatowy";
            this.mNumerUnikatowy.Text = "&Numer unikatowy";
            this.mNumerUnikatowy.Click += new System.EventHandler(this.mNumerUnikatowy_Click);
            // 
            // mKoniec
            // 
            this.mKoniec.Name = "mKoniec";
            this.mKoniec.Text = "&Koniec";
            this.mKoniec.Click += new System.EventHandler(this.mKoniec_Click);
            // 
            // mMelviriaE
            // 
            this.mMelviriaE.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mUstawieniaOgolne,
            this.mUstawieniaEkranow,
            this.mGrafikiEkranu,
            this.mPlatnosci,
            this.mRodzajeKierowcow,
            this.mPrzegladOkresowy,
            this.mLegalizacja,
            this.toolStripSeparator3,
            this.mNaglowek,
            this.mLinieDodatkowe,
            this.mPodgladLinii});
            this.mMelviriaE.Name = "mMelviriaE";
            this.mMelviriaE.Text = "&Melviria E";
            // 
            // mUstawieniaOgolne
            // 
            this.mUstawieniaOgolne.Name = "mUstawieniaOgolne";
            this.mUstawieniaOgolne.Text = "Ustawienia &ogólne";
            this.mUstawieniaOgolne.Click += new System.EventHandler(this.mUstawieniaOgolne_Click);
            // 
            // mUstawieniaEkranow
            // 
            this.mUstawieniaEkranow.Name = "mUstawieniaEkranow";
            this.mUstawieniaEkranow.Text = "Ustawienia &ekranów";
            this.mUstawieniaEkranow.Click += new System.EventHandler(this.mUstawieniaEkranow_Click);
            // 
            // mGrafikiEkranu
            // 
            this.mGrafikiEkranu.Name = "mGrafikiEkranu";
            this.mGrafikiEkranu.Text = "&Grafiki ekranu";
            this.mGrafikiEkranu.Click += new System.EventHandler(this.mGrafikiEkranu_Click);
            // 
            // mPlatnosci
            // 
            this.mPlatnosci.Name = "mPlatnosci";
            this.mPlatnosci.Text = "&Płatności";
            this.mPlatnosci.Click += new System.EventHandler(this.mPlatnosci_Click);
            // 
            // mRodzajeKierowcow
            // 
            this.mRodzajeKierowcow.Name = "mRodzajeKierowcow";
            this.mRodzajeKierowcow.Text = "&Rodzaje kierowców";
            this.mRodzajeKierowcow.Click += new System.EventHandler(this.mRodzajeKierowcow_Click);
            // 
            // mPrzegladOkresowy
            // 
            this.mPrzegladOkresowy.Name = "mPrzegladOkresowy";
            this.mPrzegladOkresowy.Text = "Przegląd okresowy";
            this.mPrzegladOkresowy.Click += new System.EventHandler(this.mPrzegladOkresowy_Click);
            // 
            // mLegalizacja
            // 
            this.mLegalizacja.Name = "mLegalizacja";
            this.mLegalizacja.Text = "&Legalizacja";
            this.mLegalizacja.Click += new System.EventHandler(this.mLegalizacja_Click);
            // 
            // mNaglowek
            // 
            this.mNaglowek.Name = "mNaglowek";
            this.mNaglowek.Text = "&Nagłówek";
            this.mNaglowek.Click += new System.EventHandler(this.mNaglowek_Click);
            // 
            // mLinieDodatkowe
            // 
            this.mLinieDodatkowe.Name = "mLinieDodatkowe";
            this.mLinieDodatkowe.Text = "Linie &dodatkowe";
            this.mLinieDodatkowe.Click += new System.EventHandler(this.mLinieDodatkowe_Click);
            // 
            // mPodgladLinii
            // 
            this.mPodgladLinii.Name = "mPodgladLinii";
            this.mPodgladLinii.Text = "Podgląd linii dodatkowych";
            this.mPodgladLinii.Click += new System.EventHandler(this.mPodgladLinii_Click);
            // 
            // mStarszaKasa
            // 
            this.mStarszaKasa.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mNaglowekStarszej,
            this.mNumeryRejestracyjne,
            this.mKursyWalut,
            this.mNumerIKod});
            this.mStarszaKasa.Name = "mStarszaKasa";
            this.mStarszaKasa.Text = "&Starsza kasa";
            // 
            // mNaglowekStarszej
            // 
            this.mNaglowekStarszej.Name = "mNaglowekStarszej";
            this.mNaglowekStarszej.Text = "&Nagłówek";
            this.mNaglowekStarszej.Click += new System.EventHandler(this.mNaglowekStarszej_Click);
            // 
            // mNumeryRejestracyjne
            // 
            this.mNumeryRejestracyjne.Name = "mNumeryRejestracyjne";
            this.mNumeryRejestracyjne.Text = "Numery &rejestracyjne";
            this.mNumeryRejestracyjne.Click += new System.EventHandler(this.mNumeryRejestracyjne_Click);
            // 
            // mKursyWalut
            // 
            this.mKursyWalut.Name = "mKursyWalut";
            this.mKursyWalut.Text = "&Kursy walut";
            this.mKursyWalut.Click += new System.EventHandler(this.mKursyWalut_Click);
            // 
            // mNumerIKod
            // 
            this.mNumerIKod.Name = "mNumerIKod";
            this.mNumerIKod.Text = "Numer kasy i &kod";
            this.mNumerIKod.Click += new System.EventHandler(this.mNumerIKod_Click);
            // 
            // mDane
            // 
            this.mDane.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mStawkiPTU,
            this.mFiskalizacja,
            this.toolStripSeparator4,
            this.mWymianaDanych});
            this.mDane.Name = "mDane";
            this.mDane.Text = "&Dane";
            // 
            // mStawkiPTU
            // 
            this.mStawkiPTU.Name = "mStawkiPTU";
            this.mStawkiPTU.Text = "&Stawki PTU";
            this.mStawkiPTU.Click += new System.EventHandler(this.mStawkiPTU_Click);
            // 
            // mFiskalizacja
            // 
            this.mFiskalizacja.Name = "mFiskalizacja";
            this.mFiskalizacja.Text = "&Fiskalizacja";
            this.mFiskalizacja.Click += new System.EventHandler(this.mFiskalizacja_Click);
            // 
            // mWymianaDanych
            // 
            this.mWymianaDanych.Name = "mWymianaDanych";
            this.mWymianaDanych.Text = "&Wymiana danych";
            this.mWymianaDanych.Click += new System.EventHandler(this.mWymianaDanych_Click);
            // 
            // mOpcje
            // 
            this.mOpcje.Name = "mOpcje";
            this.mOpcje.Text = "&Opcje";
            this.mOpcje.Click += new System.EventHandler(this.mOpcje_Click);
            // 
            // lInfo
            // 
            this.lInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lInfo.Location = new System.Drawing.Point(0, 377);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new System.Drawing.Size(640, 23);
            this.lInfo.TabIndex = 1;
            this.lInfo.Text = "Brak połączenia z kasą";
            this.lInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tetasw
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.lInfo);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "tetasw";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Serwis kas taksówkowych";
            this.Shown += new System.EventHandler(this.tetasw_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.tetasw_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mKasa;
        private System.Windows.Forms.ToolStripMenuItem mPolacz;
        private System.Windows.Forms.ToolStripMenuItem mRozlacz;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mStanKasy;
        private System.Windows.Forms.ToolStripMenuItem mOdczytZegara;
        private System.Windows.Forms.ToolStripMenuItem mNumerUnikatowy;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mKoniec;
        private System.Windows.Forms.ToolStripMenuItem mMelviriaE;
        private System.Windows.Forms.ToolStripMenuItem mUstawieniaOgolne;
        private System.Windows.Forms.ToolStripMenuItem mUstawieniaEkranow;
        private System.Windows.Forms.ToolStripMenuItem mGrafikiEkranu;
        private System.Windows.Forms.ToolStripMenuItem mPlatnosci;
        private System.Windows.Forms.ToolStripMenuItem mRodzajeKierowcow;
        private System.Windows.Forms.ToolStripMenuItem mPrzegladOkresowy;
        private System.Windows.Forms.ToolStripMenuItem mLegalizacja;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mNaglowek;
        private System.Windows.Forms.ToolStripMenuItem mLinieDodatkowe;
        private System.Windows.Forms.ToolStripMenuItem mPodgladLinii;
        private System.Windows.Forms.ToolStripMenuItem mStarszaKasa;
        private System.Windows.Forms.ToolStripMenuItem mNaglowekStarszej;
        private System.Windows.Forms.ToolStripMenuItem mNumeryRejestracyjne;
        private System.Windows.Forms.ToolStripMenuItem mKursyWalut;
        private System.Windows.Forms.ToolStripMenuItem mNumerIKod;
        private System.Windows.Forms.ToolStripMenuItem mDane;
        private System.Windows.Forms.ToolStripMenuItem mStawkiPTU;
        private System.Windows.Forms.ToolStripMenuItem mFiskalizacja;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mWymianaDanych;
        private System.Windows.Forms.ToolStripMenuItem mOpcje;
        public System.Windows.Forms.Label lInfo;
    }
}
