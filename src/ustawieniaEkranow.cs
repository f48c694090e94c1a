/*
 * Lets the user pick what each of 16 slots shows on three screens and reads, saves, deletes or
 * restores those choices through the comm object. On load, a list of graphic files is fetched, and
 * each tab's 2x8 table gets 16 drop-downs. Each drop-down offers that screen's allowed fields plus
 * one "Grafika (name)" entry per file. Reading and saving walk slots 1 to 16 in order, map slot i
 * to the table's control i-1, and translate between display text and numeric field ids through
 * polaEkranu. Delete and restore act on the whole current screen, then re-read it so the
 * drop-downs show the result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WyborPortu;
using System.Collections.Generic;

namespace TorbeRa
{
	public class ustawieniaEkranow : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each of these three fields is reassigned on every pass of the load loop, so afterwards
        /// it holds only the last drop-down created; the slots themselves are reached through the
        /// panels' Controls.
        /// </summary>
        private ComboBox polaEkranuBrakKursu;
        private ComboBox polaEkranPoczatekKursu;
        private ComboBox polaEkranKurs;
        private TabControl taby;
        private TabPage tabBrakKursu;
        private TabPage tabPoczatekKursu;
        private TabPage tabKurs;
        private Button bOdczyt;
        private Button bZapis;
        private Button bKasowanie;
        private Button bZamknij;
        /// <summary>
        /// Filled once on load; every drop-down gets one graphic entry per element, in list order.
        /// </summary>
        private List<infoOpliku> listaGrafik = new List<infoOpliku>();
        private TableLayoutPanel ekranBrakKursu;
        private TableLayoutPanel ekranPoczatekKursu;
        private TableLayoutPanel ekranKurs;
        private Button bPrzywrocenie;
        /// <summary>
        /// Screen numbers passed to comm; they follow tab order, which numerAktywnegoEkranu relies
        /// on.
        /// </summary>
        public const int EKRAN_BRAK_KURSU = 1;
        public const int EKRAN_POCZATEK_KURSU = 2;
        public const int EKRAN_KURS = 3;

        /// <summary>
        /// Matches the 16 cells of each 2-column by 8-row table.
        /// </summary>
        public const int ILOSC_POL = 16;
        
        /// <summary>
        /// Id of the "Grafika" entry. None of the allowed-field arrays contain it; graphic entries
        /// come only from listaGrafik.
        /// </summary>
        private const int idPolaGrafiki = 16;
        /// <summary>
        /// Maps field id to display text. Saving matches a selected item to the first name it
        /// starts with, so "Grafika (logo)" resolves to 16.
        /// </summary>
        private Dictionary<int, string> polaEkranu = new Dictionary<int, string>
        {
            {1, "Pole puste"},
            {2, "Stan kursu"},
            {3, "Aktualna data i czas"},
            {4, "Aktualna opłata"},
            {5, "Pozycja taksometru"},
            {6, "Dystans"},
            {7, "Czas jazdy"},
            {8, "Nazwa korporacji"},
            {9, "Rabat"},
            {10, "Cena umowna"},
            {11, "Klawisz NIP KLIENTA"},
            {12, "Klawisz LISTA RABATÓW"},
            {13, "Klawisz RABAT"},
            {14, "Klawisz CENA UMOWNA"},
            {15, "Klawisz ANULOWANIE KURSU"},
            {16, "Grafika"},
            {17, "Klawisz POZIOM PODŚWIETLENIA"}
        };

        /// <summary>
        /// Every array starts with 1, so SelectedIndex 0 on load selects "Pole puste".
        /// </summary>
        private int[] dozwolonePolaBrakKursu = new int[] {1, 2, 3, 8, 11, 12, 13, 14, 17};
        private int[] dozwolonePolaPoczatekKursu = new int[] {1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14, 15, 17};
        private int[] dozwolonePolaKurs = new int[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 17};
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

		public ustawieniaEkranow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		private void button3_Click(object sender, EventArgs e)
		{
			Close();
		}

        private void odczytajEkran(int numerEkranu, bool komunikat)
        {
            TableLayoutPanel aktywnyEkran;

            if (numerEkranu == EKRAN_BRAK_KURSU)
                aktywnyEkran = ekranBrakKursu;
            else if (numerEkranu == EKRAN_POCZATEK_KURSU)
                aktywnyEkran = ekranPoczatekKursu;
            else
                aktywnyEkran = ekranKurs;

            // Stops at the first slot comm fails to read, leaving slots before it updated and
            // slots after it unchanged.
            for (int i = 1; i <= ILOSC_POL; i++)
            {
                // Both values must be initialised before being passed by ref.
                int idPola = 0; string nazwaGrafiki = "";

                if (comm.odczytUstawienEkranu(1, numerEkranu, i, ref idPola, ref nazwaGrafiki)) // odczyt pola numer i
                {
                    // Relies on the load loop having added exactly one drop-down per slot, in slot
                    // order.
                    ComboBox combo = (ComboBox)aktywnyEkran.Controls[i-1];

                    if (idPola == idPolaGrafiki)
                    {
                        try
                        {
                            // Drops the last four characters, the extension: "logo.bmp" gives
                            // "logo", which matches the item built on load. A name shorter than
                            // four characters throws here, and the catch leaves the drop-down
                            // unchanged.
                            string nazwa = nazwaGrafiki.Remove(nazwaGrafiki.Length - 4);
                            combo.SelectedItem = polaEkranu[idPola] + " (" + nazwa + ")";
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // idPola must be a key of polaEkranu, otherwise the indexer throws.
                        combo.SelectedItem = polaEkranu[idPola];
                    }
                }
                else
                {
                    blad("Błąd odczytu pola " + i.ToString());
                    return;
                }
            }

            // Delete and restore pass false because they show their own message afterwards.
            if(komunikat)
                info("Ustawienia bieżącego ekranu zostały odczytane");
        }

        private void bOdczyt_Click(object sender, EventArgs e)
        {
            odczytajEkran(numerAktywnegoEkranu(), true);
        }

        private void zapisEkranu(int numerEkranu)
        {
            TableLayoutPanel aktywnyEkran;

            if (numerEkranu == EKRAN_BRAK_KURSU)
                aktywnyEkran = ekranBrakKursu;
            else if (numerEkranu == EKRAN_POCZATEK_KURSU)
                aktywnyEkran = ekranPoczatekKursu;
            else
                aktywnyEkran = ekranKurs;

            for (int i = 1; i <= ILOSC_POL; i++)
            {
                int idPola=0;
                string nazwaGrafiki="";

                ComboBox combo = (ComboBox)aktywnyEkran.Controls[i - 1]; // numer comboboxa
                // Always a string, since items are only added as strings and DropDownList permits
                // no free text.
                string nazwa = (string)combo.SelectedItem; // nazwa pola, nie jego numer

                // If no name is a prefix of the selection, idPola stays 0 and is sent as is.
                foreach (int klucz in polaEkranu.Keys)
                {
                    if (nazwa.StartsWith(polaEkranu[klucz]))
                    {
                        idPola = klucz;
                        break;
                    }
                }


                if (idPola == idPolaGrafiki) // grafika
                {
                    // Takes the text between the first '(' and the first ')' and appends ".bmp".
                    // For "Grafika (logo)", od is 9 and doo is 13, giving "logo.bmp".
                    int od = nazwa.IndexOf('(') + 1;
                    int doo = nazwa.IndexOf(')');

                    nazwaGrafiki = nazwa.Substring(od, doo - od) + ".bmp";
                }

                // For non-graphic fields, nazwaGrafiki is sent as an empty string.
                if (!comm.zapisUstawienEkranu(1, numerEkranu, i, idPola, nazwaGrafiki))
                {
                    blad("Błąd zapisu pola " + i.ToString());
                    return;
                }
            }

            info("Ustawiena biężącego ekranu zostały zapisane");
        }

        private void bZapis_Click(object sender, EventArgs e)
        {
            zapisEkranu(numerAktywnegoEkranu());
        }

        private void bKasowanie_Click(object sender, EventArgs e)
        {
            // The else belongs to the inner if, so answering No does nothing and shows no message.
            if (pytanie("Na pewno skasować ustawienia bieżącego ekanu?") == DialogResult.Yes)
                if (comm.kasowanieUstawienEkranu(1, numerAktywnegoEkranu()))
                {
                    // Re-reads the screen so the drop-downs reflect what comm now holds.
                    odczytajEkran(numerAktywnegoEkranu(), false);

                    info("Ustawienia zostały skasowane");
                }
                else
                    blad("Błąd kasowania ustawień: " + comm.bladPolaczenia);
        }

        private int numerAktywnegoEkranu()
        {
            // Tab index 0, 1 or 2 becomes screen 1, 2 or 3. This requires the tabs to stay in the
            // same order as the EKRAN_ constants.
            return taby.SelectedIndex + EKRAN_BRAK_KURSU;
        }

        private void bPrzywrocenie_Click(object sender, EventArgs e)
        {
            if (pytanie("Na pewno przywrócić ustawienia fabryczne bieżącego ekanu?") == DialogResult.Yes)
                if (comm.przywrocenieUstawienEkranu(1, numerAktywnegoEkranu()))
                {
                    odczytajEkran(numerAktywnegoEkranu(), false);
                    
                    info("Ustawienia zostały przywrócone");
                }
                else
                    blad("Błąd przywracania ustawień: " + comm.bladPolaczenia);
        }

        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public DialogResult pytanie(string s)
        {
            // Button2 makes No the default, so pressing Enter does not confirm.
            return MessageBox.Show(this, s, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        }

        private void ustawieniaEkranow_Load(object sender, EventArgs e)
        {
            // The file listing runs between mounting and unmounting. The listing's result is not
            // checked, so listaGrafik is used as it stands, possibly empty.
            comm.zamontujSystem();

            if (comm.infooPlikach(ref listaGrafik, false))
            {
            }

            comm.odmontujSystem();

            // Each pass adds one drop-down to each of the three panels, so after 16 passes every
            // panel holds slots 1 to 16 at Controls[0..15].
            for (int i = 0; i < ILOSC_POL; i++)
            {
                polaEkranuBrakKursu = new ComboBox();

                foreach (int idPola in dozwolonePolaBrakKursu)
                    polaEkranuBrakKursu.Items.Add(polaEkranu[idPola]);

                foreach (infoOpliku plik in listaGrafik)
                    polaEkranuBrakKursu.Items.Add(polaEkranu[idPolaGrafiki] + " (" + System.IO.Path.GetFileNameWithoutExtension(plik.nazwa) + ")");
                
                polaEkranuBrakKursu.Dock = DockStyle.Fill;
                // DropDownList allows only listed items, which keeps the prefix lookup in
                // zapisEkranu meaningful.
                polaEkranuBrakKursu.DropDownStyle = ComboBoxStyle.DropDownList;
                polaEkranuBrakKursu.SelectedIndex = 0;


                polaEkranPoczatekKursu = new ComboBox();

                foreach (int idPola in dozwolonePolaPoczatekKursu)
                    polaEkranPoczatekKursu.Items.Add(polaEkranu[idPola]);

                foreach (infoOpliku plik in listaGrafik)
                    polaEkranPoczatekKursu.Items.Add(polaEkranu[idPolaGrafiki] + " (" + System.IO.Path.GetFileNameWithoutExtension(plik.nazwa) + ")");

                polaEkranPoczatekKursu.Dock = DockStyle.Fill;
                polaEkranPoczatekKursu.DropDownStyle = ComboBoxStyle.DropDownList;
                polaEkranPoczatekKursu.SelectedIndex = 0;
                

                polaEkranKurs = new ComboBox();
                foreach (int idPola in dozwolonePolaKurs)
                    polaEkranKurs.Items.Add(polaEkranu[idPola]);

                foreach (infoOpliku plik in listaGrafik)
                    polaEkranKurs.Items.Add(polaEkranu[idPolaGrafiki] + " (" + System.IO.Path.GetFileNameWithoutExtension(plik.nazwa) + ")");

                polaEkranKurs.Dock = DockStyle.Fill;
                polaEkranKurs.DropDownStyle = ComboBoxStyle.DropDownList;
                polaEkranKurs.SelectedIndex = 0;

                // Panels are filled in the same pass, so a slot's position is identical on all
                // three screens.
                ekranBrakKursu.Controls.Add(polaEkranuBrakKursu);
                ekranKurs.Controls.Add(polaEkranKurs);
                ekranPoczatekKursu.Controls.Add(polaEkranPoczatekKursu);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			// Managed components are released only on an explicit Dispose, not during
			// finalisation.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.taby = new System.Windows.Forms.TabControl();
            this.tabBrakKursu = new System.Windows.Forms.TabPage();
            this.ekranBrakKursu = new System.Windows.Forms.TableLayoutPanel();
            this.tabPoczatekKursu = new System.Windows.Forms.TabPage();
            this.ekranPoczatekKursu = new System.Windows.Forms.TableLayoutPanel();
            this.tabKurs = new System.Windows.Forms.TabPage();
            this.ekranKurs = new System.Windows.Forms.TableLayoutPanel();
            this.bOdczyt = new System.Windows.Forms.Button();
            this.bZapis = new System.Windows.Forms.Button();
            this.bKasowanie = new System.Windows.Forms.Button();
            this.bZamknij = new System.Windows.Forms.Button();
            this.bPrzywrocenie = new System.Windows.Forms.Button();
            this.taby.SuspendLayout();
            this.tabBrakKursu.SuspendLayout();
            this.tabPoczatekKursu.SuspendLayout();
            this.tabKurs.SuspendLayout();
            this.SuspendLayout();
            // 
            // taby
            // 
            this.taby.Controls.Add(this.tabBrakKursu);
            this.taby.Controls.Add(this.tabPoczatekKursu);
            this.taby.Controls.Add(this.tabKurs);
            this.taby.Location = new System.Drawing.Point(0, 0);
            this.taby.Name = "taby";
            this.taby.SelectedIndex = 0;
            this.taby.Size = new System.Drawing.Size(447, 395);
            this.taby.TabIndex = 0;
            // 
            // tabBrakKursu
            // 
            this.tabBrakKursu.Controls.Add(this.ekranBrakKursu);
            this.tabBrakKursu.Location = new System.Drawing.Point(4, 22);
            this.tabBrakKursu.Name = "tabBrakKursu";
            this.tabBrakKursu.Padding = new System.Windows.Forms.Padding(3);
            this.tabBrakKursu.Size = new System.Drawing.Size(439, 369);
            this.tabBrakKursu.TabIndex = 0;
            this.tabBrakKursu.Text = "Brak kursu";
            this.tabBrakKursu.UseVisualStyleBackColor = true;
            // 
            // ekranBrakKursu
            // 
            this.ekranBrakKursu.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.ekranBrakKursu.ColumnCount = 2;
            this.ekranBrakKursu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranBrakKursu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranBrakKursu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ekranBrakKursu.Location = new System.Drawing.Point(3, 3);
            this.ekranBrakKursu.Name = "ekranBrakKursu";
            this.ekranBrakKursu.RowCount = 8;
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranBrakKursu.Size = new System.Drawing.Size(433, 363);
            this.ekranBrakKursu.TabIndex = 0;
            // 
            // tabPoczatekKursu
            // 
            this.tabPoczatekKursu.Controls.Add(this.ekranPoczatekKursu);
            this.tabPoczatekKursu.Location = new System.Drawing.Point(4, 22);
            this.tabPoczatekKursu.Name = "tabPoczatekKursu";
            this.tabPoczatekKursu.Padding = new System.Windows.Forms.Padding(3);
            this.tabPoczatekKursu.Size = new System.Drawing.Size(439, 369);
            this.tabPoczatekKursu.TabIndex = 1;
            this.tabPoczatekKursu.Text = "Początek kursu";
            this.tabPoczatekKursu.UseVisualStyleBackColor = true;
            // 
            // ekranPoczatekKursu
            // 
            this.ekranPoczatekKursu.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.ekranPoczatekKursu.ColumnCount = 2;
            this.ekranPoczatekKursu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranPoczatekKursu.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranPoczatekKursu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ekranPoczatekKursu.Location = new System.Drawing.Point(3, 3);
            this.ekranPoczatekKursu.Name = "ekranPoczatekKursu";
            this.ekranPoczatekKursu.RowCount = 8;
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranPoczatekKursu.Size = new System.Drawing.Size(433, 363);
            this.ekranPoczatekKursu.TabIndex = 1;
            // 
            // tabKurs
            // 
            this.tabKurs.Controls.Add(this.ekranKurs);
            this.tabKurs.Location = new System.Drawing.Point(4, 22);
            this.tabKurs.Name = "tabKurs";
            this.tabKurs.Size = new System.Drawing.Size(439, 369);
            this.tabKurs.TabIndex = 2;
            this.tabKurs.Text = "Kurs";
            this.tabKurs.UseVisualStyleBackColor = true;
            // 
            // ekranKurs
            // 
            this.ekranKurs.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.ekranKurs.ColumnCount = 2;
            this.ekranKurs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranKurs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ekranKurs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ekranKurs.Location = new System.Drawing.Point(0, 0);
            this.ekranKurs.Name = "ekranKurs";
            this.ekranKurs.RowCount = 8;
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.ekranKurs.Size = new System.Drawing.Size(439, 369);
            this.ekranKurs.TabIndex = 1;
            // 
            // bOdczyt
            // 
            this.bOdczyt.AutoSize = true;
            this.bOdczyt.Location = new System.Drawing.Point(109, 401);
            this.bOdczyt.Name = "bOdczyt";
            this.bOdczyt.Size = new System.Drawing.Size(226, 23);
            this.bOdczyt.TabIndex = 1;
            this.bOdczyt.Text = "&Odczyt ustawień bieżącego ekranu";
            this.bOdczyt.UseVisualStyleBackColor = true;
            this.bOdczyt.Click += new System.EventHandler(this.bOdczyt_Click);
            // 
            // bZapis
            // 
            this.bZapis.AutoSize = true;
            this.bZapis.Location = new System.Drawing.Point(109, 430);
            this.bZapis.Name = "bZapis";
            this.bZapis.Size = new System.Drawing.Size(226, 23);
            this.bZapis.TabIndex = 2;
            this.bZapis.Text = "&Zapis ustawień bieżącego ekranu";
            this.bZapis.UseVisualStyleBackColor = true;
            this.bZapis.Click += new System.EventHandler(this.bZapis_Click);
            // 
            // bKasowanie
            // 
            this.bKasowanie.AutoSize = true;
            this.bKasowanie.Location = new System.Drawing.Point(109, 459);
            this.bKasowanie.Name = "bKasowanie";
            this.bKasowanie.Size = new System.Drawing.Size(226, 23);
            this.bKasowanie.TabIndex = 3;
            this.bKasowanie.Text = "&Kasowanie ustawień bieżącego ekranu";
            this.bKasowanie.UseVisualStyleBackColor = true;
            this.bKasowanie.Click += new System.EventHandler(this.bKasowanie_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.AutoSize = true;
            this.bZamknij.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bZamknij.Location = new System.Drawing.Point(152, 528);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new System.Drawing.Size(122, 23);
            this.bZamknij.TabIndex = 5;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            this.bZamknij.Click += new System.EventHandler(this.button3_Click);
            // 
            // bPrzywrocenie
            // 
            this.bPrzywrocenie.AutoSize = true;
            this.bPrzywrocenie.Location = new System.Drawing.Point(109, 488);
            this.bPrzywrocenie.Name = "bPrzywrocenie";
            this.bPrzywrocenie.Size = new System.Drawing.Size(226, 23);
            this.bPrzywrocenie.TabIndex = 4;
            this.bPrzywrocenie.Text = "&Przywrócenie ustawień bieżącego ekranu";
            this.bPrzywrocenie.UseVisualStyleBackColor = true;
            this.bPrzywrocenie.Click += new System.EventHandler(this.bPrzywrocenie_Click);
            // 
            // ustawieniaEkranow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.bZamknij;
            this.ClientSize = new System.Drawing.Size(447, 554);
            this.ControlBox = false;
            this.Controls.Add(this.bPrzywrocenie);
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bKasowanie);
            this.Controls.Add(this.bZapis);
            this.Controls.Add(this.bOdczyt);
            this.Controls.Add(this.taby);
            this.Name = "ustawieniaEkranow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ustawienia ekranów";
            this.Load += new System.EventHandler(this.ustawieniaEkranow_Load);
            this.taby.ResumeLayout(false);
            this.tabBrakKursu.ResumeLayout(false);
            this.tabPoczatekKursu.ResumeLayout(false);
            this.tabKurs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
