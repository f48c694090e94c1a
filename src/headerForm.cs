/*
 * Edits the six printed lines of a fiscal register's header, or of its extra lines, each held by a
 * headerLine control in linieNaglowka in slot order. Lines come from a text file, from the
 * register through comm, or from a daneGUS lookup, and go back to a file or to the register.
 * edycjaNaglowka picks between the header and extra-line calls and decides whether the NIP checks
 * apply. In preview mode the form reads the register when shown and can only be closed; when the
 * caller sets trwaFiskalizacja before showing it, the form reads the header at once and offers a
 * button that returns OK.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TorbeRa
{
	public partial class headerForm: Form
	{
		private Label label1;
		private headerLine headerLine1;
		private Label label2;
		private Label label3;
		private headerLine headerLine2;
		private headerLine headerLine3;
		private headerLine headerLine4;
		private headerLine headerLine5;
		private headerLine headerLine6;
		private Button bWydruk;
		private Button bOdczytZPliku;
		private Button bZapiszDoKasy;
		private Button bOdczyt;
		private Button bZapisz;
		private Button bKontynuuj;
		private Button bPObierzZGUS;
		
		/// <summary>
		/// Holds the "#" lines of the last file read, each ending in CRLF; saving writes them
		/// first, so a file that is read and saved keeps them.
		/// </summary>
		private string naglowek = "";
		/// <summary>
		/// The constructor fills slots 0 to 5, so comm.iloscLiniiNaglowka must be at least six for
		/// every loop over this array to find a control.
		/// </summary>
		private headerLine[] linieNaglowka = new headerLine[comm.iloscLiniiNaglowka];
		/// <summary>
		/// Set only by a file save; reading a file uses a local of the same name and leaves this
		/// field unchanged.
		/// </summary>
		public string nazwaPliku = "";

		private bool edycjaNaglowka = true;
		/// <summary>
		/// Must be set by the caller before the form is shown, since headerForm_Shown reads it.
		/// </summary>
		public bool trwaFiskalizacja = false;
		private bool podglad = false;
		
		public headerForm()
		{
			InitializeComponent();
			linieNaglowka[0] = headerLine1;
			linieNaglowka[1] = headerLine2;
			linieNaglowka[2] = headerLine3;
			linieNaglowka[3] = headerLine4;
			linieNaglowka[4] = headerLine5;
			linieNaglowka[5] = headerLine6;
			linieNaglowka[0].setOpis("1 linia");
			linieNaglowka[1].setOpis("2 linia");
			linieNaglowka[2].setOpis("3 linia");
			linieNaglowka[3].setOpis("4 linia");
			linieNaglowka[4].setOpis("5 linia");
			linieNaglowka[5].setOpis("NIP");
		}

		// do edycji dodatkow
		public headerForm(bool dodatki) : this()
		{
			// Any call of this constructor selects extra-line mode, because the value of dodatki
			// is not read; the sixth line then holds plain text, not the NIP.
			edycjaNaglowka = false;
			this.bWydruk.Visible = false;
			this.Text = "Linie dodatkowe";
			linieNaglowka[5].setOpis("6 linia");
		}

		// do podgladu
		public headerForm(bool dodatki, bool podglad) : this(true)
		{
			// Preview chains through the extra-lines constructor, so it shows the register's extra
			// lines; the print button becomes OK and serves as both accept and cancel button, so
			// Enter and Esc close the form.
			this.bOdczyt.Visible = this.bZapisz.Visible = this.bOdczytZPliku.Visible = this.bZapiszDoKasy.Visible = false;
			this.bWydruk.Visible = true;
			this.bWydruk.Text = "&OK";
			this.AcceptButton = this.bWydruk;
			this.CancelButton = this.bWydruk;
			this.podglad = true;
			foreach (var h in linieNaglowka)
				h.ustawReadOnly();

		}

		// wczytanie naglowka z pliku
		private void wczytajPlik(string nazwaPliku)
		{
			// A missing file returns silently; bOdczytZPliku_Click reports that case itself.
			if (!File.Exists(nazwaPliku))
				return;
			try
			{
				int licznikLinii = 0;
				// Earlier "#" lines are dropped, while line controls the file does not name keep
				// their contents.
				naglowek = "";
				using (StreamReader sr = new StreamReader(nazwaPliku, comm.codePage))
				{
					while (!sr.EndOfStream)
					{
						string l = sr.ReadLine();
						if (l.StartsWith("#"))
							naglowek += (l + "\r\n");
						else if (l.StartsWith("$"))
						{
							string[] p = l.Substring(1).Split('\t');
							// Lines without a number get consecutive slots; licznikLinii counts every "$"
							// line, numbered or not, so it is the fallback slot.
							int i = licznikLinii++;
							// A record "$3\tTEXT\t0\t0\t1" gives p = {"3","TEXT","0","0","1"} and
							// slot 2; a number outside the array makes the indexing throw, and the
							// outer catch reports it, keeping the lines already read.
							try { i = int.Parse(p[0]) - 1; }
							catch
							{
								// The fourth unnumbered line (licznikLinii already incremented to 4 here),
								// the last one of an older register's header file (edycjaDanych),
								// that starts with "NIP" is moved to the last slot, which the
								// header form reserves for the tax number.
								if (licznikLinii == 4 && p[0].Trim().StartsWith("NIP"))
									i = 5;
							}
							// setLine chooses its layout by p's length; for numbered records it
							// also sets Tag to the file's number.
							linieNaglowka[i].setLine(p);
						}
					}
					sr.Close();
				}
			}
			catch (Exception ex)
			{ blad("Błąd odczytu pliku:\n" + ex.Message); }
		}

		private void headerForm_Load(object sender, EventArgs e)
		{ }

		// zapisanie naglowka do pliku
		private void bZapisz_Click(object sender, EventArgs e)
		{
			// The last line is upper-cased, must contain NIP, and needs a confirmation if
			// Utils.isNIPok rejects it; the text box gets the upper-cased text only after these
			// checks pass.
			if (edycjaNaglowka)
			{
				string newtext = headerLine6.tLinia.Text.ToUpper();
				if (newtext.IndexOf("NIP") < 0)
				{ blad("Braku słowa NIP w ostatniej linii"); return; }
				if (!Utils.isNIPok(newtext))
				{
					if (pytanie("Błąd w numerze NIP.\nNa pewno zapisać?") != DialogResult.Yes) 
						return;
				}
				headerLine6.tLinia.Text = newtext;
			}

			var dlg = new SaveFileDialog();
			dlg.CheckFileExists = false;
			dlg.CheckPathExists = true;
			dlg.Filter = "Pliki tekstowe|*.txt";
			// The dialog's own prompt is off because the code asks below through pytanie.
			dlg.OverwritePrompt = false;
			dlg.RestoreDirectory = true;
			dlg.Title = "Zapisz plik nagłówka";
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			nazwaPliku = dlg.FileName;
			if (File.Exists(nazwaPliku))
				if (pytanie("Podany plik już istnieje. Nadpisać?") != DialogResult.Yes)
					return;
			comm.skasujPlik(nazwaPliku, true);

			try
			{
				// Writes the kept "#" lines and then one getLine record per slot, the layout
				// wczytajPlik reads back.
				using (StreamWriter sw = new StreamWriter(nazwaPliku, false, comm.codePage))
				{
					sw.Write(naglowek);
					for (int i = 0; i < linieNaglowka.Length; i++)
						sw.Write(linieNaglowka[i].getLine());
					sw.Close();
				}
			}
			catch (Exception ex)
			{
				blad("Błąd zapisu pliku:\n" + ex.Message);
				return;
			}
			info("Plik został zapisany");
		}


		// wydruk z kasy
		private void bWydruk_Click(object sender, EventArgs e)
		{
			if (podglad)
				this.Close();
			else
			{
				// Owner must be the tetasw main window, and its pokazStatus check must pass before
				// any register command.
				var oknoGlowne = (this.Owner as tetasw);
				if (!oknoGlowne.pokazStatus(oknoGlowne.protokol, true))
				{ blad("Błąd połączenia"); return; }
				if (!comm.raport(comm.c_wydruk_kontrolny_naglowka, comm.c_wydruk_na_drukarke))
					blad("Błąd wydruku:\n" + comm.bladPolaczenia);
			}
		}


		// zapisanie do kasy
		private void bZapiszDoKasy_Click(object sender, EventArgs e)
		{
			if (!(this.Owner as tetasw).pokazStatus(((tetasw)this.Owner).protokol, true))
			{ blad("Błąd połączenia"); return; }
			bool f = comm.fiskalna();
			// Header writes repeat the NIP checks of bZapisz_Click; extra lines are sent
			// unchecked.
			if (edycjaNaglowka)
			{
				string newtext = headerLine6.tLinia.Text.ToUpper();
				if (newtext.IndexOf("NIP") < 0)
				{ blad("Braku słowa NIP w ostatniej linii"); return; }

				if (!Utils.isNIPok(newtext))
				{
					if (pytanie("Błąd w numerze NIP.\nNa pewno zapisać?") != DialogResult.Yes) 
						return;
				}
				headerLine6.tLinia.Text = newtext;

				if (comm.zapisNaglowka(linieNaglowka))
				{ info("Nagłówek został zapisany do kasy"); }
				else
				{
					blad("Błąd zapisu nagłówka:\n" + comm.bladPolaczenia);
				}
			}
			else
			{
				if (comm.zapisStopki(linieNaglowka))
				{ info("Dodatkowe linie zostały zapisane do kasy"); }
				else blad("Błąd zapisu dodatkowych linii:\n" + comm.bladPolaczenia);
			}
		}


		// odczyt z kasy
		private void bOdczyt_Click(object sender, EventArgs e)
		{
			odczytZkasy();
		}
		private void odczytZkasy()
		{
			if (!(this.Owner as tetasw).pokazStatus(((tetasw)this.Owner).protokol, true))
			{ blad("Błąd połączenia"); return; }
			if (edycjaNaglowka) 
			{
				if (!comm.odczytNaglowka(linieNaglowka))
				{ blad("Błąd odczytu nagłówka:\n" + comm.bladPolaczenia); return; }
				// During fiscalisation a successful read stays silent, because headerForm_Shown
				// starts it without user action.
				if (!trwaFiskalizacja)
					info("Nagłówek został odczytany prawidłowo");
			}
			else
			{
				if (!comm.odczytStopki(linieNaglowka))
				{ blad("Błąd odczytu dodatkowych linii:\n" + comm.bladPolaczenia); return; }
				info("Dodatkowe linie zostały odczytane prawidłowo");
			}	
		}

		private void bKontynuuj_Click(object sender, EventArgs e)
		{
			// Closes the modal form with OK, so the caller goes on.
			this.DialogResult = DialogResult.OK;	// fiskalizacja idzie dalej
		}
		
		public void blad(string s)
		{
			MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		public void info(string s)
		{
			MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		/// <summary>
		/// Button2 makes No the default, so Enter does not confirm an overwrite or a bad NIP.
		/// </summary>
		public DialogResult pytanie(string s)
		{
			return MessageBox.Show(this, s, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
		}


		private void bOdczytZPliku_Click(object sender, EventArgs e)
		{
			var dlg = new OpenFileDialog();
			dlg.CheckFileExists = false;
			dlg.CheckPathExists = true;
			dlg.Filter = "Pliki tekstowe|*.txt";
			dlg.Title = "Otwórz plik";
			// CheckFileExists is off, so the existence check below reports a missing file instead.
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				string nazwaPliku = dlg.FileName;
				if (!File.Exists(nazwaPliku))
				{
					blad("Podany plik nie istnieje");
					return;
				}
				wczytajPlik(nazwaPliku);
			}
		}

		private void headerForm_Shown(object sender, EventArgs e)
		{
			if (podglad)
				odczytZkasy();
			if (trwaFiskalizacja)
			{
				this.bKontynuuj.Visible = true;
				this.bOdczyt.PerformClick();
			}
		}

		// pobierz dane z GUS
		private void bPObierzZGUS_Click(object sender, EventArgs e)
		{
			var dg = new daneGUS(this, 42);

			if (dg.ShowDialog() == DialogResult.OK)
			{
				// Only an OK result changes the lines; every slot is cleared first so no old text
				// stays in slots the lookup leaves unfilled.
				for (int i = 0; i < linieNaglowka.Length; i++)
					linieNaglowka[i].setTekst("");
				
				int index = 0;
				string s = dg.nazwaPelna;
				// Splits the full company name across lines at the last space that fits the
				// current MaxLength (42, or 21 with wide print). Example: a 60-char name with a
				// space at 38 gives 38 chars on line 1 and the remaining 21 on line 2. At most
				// three lines, so that postcode/city, street and NIP keep theirs; a longer rest
				// stays whole in the third line.
				while (index < linieNaglowka.Length - 4 && s.Length > linieNaglowka[index].tLinia.MaxLength)
				{
					string t = s.Substring(0, linieNaglowka[index].tLinia.MaxLength);
					int n = t.LastIndexOf(' ');
					// With no space in the part that fits, the name is cut at exactly MaxLength
					// characters.
					if (n < 0) n = t.Length;
					t = t.Substring(0, n);
					linieNaglowka[index].setTekst(t);
					s = s.Substring(t.Length).TrimStart();
					index++;
				}
				// Name, postcode/city and street take index..index+2, at most slot 4.
				linieNaglowka[index++].setTekst(s);
				linieNaglowka[index++].setTekst(dg.adresKod + " " + dg.adresMiasto);
				// The unit is added after a slash only when present: number 5 and unit 3 give
				// "5/3".
				linieNaglowka[index++].setTekst(dg.adresUlica + " " + dg.adresNumer + (string.IsNullOrEmpty(dg.adresLokal) ? "" : "/" + dg.adresLokal));
				linieNaglowka[linieNaglowka.Length - 1].setTekst("NIP " + dg.NIP);
			}
			// Brings this form back to the front after the lookup dialog, whatever its result.
			this.Activate();
		}


		// centruj
		private void label1_Click(object sender, EventArgs e)
		{
			// Clicking the Centruj heading inverts each line's own flag, so mixed lines stay
			// mixed, only swapped.
			foreach (var h in linieNaglowka)
				h.setCentrowanie(!h.getCentrowanie());
		}
	}
}
