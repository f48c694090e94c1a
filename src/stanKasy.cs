/*
 * Shows a cash register's status in a read-only text box, refreshed about once a second by a
 * background thread started when the window is shown. When comm.kasaMelviriaE is set, the thread
 * reads status values through comm. Otherwise it sends two-byte ESC queries on comm.port itself,
 * waits 100 ms and reads a reply that must start with ACK. It then turns the status bits into
 * lines of Polish text. Text reaches the window through ustawDane and errors through blad, both
 * passed to the UI thread with Invoke. The volatile koncz flag, set by the OK button or on
 * closing, stops the loop.
 */
using System;
using System.Windows.Forms;

namespace TorbeRa
{
    public partial class stanKasy : Form
    {
        /// <summary>
        /// Status bytes from the latest getByteS queries, written by the polling thread.
        /// </summary>
        byte b0, b1, b2, b3, b4;
        /// <summary>
        /// The polling thread; it is also checked, and set to null, when the port is found closed.
        /// </summary>
        private System.Threading.Thread test;
        const byte ACK = 6;
        const byte NAK = 21;
        const byte ESC = 27; //Numer bajtu z koduSterujacego
        
        
        public stanKasy()
        {
            InitializeComponent();
        }
        private void stanKasy_Shown(object sender, EventArgs e)
        {
            // Started on Shown so the text box has a handle before ustawDane first reaches it.
            startW();
        }
        /// <summary>
        /// Starts the polling thread and spins until it reports alive, so the thread is running
        /// when Shown returns.
        /// </summary>
        private void startW()
        {
            test = new System.Threading.Thread(pokazBajty);
            test.Start();
            while (!test.IsAlive) ;
        }
        /// <summary>
        /// bylT is true when any getByteS query in the current round returned 0xFF. wTescie is true
        /// while that round runs, and button1_Click reads it.
        /// </summary>
        bool bylT = false;
        bool wTescie = false;
        /// <summary>
        /// Runs on the background thread and polls once a second until koncz is set. Any exception
        /// ends polling with an error message, unless the window is being closed.
        /// </summary>
        public void pokazBajty()
        {
            try
            {
                // Makes sure a run of failed rounds reports "Timeout odbierania" once; it is
                // cleared again after a full successful round.
                bool timeoutZgloszony = false;
                while (!koncz)
                {
                    // A closed port ends polling for good, after one error message.
                    if (!comm.port.IsOpen && test != null)
                    {
                        blad("Port został zamknięty");
                        test = null;
                        return;
                    }
                    string s = "";
                    if (comm.kasaMelviriaE)
                    {
                        // The arguments 1, 2, 3 and 6 select which status value comm.byteStatusu
                        // returns; the flags in each value are then tested by position with
                        // Utils.isSet.
                        int byte_Alarmowy = comm.byteStatusu(1);
                        int byte_Logiczny = comm.byteStatusu(2);
                        int rejestr_Fiskalny = comm.byteStatusu(3);
                        int rejestr_oMocy = comm.byteStatusu(6);

                        if (Utils.isSet(rejestr_oMocy, 0)) s += "Brak danych producenta\n";
                        else s += "Wpisano dane producenta\n";
                        if (Utils.isSet(rejestr_oMocy, 2)) s += "Tryb zapis/odczyt\n";
                        else s += "Tryb tylko odczyt\n";
                        if (Utils.isSet(rejestr_oMocy, 3)) s += "Kasa w trybie szkoleniowym\n";
                        else s += "Kasa w trybie fiskalnym\n";
                        if (Utils.isSet(rejestr_Fiskalny, 0)) s += "Skasowana pamięc RAM\n";
                        if (Utils.isSet(rejestr_Fiskalny, 2)) s += "Praca na akumulatorze\n";
                        if (Utils.isSet(rejestr_Fiskalny, 3)) s += "Zwora serwisowa w położeniu serwisowym\n";
                        if (Utils.isSet(rejestr_Fiskalny, 4)) s += "Brak pamięci fiskalnej\n";
                        if (Utils.isSet(rejestr_Fiskalny, 5)) s += "Brak wyświetlacza klienta\n";
                        // Inverted test: the low-voltage line is added when this flag is clear.
                        if (!Utils.isSet(rejestr_Fiskalny, 6)) s += "Niskie napięcie akumulatora\n";
                        if (Utils.isSet(rejestr_Fiskalny, 9)) s += "Uszkodzone dane zegara\n";
                        if (Utils.isSet(rejestr_Fiskalny, 11)) s += "Data wcześniejsza niż ostatni wpis w pamięci fiskalnej\n";
                        if (Utils.isSet(rejestr_Fiskalny, 19)) s += "Zaległy raport dobowy\n";
                        if (Utils.isSet(byte_Logiczny, 0)) s += "Trwa wydruk\n";
                        if (Utils.isSet(byte_Logiczny, 1)) s += "Brak papieru\n";
                        if (Utils.isSet(byte_Logiczny, 2)) s += "Awaria drukarki\n";
                        if (Utils.isSet(byte_Logiczny, 3)) s += "W pamięci dokument do wydrukowania\n";
                        if (Utils.isSet(byte_Logiczny, 8)) s += "Wydruk przerwany przez użytkownika\n";
                        // A negative result skips the receipt number and free-record lines.
                        int rekord = comm.nastepnyRaport();
                        if (rekord >= 0)
                        {
                            // The record is padded to four digits, e.g. ostatniParagon 12 with
                            // rekord 7 gives "12/0007".
                            s += String.Format("Numer ostatniego paragonu: {0}/{1:0000}\n", comm.ostatniParagon(), rekord);
                            s += "Wolnych rekordów w pamięci fiskalnej: ";
                            // With flag 3 of rejestr_oMocy set, a fixed 1830 is shown. Otherwise
                            // the count is 1830 - rekord + 1, e.g. rekord 100 gives 1731.
                            if (Utils.isSet(rejestr_oMocy, 3)) s += "1830\n";
                            else s += (1830 - rekord + 1).ToString() + "\n";
                        }

                        if (Utils.isSet(byte_Alarmowy, 0)) s += "Blok 1 pamięci podręcznej jest zajęty\n";
                        if (Utils.isSet(byte_Alarmowy, 1)) s += "Blok 2 pamięci podręcznej jest zajęty\n";
                        if (Utils.isSet(byte_Alarmowy, 2)) s += "Pozostało miejsce tylko na raport dobowy\n";
                        if (Utils.isSet(byte_Alarmowy, 3)) s += "Pamięć podręczna bliska zapełnienia\n";
                        if (Utils.isSet(byte_Alarmowy, 5)) s += "Karta zamknięta\n";
                        if (Utils.isSet(byte_Alarmowy, 10)) s += "Karta obecna w czytniku\n";
                        if (Utils.isSet(byte_Alarmowy, 12)) s += "Karta tylko do odczytu\n";
                        if (Utils.isSet(byte_Alarmowy, 14)) s += "Dane na karcie są uszkodzone\n";
                        if (Utils.isSet(byte_Alarmowy, 15)) s += "Karta jest bliska zapełnienia\n";
                        if (Utils.isSet(byte_Alarmowy, 16)) s += "Trwa weryfikacja karty\n";
                        if (Utils.isSet(byte_Alarmowy, 17)) s += "Karta została zweryfikowana\n";
                        if (Utils.isSet(byte_Alarmowy, 18)) s += "Trwa zapis na kartę\n";
                        if (Utils.isSet(byte_Alarmowy, 19)) s += "Na karcie nie ma danych fiskalnych\n";
                    }
                    else
                    {
                        // These copies are declared inside the loop, so they start at zero on
                        // every pass.
                        byte b0_o = 0, b1_o = 0, b2_o = 0, b3_o = 0, b4_o = 0;
                        wTescie = true;
                        // Each query runs only if the previous one answered. The first 0xFF sets
                        // bylT and skips the rest of the round.
                        b0 = getByteS(0);
                        if (b0 == 255) bylT = true;
                        else
                        {
                            b1 = getByteS(1);
                            if (b1 == 255) bylT = true;
                            else
                            {
                                b2 = getByteS(2);
                                if (b2 == 255) bylT = true;
                                else
                                {
                                    b3 = getByteS(3);
                                    if (b3 == 255) bylT = true;
                                    else bylT = false;
                                }
                            }
                        }
                        wTescie = false;
                        // Checked right after the queries, so a stop requested during them ends
                        // the thread before anything else is shown.
                        if (koncz) return;
                        if (bylT && !timeoutZgloszony)
                        {
                            timeoutZgloszony = true;
                            // blad uses Invoke, so this thread waits until the message box is
                            // dismissed. koncz is therefore checked again afterwards.
                            blad("Timeout odbierania");
                            if (koncz) return;
                        }
                        // The text is built only after all four queries answered. After a failed
                        // round s stays empty, and the box is cleared by ustawDane.
                        if (!bylT)
                            if (b0 != 255)
                                if (b1 != 255)
                                    if (b2 != 255)
                                        if (b3 != 255)
                                            if (b4 != 255)
                                                if (!(b0_o == b0 && b1_o == b1 && b2_o == b2 && b3_o == b3) || b4_o != b4)
                                                {
                                                    bylT = false;
                                                    timeoutZgloszony = false;
                                                    b0_o = b0; b1_o = b1; b2_o = b2; b3_o = b3; b4_o = b4;
                                                    // The high four bits of b0 choose which free-space
                                                    // figure is shown further down, e.g. 0x3B gives 3
                                                    // and 0x4B gives 4.
                                                    byte b0_4 = (byte)(b0 >> 4);
                                                    if (Utils.isSet(b0, 0)) s += "Wpisano dane o producencie\r\n";
                                                    else s += "Brak danych o producencie\r\n";
                                                    if (Utils.isSet(b0, 1)) s += "Wpisano dane o użytkowniku\r\n";
                                                    else s += "Brak danych użytkownika\r\n";
                                                    if (Utils.isSet(b0, 2)) s += "Moduł w trybie tylko odczyt\r\n";
                                                    else s += "Moduł w trybie zapis/odczyt\r\n";
                                                    if (Utils.isSet(b0, 3)) s += "Moduł w trybie fiskalnym\r\n";
                                                    else s += "Moduł w trybie szkoleniowym\r\n";
                                                    if (Utils.isSet(b1, 1)) s += "W pamięci znajduje się dokument do wydrukowania\n\r";
                                                    if (Utils.isSet(b1, 2)) s += "Mniej niż 30 rekordów wolnych w pamięci\r\n";
                                                    if (Utils.isSet(b1, 3)) s += "Zaległy raport dobowy\r\n";
                                                    if (Utils.isSet(b1, 4)) s += "Skasowana pamięć RAM\r\n";
                                                    if (Utils.isSet(b2, 0)) s += "W buforze drukarki są znaki do drukowania\r\n";
                                                    if (Utils.isSet(b2, 1)) s += "Brak papieru\r\n";
                                                    if (Utils.isSet(b2, 2)) s += "Awaria drukarki\r\n";
                                                    if (Utils.isSet(b2, 3)) s += "Za niskie napięcie akumulatora, dalsza praca możliwa, ale powiadom serwis\r\n";
                                                    if (Utils.isSet(b2, 4)) s += "Nastąpiło unieważnienie paragonu\r\n";
                                                    if (Utils.isSet(b2, 5)) s += "W pamięci paragonu mniej niż 1kB wolnego miejsca\r\n";
                                                    if (Utils.isSet(b2, 6)) s += "Wydruk dokumentu wstrzymany z powodu braku papieru\r\n";
                                                    byte[] odpowiedzS2 = new byte[5];
                                                    odpowiedzS2[0] = 0;
                                                    // A failed query restarts the loop at once, skipping
                                                    // ustawDane and the one-second pause.
                                                    if (getByteS2(odpowiedzS2) == 0xFF) { bylT = true; continue; }
                                                    // Keeps the third byte of the first reply, because
                                                    // odpowiedzS2 is overwritten by the second query below. This
                                                    // byte is needed later for the supply voltage.
                                                    byte bajtZasilania = odpowiedzS2[2];
                                                    // The temperature is shown only when flag 6 of b3 is
                                                    // clear.
                                                    if (Utils.isSet(b3, 6)) s += "Zwora serwisowa w pozycji serwisowej\r\n";
                                                    else
                                                    {
                                                        double d = odpowiedzS2[0];
                                                        // A worked value: d = 128 gives R = 10*128/127 ≈
                                                        // 10.08 and a temperature of about 34.75. In double
                                                        // arithmetic d = 0 or d = 255 raise no exception;
                                                        // both give -273.00.
                                                        double R = 10.0 * d / (255.0 - d); //rezystancja
                                                        double temp = 1 / (1.0 / 298.0 + Math.Log(R / 15.0) / 3740.0) - 273.0;
                                                        s += "Temperatura akumulatora " + String.Format("{0:0.00}", temp) + "°C\r\n";
                                                    }
                                                    // Scaled from the second reply byte, e.g. 200 gives
                                                    // 10.2*200/255 = 8 V.
                                                    s += "Napięcie akumulatora " + ((10.2 * odpowiedzS2[1]) / 255.0).ToString() + " V\r\n";
                                                    // Selects the second query variant for getByteS2,
                                                    // which reuses odpowiedzS2 as both the request selector and
                                                    // the reply buffer.
                                                    odpowiedzS2[0] = 1;
                                                    if (getByteS2(odpowiedzS2) == 0xFF) { bylT = true; continue; }
                                                    // After the second query, odpowiedzS2[0] holds the
                                                    // first data byte of that reply, not the selector.
                                                    if (Utils.isSet(odpowiedzS2[0], 0)) s += "Kasa pracuje wyłącznie na zasilaniu akumulatorowym\r\n";
                                                    else
                                                    {
                                                        // The raw byte 0xFF reaches the top of the scale,
                                                        // 15.3 V, so it is shown with ">=". For example, 100
                                                        // gives 6 V.
                                                        if (bajtZasilania == 0xFF) s += "Napięcie zasilania >=" + ((15.3 * bajtZasilania) / 255.0).ToString() + " V\r\n";
                                                        else s += "Napięcie zasilania " + ((15.3 * bajtZasilania) / 255.0).ToString() + " V\r\n";
                                                    }
                                                    if (b0_4 < 4)
                                                    {
                                                        // For example, ostatniRekord returning 60 shows
                                                        // 2000. A -1 gives 2061, which is outside the range
                                                        // and is not shown.
                                                        int i = 2060 - ostatniRekord();
                                                        if (i >= 0 && i <= 2060) s += "Wolnych rekordów w pamięci fiskalnej: " + i.ToString() + "\r\n";
                                                    }
                                                    else 
                                                    {
                                                        decimal lr = 0, roz;
                                                        // lr stays 0, and so roz stays 1830, unless flag 3
                                                        // of b0 is set. A -1 from ostatniRaport makes roz
                                                        // 1831, but the line is then hidden by the lr >= 0
                                                        // test.
                                                        if (Utils.isSet(b0, 3)) lr = ostatniRaport();
                                                        roz = 1830 - lr;
                                                        if (roz < 0) roz = 0;
                                                        if(lr>=0) s += "Pozostało raportów dobowych do zrobienia: " + roz.ToString() + "\n";
                                                    }
                                                }
                    }
                    // Checked before ustawDane, so no Invoke is made on a window that is closing.
                    if (koncz) return;
                    ustawDane(s);
                    
                    // The pause sets the polling rate. Because of the 100 ms query waits, a round
                    // lasts somewhat longer than one second.
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Errors raised after a stop was requested are not reported.
                if (!koncz) blad(ex.Message);
            }
        }
        /// <summary>
        /// Sends ESC 0xD9 and returns the 16-bit value from the reply, low byte first. For example,
        /// 0x34 then 0x12 gives 0x1234 = 4660. It returns -1 on a reply without ACK or on any
        /// exception.
        /// </summary>
        private decimal ostatniRaport()
        {
            try
            {
                // Only the first two bytes are sent; the third slot gives the three-byte reply
                // room in the same array.
                byte[] w = new byte[] { ESC, 0xD9, 0x00 };
                // Leftover bytes from earlier replies are dropped, so the read starts at this
                // reply's ACK.
                comm.port.DiscardInBuffer();
                comm.port.Write(w, 0, 2);
                System.Threading.Thread.Sleep(100);
                //  0x06,dolny bajt, gorny bajt
                int ilosc = comm.port.Read(w, 0, 3);
                if (w[0] == ACK)
                {
                    return w[1] + 256 * w[2];
                }
                return -1;
            }
            catch { return -1; }
        }
        /// <summary>
        /// Shared by ustawDane and blad, since both take one string.
        /// </summary>
        delegate void ustawDaneDelegate(string s);
        private void ustawDane(string s)
        {
            // ustawDane is called from the polling thread, so it calls itself again on the
            // control's thread through Invoke.
            if (daneOKasie.InvokeRequired)
            {
                stanKasy.ustawDaneDelegate d = ustawDane;
                daneOKasie.Invoke(d, new object[] { s });
            }
            else
            {
                daneOKasie.Text = s;
                // Repaints at once, so the new text shows without waiting for the message loop.
                this.Update();
            }
        }

        /// <summary>
        /// Written on the UI thread and read on the polling thread, hence volatile.
        /// </summary>
        volatile bool koncz = false;
        private void button1_Click(object sender, EventArgs e)
        {
            koncz = true;
            // While a query round is running, the click only requests a stop and leaves the window
            // open; the thread then returns at its next koncz check.
            if (wTescie) return;
            this.Close();
        }
        private void stanKasy_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closed by any route, the polling ends as after the OK button.
            koncz = true;
        }

