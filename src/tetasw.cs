/*
 * Runs the main window, which opens a serial port, works out which of two protocols the connected
 * register speaks and shows the register's state in lInfo. protokol and polaczona together decide
 * which menu groups ustawMenu enables. The constructor reads the options first, and the Shown
 * event then runs the monthly update check and the automatic connection. Every register action
 * first re-reads the status through pokazStatus, so a register that has gone silent blocks the
 * dialog and updates lInfo. The static helpers for the older protocol talk directly to comm.port
 * and are also used by other windows.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// Główne okno programu: połączenie z kasą, status w lInfo i menu ekranów.
    /// </summary>
    public partial class tetasw : Form
    {
        /// <summary>
        /// The update check compares this string ordinally with the server's reply. Because the
        /// fields are fixed-width and zero-padded, that order matches calendar order.
        /// </summary>
        public static string wersjaZDnia = "2026.12.14";

        /// <summary>
        /// These flags are set only by odczytOpcji. They stay false when the stored options lack a
        /// letter.
        /// </summary>
        public static bool laczAutomatycznie = false;
        public static bool automatycznieWyszukujPorty = false;
        public static bool automatycznieSprawdzajAktualizacje = false;

        /// <summary>
        /// protokol is chosen in polacz and decides both the menu groups and which branch each
        /// helper takes.
        /// </summary>
        public const int protokolStarszy = 0;  //surowe bajty ESC
        public const int protokolSTX = 1;      //Melviria E
        public int protokol = protokolStarszy;

        /// <summary>
        /// This is set just before the first status query and cleared by rozlacz, which also runs
        /// whenever that query fails.
        /// </summary>
        private bool polaczona = false;

        private const byte ACK = 0x06;
        private const byte ESC = 0x1B;

        public tetasw()
        {
            InitializeComponent();
            // The options must be read before the window is shown, because tetasw_Shown acts on
            // them. ustawMenu then disables every register menu, since there is no connection yet.
            odczytOpcji();
            ustawMenu();
        }

        /// <summary>
        /// Opcje zapisane przez okno Opcje jako "A0\nB1\nC0".
        /// </summary>
        private void odczytOpcji()
        {
            // An empty stored value splits into one empty line, which is skipped. For "A1\nB0",
            // automatic connection is on and port search is off. Any second character other than
            // '1' means off, and only the first two characters of a line are read, so a trailing
            // '\r' is harmless.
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
            // Paints the window before the network and serial calls below block the UI thread.
            Update();
            // The check runs only when the stored value differs from the current month number,
            // which keeps it to at most once per month.
            if (automatycznieSprawdzajAktualizacje && rejestr.ostatnieSprawdzenie() != DateTime.Today.Month.ToString())
                sprawdzAktualizacje();
            if (laczAutomatycznie) polaczAutomatycznie();
        }

        /// <summary>
        /// Pyta adres aktualizacji z App.config o najnowszą wersję. Serwer odsyła jedną linię,
        /// datę wersji "yyyy.MM.dd"; nowsza, gdy jako tekst większa od wersjaZDnia.
        /// </summary>
        public void sprawdzAktualizacje()
        {
            string najnowsza;
            try
            {
                // The 5 s timeout keeps a silent server from freezing startup. Any failure,
                // including a missing setting or an empty reply where ReadLine returns null, only
                // changes lInfo.
                WebRequest z = WebRequest.Create(ConfigurationManager.AppSettings["adresAktualizacji"]);
                z.Timeout = 5000;
                using (StreamReader r = new StreamReader(z.GetResponse().GetResponseStream()))
                    najnowsza = r.ReadLine().Trim();
            }
            catch (Exception)
            {
                lInfo.Text = "Nie można sprawdzić aktualizacji";
                return;
            }
            // The check is recorded only after a successful read, so a failed check is retried the
            // next time the program starts.
            rejestr.zapiszSprawdzenie();
            // With ordinal comparison, "2" sorts above "1" at the first differing digit, so a
            // later date in the same format counts as newer.
            if (string.CompareOrdinal(najnowsza, wersjaZDnia) > 0)
                info("Dostępna jest nowa wersja programu z dnia " + najnowsza + ".\nWersja zainstalowana: " + wersjaZDnia + " (" + Assembly.GetExecutingAssembly().GetName().Version + ")");
        }

        /// <summary>
        /// Łączy z ostatnio używanym portem, a gdy kasa tam nie odpowiada i włączono
        /// wyszukiwanie, próbuje kolejno portów systemu.
        /// </summary>
        public bool polaczAutomatycznie()
        {
            // The last port is tried with both protocols. No dialog is shown because this runs at
            // startup.
            string ostatni = rejestr.odczytRejestru("port");
            if (ostatni != "" && polacz(ostatni, true, false)) return true;
            if (!automatycznieWyszukujPorty) return false;
            foreach (string p in SerialPort.GetPortNames())
            {
                // The remembered port has already failed above, so it is not probed again.
                if (p == ostatni) continue;
                lInfo.Text = "Szukanie kasy na porcie " + p + "...";
                lInfo.Update();
                string opis = "";
                // Bez limitu czasu odczyt w testZlacza czeka bez końca na port, który milczy.
                SerialPort sp = new SerialPort(p, 115200, Parity.None, 8, StopBits.One);
                // One second per read or write bounds the time spent probing each port.
                sp.ReadTimeout = sp.WriteTimeout = 1000;
                // The probe only decides whether polacz should try the newer protocol first.
                // polacz still falls back to the older protocol.
                bool stx = comm.testZlacza(sp, ref opis);
                // The first port where a register answers the status query wins, and polacz
                // records it as the last used port.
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
            // Dropping any previous connection first means every failure path below ends in the
            // disconnected state.
            rozlacz();
            lInfo.Text = "Łączenie z portem " + nazwaPortu + "...";
            lInfo.Update();
            // A port that cannot be opened shows comm.bladPolaczenia only when komunikat is set.
            // lInfo is always updated.
            if (!comm.otworzPort(nazwaPortu))
            {
                lInfo.Text = "Nie można otworzyć portu " + nazwaPortu;
                if (komunikat) blad("Nie można otworzyć portu " + nazwaPortu + "\n" + comm.bladPolaczenia);
                return false;
            }
            if (sprobujSTX && comm.polacz())
            {
                // comm.kasaMelviriaE and protokol must agree, because both comm and this class
                // branch on them.
                comm.kasaMelviriaE = true;
                protokol = protokolSTX;
            }
            else
            {
                // Nieudany odbiór zamyka port.
                comm.otworzPort(nazwaPortu);
                protokol = protokolStarszy;
            }
            // This has to be set before pokazStatus, which refuses to query when there is no
            // connection.
            polaczona = true;
            // Opening the port does not prove that a register is attached, so the status query is
            // the real test. This matters especially for the older protocol, where nothing else
            // has been exchanged.
            if (!pokazStatus(protokol, komunikat))
            {
                rozlacz();
                lInfo.Text = "Kasa nie odpowiada na porcie " + nazwaPortu;
                return false;
            }
            // The port is stored only after the register has answered, so automatic connection
            // always starts from a port that last worked.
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

        /// <summary>
        /// Connect, Exit and Options are never disabled. Each register-specific group is enabled
        /// only for its protocol.
        /// </summary>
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
            // comm.port can be null even while polaczona is true, so both are checked before any
            // query.
            if (!polaczona || comm.port == null)
            {
                if (komunikat) blad("Brak połączenia z kasą");
                return false;
            }
            string s;
            if (protokol == protokolSTX)
            {
                // Status bytes 6 and 3 come from comm.byteStatusu, where -1 means no reply. Both
                // must answer before the model and mode are shown.
                int r6 = comm.byteStatusu(6);
                int r3 = comm.byteStatusu(3);
                if (r6 == -1 || r3 == -1)
                {
                    if (komunikat) blad("Kasa nie odpowiada\n" + comm.bladPolaczenia);
                    return false;
                }
                s = "Kasa " + comm.typPodlaczonejKasy + " (model " + comm.model + ", program " + comm.numerWersjiFirmware + ")";
                // Bit 3 of byte 6 separates training mode from fiscal mode. Bits 0 and 3 of byte 3
                // report a cleared RAM and the service jumper.
                s += Utils.isSet(r6, 3) ? ": tryb szkoleniowy" : ": tryb fiskalny";
                if (Utils.isSet(r3, 0)) s += ", skasowana pamięć RAM";
                if (Utils.isSet(r3, 3)) s += ", zwora serwisowa";
            }
            else
            {
                // ESC 54 is sent only when ESC 5B has answered, so b1 being non-null means both
                // replies are present.
                byte[] b0 = rozkazStarszej(0x5B, 1);
                byte[] b1 = b0 == null ? null : rozkazStarszej(0x54, 1);
                if (b1 == null)
                {
                    if (komunikat) blad("Kasa nie odpowiada");
                    return false;
                }
                s = "Kasa starszego typu";
                // Bit 3 of the ESC 5B byte means fiscal. Bit 4 of the ESC 54 byte means cleared
                // RAM, and bit 3 means an overdue daily report.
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
        public static byte[] rozkazStarszej(byte kod, int dlugosc)
        {
            try
            {
                // Dropping stale bytes makes the reply start with the ACK of this command.
                comm.port.DiscardInBuffer();
                comm.port.Write(new byte[] { ESC, kod }, 0, 2);
                Thread.Sleep(100);
                // The reply is dlugosc + 1 bytes. For dlugosc 1 that is {ACK, status}, and for
                // dlugosc 0 only the ACK.
                byte[] b = odpowiedzStarszej(dlugosc);
                // Only a timeout is caught here. Other port errors propagate to the caller.
                return b[0] == ACK ? b : null;
            }
            catch (TimeoutException)
            {
                return null;
            }
        }

        /// <summary>
        /// Starsze kasy: ESC 89, po 100 ms podrozkaz, po 100 ms odpowiedź: ACK i dlugosc bajtów
        /// danych. Przekroczenie czasu przechodzi do wołającego.
        /// </summary>
        public static byte[] podrozkaz89(byte podrozkaz, int dlugosc)
        {
            // Unlike rozkazStarszej, this does not check the ACK. The caller must test b[0] and
            // handle TimeoutException itself.
            comm.port.DiscardInBuffer();
            comm.port.Write(new byte[] { ESC, 0x89 }, 0, 2);
            Thread.Sleep(100);
            comm.port.Write(new byte[] { podrozkaz }, 0, 1);
            Thread.Sleep(100);
            return odpowiedzStarszej(dlugosc);
        }

        public static byte[] odpowiedzStarszej(int dlugosc)
        {
            // SerialPort.Read may return fewer bytes than requested, so the loop keeps reading
            // until the buffer is full. Each read waits up to the port's ReadTimeout, and a
            // timeout ends the loop with TimeoutException.
            byte[] b = new byte[dlugosc + 1];
            int n = 0;
            while (n < b.Length) n += comm.port.Read(b, n, b.Length - n);
            return b;
        }

        private int bajtStatusu(byte kod)
        {
            byte[] b = rozkazStarszej(kod, 1);
            // -1 marks no reply, which is distinct from any byte value 0..255.
            return b == null ? -1 : b[1];
        }

        public int wersjaProgramu()
        {
            if (protokol == protokolSTX) return comm.numerWersjiFirmware;
            byte[] b = rozkazStarszej(0x59, 1);   //wersja programu pracy kasy
            // 0 stands for no reply as well as for a register that reports version 0.
            return b == null ? 0 : b[1];
        }

        public bool fiskalna(bool komunikat)
        {
            if (protokol == protokolSTX)
            {
                bool f = comm.fiskalna();
                // On the newer protocol, any non-empty comm.bladPolaczenia is shown, even if
                // fiscal mode was read.
                if (komunikat && comm.bladPolaczenia != "") blad(comm.bladPolaczenia);
                return f;
            }
            int b = bajtStatusu(0x5B);
            // With the older protocol, no reply returns false, so the caller cannot tell it apart
            // from "not fiscal".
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
                // No reply counts as RAM not cleared, so no message is shown in that case.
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
            // Bit 0 of the ESC 55 byte means printing is in progress. No reply counts as not
            // printing.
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
                // Bit 6 of the ESC 56 byte means the jumper is in the service position. No reply
                // counts as not set, so the message also appears when the register is silent.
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
            // The dialog opens with the last used port preselected. The user's choice is tried
            // with both protocols, with messages shown.
            WyborPortu.wyborPortu w = new WyborPortu.wyborPortu(rejestr.odczytRejestru("port"));
            if (w.ShowDialog(this) == DialogResult.OK) polacz(w.nazwaPortu, true, true);
        }

        private void mRozlacz_Click(object sender, EventArgs e)
        {
            rozlacz();
        }

        private void mStanKasy_Click(object sender, EventArgs e)
        {
            // Re-reading the status refreshes lInfo and keeps the dialog closed when the register
            // no longer answers. The same guard comes before every register action below.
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
                // The older register returns 12 bytes, an ACK followed by the 11 characters, and
                // the whole array goes to the form.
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
            // Closing the window releases the serial port whatever state the connection is in.
            comm.zamknijPort();
        }

        //*** Ekrany kasy Melviria E: ustawienia, ekrany, grafiki ***

        private void mUstawieniaOgolne_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // This form and several below receive the main window, so they have access to its
            // helpers and message methods.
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

        private void mPlatnosci_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new platnosci().ShowDialog(this);
        }

        private void mRodzajeKierowcow_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new rodzajeKierowcow().ShowDialog(this);
        }

        private void mPrzegladOkresowy_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // The same form serves both items. false selects periodic inspection and true selects
            // legalization.
            new przegladOkresowyLegalizacja(false).ShowDialog(this);
        }

        private void mLegalizacja_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new przegladOkresowyLegalizacja(true).ShowDialog(this);
        }

        //*** Nagłówek i linie dodatkowe ***

        private void mNaglowek_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // No arguments edit the header. (true) edits the extra lines, and (true, true)
            // previews them.
            new headerForm().ShowDialog(this);
        }

        private void mLinieDodatkowe_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new headerForm(true).ShowDialog(this);
        }

        private void mPodgladLinii_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new headerForm(true, true).ShowDialog(this);
        }

        private void mNaglowekStarszej_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // The second argument is false here. Fiscalization passes true to the same form.
            new edycjaDanych(this, false).ShowDialog(this);
        }

        //*** Stawki PTU i fiskalizacja ***

        private void mStawkiPTU_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // The rates are written only when the user confirmed them and the read succeeded.
            stawkiPodatku s = stawki(false);
            if (s != null && zapisStawek(s)) info("Stawki PTU zostały zapisane");
        }

        /// <summary>
        /// Odczytuje stawki z kasy i pokazuje je do zmiany; null po błędzie odczytu lub Anuluj.
        /// </summary>
        private stawkiPodatku stawki(bool fiskalizacja)
        {
            odczytStawekVAT o = new odczytStawekVAT();
            // odczytStawekVAT reads the rates in its constructor and sets stA to -1 on failure.
            if (o.stA == -1)
            {
                blad("Błąd odczytu stawek PTU\n" + comm.bladPolaczenia);
                return null;
            }
            // The extra true argument opens the same rate editor in its fiscalization variant.
            stawkiPodatku s = fiskalizacja
                ? new stawkiPodatku(this, o.stA, o.stB, o.stC, o.stD, o.stE, o.stF, o.stG, o.stR, (byte)o.nrStR, true)
                : new stawkiPodatku(this, o.stA, o.stB, o.stC, o.stD, o.stE, o.stF, o.stG, o.stR, (byte)o.nrStR);
            s.ShowDialog(this);
            // The dialog result is ignored. An empty stawkaR is the signal that the user
            // cancelled.
            return s.stawkaR == "" ? null : s;
        }

        /// <summary>
        /// Wysyła stawki ze stawkiPodatku: Melviria E przez FTW, starsza kasa ESC 12 i dane[2..18]
        /// (tylko kasa niefiskalna).
        /// </summary>
        private bool zapisStawek(stawkiPodatku s)
        {
            if (protokol == protokolSTX)
            {
                if (comm.zapisStawekVAT(s.sA, s.sB, s.sC, s.sD, s.sE, s.sF, s.sG, s.sR, s.numerR)) return true;
                blad("Błąd zapisu stawek PTU\n" + comm.bladPolaczenia);
                return false;
            }
            // With the older protocol, a fiscal register must not receive new rates. A silent
            // register reads as non-fiscal and is then caught by the failed ESC 12 below.
            if (fiskalna(false))
            {
                blad("Kasa jest w trybie fiskalnym.\r\nNie można wpisać stawek PTU!");
                return false;
            }
            // dlugosc 0 expects only the ACK, and the one-byte array b is reused for the final
            // reply.
            byte[] b = rozkazStarszej(0x12, 0);
            if (b == null)
            {
                blad("Nie można zapisać stawek PTU");
                return false;
            }
            try
            {
                comm.port.DiscardInBuffer();
                // Sends the 17 rate bytes dane[2..18]. One reply byte follows, where 0 means
                // accepted and any other value is shown as a code, so a reply of 3 shows "Kod: 3".
                comm.port.Write(s.dane, 2, 17);
                Thread.Sleep(100);
                comm.port.Read(b, 0, 1);
            }
            catch (TimeoutException)
            {
                TO();
                return false;
            }
            if (b[0] == 0) return true;
            blad("Nie można wpisać stawek PTU! Kod: " + b[0]);
            return false;
        }

        /// <summary>
        /// Nagłówek, stawki i rozkaz fiskalizacji; przerywa, gdy użytkownik nie kontynuuje.
        /// </summary>
        private void mFiskalizacja_Click(object sender, EventArgs e)
        {
            // The steps run in a fixed order: status, not already fiscal, header dialog, rates,
            // fiscalization command, then a refresh. Any refusal or error stops the sequence, so
            // later steps are never sent. The rates are written before the command, so a failure
            // at the command leaves the new rates in the register.
            if (!pokazStatus(protokol, true)) return;
            if (fiskalna(true))
            {
                blad("Kasa jest już w trybie fiskalnym");
                return;
            }
            if (protokol == protokolSTX)
            {
                headerForm h = new headerForm();
                // Tells the header form that it is part of fiscalization.
                h.trwaFiskalizacja = true;
                if (h.ShowDialog(this) != DialogResult.OK) return;
            }
            else if (new edycjaDanych(this, true).ShowDialog(this) != DialogResult.OK) return;

            stawkiPodatku s = stawki(true);
            if (s == null || !zapisStawek(s)) return;

            if (protokol == protokolSTX)
            {
                if (!comm.fiskalizacja())
                {
                    blad("Błąd fiskalizacji\n" + comm.bladPolaczenia);
                    return;
                }
            }
            else
            {
                byte[] b = rozkazStarszej(0x1F, 1);   //ACK 00 fiskalizacja, ACK 01 już fiskalna
                // Any second byte other than 0 gets the already-fiscal message, not only 1.
                if (b == null || b[1] != 0)
                {
                    blad(b == null ? "Błąd fiskalizacji" : "Kasa jest już w trybie fiskalnym");
                    return;
                }
            }
            // Refreshes lInfo quietly so it shows the new fiscal state.
            pokazStatus(protokol, false);
            info("Kasa została zafiskalizowana");
        }

        //*** Ekrany starszych kas ***

        private void mNumeryRejestracyjne_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new numeryRejestracyjne(this).ShowDialog(this);
        }

        private void mKursyWalut_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            new kursyWalut(this).ShowDialog(this);
        }

        // Odczyt ESC 17 i zapis ESC 16 z tabeli poleceń odczytu w stubs/kasa.py.
        private void mNumerIKod_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            byte[] b = rozkazStarszej(0x17, 4);   //ACK k1 k2 n1 n2: kod obsługującego, numer kasy
            if (b == null) { TO(); return; }
            // The reply order is code then number, but the form takes number then code. {ACK, k1,
            // k2, n1, n2} becomes numerIKod(n1, n2, k1, k2).
            numerIKod n = new numerIKod(b[3], b[4], b[1], b[2]);
            n.ShowDialog(this);
            // A k1 of 255 is the form's signal that nothing should be written.
            if (n.k1 == 255) return;
            try
            {
                comm.port.DiscardInBuffer();
                // The write uses the read order, code then number. The single reply byte lands in
                // b[0], and only an ACK counts as success.
                comm.port.Write(new byte[] { ESC, 0x16, n.k1, n.k2, n.n1, n.n2 }, 0, 6);
                Thread.Sleep(100);
                comm.port.Read(b, 0, 1);
                if (b[0] == ACK) info("Dane zostały zapisane");
                else blad("Kasa odmówiła zapisu danych");
            }
            catch (TimeoutException)
            {
                TO();
            }
        }

        //*** Wymiana danych ***

        private void mWymianaDanych_Click(object sender, EventArgs e)
        {
            if (!pokazStatus(protokol, true)) return;
            // The data exchange window receives the main window so it can use the connection
            // helpers.
            new WymianaDanych(this).ShowDialog(this);
        }

    }
}
