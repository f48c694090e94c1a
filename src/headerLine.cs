using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TorbeRa
{
	public partial class headerLine: UserControl
	{
		public headerLine()
		{
			InitializeComponent();
		}

		public headerLine(string text, bool centrowanie, bool szeroki, bool wysoki)
		{
			InitializeComponent();
			tLinia.Text = text;
			cCentruj.Checked = centrowanie;
			cSzerokiGenerator.Checked = szeroki;
			cWysokiGenerator.Checked = wysoki;
		}

		public headerLine(string[] s)
		{
			InitializeComponent();
			ustawLinie(s);
		}

		/// <summary>
		/// AutoCheck off stops clicks from toggling the flags while code can still set them; the
		/// caret is hidden here and again on each mouse-down.
		/// </summary>
		public void ustawReadOnly()
		{
			this.tLinia.ReadOnly = true;
			this.tLinia.BorderStyle = BorderStyle.None;
			this.cCentruj.AutoCheck = cSzerokiGenerator.AutoCheck = cWysokiGenerator.AutoCheck = false;

			HideCaret(tLinia.Handle);
			this.tLinia.TabStop = false;
		}
		
		/// <summary>
		/// The first character names each field; empty fields and unknown letters are skipped, and
		/// an empty A keeps Tag.
		/// </summary>
		public void ustawLinie(string[] pola)
		{
			foreach (var p in pola)
			{
				if (string.IsNullOrEmpty(p)) { continue; }
				string pole = p.Substring(1);
				switch (p[0])
				{
					case 'A': if (pole != "") this.Tag = int.Parse(pole); break;
					case 'B': this.tLinia.Text = pole; break;
					case 'C': this.cSzerokiGenerator.Checked = poleBitowa(pole); break;
					case 'D': this.cWysokiGenerator.Checked = poleBitowa(pole); break;
					case 'E': this.cCentruj.Checked = poleBitowa(pole); break;
				}
			}
		}

		public void centruj()
		{
			if (this.cCentruj.Checked)
				this.tLinia.TextAlign = HorizontalAlignment.Center;
			else
				this.tLinia.TextAlign = HorizontalAlignment.Left;
		}
		private void cCentruj_CheckedChanged(object sender, EventArgs e)
		{
			centruj();
		}

		private void cSzerokiGenerator_CheckedChanged(object sender, EventArgs e)
		{
			if (cSzerokiGenerator.Checked)
			{
				// MaxLength does not shorten existing text, so text over 21 characters is cut
				// here; a centred line is trimmed first, so "  AB" followed by 20 letters keeps
				// the first 21 characters of the trimmed text.
				tLinia.MaxLength = 21;
				tLinia.Size = new System.Drawing.Size(153, 21);
				if (this.tLinia.Text != null)
				{
					string s = this.tLinia.Text;
					if (cCentruj.Checked)
						s = s.Trim();
					if (this.tLinia.Text.Length > 21)
						this.tLinia.Text = s.Substring(0, Math.Min(s.Length, 21));
				}
			}
			else
			{
				// The 42 limit returns, but text cut earlier does not.
				tLinia.MaxLength = 42;
				tLinia.Size = new System.Drawing.Size(306, 21);
			}

			centruj();
		}

		// funkcja zwraca podany bool w postaci liczby 1 lub 0
		private string getBool(object b)
		{
			return (Convert.ToBoolean(b) ? "1" : "0");
		}

		// zwraca ciag logowy zawierajacy linie na forzmularzu
		public string getLine()
		{
			// Tag 3, text ABC, centred only gives "$3\tABC\t0\t0\t1\r\n"; Tag may be a string or
			// an int, and both print the same.
			centruj();
			string s = "$" + this.Tag + "\t";
			s += this.tLinia.Text + "\t";
			s += getBool(cSzerokiGenerator.Checked) + "\t";
			s += getBool(cWysokiGenerator.Checked) + "\t";
			s += getBool(cCentruj.Checked) + "\r\n";

			return s;
		}

		// wczytuje linie z dostarczonego ciągu
		public void setLine(String[] data)
		{
			// One field sets only the text; with two, wide print is on only when the second field
			// is "20".
			if (data.Length == 1)
			{
				tLinia.Text = data[0];
			}
			else if (data.Length == 2)
			{
				tLinia.Text = data[0];
				cSzerokiGenerator.Checked = (data[1] == "20");
			}
			else
			{

				// With three or four fields a missing data[3] leaves the tall flag as it is and a
				// missing data[4] centres the line, as a null one does.
				if (!string.IsNullOrEmpty(data[0]))
					this.Tag = int.Parse(data[0]);
				if (data[1] != null)
					this.tLinia.Text = data[1];
				if (data[2] != null)
					this.cSzerokiGenerator.Checked = data[2].Equals("1");
				if (data.Length > 3 && data[3] != null)
					this.cWysokiGenerator.Checked = data[3].Equals("1");
				if (data.Length > 4 && data[4] != null)
					this.cCentruj.Checked = data[4].Equals("1");
				else
					this.cCentruj.Checked = true;
				
			}
			centruj();
		}

		// obsluga zdarzenia opuszczenia pola tekstowego
		private void tLinia_Leave(object sender, EventArgs e)
		{
			centruj();
		}

		// zwraca ciag ze wszystkimi polami oddzielonymi polami bitowymi
		//   w kolejności: (parametry tego wiersza):
		//     A - nr wiersza
		//     B - tekst
		//     C - wartość shl szerokiego
		//     D - wartość shl wysokiego
		//     E - centrowanie
		public string zwrocLinie()
		{
			return "A" + this.Tag + "\u001DB" + tLinia.Text + "\u001DC" + wartoscBitowa(cSzerokiGenerator.Checked) + "\u001DD" + wartoscBitowa(cWysokiGenerator.Checked) + "\u001DE" + wartoscBitowa(cCentruj.Checked);
		}

		private string wartoscBitowa(bool b)
		{
			return (b ? "1" : "0");
		}

		private bool poleBitowa(string s)
		{
			switch (s)
			{
				// Accepts 1, t, T, y and Y as true; anything else, including an empty field, is
				// false.
				case "1": case "t": case "T": case "y": case "Y": 
					return true;
				default: return false;
			}
		}


		// nie chce ranka karetki na readonly
		[DllImport("user32.dll", EntryPoint = "HideCaret")]
		static extern bool HideCaret(IntPtr hWnd);
		private void tLinia_MouseDown(object sender, MouseEventArgs e)
		{
			if (tLinia.ReadOnly)
				HideCaret(tLinia.Handle);
		}

		
		public void setOpis(string text)
		{
			this.txt.Text = text;
		}

		public void setTekst(string text)
		{
			this.tLinia.Text = text;
		}

		/// <summary>
		/// Setting Checked to its current value raises no CheckedChanged, so alignment is
		/// recomputed only when the flag changes.
		/// </summary>
		public void setCentrowanie(bool centruj)
		{
			this.cCentruj.Checked = centruj;
		}
		public bool getCentrowanie()
		{
			return this.cCentruj.Checked;
		}
	}
}
