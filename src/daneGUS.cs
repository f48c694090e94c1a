/*
 * Looks up a company by its tax number over HTTP and shows the result in a read-only box. The
 * public fields hold the last successful lookup for the owner to read after the dialog returns OK.
 * OK is enabled only after a lookup has succeeded and the number has not been edited since. The
 * Enter key triggers a search, because the accept button is the search button.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace TorbeRa
{
	/// <summary>
	/// Dane firmy z rejestru GUS wyszukane po numerze NIP. Adres usługi: klucz adresGUS
	/// w ustawieniach programu; odpowiedź to linie klucz=wartość (UTF-8), nieznany NIP to 404.
	/// </summary>
	public class daneGUS : Form
	{
		public string nazwaPelna = "";
		public string adresKod = "";
		public string adresMiasto = "";
		public string adresUlica = "";
		public string adresNumer = "";
		public string adresLokal = "";
		public string NIP = "";

		private Label label1;
		private TextBox tNIP;
		private Button bSzukaj;
		private TextBox tDane;
		private Button bOK;
		private Button bAnuluj;

		// dlugoscLinii - szerokosc linii naglowka w znakach, na tyle szerokie jest pole danych
		public daneGUS(Form wlasciciel, int dlugoscLinii)
		{
			InitializeComponent();
			this.Owner = wlasciciel;
			// The box is sized to hold dlugoscLinii wide characters plus a 10 px margin. The form
			// only grows, to the box width plus 12 px on each side, and never shrinks below its
			// designed width.
			int szerokosc = TextRenderer.MeasureText(new string('W', dlugoscLinii), tDane.Font).Width + 10;
			tDane.Width = szerokosc;
			this.ClientSize = new Size(Math.Max(szerokosc + 24, this.ClientSize.Width), this.ClientSize.Height);
		}

		// wyszukanie firmy w GUS
		private void bSzukaj_Click(object sender, EventArgs e)
		{
			// Keeps only the digits, so "123-456-32-18" becomes "1234563218". An input with no
			// digits still sends a request, with an empty nip.
			string nip = "";
			foreach (char c in tNIP.Text)
				if (c >= '0' && c <= '9') nip += c;

			// Clearing the result and disabling OK first means a failed lookup leaves nothing to
			// confirm.
			bOK.Enabled = false;
			tDane.Text = "";
			string odpowiedz;
			try
			{
				using (WebClient wc = new WebClient())
				{
					wc.Encoding = Encoding.UTF8;
					odpowiedz = wc.DownloadString(ConfigurationManager.AppSettings["adresGUS"] + "?nip=" + nip);
				}
			}
			catch (WebException ex)
			{
				// Only a 404 reply counts as an unknown number. Any other web failure is shown as
				// a connection error together with its message.
				HttpWebResponse r = ex.Response as HttpWebResponse;
				if (r != null && r.StatusCode == HttpStatusCode.NotFound)
					blad("Nie znaleziono w rejestrze GUS firmy o numerze NIP " + nip);
				else
					blad("Błąd połączenia z rejestrem GUS:\n" + ex.Message);
				return;
			}

			// Resetting the fields means that keys missing from the reply stay empty rather than
			// keeping values from an earlier lookup. NIP defaults to the typed digits unless the
			// reply sends its own value.
			nazwaPelna = adresKod = adresMiasto = adresUlica = adresNumer = adresLokal = "";
			NIP = nip;
			foreach (string l in odpowiedz.Split('\n'))
			{
				// The split uses the first '=', so a value may itself contain '='. Lines without
				// '=' and unknown keys are skipped, and a repeated key keeps its last value. Trim
				// removes a trailing '\r' from the value.
				int r = l.IndexOf('=');
				if (r < 0) continue;
				string w = l.Substring(r + 1).Trim();
				switch (l.Substring(0, r))
				{
					case "NIP": NIP = w; break;
					case "nazwaPelna": nazwaPelna = w; break;
					case "adresKod": adresKod = w; break;
					case "adresMiasto": adresMiasto = w; break;
					case "adresUlica": adresUlica = w; break;
					case "adresNumer": adresNumer = w; break;
					case "adresLokal": adresLokal = w; break;
				}
			}
			// The premises number is appended as "/lokal" only when it is present, for example
			// "Długa 5/12".
			tDane.Text = nazwaPelna + "\r\n" + adresKod + " " + adresMiasto + "\r\n" + adresUlica + " " + adresNumer
				+ (string.IsNullOrEmpty(adresLokal) ? "" : "/" + adresLokal) + "\r\nNIP " + NIP;
			bOK.Enabled = true;
			bOK.Focus();
		}

		private void tNIP_TextChanged(object sender, EventArgs e)
		{
			// Any edit invalidates the result shown for the previous number until the next search.
			bOK.Enabled = false;
		}

		private void blad(string s)
		{
			MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.tNIP = new TextBox();
			this.bSzukaj = new Button();
			this.tDane = new TextBox();
			this.bOK = new Button();
			this.bAnuluj = new Button();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new Point(12, 15);
			this.label1.Text = "NIP firmy:";
			this.tNIP.Location = new Point(80, 12);
			this.tNIP.Name = "tNIP";
			this.tNIP.Size = new Size(130, 20);
			this.tNIP.TabIndex = 0;
			this.tNIP.TextChanged += new EventHandler(this.tNIP_TextChanged);
			this.bSzukaj.AutoSize = true;
			this.bSzukaj.Location = new Point(220, 10);
			this.bSzukaj.Name = "bSzukaj";
			this.bSzukaj.Size = new Size(110, 23);
			this.bSzukaj.TabIndex = 1;
			this.bSzukaj.Text = "&Szukaj w GUS";
			this.bSzukaj.Click += new EventHandler(this.bSzukaj_Click);
			this.tDane.Font = new Font("Courier New", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this.tDane.Location = new Point(12, 44);
			this.tDane.Multiline = true;
			this.tDane.Name = "tDane";
			this.tDane.ReadOnly = true;
			this.tDane.Size = new Size(330, 80);
			this.tDane.TabIndex = 2;
			this.tDane.TabStop = false;
			this.bOK.DialogResult = DialogResult.OK;
			this.bOK.Enabled = false;
			this.bOK.Location = new Point(12, 136);
			this.bOK.Name = "bOK";
			this.bOK.Size = new Size(75, 23);
			this.bOK.TabIndex = 3;
			this.bOK.Text = "&OK";
			this.bAnuluj.DialogResult = DialogResult.Cancel;
			this.bAnuluj.Location = new Point(95, 136);
			this.bAnuluj.Name = "bAnuluj";
			this.bAnuluj.Size = new Size(75, 23);
			this.bAnuluj.TabIndex = 4;
			this.bAnuluj.Text = "&Anuluj";
			this.AcceptButton = this.bSzukaj;
			this.CancelButton = this.bAnuluj;
			this.ClientSize = new Size(354, 171);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tNIP);
			this.Controls.Add(this.bSzukaj);
			this.Controls.Add(this.tDane);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bAnuluj);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "daneGUS";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Dane firmy z GUS";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
