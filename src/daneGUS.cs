using System;
using System.Windows.Forms;

namespace TorbeRa
{
	/// <summary>
	/// Dane firmy z rejestru GUS wyszukane po numerze NIP.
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

		private int dlugoscLinii;

		public daneGUS(Form wlasciciel, int dlugoscLinii)
		{
			this.Owner = wlasciciel;
			this.dlugoscLinii = dlugoscLinii;
		}
	}
}