        /// <summary>
        /// nr values 0 to 4 select the command byte; any other value sends ESC 0. The caller treats
        /// 0xFF as a failure, so a status byte that really is 0xFF also counts as a failed read.
        /// </summary>
        private byte getByteS(byte nr)
        {
            try
            {
                byte[] w = new byte[] { ESC, 0, 0 };
                switch (nr)
                {
                    case 0: w[1] = 0x5B; break;
                    case 1: w[1] = 0x54; break;
                    case 2: w[1] = 0x55; break;
                    case 3: w[1] = 0x56; break;
                    case 4: w[1] = 0x57; break;
                }
                comm.port.DiscardInBuffer();
                comm.port.Write(w, 0, 2);
                System.Threading.Thread.Sleep(100);
                // Clearing the buffer means a one-byte reply leaves w[1] as 0 rather than the
                // command code.
                w[0] = 0;
                w[1] = 0;
                int ilosc = comm.port.Read(w, 0, 2);
                if (w[0] == ACK) return w[1];
                else
                {
                    return 0xFF;
                }
            }
            catch (TimeoutException)
            {
                return 0xFF;
            }
        }
        /// <summary>
        /// Czyta status kasy
        /// </summary>
        /// <param name="d">[0] - numer zapytania (0 lub 1); po odczycie [0][1][2] - dane</param>
        /// <returns>0xFF przy przekroczeniu czasu lub braku ACK, w przeciwnym razie 0</returns>
        private byte getByteS2(byte[] d)
        {
            try
            {
                byte[] w = new byte[] { ESC, 0, 0, 0, 0, 0, 0, 0 };
                // d[0] is both the request selector and, after success, the first data byte.
                // Values other than 0 or 1 send ESC 0.
                switch (d[0])
                {
                    case 0: w[1] = 0x5E; break;
                    case 1: w[1] = 0x5F; break;
                }
                comm.port.DiscardInBuffer();
                comm.port.Write(w, 0, 2);
                System.Threading.Thread.Sleep(100);
                // Up to five bytes are read, but only ACK and the three bytes after it are used.
                int ilosc = comm.port.Read(w, 0, 5);
                if (w[0] == ACK)
                {
                    d[0] = w[1];
                    d[1] = w[2];
                    d[2] = w[3];
                    return 0;
                }
                else
                {
                    // A reply without ACK is treated like a timeout; d keeps its old contents.
                    return 0xFF;
                }
            }
            catch (TimeoutException)
            {
                return 0xFF;
            }
        }
        /// <summary>
        /// Wyswietla komunikat o bladzie
        /// </summary>
        /// <param name="s">Komunikat do wyswietlenia</param>
        private void blad(string s)
        {
            // Called from the polling thread, so the message box is shown on the UI thread.
            if (this.InvokeRequired)
            {
                stanKasy.ustawDaneDelegate d = blad;
                this.Invoke(d, new object[] { s });
            }
            else
                MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Like ostatniRaport, but it sends ESC 0xE4 and only timeouts give -1; other exceptions
        /// reach the caller.
        /// </summary>
        private int ostatniRekord()
        {
            try
            {
                byte[] w = new byte[] { ESC, 0xE4, 0 };
                comm.port.DiscardInBuffer();
                comm.port.Write(w, 0, 2);
                System.Threading.Thread.Sleep(100);
                //  0x06,dolny bajt, gorny bajt
                int ilosc = comm.port.Read(w, 0, 3);
                if (w[0] == ACK) return w[1] + 256 * w[2];
                else
                {
                    return -1;
                }
            }
            catch (TimeoutException)
            {
                return -1;
            }
        }
    }
}
