/*
 * Drives a fiscal cash register over a serial port through an STX/ETX framed protocol. Each public
 * method builds a list of text fields. SendSequenceEStx wraps them with a running command counter,
 * separators and a CRC, and writes them; receiveSTX reads until ETX, checks the frame and splits
 * the reply into polaDanych. Reply values are then picked by their one-letter prefix with
 * wartoscPola, and checkError turns a non-empty first field into an error code whose text is
 * fetched from the device with a second YER request. The port, receive buffer, parsed fields,
 * error text and open file handle are all shared statics that each exchange overwrites, so a reply
 * must be used before the next command is sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Ports;

namespace TorbeRa {
    /// <summary>
    /// Every member is static, so the whole program shares one device connection and one set of
    /// reply state.
    /// </summary>
    public class comm {
        public const int taksometrCezar = 1;
        public const int typZeta = 150;
        public const int typD10 = 149;
        public const int typK10 = 147;
        public const int typK11 = 257;
        public const int typMelviria = 259;
        public const int typS10 = 159;
        public const int typMera = 160;

        /// <summary>
        /// Shared port used by every exchange. zamknijPort and the Disposed handler set it to null,
        /// and otworzPort creates a new one whenever it is null or closed.
        /// </summary>
        public static System.IO.Ports.SerialPort port;

        /// <summary>
        /// Read and write timeout in milliseconds for each newly opened port. ustawienieZegara and
        /// fiskalizacja raise ReadTimeout to 120000 for one exchange and restore it from this
        /// value.
        /// </summary>
        public static int timeout = 5000;
        /// <summary>
        /// Last name passed to otworzPort(string). The parameterless overload and the automatic
        /// reopen in SendSequenceEStx use it.
        /// </summary>
        private static string nazwaPortu = "";

        /// <summary>
        /// Written as text into the first field of every frame and post-incremented on each send.
        /// It starts at 1 and nothing here resets it.
        /// </summary>
        private static uint commandID = 1;

        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const byte ESC = 0x1B;

        /// <summary>
        /// Joins sub-values inside one data field, for example "YC" + numerDoby + RS + "D" +
        /// numerDoby. It is also the separator used to split settings values read back with
        /// wartoscPola.
        /// </summary>
        public const char RS = (char)0x1E;  //polecenie = dane RS dane
        public const char GS = (char)0x1D;

        /// <summary>
        /// Fields of the last reply that receiveSTX accepted. A failed receive leaves the previous
        /// reply here, so wartoscPola and checkError must run right after a successful receiveSTX.
        /// </summary>
        private static string[] polaDanych;

        public static bool kasaMelviriaE = false;

        /// <summary>
        /// Byte values of a frame: STX opens it and ETX closes it, FS separates the command counter
        /// from the data, and GS separates the data fields.
        /// </summary>
        public enum TelnelixSTXProtocol : byte {
            STX = 0x02,
            ETX = 0x03,
            FS = 0x1C, //separator rozkazow
            GS = 0x1D, //separator danych
            RS = 0x1E, //separator rozkazu
            SP = 0x20, //spacja
            DP = 0x2C  //przecinek
        }

        /// <summary>
        /// Values for the typ argument of drukujKopieSTX. Each one selects which request, if any,
        /// follows the common DPC and YC fields.
        /// </summary>
        public const int wydrukRaportuDobowego = 0;
        public const int wydrukWszystkiego = 1;
        public const int wydrukParagonow = 2;
        public const int wydrukWydruku = 3;

        public const int c_raport_dobowy = 1;
        public const int c_wydruk_kontrolny_naglowka = 3;
        public const int c_raport_stanu_modulu = 4;
        public const int c_raport_finansowy_podatkowy = 5;
        public const int c_raport_towarow_zablokowanych = 6;
        public const int c_raport_opisow_stalych = 7;
        public const int c_test_mechanizmu = 8;

        public const int c_wydruk_na_drukarke = 1;

        /// <summary>
        /// testPamieci reads the B field only for testPamieciDane. Any other type is judged by
        /// checkError alone.
        /// </summary>
        public const int testPamieciWydruk = 1;
        public const int testPamieciDane = 0;
        /// <summary>
        /// Number of header lines that zapisNaglowka sends and odczytNaglowka reads. The headerLine
        /// arrays passed in must hold at least this many entries.
        /// </summary>
        public const int iloscLiniiNaglowka = 6;

        public const int c_raportSzczegolowy = 0x01;
        public const int c_raportSkrocony = 0x03;

        /// <summary>
        /// Open modes sent as the D field of fOP by otwarciePliku. odczytPliku uses
        /// otworzPlikCzytanieZPliku, and zapisPliku uses otworzPlikOtworzUsunIDoZapisu.
        /// </summary>
        public const string otworzPlikMusiIstniec = "00";
        public const string otworzPlikCzytanieZPliku = "01";
        public const string otworzPlikZapisDoPliku = "02";
        public const string otworzPlikNieMozeIstniec = "04";
        public const string otworzPlikUsunJesliIstnieje = "08";
        public const string otworzPlikOtworzLubUtworz = "10";
        public const string otworzPlikOtworzUsunIDoZapisu = "0A";

        /// <summary>
        /// When true, loguj writes its text, and portRead and portWrite also dump every transfer
        /// both as hex text and as raw bytes.
        /// </summary>
        public static bool logujTransmisje = false;

        /// <summary>
        /// Set by polacz from reply field C.
        /// </summary>
        public static int model = 0;

        public static string logFileName = "log.txt";

        /// <summary>
        /// The log path is katalog + logFileName joined by plain concatenation, so a non-empty
        /// katalog needs its own trailing separator.
        /// </summary>
        public static string katalog = "";

        /// <summary>
        /// Numeric code of the last reply error, parsed by the parameterless checkError and reset
        /// to 0 on success. odczytKierowcy accepts code 400 as a result with blank values.
        /// </summary>
        private static int numerBledu = 0;

        /// <summary>
        /// Deletes a file, or with backup renames it to name.bak after removing any older .bak
        /// through the recursive call with backup false. SetAttributes replaces every attribute
        /// with Archive, which clears ReadOnly so Delete or Move can proceed. Returns true also
        /// when the file does not exist, and false on any exception.
        /// </summary>
        public static bool skasujPlik(string nazwaPliku, bool backup) {
            try {
                if (File.Exists(nazwaPliku)) {
                    System.IO.File.SetAttributes(nazwaPliku, System.IO.FileAttributes.Archive);
                    if (backup) {
                        skasujPlik(nazwaPliku + ".bak", false);
                        System.IO.File.Move(nazwaPliku, nazwaPliku + ".bak");
                    } else System.IO.File.Delete(nazwaPliku);
                }
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Returns the rest of the first non-empty reply field whose first character equals znak.
        /// For fields "A12" and "B3" with znak 'B' it returns "3". Returns null when no reply has
        /// been parsed or nothing matches, so callers passing the result to int.Parse or Split
        /// throw on a missing field.
        /// </summary>
        public static string wartoscPola(char znak) {
            if (polaDanych == null) return null;
            foreach (String d in polaDanych) {
                if (String.IsNullOrEmpty(d)) continue;
                if (d[0] == znak) {
                    return d.Substring(1);
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the device for the text of error code blad with YER and stores it lower-cased in
        /// bladPolaczenia, or "Nieznany błąd" when the reply has no U field. It returns true
        /// whatever happens, and the YER reply replaces polaDanych.
        /// </summary>
        private static bool checkError(string blad) {
            String[] dataFields = new String[] {
                "YER", "T" + blad 
            };
            // Cleared first, so that if the YER send or receive fails, only that failure's own
            // message is left here.
            bladPolaczenia = "";
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                bladPolaczenia = wartoscPola('U');
                if (bladPolaczenia != null) bladPolaczenia = bladPolaczenia.ToLower();
                else bladPolaczenia = "Nieznany błąd";
            }
            return true;
        }

        /// <summary>
        /// Reads the last reply as a result. An empty first field means success and returns false.
        /// Otherwise the first field is the numeric error code: it goes to numerBledu, its text is
        /// fetched into bladPolaczenia, and true is returned. Callers therefore write "if
        /// (checkError()) fail".
        /// </summary>
        private static bool checkError() {
            numerBledu = 0;
            // An empty first field is the success marker, and numerBledu stays 0.
            if (polaDanych[0].Equals("")) return false;
            String tmp = "";
            // The remaining fields are joined without separators and fill the %s placeholder in
            // the device text. For example, fields "123", "X" and "Y" give numerBledu 123 and %s
            // replaced by "XY".
            for (int i = 1; i < polaDanych.Length; i++) tmp += polaDanych[i];
            // Both the code and the placeholder text are taken before the YER exchange, because
            // that exchange overwrites polaDanych. A non-numeric first field makes int.Parse
            // throw.
            numerBledu = int.Parse(polaDanych[0]);
            String[] dataFields = new String[] {
                "YER", "T" + polaDanych[0]
            };
            bladPolaczenia = "";
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                bladPolaczenia = wartoscPola('U');
                if (bladPolaczenia != null) {
                    bladPolaczenia = bladPolaczenia.ToLower().Replace("%s", tmp);
                } else bladPolaczenia = "Nieznany błąd";
            }
            return true;
        }

        /// <summary>
        /// Appends one entry to the log file: the calling assembly version, tetasw.wersjaZDnia and
        /// the current time, then the text, in the system default encoding. Any write error is
        /// swallowed, so logging cannot interrupt an exchange.
        /// </summary>
        public static void loguj(String s) {
            if (!logujTransmisje) return;
            try {
                System.IO.File.AppendAllText(katalog + logFileName, System.Reflection.Assembly.GetCallingAssembly().GetName().Version?.ToString() + ";" + tetasw.wersjaZDnia + ";" + DateTime.Now.ToString() + ":\r\n" + s + "\r\n", Encoding.Default);
            } catch {
            }
        }

        /// <summary>
        /// Appends raw bytes to the same log file, followed by BinaryWriter's string form of "\n",
        /// which is a length-prefix byte and then the newline. It does not check logujTransmisje
        /// itself, so callers do. A failure is written through loguj.
        /// </summary>
        public static void logujTablice(byte[] tab) {
            try {
                System.IO.BinaryWriter w = new System.IO.BinaryWriter(new System.IO.FileStream(katalog + logFileName, System.IO.FileMode.Append, System.IO.FileAccess.Write));
                w.Write(tab);
                w.Write("\n");
                w.Close();
            } catch(System.Exception ex) {
                loguj(ex.ToString());
            }
        }

        /// <summary>
        /// Closes the shared port, waits 500 ms and sets the field to null, so the next send
        /// creates a fresh SerialPort. A null or already closed port is left untouched. An
        /// exception during Close still clears the field.
        /// </summary>
        public static void zamknijPort() {
            try {
                if (port == null) return;
                if (!port.IsOpen) return;
                port.Close();
                System.Threading.Thread.Sleep(500);
                port = null;
            } catch { port = null; }
        }

        public static bool otworzPort() { return otworzPort(nazwaPortu); }

        /// <summary>
        /// Stores the name even when opening fails. A new port at 115200 baud, 8 data bits, no
        /// parity and one stop bit is created only when no open port exists, so an open port is
        /// kept even if the name differs. On failure the exception message goes to bladPolaczenia
        /// and false is returned.
        /// </summary>
        public static bool otworzPort(string nazwaPortu) {
            try {
                comm.nazwaPortu = nazwaPortu;
                if (port == null || !port.IsOpen) {
                    port = new SerialPort(nazwaPortu, 115200, Parity.None, 8, StopBits.One);
                    port.ReadTimeout = timeout;
                    port.WriteTimeout = timeout;
                    // SerialPort.Close disposes the port, so every close through zamknijPort also
                    // raises this handler.
                    port.Disposed += new EventHandler(Port_Disposed);
                    port.Open();
                }
            } catch (Exception e) {
                bladPolaczenia = e.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs when the port object is disposed. zamknijPort returns early for a port that is
        /// already closed, so the explicit null assignment here is what drops the reference.
        /// </summary>
        private static void Port_Disposed(object sender, EventArgs e) {
            zamknijPort();
            port = null;
        }

        /// <summary>
        /// Reads up to count bytes into dane at start, logs them if enabled, then converts the
        /// received bytes in place. Returns the number of bytes read. Exceptions, including the
        /// TimeoutException raised when ReadTimeout expires, are logged and rethrown for receiveSTX
        /// to handle.
        /// </summary>
        private static int portRead(byte[] dane, int start, int count) {
            try {
                int read = port.Read(dane, start, count);
                if (logujTransmisje) {
                    string log = "read:";
                    for (int p = 0; p < read; p++) log += String.Format("|{0:X2}h", dane[start + p]);
                    loguj(log);
                    // The copy gets a trailing 10, so each raw dump in the log ends with a line
                    // feed.
                    byte[] tmp = new byte[read + 1];
                    Array.Copy(dane, start, tmp, 0, read);
                    tmp[read] = 10;
                    logujTablice(tmp);
                }
                // Only the bytes just read are converted, so each byte goes through lat2win_byte
                // once.
                for (int i = start; i < start + read; i++) dane[i] = TorbeRa.Utils.lat2win_byte(dane[i]);
                return read;
            } catch (Exception e) {
                loguj("read exception: " + e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// Writes count bytes from dane starting at start, after logging them when enabled. No
        /// conversion is done here: SendSequenceEStx has already encoded the data fields with
        /// codePage.
        /// </summary>
        private static void portWrite(byte[] dane, int start, int count) {
            try {
                if (logujTransmisje) {
                    string log = "write:";
                    for (int p = 0; p < count; p++) log += String.Format("|{0:X2}h", dane[start + p]);
                    loguj(log);
                    byte[] tmp = new byte[count + 1];
                    Array.Copy(dane, start, tmp, 0, count);
                    tmp[count] = 10;
                    logujTablice(tmp);
                }
                port.Write(dane, start, count);
            } catch (Exception e) {
                loguj("write exception: " + e.ToString());
                throw e;
            }
        }

        /// <summary>
        /// Set by polacz from reply field E. It stays 1 until polacz has run.
        /// </summary>
        public static int numerWersjiFirmware = 1;

        /// <summary>
        /// Last error text. It is set by opening, sending, receiving and both checkError overloads.
        /// Methods return false and leave the reason here, so callers read it after a false result.
        /// </summary>
        public static string bladPolaczenia = "";
        /// <summary>
        /// Result text of drukujKopieSTX: either a fixed success message or the device's error
        /// description.
        /// </summary>
        public static string wyjscieRaportu = "";
        /// <summary>
        /// Decoded text of the last period report. raportOkresowy clears it before receiving.
        /// </summary>
        public static string wyjscieRaportuOkresowego = "";
        public static string odpowiedz = "";

        /// <summary>
        /// Device type text from reply field B of polacz.
        /// </summary>
        public static String typPodlaczonejKasy = "";

        /// <summary>
        /// Status flags refreshed from status register 2 by sprawdzTrwaWydruk. All of them are
        /// reset to false first, so after a failed status read every flag is false.
        /// </summary>
        public static bool kasaDrukuje = false;
        public static bool skonczylSiePapier = false;
        public static bool podniesionaGlowica = false;
        public static bool awariaDrukarki = false;
        public static bool brakPapieru = false;
        public static bool wydrukPrzerwanyPrzezUzytkownika = false;
        /// <summary>
        /// Set by zapisStawekVAT: "R" for an exempt rate, otherwise the slot number followed by R,
        /// so nrStR 3 gives "3R". It is left unchanged when the rate is undefined.
        /// </summary>
        public static string nazwaStawkiRyczaltowej = "R";

        /// <summary>
        /// The port is reopened at the start and always closed in finally, so the next command has
        /// to reopen it. If no reply is received, the switch falls through and the method returns
        /// false.
        /// </summary>
        private static bool drukujKopieSTX(int typ, int nrP, int nrK, String numerDoby) {
            try {
                otworzPort();
                // Every case sends DPC, then YC with numerDoby twice, as the YC value and after RS
                // as the D value. The cases differ only in the last field: ZA, nothing, ZF with
                // nrP and G nrK, or ZJ with nrP and K nrK. A reply that is one empty field means
                // success. Any other first field is treated as an error code and described with
                // opisBleduSTX.
                switch (typ) {
                    case wydrukRaportuDobowego:
                        SendSequenceEStx(new String[] { "DPC", "YC" + numerDoby + RS + "D" + numerDoby, "ZA"});
                        if (receiveSTX()) {
                            // split parses the same shared buffer that receiveSTX just turned into
                            // polaDanych, so pola holds the same fields.
                            String[] pola = split(dane);
                            if (pola.Length == 1 && pola[0] == "") {
                                wyjscieRaportu = "Raport dobowy został wydrukowany prawidłowo";
                                return true;
                            } else {
                                wyjscieRaportu = opisBleduSTX(pola[0]);
                                return false;
                            }
                        }
                        break;
                    case wydrukWszystkiego:
                        SendSequenceEStx(new String[] { "DPC", "YC" + numerDoby + RS + "D" + numerDoby });
                        if (receiveSTX()) {
                            String[] pola = split(dane);
                            if (pola.Length == 1 && pola[0] == "") {
                                wyjscieRaportu = "Wydrukowano wszystkie dokumenty";
                                return true;
                            } else {
                                wyjscieRaportu = opisBleduSTX(pola[0]);
                                return false;
                            }
                        }
                        break;
                    case wydrukParagonow:
                        SendSequenceEStx(new String[] { "DPC", "YC" + numerDoby + RS + "D" + numerDoby, "ZF" + nrP + RS + "G" + nrK });
                        if (receiveSTX()) {
                            String[] pola = split(dane);
                            if (pola.Length == 1 && pola[0] == "") {
                                wyjscieRaportu = "Paragony zostały wydrukowane prawidłowo";
                                return true;
                            } else {
                                wyjscieRaportu = opisBleduSTX(pola[0]);
                                return false;
                            }
                        }
                        break;
                    case wydrukWydruku:
                        SendSequenceEStx(new String[] { "DPC", "YC" + numerDoby + RS + "D" + numerDoby, "ZJ" + nrP + RS + "K" + nrK });
                        if (receiveSTX()) {
                            String[] pola = split(dane);
                            if (pola.Length == 1 && pola[0] == "") {
                                wyjscieRaportu = "Dokumenty zostały wydruowane prawidłowo";
                                return true;
                            } else {
                                wyjscieRaportu = opisBleduSTX(pola[0]);
                                return false;
                            }
                        }
                        break;
                }
            } catch (Exception ex) {
                loguj(ex.ToString());
                wyjscieRaportu = ex.Message;
                return false;
            } finally {
                zamknijPort();
            }
            // Reached when a reply did not arrive or typ matched no case; the last connection
            // error becomes the report text.
            wyjscieRaportu = bladPolaczenia;
            return false;
        }

        /// <summary>
        /// Fetches the device text for error code s through YER and returns the U field without its
        /// prefix. Unlike checkError, it does not lower-case the text or fill %s. It returns fixed
        /// Polish messages when the U field is missing or no reply arrives, and the code plus the
        /// exception text if something throws. The YER reply replaces polaDanych.
        /// </summary>
        private static String opisBleduSTX(String s) {
            try {
                SendSequenceEStx(new String[] { "YER", "T" + s });
                if (receiveSTX()) {
                    String[] pola = split(dane);
                    foreach (String pole in pola) {
                        if (pole.StartsWith("U")) return pole.Substring(1);
                    }
                    return "Błędna odpowiedź";
                } else return "Błąd komunikacji";
            } catch (Exception e) {
                loguj(e.ToString());
                return "Kod błędu " + s + "\nNie można pobrać opisu z kasy\n" + e.Message;
            }
        }

        /// <summary>
        /// Opens a device file with fOP (A0, C name, D mode) and stores the handle from reply field
        /// E. The later fRE, fWR, fSY and fCL requests all address the file through that handle. A
        /// reply without E makes int.Parse throw out of this method.
        /// </summary>
        public static bool otwarciePliku(String nazwa, String typOtwarcia) {
            String[] dataFields = new String[] {
                "fOP", "A0", "C"+nazwa, "D"+typOtwarcia
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            idAktywnegoPlikuKatalogu = int.Parse(wartoscPola('E'));
            return true;
        }

        /// <summary>
        /// Handle of the file or directory opened last. Files and directories share this field, so
        /// opening one replaces the other's handle. It starts at -1 and is not reset when the file
        /// or directory is closed.
        /// </summary>
        static int idAktywnegoPlikuKatalogu = -1;

        /// <summary>
        /// Closes the handle in idAktywnegoPlikuKatalogu with fCL. zapisPliku and the finally block
        /// of odczytPliku both call this.
        /// </summary>
        public static bool zamknieciePliku() {
            String[] dataFields = new String[] {
                "fCL", "E"+idAktywnegoPlikuKatalogu
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Closes a directory handle opened by otwarcieKatalogu, using fCD instead of fCL.
        /// </summary>
        public static bool zamkniecieKatalogu() {
            String[] dataFields = new String[] {
                "fCD", "E"+idAktywnegoPlikuKatalogu
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Progress of a file transfer, written here and readable from another thread.
        /// postepProcentowy is the percentage of the buffer length. przeslanychBajtow adds up bytes
        /// across transfers and is never reset here. opEnd is false while a transfer runs, and
        /// setting it to true cancels the transfer at the next block.
        /// </summary>
        public static volatile uint postepProcentowy = 0;
        public static volatile uint przeslanychBajtow = 0;
        public static volatile bool opEnd = false;

        /// <summary>
        /// Reads a device file under printer/ or taxi/ into the caller's buffer, whose length is
        /// the upper limit. It asks for blocks of up to 450 bytes with fRE and copies each at poz,
        /// until the buffer is full or a reply has no G field or an empty one. If the file is
        /// shorter, the rest of the buffer keeps its old content and true is still returned. Once
        /// the file is open, finally always closes it and sets opEnd.
        /// </summary>
        public static bool odczytPliku(String nazwaPliku, ref byte[] danePliku, bool naglowek) {
            postepProcentowy = 0;
            if (naglowek) nazwaPliku = "printer/" + nazwaPliku; else nazwaPliku = "taxi/" + nazwaPliku;
            if (!otwarciePliku(nazwaPliku, otworzPlikCzytanieZPliku)) { opEnd = true; return false; }
            uint poz = 0;
            postepProcentowy = 0;
            // Cleared only after the open succeeds, so from here on a cancel request from another
            // thread can stop the loop.
            opEnd = false;
            try {
                while (poz < danePliku.Length) {
                    // On cancel, the method waits 400 ms and then discards whatever has arrived.
                    // That way leftover bytes are not taken as the reply to the fCL that finally
                    // sends next.
                    if (opEnd) {
                        System.Threading.Thread.Sleep(400);
                        port.DiscardInBuffer();
                        return false;
                    }
                    String[] dataFields = new String[] {
                        "fRE", "E"+idAktywnegoPlikuKatalogu, "F"+450
                    };
                    SendSequenceEStx(dataFields);
                    if (!receiveSTX()) return false;
                    if (checkError()) return false;
                    string tmp = wartoscPola('G');
                    if (tmp != null) {
                        // The G field is hex text with two characters per byte, so 900 characters
                        // carry 450 bytes.
                        uint jest = (uint)tmp.Length / 2;
                        // SoapHexBinary.Parse turns the hex text into its byte values, which are
                        // copied to poz in the caller's buffer.
                        System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary sbin = System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse(tmp);
                        Array.Copy(sbin.Value, 0, danePliku, poz, jest);
                        loguj("dane=" + sbin.Value);
                        poz += jest;
                        przeslanychBajtow += jest;
                    }
                    // A missing or empty G field marks the end of the file and leaves the loop
                    // with true.
                    if (String.IsNullOrEmpty(tmp)) {
                        break;
                    }
                    // Integer percentage of the buffer filled. With a 1000-byte buffer and replies
                    // of 450, 450 and 100 bytes it goes 45, 90, 100, and the loop ends because poz
                    // reaches the length.
                    postepProcentowy = 100*poz / (uint)danePliku.Length;
                }
                return true;
            } finally {
                zamknieciePliku();
                opEnd = true;
            }
        }

        /// <summary>
        /// Writes a byte array to a device file under printer/ or taxi/. The whole array is first
        /// cut into hex blocks of at most 450 bytes. The file is then opened with
        /// otworzPlikOtworzUsunIDoZapisu, and each block is sent with fWR. The device reports the
        /// bytes it accepted in field F, which drives the progress. fSY and fCL follow the last
        /// block. An empty array gives no blocks: the file is opened, synced and closed with
        /// nothing written.
        /// </summary>
        public static bool zapisPliku(String nazwaPliku, byte[] danePliku, bool naglowek) {
            postepProcentowy = 0;
            if (naglowek) nazwaPliku = "printer/" + nazwaPliku; else nazwaPliku = "taxi/" + nazwaPliku;
            try {
                opEnd = false;
                const int DATA_SIZE = 450;
                int nbytes = DATA_SIZE;
                int offset = 0;

                List<String> blocks = new List<string>();
                while (offset < danePliku.Length) {
                    // The last block shrinks to what remains. For a 1000-byte array, offsets 0 and
                    // 450 give 450 bytes each, and offset 900 gives 100.
                    if (offset + nbytes > danePliku.Length)
                        nbytes = danePliku.Length - offset;
                    // BitConverter produces text like "0A-1F"; removing the dashes gives the plain
                    // uppercase hex that the G field carries.
                    string tmp = BitConverter.ToString(danePliku, offset, nbytes).Replace("-", String.Empty);
                    offset += nbytes;
                    blocks.Add(tmp);
                }
                if (!comm.otwarciePliku(nazwaPliku, otworzPlikOtworzUsunIDoZapisu)) return false;
                long jest = 0;
                for (int i = 0; i < blocks.Count; i++) {
                    // On cancellation the partly written file is closed and deleted by its full
                    // path (usunPlik would add "taxi/" again).
                    if (opEnd) {
                        zamknieciePliku();
                        SendSequenceEStx(new String[] { "fUL", "A0", "C" + nazwaPliku });
                        receiveSTX();
                        return false;
                    }
                    String[] dataFields = new String[] {
                        "fWR", "E"+idAktywnegoPlikuKatalogu, "G"+ blocks[i]
                    };
                    SendSequenceEStx(dataFields);
                    if (!comm.receiveSTX()) { zamknieciePliku(); return false; }
                    if (comm.checkError()) { zamknieciePliku(); return false; }
                    // Progress counts the bytes the device reports, not the block size. For
                    // example, 450 accepted out of 1000 gives 45 percent; the 100L keeps the
                    // product in 64 bits.
                    uint wszedl = uint.Parse(wartoscPola('F'));
                    jest += wszedl;
                    przeslanychBajtow += wszedl;
                    postepProcentowy = (uint)(100L * jest / danePliku.Length);
                    loguj("Zapisano: " + wszedl);
                }
                loguj("Synchronizacja");
                // The results of the sync and of the close are not used; true only means every
                // block was accepted without an error code.
                comm.wymusSynchronizacje();
                loguj("Zamykam plik");
                comm.zamknieciePliku();
                loguj("Koniec");
                return true;
            } finally {
                loguj("Koniec zapisu");
                opEnd = true;
            }
        }

        /// <summary>
        /// Sends fSY for the current handle. zapisPliku calls it after the last block and before
        /// closing.
        /// </summary>
        public static bool wymusSynchronizacje() {
            String[] dataFields = new String[] {
                "fSY", "E"+idAktywnegoPlikuKatalogu
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Reads field B of the fFS reply as a 64-bit number into ilosc. A reply without B makes
        /// Int64.Parse throw.
        /// </summary>
        public static bool sprawdzIloscWolnegoMiejsca(ref long ilosc) {
            String[] dataFields = new String[] {
                "fFS", "A0"
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            ilosc = Int64.Parse(wartoscPola('B'));
            return true;
        }

        //XXXXXXXXXXXXXXXXXXXXXXXXXXXX serwisowe fP...XXXXXXXXXXXXXXXXXXXXXXXXXXXXX
        public static bool zamontujSystem() {
            // fMO here and fUM below carry only A0. Success is judged, like the other file
            // commands, by an empty first reply field.
            String[] dataFields = new String[] {
                "fMO", "A0"
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        public static bool odmontujSystem() {
            String[] dataFields = new String[] {
                "fUM", "A0"
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Lists the taxi or printer directory. It opens the directory with fOD, then sends fRD
        /// repeatedly, each reply carrying one entry in field K that infoOpliku parses. Reading
        /// stops at the first entry with an empty name, and entries of size 0 are skipped. Entries
        /// are appended to the caller's list without clearing it. A failed reply returns false
        /// before fCD is sent.
        /// </summary>
        public static bool infooPlikach(ref List<infoOpliku> nazwy, bool naglowek) {
            String miejsce = "taxi";
            if (naglowek) miejsce = "printer";
            if (!otwarcieKatalogu(miejsce)) return false;
            while (true) {
                String[] dataFields = new String[] {
                    "fRD", "E"+idAktywnegoPlikuKatalogu
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                string tmp = wartoscPola('K');
                infoOpliku info = new infoOpliku(tmp);
                if (info.nazwa.Length == 0) {
                    break;
                }
                if (info.rozmiar != 0) nazwy.Add(info);
            }
            zamkniecieKatalogu();
            return true;
        }

        /// <summary>
        /// Sends fST for a path exactly as given and reports only whether the device answered
        /// without an error code.
        /// </summary>
        public static bool infoOPlikuLubKatalogu(String nazwa) {
            String[] dataFields = new String[] {
                "fST", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            string tmp = wartoscPola('K');
            return true;
        }

        /// <summary>
        /// Gets the size of a file under printer/ or taxi/ from fST. The first eight hex characters
        /// of field K are read as four bytes, most significant first. K starting with "0000012C"
        /// gives a=0, b=0, c=1, d=0x2C, so rozmiar = 256 + 44 = 300.
        /// </summary>
        public static bool rozmiarPliku(String nazwa, ref long rozmiar, bool naglowek) {
            if (naglowek) nazwa = "printer/" + nazwa; else nazwa = "taxi/" + nazwa;
            String[] dataFields = new String[] {
                "fST", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            string tmp = wartoscPola('K');
            long a = System.Convert.ToInt32(tmp.Substring(0, 2), 16);
            long b = System.Convert.ToInt32(tmp.Substring(2, 2), 16);
            long c = System.Convert.ToInt32(tmp.Substring(4, 2), 16);
            long d = System.Convert.ToInt32(tmp.Substring(6, 2), 16);
            rozmiar = (a << 24) + (b << 16) + (c << 8) + d;
            return true;
        }

        /// <summary>
        /// Deletes a file with fUL, always under taxi/. Names given with another directory prefix
        /// end up below taxi/.
        /// </summary>
        public static bool usunPlik(String nazwa) {
            nazwa = "taxi/" + nazwa;
            String[] dataFields = new String[] {
                "fUL", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Sends fCH with the path exactly as given, without the taxi/ or printer/ prefix that the
        /// file helpers add.
        /// </summary>
        public static bool zmianaKatalogu(String nazwa) {
            String[] dataFields = new String[] {
                "fCH", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Creates a directory with fMD, using the path exactly as given.
        /// </summary>
        public static bool utworzKatalog(String nazwa) {
            String[] dataFields = new String[] {
                "fMD", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Opens a directory with fOD and stores its handle from E in the same field that files
        /// use, so it replaces any file handle held there.
        /// </summary>
        public static bool otwarcieKatalogu(String nazwa) {
            String[] dataFields = new String[] {
                "fOD", "A0", "C" + nazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            idAktywnegoPlikuKatalogu = int.Parse(wartoscPola('E'));
            return true;
        }

        /// <summary>
        /// Renames a file inside taxi/ with fRN, sending the old path in C and the new one in J. It
        /// then sends fCD for whatever handle is current and ignores that result.
        /// </summary>
        public static bool zmianaNazwyPliku(String nazwa, String nowaNazwa) {
            String[] dataFields = new String[] {
                "fRN", "A0", "Ctaxi/" + nazwa, "Jtaxi/" + nowaNazwa
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            zamkniecieKatalogu();
            return true;
        }

        /// <summary>
        /// Returns field J of the SER reply as an integer, or -1 when the reply fails or has no J.
        /// </summary>
        public static int ostatniParagon() {
            String[] dataFields = new string[] {
                "SER"
            };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                string tmp = wartoscPola('J');
                if (tmp != null) return Int32.Parse(tmp);
            }
            return -1;
        }

        /// <summary>
        /// Returns field A of the RNR reply as an integer, or -1 when the reply fails or has no A.
        /// </summary>
        public static int nastepnyRaport() {
            String[] dataFields = new string[] {
                "RNR"
            };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                string tmp = wartoscPola('A');
                if (tmp != null) return Int32.Parse(tmp);
            }
            return -1;
        }

        public static bool raport(int typ, int przeznaczenie) {
            String[] dataFields = new String[] { "RRP", "I" + typ, "J" + przeznaczenie };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                return !checkError();
            }
            return false;
        }

        /// <summary>
        /// Reads status register 2 and splits it into flags: 0x01 kasaDrukuje, 0x02 brakPapieru,
        /// 0x04 awariaDrukarki, 0x08 skonczylSiePapier, 0x10 podniesionaGlowica, 0x100
        /// wydrukPrzerwanyPrzezUzytkownika. Status 0x09 sets kasaDrukuje and skonczylSiePapier. Bit
        /// 0x100 can be set only when the device's hex value has more than two digits. Returns
        /// false, with every flag false, when the status cannot be read.
        /// </summary>
        public static bool sprawdzTrwaWydruk() {
            kasaDrukuje = false;
            skonczylSiePapier = false;
            podniesionaGlowica = false;
            awariaDrukarki = false;
            brakPapieru = false;
            wydrukPrzerwanyPrzezUzytkownika = false;
            int status = byteStatusu(2);
            if (status != -1) {
                kasaDrukuje = (status & 0x01) > 0;
                skonczylSiePapier = (status & 0x08) > 0;
                podniesionaGlowica = (status & 0x10) > 0;
                awariaDrukarki = (status & 0x04) > 0;
                brakPapieru = (status & 0x02) > 0;
                wydrukPrzerwanyPrzezUzytkownika = (status & 0x100) > 0;
            }
            return status != -1;
        }

        /// <summary>
        /// Waits 700 ms, then polls the status every 50 ms until kasaDrukuje is false, and returns
        /// true. It returns false as soon as a status read fails. There is no overall limit, so the
        /// loop runs for as long as bit 0x01 stays set.
        /// </summary>
        public static bool czekajNaWydruk() {
            System.Threading.Thread.Sleep(700);
            while (true) {
                System.Threading.Thread.Sleep(50);
                if (!sprawdzTrwaWydruk()) return false;
                if (!kasaDrukuje) break;
            }
            return true;
        }

        private static int receiveSTXRaport(string filename) {
            try {
                Array.Clear(dane, 0, dane.Length);
                int retryCtr = 10;
                int readTotal = 0;
                while (retryCtr > 0) {
                    if (port.BytesToRead > 0) {
                        int read = portRead(dane, 0, port.BytesToRead);
                        readTotal += read;
                        System.IO.File.AppendAllText(filename, codePage.GetString(dane, 0, read));
                        retryCtr = 10;
                    } else retryCtr--;
                    System.Threading.Thread.Sleep(200);
                }
                if (readTotal == 0) bladPolaczenia = "Timeout odbierania";
                return readTotal;
            } catch (Exception e) {
                bladPolaczenia = e.Message;
                return -1;
            }
        }


        /// <summary>
        /// Sends the first iloscLiniiNaglowka lines with YHW, using headerLine.zwrocLinie as the
        /// data field. It returns false at the first reply that is one non-empty field, which is an
        /// error code; checkError also fetches that code's text. A reply that does not arrive does
        /// not stop the loop.
        /// </summary>
        public static bool zapisNaglowka(headerLine[] linie) {
            for (int a = 0; a < iloscLiniiNaglowka; a++) {
                String[] dataFields = new String[] {
                    "YHW", linie[a].zwrocLinie()
                };
                SendSequenceEStx(dataFields);
                if (receiveSTX()) {
                    if (polaDanych.Length == 1 && !String.IsNullOrEmpty(polaDanych[0])) return !checkError();
                } 
            }
            return true;
        }

        /// <summary>
        /// Sends six footer lines with YFW. Unlike the header, a missing reply or an error code
        /// stops at once with false.
        /// </summary>
        public static bool zapisStopki(headerLine[] linie) {
            for (int a = 0; a < 6; a++) {
                String[] dataFields = new String[] {
                    "YFW", linie[a].zwrocLinie()
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
            }
            return true;
        }


        /// <summary>
        /// Maps 0–15 to the ASCII codes of '0'–'9' and 'A'–'F'. For example, 11 + 55 = 66, which is
        /// 'B'.
        /// </summary>
        private static byte doHexa(byte xx) { if (xx <= 9) return (byte)(xx+48); else return (byte)(xx + 55); }

        /// <summary>
        /// Checks a given port directly, without the shared port or the framing helpers. It sends a
        /// 13-byte W frame with eight random hex digits and a one-byte XOR checksum, then expects a
        /// 16-byte reply whose second byte is 'w'. The port is opened here and closed in finally,
        /// so it must be passed in closed. Only the length and the 'w' byte of the reply are
        /// checked.
        /// </summary>
        public static bool testZlacza(System.IO.Ports.SerialPort port, ref string opisBledu) {
            try {
                byte[] tmp = new byte[16];
                tmp[0] = (byte)TelnelixSTXProtocol.STX;
                tmp[1] = (byte)'W';
                Random r = new Random();
                for (int i = 0; i < 8; i++) tmp[2 + i] = doHexa((byte)(r.Next() % 16));
                int j;
                int crc = 0;
                // XOR over STX, 'W' and the eight digits (indices 0–9). The low nibble is written
                // first and the high nibble second, each as a hex character, so crc 0x5A gives 'A'
                // and then '5'.
                for (j = 0; j <= 9; j++) crc ^= tmp[j];
                byte crchl = (byte)(crc & 0xf);
                tmp[j++] = doHexa(crchl);
                crchl = (byte)(crc >> 4);
                tmp[j++] = doHexa(crchl);
                tmp[j++] = (byte)TelnelixSTXProtocol.ETX;

                port.Open();
                port.DiscardInBuffer();
                if (logujTransmisje) logujTablice(tmp);
                port.Write(tmp, 0, 13);
                int retryCounter = 4;
                int offset = 0;
                bool czytaj;
                do {
                    retryCounter--;
                    // Appends whatever is already buffered into tmp at offset, then waits 500 ms
                    // before deciding whether to read again.
                    offset += port.Read(tmp, offset, port.BytesToRead);
                    System.Threading.Thread.Sleep(500);
                    // Because && binds tighter than ||, the loop continues while bytes are
                    // pending, or while retries remain and 16 bytes have not arrived. retryCounter
                    // runs 3, 2, 1, 0, -1, so without data there are at most five reads.
                    czytaj = port.BytesToRead > 0 || retryCounter >= 0 && offset != 16;
                } while (czytaj);
                if (logujTransmisje) logujTablice(tmp);
                if (offset == 0) {
                    opisBledu = "Brak odpowiedzi";
                    return false;
                }
                if (!(offset == 16)) {
                    opisBledu = "Niekompletne dane w odpowiedzi";
                    return false;
                }
                if (tmp[1] != (byte)'w') {
                    opisBledu = "Błędny identyfikator pakietu";
                    return false;
                }

                return true;
            } catch (Exception e) {
                opisBledu = e.Message;
                return false;
            } finally {
                if (port != null) if (port.IsOpen) port.Close();
            }
        }

        /// <summary>
        /// Builds and writes one frame: STX, the command counter as text, FS, the data fields
        /// joined by GS, four CRC bytes, ETX. The counter is encoded with Encoding.Default and the
        /// data with codePage. It never throws; failures only set bladPolaczenia, so it is the
        /// following receiveSTX that shows them.
        /// </summary>
        private static void SendSequenceEStx(String[] dataFields) {
            try {
                // A port nulled by zamknijPort after a receive failure is reopened here with the
                // last used name.
                if (port == null || !port.IsOpen) {
                    if (!otworzPort()) { bladPolaczenia = "Port nie istnieje lub został zamknięty"; return; }
                }
                if (port == null) { bladPolaczenia = "Port nie istnieje lub został zamknięty"; return; }
                // A null field list sends nothing, though a closed port has already been reopened
                // by then.
                if (dataFields == null) return;
                String[] commandFields = new String[] {
                    "" + commandID++
                };
                int ctr = 0;

                foreach (String commandField in commandFields) ctr += commandField.Length;
                // Room for every field plus one GS between fields. With the single counter field,
                // no GS is added.
                byte[] commandBytes = new byte[ctr + commandFields.Length - 1];
                ctr = 0;
                for (int i = 0; i < commandFields.Length; i++) {
                    String commandField = commandFields[i];
                    byte[] tmp = Encoding.Default.GetBytes(commandField);
                    Array.Copy(tmp, 0, commandBytes, ctr, tmp.Length);
                    ctr += tmp.Length;
                    if (i == commandFields.Length - 1) continue;
                    commandBytes[ctr++] = (byte)TelnelixSTXProtocol.GS;
                }
                ctr = 0;
                // The data array is sized from string lengths, which equal the byte counts because
                // cp852 is a single-byte code page.
                foreach (String dataField in dataFields) ctr += dataField.Length;
                int dataOffset = 0;
                byte[] dataBytes = new byte[ctr + dataFields.Length - 1];
                for (int i = 0; i < dataFields.Length; i++) {
                    String dataField = dataFields[i];
                    byte[] tmp = codePage.GetBytes(dataField);
                    Array.Copy(tmp, 0, dataBytes, dataOffset, tmp.Length);
                    dataOffset += tmp.Length;
                    if (i == dataFields.Length - 1) continue;
                    dataBytes[dataOffset++] = (byte)TelnelixSTXProtocol.GS;
                }

                // Adds seven bytes to the counter and data: STX, FS, four CRC bytes and ETX,
                // written as 1 + 2 + 4.
                byte[] frameBytes = new byte[commandBytes.Length + dataBytes.Length + 1 + 2 + 4];
                frameBytes[0] = (byte)TelnelixSTXProtocol.STX;
                dataOffset = 1;
                Array.Copy(commandBytes, 0, frameBytes, dataOffset, commandBytes.Length);
                dataOffset += commandBytes.Length;
                frameBytes[dataOffset++] = (byte)TelnelixSTXProtocol.FS;
                Array.Copy(dataBytes, 0, frameBytes, dataOffset, dataBytes.Length);

                // The CRC covers everything after STX up to the end of the data, which is the
                // frame minus STX, the four CRC bytes and ETX. Three counter bytes and ten data
                // bytes give a 20-byte frame and a 14-byte CRC input: counter, FS and data.
                byte[] crcBytes = new byte[frameBytes.Length - 6];
                Array.Copy(frameBytes, 1, crcBytes, 0, crcBytes.Length);
                byte[] crc = Crc16.ComputeChecksumBytes(crcBytes);
                frameBytes[frameBytes.Length - 5] = crc[0];
                frameBytes[frameBytes.Length - 4] = crc[1];
                frameBytes[frameBytes.Length - 3] = crc[2];
                frameBytes[frameBytes.Length - 2] = crc[3];
                frameBytes[frameBytes.Length - 1] = (byte)TelnelixSTXProtocol.ETX;
                portWrite(frameBytes, 0, frameBytes.Length);
            } catch (Exception e) {
                loguj(e.ToString());
                bladPolaczenia = e.Message;
            }
        }

        /// <summary>
        /// Shared 20000-byte receive buffer. receiveSTX and receiveSTXReport clear and fill it, and
        /// split and drukujKopieSTX parse it afterwards.
        /// </summary>
        static byte[] dane = new byte[20000];

        /// <summary>
        /// Code page used to encode outgoing data fields and to decode the text of period reports.
        /// </summary>
        public static Encoding codePage = Encoding.GetEncoding("cp852");

        /// <summary>
        /// Reads one reply into dane and stores its fields in polaDanych. Any failure, whether a
        /// read timeout, a missing STX or a missing ETX, closes and nulls the port, sets
        /// bladPolaczenia and returns false. The next SendSequenceEStx then reopens the port.
        /// </summary>
        private static bool receiveSTX() {
            if (port == null) {
                return false;
            }
            try {
                Array.Clear(dane, 0, dane.Length);
                // Up to 50 reads of at most 500 bytes, each appended at readTotal. Each port.Read
                // blocks up to ReadTimeout, so a silent device throws TimeoutException in the
                // first round and goes to the catch. The timeout message below applies only if
                // reads return no data.
                byte retryCtr = 50;
                int readTotal = 0;
                while (retryCtr-- > 0) {
                    readTotal += portRead(dane, readTotal, 500);
                    // The loop ends as soon as a read ends on ETX. A reply that arrives in pieces
                    // keeps the loop going, with a 5 ms pause between reads.
                    if (dane[readTotal - 1] == (byte)TelnelixSTXProtocol.ETX) break;
                    System.Threading.Thread.Sleep(5);
                }
                if (readTotal == 0) { bladPolaczenia = "Timeout odbierania"; return false; }
                if (dane[0] != (byte)TelnelixSTXProtocol.STX) throw new Exception("Brak STX w odpowiedzi");
                if (dane[readTotal - 1] != (byte)TelnelixSTXProtocol.ETX) throw new Exception("Brak ETX w odpowiedzi");
                polaDanych = split(dane);
                return true;
            } catch (Exception e) {
                zamknijPort();
                bladPolaczenia = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Scans back from the end of the buffer to the last ETX and drops it together with the
        /// four CRC bytes before it. It keeps only the text after the last FS, which drops STX and
        /// the counter, and splits that on GS. For example, STX "7" FS "A1" GS "B2" CRC ETX gives
        /// "A1" and "B2"; STX "7" FS CRC ETX gives one empty field.
        /// </summary>
        private static String[] split(byte[] buffer) {
            int i = buffer.Length - 1;
            while (i > 0 && buffer[i--] != (byte)TelnelixSTXProtocol.ETX)
                ;
            // After the scan, i points one byte before ETX, so i < 2 means there is no ETX or too
            // little data in front of it.
            if (i < 2) throw new Exception("Błędne dane w buforze STX");

            // The bytes were converted to Windows-1250 by portRead.
            String str = System.Text.Encoding.GetEncoding(1250).GetString(buffer, 0, i - 3);
            str = str.Substring(str.LastIndexOf((char)TelnelixSTXProtocol.FS) + 1);
            return str.Split(new char[] { (char)TelnelixSTXProtocol.GS });
        }

        /// <summary>
        /// Sends XTR and stores the device type (B), model (C) and firmware number (E) in the
        /// static fields, ignoring other fields. It returns true whenever a reply frame arrives,
        /// even one that carries an error code.
        /// </summary>
        public static bool polacz() {
            String[] dataFields = new String[1] {
                "XTR"
            };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                foreach (string s in split(dane)) {
                    if (string.IsNullOrEmpty(s)) continue;
                    switch (s[0]) { 
                        case 'B':
                            typPodlaczonejKasy = s.Substring(1);
                            break;
                        case 'C':
                            model = int.Parse(s.Substring(1));
                            break;
                        case 'E':
                            numerWersjiFirmware = int.Parse(s.Substring(1));
                            break;
                    }
                }
                return true;
            } else return false;
        }

        /// <summary>
        /// Returns field B of the FNR reply, or null when the reply fails or has no B.
        /// </summary>
        public static String numerUnikatowy() {
            String[] dataFields = new string[] {
                "FNR"
            };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                foreach (String s in split(dane)) {
                    if (s.StartsWith("B")) {
                        return s.Substring(1);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads status register numer with YSR and parses field S as hex, starting just after the
        /// first 'B' in its value. With no 'B', IndexOf gives -1 and the whole value is parsed. A
        /// value ending in "B0A", with no earlier 'B', gives 10. Returns -1 when no reply arrives
        /// or there is no S field.
        /// </summary>
        public static int byteStatusu(int numer) {
            SendSequenceEStx(new String[] { "YSR", "R"+numer });
            if (receiveSTX()) {
                String status = wartoscPola('S');
                if (status != null) return Convert.ToInt32(status.Substring(status.IndexOf('B') + 1), 16);
                else return -1;
            } else return -1;
        }

        /// <summary>
        /// Returns bit 0x01 of register 3. A failed read also returns false, with "Błąd połączenia"
        /// in bladPolaczenia; a successful read clears that text, so callers tell the two apart by
        /// bladPolaczenia.
        /// </summary>
        public static bool skasowanyRAM() {
            int s = byteStatusu(3);
            if (s == -1) { bladPolaczenia = "Błąd połączenia";  return false; }
            bladPolaczenia = "";
            return (s & 0x01) != 0;
        }

        /// <summary>
        /// True when bit 0x08 of register 6 is clear. A failed read returns false and sets
        /// bladPolaczenia, as in skasowanyRAM.
        /// </summary>
        public static bool fiskalna() {
            int s = byteStatusu(6);
            if (s == -1) { bladPolaczenia = "Błąd połączenia"; return false; }
            bladPolaczenia = "";
            return (s & 0x08) == 0;
        }

        /// <summary>
        /// Three-way result from register 6: -1 when the read fails, 0 when bit 0x04 is set, and 1
        /// when it is clear.
        /// </summary>
        public static int sprawdzTylkoOdczyt() {
            int s = byteStatusu(6);
            if (s == -1) return -1;
            if ((s & 0x4) != 0) return 0;
            else return 1;
        }

        /// <summary>
        /// Returns bit 0x08 of register 3, with the same failed-read handling as skasowanyRAM.
        /// </summary>
        public static bool zworaSerwisowa() {
            int s = byteStatusu(3);
            if (s == -1) { bladPolaczenia = "Błąd połączenia"; return false; }
            bladPolaczenia = "";
            return (s & 0x08) != 0;
        }

        /// <summary>
        /// Sends XCW with the time text in A. ReadTimeout is raised to 120 s for this one exchange
        /// and restored to timeout in finally. comm.port must exist before the call, because the
        /// timeout is set before SendSequenceEStx could create a port.
        /// </summary>
        public static bool ustawienieZegara(string czas, bool skasowanyRAM) {
            String[] dataFields = new String[] {
                "XCW", "A"+czas
            };
            try {
                comm.port.ReadTimeout = 120000;
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                return !checkError();
            } finally {
                comm.port.ReadTimeout = comm.timeout;
            }
        }

        /// <summary>
        /// Runs memory test typ with VMT. For testPamieciDane the result is the B field, placed in
        /// odpowiedz. If B is missing or empty, checkError fills bladPolaczenia and odpowiedz
        /// becomes empty, but true is still returned. Other types return true only when the error
        /// field is empty.
        /// </summary>
        public static bool testPamieci(int typ, ref string odpowiedz) {
            String[] dataFields = new String[] {
                "VMT", "A" + typ.ToString()
            };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (typ == testPamieciDane) {
                odpowiedz = wartoscPola('B');
                if (String.IsNullOrEmpty(odpowiedz)) {
                    checkError();
                    odpowiedz = "";
                }
                return true;
            } else return !checkError();
        }

        /// <summary>
        /// Puts field A of the XCR reply into zegar, which is null when A is missing. The error
        /// field is not checked.
        /// </summary>
        public static bool odczytZegara(ref string zegar) {
            SendSequenceEStx(new string[1] {
                "XCR"
            });
            if (!receiveSTX()) return false;
            zegar = comm.wartoscPola('A');
            return true;
        }

        /// <summary>
        /// Returns the raw A field of FTR. fiskalizacja sends this string back unchanged.
        /// </summary>
        public static bool odczytStawekVAT(ref String lancuchStawek) {
            String[] dataFields = new String[1] {
                "FTR"
            };
            SendSequenceEStx(dataFields);
            if (receiveSTX()) {
                lancuchStawek = wartoscPola('A');
                return true;
            } else return false;
        }

        /// <summary>
        /// Writes the VAT table with FTW. Slots A–G carry the given rates and H–O start as "?", all
        /// joined by RS into one field; stA 2300 makes the text begin "AA23,00". An exempt stR sets
        /// index 14 to "O=". A defined stR fills index nrStR + 6, and an undefined one leaves H–O
        /// as "?".
        /// </summary>
        public static bool zapisStawekVAT(int stA, int stB, int stC, int stD, int stE, int stF, int stG, int stR, int nrStR) {
            String[] dataFields = new String[] {
                "AA"+zwrocStawke(stA),  "B"+zwrocStawke(stB),  "C"+zwrocStawke(stC),  "D"+zwrocStawke(stD),  "E"+zwrocStawke(stE),  "F"+zwrocStawke(stF),  "G"+zwrocStawke(stG),  "H?",  "I?",  "J?",  "K?",  "L?",  "M?",  "N?",  "O?"
            };
            if (stR == stawkiPodatku.stawkaZwolniona) {
                dataFields[14] = "O=";
                nazwaStawkiRyczaltowej = "R";
            } else if (stR == stawkiPodatku.stawkaNiezdefiniowna) {
            } else {
                // Replaces the "?" in the chosen slot. For nrStR 2 this is index 8, so "I?"
                // becomes "I5,50" for stR 550, and nazwaStawkiRyczaltowej becomes "2R".
                dataFields[nrStR + 6] = dataFields[nrStR + 6].Replace("?", zwrocStawke(stR));
                nazwaStawkiRyczaltowej = (nrStR) + "R";
            }
            String[] df = new String[2] { "FTW", String.Join(RS.ToString(), dataFields) };
            SendSequenceEStx(df);
            if (!receiveSTX()) return false;
            return !checkError();
        }

        /// <summary>
        /// Maps the two special codes to "=" and "?". Other values are divided by 100 and shown
        /// with two decimals and a comma, so 800 gives "8,00". The Replace yields a comma even when
        /// the current culture writes a dot.
        /// </summary>
        private static string zwrocStawke(int w) {
            if (w == stawkiPodatku.stawkaZwolniona) return "=";
            else if (w == stawkiPodatku.stawkaNiezdefiniowna) return "?";
            else return string.Format("{0:0.00}", w / 100f).Replace('.', ',');
        }

        public static bool odczytNaglowka(headerLine[] linie) {
            for (int a = 1; a <= iloscLiniiNaglowka; a++) {
                String[] dataFields = new string[] { 
                    "YHR", "A" + a.ToString()
                };
                SendSequenceEStx(dataFields);
                if (receiveSTX()) {
                    linie[a - 1].ustawLinie(polaDanych);
                } else return false;
            }
            return true;
        }

        /// <summary>
        /// Reads six footer lines with YFR. A missing reply or an error code stops with false
        /// before that line is filled.
        /// </summary>
        public static bool odczytStopki(headerLine[] linie) {
            for (int a = 1; a <= 6; a++) {
                String[] dataFields = new string[] { 
                    "YFR", "A" + a.ToString()
                };
                SendSequenceEStx(dataFields);
                if (receiveSTX()) {
                    if (checkError()) return false;
                    linie[a - 1].ustawLinie(polaDanych);
                } else return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the current VAT string with FTR and sends it back unchanged in the A field of FFM,
        /// with a 120 s read timeout that finally restores. If the rates cannot be read, nothing is
        /// sent.
        /// </summary>
        public static bool fiskalizacja() {
            String wynik = "";
            if (odczytStawekVAT(ref wynik)) {
                try {
                    comm.port.ReadTimeout = 120 * 1000;
                    String[] dataFields = new String[] {
                        "FFM", "A"+wynik
                    };
                    SendSequenceEStx(dataFields);
                    if (!receiveSTX()) return false;
                    return !checkError();
                } finally {
                    comm.port.ReadTimeout = comm.timeout;
                }
            } else return false;
        }

        /// <summary>
        /// Fills nazwa and stawka from fields B and C of the ADR reply after the error check.
        /// </summary>
        public static bool odczytTowaru(int numer, ref string nazwa, ref string stawka) {
            String[] dataFields = new string[] { 
                    "ADR", "A" + numer.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                nazwa = wartoscPola('B');
                stawka = wartoscPola('C');
                return true;
            }
        }

        public static bool zapisTowaru(int numer, string nazwa, string stawka) {
            String[] dataFields = new string[] { 
                    "ADW", "A" + numer.ToString(), "B"+nazwa, "C"+stawka
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else return !checkError();
        }

        /// <summary>
        /// Sends ADW with only fields A and C, leaving out the B field that zapisTowaru sends.
        /// </summary>
        public static bool zapisTowaruBezNazwy(int numer, string stawka) {
            String[] dataFields = new string[] { 
                    "ADW", "A" + numer.ToString(),"C"+stawka
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else return !checkError();
        }

        public static bool kasowanieTowaru(int numer) {
            String[] dataFields = new string[] { 
                    "ADD", "A" + numer.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else return !checkError();
        }

        public static bool wylaczenieKasy() {
            String[] dataFields = new string[] { 
                    "VDO"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else return !checkError();
        }


        /// <summary>
        /// Builds the range field as "FE" plus the start values, RS, then "F" plus the end values.
        /// Each number is padded to two digits, and values of 100 or more print in full and
        /// lengthen the field.
        /// </summary>
        public static bool raportWgDat(int typ, int rok1, int miesiac1, int dzien1, int rok2, int miesiac2, int dzien2) {
            String zakres = string.Format("FE{0:00}{1:00}{2:00}", rok1, miesiac1, dzien1) + RS + string.Format("F{0:00}{1:00}{2:00}", rok2, miesiac2, dzien2);
            string[] df = new string[] { "RPR", "E" + typ.ToString(), zakres };
            return raportOkresowy(df);
        }

        public static bool raportWgNumerow(int typ, int numer1, int numer2) {
            // Numbers are padded to four digits, so 5 and 12 give "FC0005", RS, "D0012".
            String zakres = string.Format("FC{0:0000}", numer1) + RS + string.Format("D{0:0000}", numer2);
            string[] df = new string[] { "RPR", "E" + typ.ToString(), zakres };
            return raportOkresowy(df);
        }
        
        public static bool raportMiesieczny(int typ, int rok, int miesiac) {
            // Year and month are each padded to two digits after "FB".
            String zakres = "FB" + string.Format("{0:00}{1:00}", rok, miesiac);
            string[] df = new string[] { "RPR", "E" + typ.ToString(), zakres };
            return raportOkresowy(df);
        }

        /// <summary>
        /// Sends a period report request and collects its multi-frame answer. It discards old
        /// input, sends the request, waits for the first byte, and then receiveSTXReport writes all
        /// frames to a temporary file. The hex payloads of the frames are joined, decoded to bytes
        /// and turned into text with codePage in wyjscieRaportuOkresowego. finally deletes the
        /// temporary file and sets opEnd.
        /// </summary>
        private static bool raportOkresowy(string[] polaRozkazu) {
            port.DiscardInBuffer();
            SendSequenceEStx(polaRozkazu);
            System.Threading.Thread.Sleep(100);
            // The post-decrement leaves proby at -1 only when all five one-second waits passed
            // without a byte; data arriving in any round leaves it at 0 or more.
            int proby = 5;
            while (proby-- > 0 && port.BytesToRead == 0) System.Threading.Thread.Sleep(1000);
            if (proby < 0) { bladPolaczenia = "Brak odpowiedzi z kasy"; return false; }
            wyjscieRaportuOkresowego = "";
            string plikTymczasowy = System.IO.Path.GetTempFileName();
            try {
                System.Threading.Thread.Sleep(200);
                if (receiveSTXReport(plikTymczasowy)) {
                    // Each piece split on ETX holds one frame without its ETX, so the last field
                    // of each piece still ends with the four CRC characters.
                    String[] ramki = File.ReadAllText(plikTymczasowy).Split(new char[] { (char)TelnelixSTXProtocol.ETX });
                    String hex = "";
                    foreach (String ramka in ramki) {
                        String[] pola = ramka.Split(new char[] { (char)TelnelixSTXProtocol.GS });
                        foreach (String pole in pola) {
                            if (pole.StartsWith("H")) {
                                // The first field starting with H gives its hex text without the H
                                // and the four CRC characters. "HABCD" followed by four CRC
                                // characters adds "ABCD". The break skips the rest of that frame.
                                hex += pole.Substring(1, pole.Length - 5);
                                break;
                            }
                            // A field that begins with FS and is longer than one character is read
                            // as an error code, dropping FS and the last four characters. A
                            // non-empty code is looked up with checkError(string), and the whole
                            // report fails.
                            if (pole.StartsWith(((char)TelnelixSTXProtocol.FS).ToString())) {
                                if (pole.Length > 1) {
                                    String kodBledu = pole.Substring(1, pole.Length - 5);
                                    if (kodBledu != "") {
                                        checkError(kodBledu);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                    System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary sbin = System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary.Parse(hex);
                    wyjscieRaportuOkresowego += codePage.GetString(sbin.Value);
                    return true;
                }
                return false;
            } finally {
                opEnd = true;
                skasujPlik(plikTymczasowy, false);
            }
        }

        /// <summary>
        /// Frames are written to the file as they arrive. The last 50 bytes are kept so that the
        /// end of each frame can be checked. The stream is closed also if an exception is thrown.
        /// </summary>
        private static bool receiveSTXReport(string nazwaPliku) {
            FileStream plik = File.OpenWrite(nazwaPliku);
            List<byte> koncowka = new List<byte>();
            try {
                Array.Clear(dane, 0, dane.Length);
                // retryCtr counts 10 ms idle waits and is reset to 500 after every read, so
                // reception ends after about five seconds of silence or at the final frame.
                int retryCtr = 500;
                int readTotal = 0;
                int read = 0;
                while (retryCtr-- > 0) {
                    if (port.BytesToRead > 0) {
                        readTotal += read = portRead(dane, 0, port.BytesToRead);
                        plik.Write(dane, 0, read);
                        retryCtr = 500;
                        byte[] tmp = new byte[read];
                        Array.Copy(dane, tmp, read);
                        koncowka.AddRange(tmp);
                        if (koncowka.Count > 50) koncowka.RemoveRange(0, koncowka.Count - 50);
                        // When the data so far ends with ETX, the last frame in the 50-byte window
                        // is found from its last STX and split on GS. If fields 2 and 3 are equal,
                        // it is the final frame. A frame longer than 50 bytes has no STX in the
                        // window, and then only silence ends the loop.
                        if (koncowka[koncowka.Count - 1] == (byte)TelnelixSTXProtocol.ETX) {
                            bool koniec = false;
                            for (int i = koncowka.Count - 1; i >= 0; i--) {
                                if (koncowka[i] == (byte)TelnelixSTXProtocol.STX) {
                                    koncowka.RemoveRange(0, i);
                                    String ramka = "";
                                    foreach (byte b in koncowka) ramka += ((char)b).ToString();
                                    String[] pola = ramka.Split(new char[] { (char)TelnelixSTXProtocol.GS });
                                    if (pola[2] == pola[3]) {
                                        koniec = true;
                                        break;
                                    }
                                    break;
                                }
                            }
                            if (koniec) break;
                        }
                    } else {
                        System.Threading.Thread.Sleep(10);
                    }
                }
                plik.Close();
                if (readTotal == 0) { bladPolaczenia = "Timeout odbierania"; return false; }
                return true;
            } catch (Exception e) {
                plik.Close();
                bladPolaczenia = e.Message;
                return false;
            }
        }


        /// <summary>
        /// Puts field H of the BDR reply into wartosc after the error check.
        /// </summary>
        public static bool odczytRabatu(int numerRabatu, ref string wartosc) {
            String[] dataFields = new string[] { 
                    "BDR", "G" + numerRabatu.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                wartosc = wartoscPola('H');

                return true;
            }
        }

        /// <summary>
        /// The byte is sent as decimal text, so any value from 0 to 255 can be written.
        /// </summary>
        public static bool zapisRabatu(int numerRabatu, byte wartosc) {
            String[] dataFields = new string[] { 
                    "BDW", "G" + numerRabatu.ToString(), "H" + wartosc.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                return !checkError();
            }
        }

        /// <summary>
        /// Reads settings group a with BTR. Field a holds RS-separated entries of one key character
        /// followed by a value: ' ' sets rabatyDozwolone and '!' sets cenaUmowanaDozwolona, each
        /// true only for "1". The value " 1", RS, "!0" gives true and false. Other keys are
        /// ignored, and an empty entry makes s[0] throw.
        /// </summary>
        public static bool odczytUstawienRabatICena(ref bool rabatyDozwolone, ref bool cenaUmowanaDozwolona) {
            String[] dataFields = new string[] { 
                    "BTR", "a"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                String tmp = wartoscPola('a');
                if (tmp != null) {
                    foreach (string s in tmp.Split(RS)) {
                        char c = s[0];
                        Boolean value = s.Substring(1).Equals("1");
                        switch (c) { 
                            case ' ':
                                rabatyDozwolone = value;
                                break;
                            case '!':
                                cenaUmowanaDozwolona = value;
                                break;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Writes both flags in the same key format that odczytUstawienRabatICena reads, with
        /// values from Utils.getBool.
        /// </summary>
        public static bool zapisUstawienRabatICena(bool rabatyDozwolone, bool dozwolonaCenaUmowna) {
            String[] dataFields = new string[] { 
                    "BTW", "a "+TorbeRa.Utils.getBool(rabatyDozwolone)+RS+"!"+TorbeRa.Utils.getBool(dozwolonaCenaUmowna)
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                return !checkError();
            }
        }




        /// <summary>
        /// Returns the raw b field of the BTR reply, with its RS-separated entries left joined.
        /// </summary>
        public static bool odczytUstawienTaxi(ref string wartosc) {
            String[] dataFields = new string[] { 
                    "BTR", "b"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                wartosc = wartoscPola('b');
                return true;
            }
        }

        /// <summary>
        /// Writes group b as sub-values A to E joined by RS; numerTaksometru defaults to 1. The
        /// reply is not checked for an error code, so true only means that a reply arrived.
        /// </summary>
        public static bool zapisUstawienTaxi(string maksymalnaCenaUmowna, string domyslnaCenaUmowna, string domyslnyRabat, string nazwaKorporacji, int numerTaksometru = 1) {
            String[] dataFields = new string[] { 
                    "BTW", "bA" + maksymalnaCenaUmowna + RS + "B"+domyslnaCenaUmowna + RS + "C" + domyslnyRabat + RS + "D" + numerTaksometru + RS + "E" + nazwaKorporacji
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                return true;
            }
        }

        /// <summary>
        /// Reads fields C, B, D and E of the BLR reply without an error check. On an error reply
        /// those fields are missing, so every output becomes null.
        /// </summary>
        public static bool odczytTaksometru(int numerTaksometru, ref string numerRejestracyjny, ref string numerBoczny, ref string rodzajTaksometru, ref string numerPodlaczonegoTaksometru) {
            String[] dataFields = new string[] { 
                    "BLR", "A" + numerTaksometru.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                numerRejestracyjny = wartoscPola('C');
                numerBoczny = wartoscPola('B');
                rodzajTaksometru = wartoscPola('D');
                numerPodlaczonegoTaksometru = wartoscPola('E');
                return true;
            }
        }

        public static bool zapisTaksometru(int numerTaksometru, string numerRejestracyjny, string numerBoczny) {
            String[] dataFields = new string[] { 
                    "BLW", "A" + numerTaksometru.ToString(), "B"+numerBoczny, "C"+numerRejestracyjny
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                return !checkError();
            }
        }

        /// <summary>
        /// Fills nazwaWaluty and przelicznikWaluty from fields P and Q of the YCR reply after the
        /// error check.
        /// </summary>
        public static bool odczytWaluty(int numerWaluty, ref string nazwaWaluty, ref string przelicznikWaluty) {
            String[] dataFields = new string[] { 
                    "YCR", "O" + numerWaluty.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                nazwaWaluty = wartoscPola('P');
                przelicznikWaluty = wartoscPola('Q');
                return true;
            }
        }

        public static bool zapisWaluty(int numerWaluty, string nazwaWaluty, string przelicznikWaluty) {
            String[] dataFields = new string[] { 
                    "YCW", "O" + numerWaluty.ToString(), "P"+nazwaWaluty, "Q"+przelicznikWaluty
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                return !checkError();
            }
        }


        /// <summary>
        /// Collects settings as text entries that zapisUstawien can send back. For each key it
        /// reads XHR, YYR, YAR or BTR and stores a two-letter tag, the key and the value, so XHR
        /// key 'a' with value "1" becomes "xha1". BTR keeps every non-empty field, dropping a
        /// leading b. The YNR F field comes last as "id" plus value. A failed reply returns false
        /// and keeps the entries already added.
        /// </summary>
        public static bool odczytUstawien(ref List<String> listaUstawien) {
            foreach (char c in ustawieniaMelviriaEXHR) {
                String[] dataFields = new string[] { 
                    "XHR", ""+c
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                listaUstawien.Add("xh" + c + wartoscPola(c));
            }
            foreach (char c in ustawieniaMelviriaEYYR) {
                String[] dataFields = new string[] { 
                    "YYR", ""+c
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                listaUstawien.Add("yy" + c + wartoscPola(c));
            }
            foreach (char c in ustawieniaMelviriaEYAR) {
                String[] dataFields = new string[] { 
                    "YAR", ""+c
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                listaUstawien.Add("ya" + c + wartoscPola(c));
            }
            foreach (char c in ustawieniaMelviriaEBSR) {
                String[] dataFields = new string[] { 
                    "BTR", ""+c
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                foreach (string s in polaDanych) {
                    if (s != "") {
                        string tmp = s;
                        if (s.StartsWith("b"))
                            tmp = s.Substring(1);
                        listaUstawien.Add("bs" + c + tmp);
                    }
                }
            }
            {
                String[] dataFields = new string[] { 
                    "YNR"
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
                listaUstawien.Add("id" + wartoscPola('F'));
                
            }
            return true;
        }

        /// <summary>
        /// Replays entries made by odczytUstawien. The tag picks XHW, YYW, YAW or BTW, and the rest
        /// of the entry is sent as one field, so "xha1" sends XHW with "a1"; "id" sends YNW with F
        /// plus the rest. Errors reported by the device do not stop the loop: their texts are
        /// gathered and returned together in bladPolaczenia with false. A missing reply stops at
        /// once.
        /// </summary>
        public static bool zapisUstawien(List<String> ustawienia) {
            String opis = "";
            String[] dataFields = new string[] { 
            };
            foreach (string s in ustawienia) {
                if (string.IsNullOrEmpty(s)) continue;
                // The first two characters are the tag, so every entry must have at least two;
                // entries other than id need a third.
                String typ = s.Substring(0, 2);
                if (typ == "id") {
                    dataFields = new string[] { 
                    "YNW", "F"+s.Substring(2)
                };
                } else {
                    char c = s[2];
                    switch (typ) { 
                        case "xh":
                            dataFields = new string[] { 
                    "XHW", s.Substring(2)
                };
                            break;
                        case "yy":
                            dataFields = new string[] { 
                    "YYW", s.Substring(2)
                };
                            break;
                        case "ya":
                            dataFields = new string[] { 
                    "YAW", s.Substring(2)
                };
                            break;
                        case "bs":
                            dataFields = new string[] { 
                    "BTW", s.Substring(2)
                };
                            break;
                    }
                }
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError())
                    opis += bladPolaczenia + "\n";
            }
            if (!string.IsNullOrEmpty(opis)) {
                bladPolaczenia = opis;
                return false;
            } else
                return true;
        }


        

        /// <summary>
        /// Reads three groups in turn: YAR a, where key '!' sets drukujRownowartosc; YAR b, where
        /// key 'D' sets rownowartosc; and YYR b, where A sets nazwaWaluty and C sets dataPrzejscia.
        /// Any missing reply or error code stops with false.
        /// </summary>
        public static bool odczytUstawienWaluty(ref bool drukujRownowartosc, ref string rownowartosc, ref string nazwaWaluty, ref string kursWymiany, ref string dataPrzejscia, ref bool zerowanieLicznikow, ref bool przeliczanieCen) {
            String[] dataFields = new string[] { 
                    "YAR", "a"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;

                foreach (string st in wartoscPola('a').Split(RS)) {
                    if (st[0] == '!') drukujRownowartosc = st.Substring(1) == "1";
                }
                dataFields = new string[] { 
                    "YAR", "b"
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                else {
                    if (checkError()) return false;

                    foreach (string st in wartoscPola('b').Split(RS)) {
                        if (st[0] == 'D') rownowartosc = st.Substring(1);
                    }
                    dataFields = new string[] { 
                    "YYR", "b"
                };
                    SendSequenceEStx(dataFields);
                    if (!receiveSTX()) return false;
                    else {
                        if (checkError()) return false;

                        foreach (string st in wartoscPola('b').Split(RS)) {
                            if (st[0] == 'A') nazwaWaluty = st.Substring(1);
                            else if (st[0] == 'C') dataPrzejscia = st.Substring(1);
                        }
                        return true;
                    }
                }
            }
        }

        /// <summary>
        /// The entry text of group a comes from Utils.getBoolSettingValue with 32 and the flag.
        /// </summary>
        public static bool zapisUstawienResztyWaluty(bool resztaWWalucie) {
            String[] dataFields = new string[] { 
                    "YAW", "a"+ TorbeRa.Utils.getBoolSettingValue(32, resztaWWalucie)
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Reads key ' ' of group a without an error check. A reply without field a makes Split
        /// throw out of this method.
        /// </summary>
        public static bool odczytUstawienResztyWaluty(ref bool resztaWWalucie) {
            String[] dataFields = new string[] { 
                    "YAR", "a"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                foreach (string st in wartoscPola('a').Split(RS)) {
                    if (st[0] == ' ') resztaWWalucie = st.Substring(1) == "1";
                }
                return true;
            }
        }

        /// <summary>
        /// A null dataPrzejscia sends nothing and returns true. Otherwise the currency name and the
        /// date go into one YYW group b field.
        /// </summary>
        public static bool zapisUstawienZmianyWaluty(string nazwaWaluty, string dataPrzejscia) {
            if (dataPrzejscia != null) {
                String[] dataFields = new string[] { 
                    "YYW", "bA" + nazwaWaluty + RS + "C" + dataPrzejscia
                };
                SendSequenceEStx(dataFields);
                if (!receiveSTX()) return false;
                if (checkError()) return false;
            }
            return true;
        }

        /// <summary>
        /// Sends group a from Utils.getBoolSettingValue with 33, and group b with D, as two fields
        /// of one YAW request.
        /// </summary>
        public static bool zapisUstawienWalutyRownowartosc(bool drukujRownowartosc, string rownowartosc) {
            String[] dataFields = new string[] { 
                    "YAW", "a" + TorbeRa.Utils.getBoolSettingValue(33, drukujRownowartosc), "bD" + rownowartosc
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Writes the C sub-value of YYW group b with the fixed value shown.
        /// </summary>
        public static bool kasujDatePrzejscia() {
            String[] dataFields = new string[] { 
                    "YYW", "bC0000000000"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Reads keys B and C of group c without an error check. A reply without field c makes
        /// Split throw.
        /// </summary>
        public static bool odczytUstawienPrzegladu(ref string dataPrzejscia, ref string opis) {
            String[] dataFields = new string[] { 
                    "YYR", "c"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                foreach (string st in wartoscPola('c').Split(RS)) {
                    if (st[0] == 'B') dataPrzejscia = st.Substring(1);
                    else if (st[0] == 'C') opis = st.Substring(1);
                }
            return true;
        }

        public static bool zapisUstawienPrzegladu(string dataPrzejscia, string opis) {
            String[] dataFields = new string[] { 
                    "YYW", "cB" + dataPrzejscia + RS + "C" + opis
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                return !checkError();
        }


        /// <summary>
        /// Sends BTR b and scans every reply field, not only b, for ones starting with E or F. No
        /// error check is made.
        /// </summary>
        public static bool odczytUstawienLegalizacji(ref string dataPrzejscia, ref string opis) {
            String[] dataFields = new string[] { 
                    "BTR", "b"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                foreach (string st in polaDanych)
                    if (st != "") {
                        if (st[0] == 'E') dataPrzejscia = st.Substring(1);
                        else if (st[0] == 'F') opis = st.Substring(1);
                    }
                return true;
            }
        }

        public static bool zapisUstawienLegalizacji(string dataPrzejscia, string opis) {
            String[] dataFields = new string[] { 
                    "BTW", "bE" + dataPrzejscia + RS + "F" + opis
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                return !checkError();
        }

        public static bool kasowanieUstawienEkranu(int typTaksometru, int numerEkranu) {
            String[] dataFields = new string[] { 
                    "BSD", "I" + typTaksometru.ToString(), "J" + numerEkranu.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                return !checkError();
        }

        public static bool przywrocenieUstawienEkranu(int typTaksometru, int numerEkranu) {
            String[] dataFields = new string[] { 
                    "BSF", "I" + typTaksometru.ToString(), "J" + numerEkranu.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                return !checkError();
        }


        /// <summary>
        /// Fills rodzajPola from field L and nazwaPliku from field M after the error check. A
        /// missing L makes int.Parse throw.
        /// </summary>
        public static bool odczytUstawienEkranu(int typTaksometru, int numerEkranu, int numerPola, ref int rodzajPola, ref string nazwaPliku) {
            String[] dataFields = new string[] { 
                    "BFR", "I" + typTaksometru.ToString(), "J" + numerEkranu.ToString(), "K"+numerPola.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else {
                if (checkError()) return false;
                rodzajPola = int.Parse(wartoscPola('L'));
                nazwaPliku = wartoscPola('M');
                return true;
            }
        }

        /// <summary>
        /// The M field with nazwaPliku is sent only when rodzajPola is 16.
        /// </summary>
        public static bool zapisUstawienEkranu(int typTaksometru, int numerEkranu, int numerPola, int rodzajPola, string nazwaPliku) {
            String[] dataFields;
            if (rodzajPola != 16) dataFields = new string[] { 
                    "BFW", "I" + typTaksometru.ToString(), "J" + numerEkranu.ToString(), "K"+numerPola.ToString(), "L"+rodzajPola.ToString()
                };
            else
                dataFields = new string[] { 
                    "BFW", "I" + typTaksometru.ToString(), "J" + numerEkranu.ToString(), "K"+numerPola.ToString(), "L"+rodzajPola.ToString(), "M"+nazwaPliku
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Sends LPC. A B field other than empty or "0" is an error code, looked up with
        /// opisBleduSTX into opisBledu, and the method still returns true; the result only tells
        /// whether the exchange succeeded.
        /// </summary>
        public static bool testParagonu(ref string opisBledu) {
            String[] dataFields = new string[] { 
                    "LPC"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            else
                if (checkError()) return false;
            String b = wartoscPola('B');
            if (!String.IsNullOrEmpty(b)) if (b!="0") opisBledu = opisBleduSTX(b);
            return true;
        }

        /// <summary>
        /// Puts field N of the YPR reply into nazwa after the error check.
        /// </summary>
        public static bool odczytPlatnosci(int numer, ref string nazwa) {
            String[] dataFields = new string[] { 
                    "YPR", "M" + numer.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            nazwa = wartoscPola('N');
            return true;
        }

        public static bool zapisPlatnosci(int numer, string nazwa) {
            String[] dataFields = new string[] { 
                    "YPW", "M" + numer.ToString(), "N" + nazwa
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Writes the default payment number as the H sub-value of group b with YAW.
        /// </summary>
        public static bool zapisDomyslnejPlatnosci(int numerPlatnosci) {
            String[] dataFields = new string[] { 
                    "YAW", "bH" + numerPlatnosci.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Reads key H from YAR group b. Every H entry is parsed, so the last one wins.
        /// </summary>
        public static bool odczytDomyslnejPlatnosci(ref int numerDomyslnejPlatnosci) {
            String[] dataFields = new string[] { 
                    "YAR", "b"
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            foreach (string st in wartoscPola('b').Split(RS)) {
                if (st[0] == 'H') numerDomyslnejPlatnosci = int.Parse(st.Substring(1));
            }
            return true;
        }

        /// <summary>
        /// Sends a driver record with CDW in fields A to D.
        /// </summary>
        public static bool zapisKierowcy(int numerKierowcy, string nazwa, string haslo, int numerRodzaju) {
            String[] dataFields = new string[] { 
                    "CDW", "A" + numerKierowcy.ToString(), "B" + nazwa, "C" + haslo, "D" + numerRodzaju.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        public static bool kasowanieKierowcy(int numerKierowcy) {
            String[] dataFields = new string[] { 
                    "CDD", "A" + numerKierowcy.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Reads a driver with CDR. Error code 400 is accepted: the outputs become an empty name
        /// and password with rodzaj 1, and true is returned. Any other error gives false. A
        /// successful reply without D makes int.Parse throw.
        /// </summary>
        public static bool odczytKierowcy(int numerKierowcy, ref string nazwa, ref string haslo, ref int numerRodzaju) {
            String[] dataFields = new string[] { 
                    "CDR", "A" + numerKierowcy.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) {
                if (numerBledu != 400) return false;
                nazwa = "";
                haslo = "";
                numerRodzaju = 1;
                return true;
            }
            nazwa = wartoscPola('B');
            haslo = wartoscPola('C');
            numerRodzaju = int.Parse(wartoscPola('D'));
            return true;
        }

        /// <summary>
        /// Fills nazwa, uprawnienia and maxymalnyRabat from fields F, G and J of the CKR reply
        /// after the error check.
        /// </summary>
        public static bool odczytRodzaju(int numerRodzaju, ref string nazwa, ref string uprawnienia, ref string maxymalnyRabat) {
            String[] dataFields = new string[] { 
                    "CKR", "D" + numerRodzaju.ToString()
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            nazwa = wartoscPola('F');
            uprawnienia = wartoscPola('G');
            maxymalnyRabat = wartoscPola('J');
            return true;
        }

        public static bool zapisRodzaju(int numerRodzaju, string nazwa, string uprawnienia, string maxymalnyRabat) {
            String[] dataFields = new string[] { 
                    "CKW", "D" + numerRodzaju.ToString(), "F" + nazwa, "G" + uprawnienia, "J" + maxymalnyRabat
                };
            SendSequenceEStx(dataFields);
            if (!receiveSTX()) return false;
            if (checkError()) return false;
            return true;
        }

        /// <summary>
        /// Keys that odczytUstawien reads with XHR; each key gives one "xh" entry.
        /// </summary>
        private static char[] ustawieniaMelviriaEXHR = {'a', 'b', 'f', 'g', 'k', 'D'};

        private static char[] ustawieniaMelviriaEYYR = { 'a', 'c' };

        private static char[] ustawieniaMelviriaEYAR = { 'a', 'b' };

        /// <summary>
        /// Keys that odczytUstawien reads with BTR; each reply can add several "bs" entries, one
        /// for every non-empty field.
        /// </summary>
        private static char[] ustawieniaMelviriaEBSR = { 'a', 'b' };
    }
}
