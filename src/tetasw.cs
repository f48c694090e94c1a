using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// Główne okno programu: połączenie z kasą, status w lInfo i menu ekranów.
    /// </summary>
    public partial class tetasw : Form
    {
        public static string wersjaZDnia = "2026.12.14";

        public static bool laczAutomatycznie = false;
        public static bool automatycznieWyszukujPorty = false;
        public static bool automatycznieSprawdzajAktualizacje = false;

        public const int protokolStarszy = 0;  //surowe bajty ESC
        public const int protokolSTX = 1;      //Melviria E
        public int protokol = protokolStarszy;

        private bool polaczona = false;

        private const byte ACK = 0x06;
        private const byte ESC = 0x1B;

        public tetasw()
        {
            InitializeComponent();
            odczytOpcji();
            ustawMenu();
        }

        /// <summary>
        /// Opcje zapisane przez okno Opcje jako "A0\nB1\nC0".
        /// </summary>
        private void odczytOpcji()
        {
            foreach (string l in rejestr.odczytRejestru("opcje").Split('\n'))
            {
                if (l.Length < 2) continue;
                bool w = l[1] == '1';
                switch (l[0])
                {
                    case 'A': laczAutomatycznie = w; break;
                    case 'B': automatycznieWyszukujPorty = w; break;
                    case 'C': automatycznieSprawdzajAktualizacje = w; break;
                }
            }
        }

        private void tetasw_Shown(object sender, EventArgs e)
        {
            Update();
            if (laczAutomatycznie) polaczAutomatycznie();
        }

        /// <summary>
        /// Łączy z ostatnio używanym portem, a gdy kasa tam nie odpowiada i włączono
        /// wyszukiwanie, próbuje kolejno portów systemu.
        /// </summary>
        public bool polaczAutomatycznie()
        {
            string ostatni = rejestr.odczytRejestru("port");
            if (ostatni != "" && polacz(ostatni, true, false)) return true;
            if (!automatycznieWyszukujPorty) return false;
            foreach (string p in SerialPort.GetPortNames())
            {
                if (p == ostatni) continue;
                lInfo.Text = "Szukanie kasy na porcie " + p + "...";
                lInfo.Update();
                string opis = "";
                bool stx = comm.testZlacza(new SerialPort(p, 115200, Parity.None, 8, StopBits.One), ref opis);
                if (polacz(p, stx, false)) return true;
            }
            lInfo.Text = "Nie znaleziono kasy";
            return false;
        }

        /// <summary>
        /// Otwiera port i rozpoznaje kasę: Melviria E odpowiada na XTR, starsza kasa na ESC 5B.
        /// </summary>
        public bool polacz(string nazwaPortu, bool sprobujSTX, bool komunikat)
        {
            rozlacz();
            lInfo.Text = "Łączenie z portem " + nazwaPortu + "...";
            lInfo.Update();
            if (!comm.otworzPort(nazwaPortu))
            {
                lInfo.Text = "Nie można otworzyć portu " + nazwaPortu;
                if (komunikat) blad("Nie można otworzyć portu " + nazwaPortu + "\n" + comm.bladPolaczenia);
                return false;
            }
            if (sprobujSTX && comm.polacz())
            {
                comm.kasaMelviriaE = true;
                protokol = protokolSTX;
            }
            else
            {
                // Nieudany odbiór zamyka port.
                comm.otworzPort(nazwaPortu);
                protokol = protokolStarszy;
            }
            polaczona = true;
            if (!pokazStatus(protokol, komunikat))
            {
                rozlacz();
                lInfo.Text = "Kasa nie odpowiada na porcie " + nazwaPortu;
                return false;
            }
            rejestr.zapisRejestru("port", nazwaPortu);
            ustawMenu();
            return true;
        }

        public void rozlacz()
        {
            comm.zamknijPort();
            comm.kasaMelviriaE = false;
            polaczona = false;
            lInfo.Text = "Brak połączenia z kasą";
            ustawMenu();
        }

        private void ustawMenu()
        {
            mRozlacz.Enabled = polaczona;
            mStanKasy.Enabled = mOdczytZegara.Enabled = mNumerUnikatowy.Enabled = polaczona;
            mMelviriaE.Enabled = polaczona && protokol == protokolSTX;
            mStarszaKasa.Enabled = polaczona && protokol == protokolStarszy;
            mDane.Enabled = polaczona;
        }

        /// <summary>
        /// Pyta kasę o status danym protokołem i pokazuje go w lInfo; false, gdy kasa nie
        /// odpowiada.
        /// </summary>
        public bool pokazStatus(int protokol, bool komunikat)
        {
            if (!polaczona || comm.port == null)
            {
                if (komunikat) blad("Brak połączenia z kasą");
                return false;
            }
            string s;
            if (protokol == protokolSTX)
            {
                int r6 = comm.byteStatusu(6);
                int r3 = comm.byteStatusu(3);
                if (r6 == -1 || r3 == -1)
                {
                    if (komunikat) blad("Kasa nie odpowiada\n" + comm.bladPolaczenia);
                    return false;
                }
                s = "Kasa " + comm.typPodlaczonejKasy + " (model " + comm.model + ", program " + comm.numerWersjiFirmware + ")";
                s += Utils.isSet(r6, 3) ? ": tryb szkoleniowy" : ": tryb fiskalny";
                if (Utils.isSet(r3, 0)) s += ", skasowana pamięć RAM";
                if (Utils.isSet(r3, 3)) s += ", zwora serwisowa";
            }
            else
            {
                byte[] b0 = rozkazStarszej(0x5B, 1);
                byte[] b1 = b0 == null ? null : rozkazStarszej(0x54, 1);
                if (b1 == null)
                {
                    if (komunikat) blad("Kasa nie odpowiada");
                    return false;
                }
                s = "Kasa starszego typu";
                s += Utils.isSet(b0[1], 3) ? ": fiskalna" : ": niefiskalna";
                if (Utils.isSet(b1[1], 4)) s += ", skasowana pamięć RAM";
                if (Utils.isSet(b1[1], 3)) s += ", zaległy raport dobowy";
            }
            lInfo.Text = s + " - port " + comm.port.PortName;
            return true;
        }

        /// <summary>
        /// Starsze kasy: ESC i kod rozkazu, po 100 ms odpowiedź ACK i dlugosc bajtów danych;
        /// null bez ACK lub po przekroczeniu czasu.
        /// </summary>
        public byte[] rozkazStarszej(byte kod, int dlugosc)
        {
            byte[] b = new byte[dlugosc + 1];
            try
            {
                comm.port.DiscardInBuffer();
                comm.port.Write(new byte[] { ESC, kod }, 0, 2);
                Thread.Sleep(100);
                int n = 0;
                while (n < b.Length) n += comm.port.Read(b, n, b.Length - n);
                return b[0] == ACK ? b : null;
            }
            catch (TimeoutException)
            {
                return null;
            }
        }

        private int bajtStatusu(byte kod)
        {
            byte[] b = rozkazStarszej(kod, 1);
            return b == null ? -1 : b[1];
        }

        public int wersjaProgramu()
        {
            if (protokol == protokolSTX) return comm.numerWersjiFirmware;
            byte[] b = rozkazStarszej(0x59, 1);   //wersja programu pracy kasy
            return b == null ? 0 : b[1];
        }

        public bool fiskalna(bool komunikat)
        {
            if (protokol == protokolSTX)
            {
                bool f = comm.fiskalna();
                if (komunikat && comm.bladPolaczenia != "") blad(comm.bladPolaczenia);
                return f;
            }
            int b = bajtStatusu(0x5B);
            if (b == -1 && komunikat) TO();
            return b != -1 && Utils.isSet(b, 3);
        }

        public bool skasowanyRAM(bool komunikat)
        {
            bool s;
            if (protokol == protokolSTX) s = comm.skasowanyRAM();
            else
            {
                int b = bajtStatusu(0x54);
                s = b != -1 && Utils.isSet(b, 4);
            }
            if (s && komunikat) blad("Skasowana pamięć RAM kasy");
            return s;
        }

        public bool wydrukTrwa()
        {
            if (protokol == protokolSTX)
            {
                comm.sprawdzTrwaWydruk();
                return comm.kasaDrukuje;
            }
            int b = bajtStatusu(0x55);
            return b != -1 && Utils.isSet(b, 0);
        }

        public void czekajNaWydruk()
        {
            if (protokol == protokolSTX) comm.czekajNaWydruk();
            else while (wydrukTrwa()) Thread.Sleep(200);
        }

        public bool zworaSerwisowa(bool komunikat)
        {
            bool z;
            if (protokol == protokolSTX) z = comm.zworaSerwisowa();
            else
            {
                int b = bajtStatusu(0x56);
                z = b != -1 && Utils.isSet(b, 6);
            }
            if (!z && komunikat) blad("Zwora serwisowa nie jest w położeniu serwisowym");
            return z;
        }

        public void TO()
        {
            blad("Timeout odbierania!");
        }

        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        //*** Kasa ***

        private void mPolacz_Click(object sender, EventArgs e)
        {
            WyborPortu.wyborPortu w = new WyborPortu.wyborPortu(rejestr.odczytRejestru("port"));
            if (w.ShowDialog(this) == DialogResult.OK) polacz(w.nazwaPortu, true, true);
        }

        private void mRozlacz_Click(object sender, EventArgs e)
        {
            rozlacz();
        }

        private void mStanKasy_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new stanKasy().ShowDialog(this);
        }

        private void mOdczytZegara_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new odczytZegara().ShowDialog(this);
        }

        private void mNumerUnikatowy_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            if (protokol == protokolSTX)
            {
                string numer = comm.numerUnikatowy();
                if (numer == null) { blad("Błąd odczytu numeru unikatowego\n" + comm.bladPolaczenia); return; }
                new numerUnikatowy(numer).ShowDialog(this);
            }
            else
            {
                byte[] b = rozkazStarszej(0x58, 11);   //ACK i 11 znaków numeru unikatowego
                if (b == null) { TO(); return; }
                new numerUnikatowy(b).ShowDialog(this);
            }
        }

        private void mOpcje_Click(object sender, EventArgs e)
        {
            new Opcje().ShowDialog(this);
        }

        private void mKoniec_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void tetasw_FormClosed(object sender, FormClosedEventArgs e)
        {
            comm.zamknijPort();
        }

        //*** Ekrany kasy Melviria E: ustawienia, ekrany, grafiki ***

        private void mUstawieniaOgolne_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new ustawieniaMelviriaE(this).ShowDialog(this);
        }

        private void mUstawieniaEkranow_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new ustawieniaEkranow().ShowDialog(this);
        }

        private void mGrafikiEkranu_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new grafikiEkranu().ShowDialog(this);
        }

        //*** Ekrany kasy Melviria E: płatności, kierowcy, przegląd i legalizacja ***

        //*** Nagłówek i linie dodatkowe ***

        //*** Stawki PTU i fiskalizacja ***

        //*** Ekrany starszych kas ***

        //*** Wymiana danych ***

    }
}
