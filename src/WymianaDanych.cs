/*
 * Copies settings between a connected cash register and text files in the program folder, and
 * packs those files into a zip archive or restores them from one. The constructor builds one row
 * per element. The element index t ties together elementy, pliki, the status row and the matching
 * case in both pOdczyt_Click and pZapis_Click, so these must stay in step. Each case either calls
 * a comm method or sends raw ESC commands on comm.port, depending on comm.kasaMelviriaE. Both
 * handlers run on the UI thread, share przerwij with pZamknij_Click for aborting, and restore the
 * buttons in a finally block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

namespace TorbeRa
{
    /// <summary>
    /// form to exchange data with cash register
    /// tool whitch allow for example read/write data from/to file to/from cash register
    /// </summary>
    public class WymianaDanych : Form
    {
        /// <summary>
        /// ASCII control codes used by the raw serial exchanges. The register answers a command
        /// with ACK before data is sent, and the currency writes treat NAK as a refusal. Every raw
        /// command in this class starts with ESC in bufor[0], followed by one command byte.
        /// </summary>
        const byte ACK = 6;
        const byte NAK = 21;
        const byte ESC = 27;
        /// <summary>
        /// checkboxes for select elements to read
        /// </summary>
        System.Windows.Forms.CheckBox[] doOdczytu;
        /// <summary>
        /// names of elements to read
        /// </summary>
        string[] elementy;
        /// <summary>
        /// names of files to read
        /// </summary>
        string[] pliki;
        /// <summary>
        /// operation status
        /// </summary>
        System.Windows.Forms.Label[] status;
        /// <summary>
        /// Read and write buttons. Both are disabled while either operation runs, so the two
        /// handlers never overlap. Each handler enables them again in its finally block.
        /// </summary>
        private Button pOdczyt;
        private Button pZapis;
        /// <summary>
        /// main form
        /// </summary>
        tetasw parent;
        /// <summary>
        /// The caption of this button doubles as the busy indicator. pZamknij_Click closes the form
        /// only when the text is exactly "&amp;Zamknij", and both handlers put that text back when
        /// they finish.
        /// </summary>
        private Button pZamknij;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Master checkbox. Its CheckedChanged handler copies its state to every row checkbox,
        /// including disabled rows.
        /// </summary>
        private CheckBox cZaznaczOdznacz;
        /// <summary>
        /// used when breake reading or writing data
        /// </summary>
        bool przerwij = false;
        /// <summary>
        /// The archive buttons work only with local files and never talk to the register.
        /// </summary>
        private Button bOdczytZArchiwum;
        private Button bZapisDoArchiwum;
        /// <summary>
        /// Holds container-owned components for Dispose. InitializeComponent below never assigns
        /// it, so it stays null.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// konstruktor
        /// </summary>
        public WymianaDanych(tetasw par)
        {
            // InitializeComponent must run first so the fixed controls exist before the
            // per-element rows are added to Controls below.
            InitializeComponent();
            // Setting Owner keeps this dialog tied to the main form. The same reference is kept in
            // parent, which pZapis_Click and the raw helpers use for version, printing, mode and
            // jumper queries.
            Owner = parent = par;
            // Display names of the elements. The position of each entry is the case number used in
            // both the read and write switches, and also the index into pliki, doOdczytu and
            // status.
            elementy = new string[] {
                "Nagłówek",//0
                "Numery rejestracyjne",//1
                "Stawki PTU",//2
                "Stawki PTU towarów",//3
                "Rabaty",//4
                "Opcje rabat/cena umowana",//5
                "Opcja Wprowadzanie kwoty",//6
                "Dodatkowe linie",//7
                "Waluty",//8
                "Ustawienia ogólne",//9
                "Ustawienia ekranów",//10
                "Nagłówek graficzny",//11
                "Pliki graficzne ekranów",//12
                "Płatności",//13
                "Kierowcy",//14
                "Rodzaje kierowców",//15
                "Data przeglądu/legalizacji"//16
                };
            // File names that match elementy by index. They are relative names, so every read,
            // write, delete and archive operation resolves them against the current working
            // directory.
            pliki = new string[]{
                "naglowek.txt",//0
                "numery.txt",//1
                "vat.txt",//2
                "stawki.txt",//3
                "rabat.txt",//4
                "opcje.txt",//5
                "cenau.txt",//6
                "dodatki.txt",//7
                "waluty.txt",//8
                "ustawE.txt",//9
                "ekranyE.txt",//10
                "nagGrE.txt",//11
                "plikiGrE.txt",//12
                "platnosci.txt",//13
                "kierowcy.txt",//14
                "rodzaje.txt",//15
                "daty.txt"};//16
            //tworzy kontrolki do wyboru danych do odczytu
            doOdczytu = new CheckBox[elementy.Length];
            status = new Label[elementy.Length];
            // Builds one row per element: the checkbox at y = 35 * t + 50, and the file-name and
            // status labels at 35 * t + 60. For t = 2 that gives 120 and 130 pixels. Every
            // checkbox starts checked; WymianaDanych_Load may then restore saved choices.
            for (int t = 0; t < elementy.Length; t++)
            {
                doOdczytu[t] = new CheckBox();
                doOdczytu[t].Text = elementy[t];
                doOdczytu[t].Checked = true;
                doOdczytu[t].Font = new Font("Times New Roman", 10F);
                doOdczytu[t].Location = new Point(15, 35 * t + 50);
                doOdczytu[t].Size = new Size(200, 35);
                this.Controls.Add(doOdczytu[t]);
                //wersja melviria e
                if (!comm.kasaMelviriaE && t>=9)
                    doOdczytu[t].Enabled = false;
                // Rows 9 and above can be used only when comm.kasaMelviriaE is set, and row 6 only
                // when it is not. Both handlers skip disabled rows, so these settings decide which
                // cases can ever run.
                if (comm.kasaMelviriaE && t == 6)
                    doOdczytu[t].Enabled = false;
                //nazwy plików
                Label lFile = new Label();
                // This label only displays the file name in parentheses and has no other link to
                // the file.
                lFile.Text = "(" + pliki[t] + ")";
                lFile.Font = new Font("Times New Roman", 10F);
                lFile.Location = new Point(220, 35 * t + 60);
                lFile.Size = new Size(100, 35);
                this.Controls.Add(lFile);
                //wersja melviria e
                if (!comm.kasaMelviriaE && t >= 9)
                    lFile.Enabled = false;
                if (comm.kasaMelviriaE && t == 6)
                    lFile.Enabled = false;
                //statusy
                status[t] = new Label();
                // Each status starts as a red question mark. The handlers reset every row to a
                // question mark when they start, and wpisz replaces the text as each element runs.
                status[t].Text = "       ?";
                status[t].Font = new Font("Times New Roman", 10F);
                status[t].ForeColor = Color.Red;
                status[t].Location = new Point(380, 35 * t + 60);
                status[t].Size = new Size(300, 35);
                this.Controls.Add(status[t]);
                //wersja melviria e
                if (!comm.kasaMelviriaE && t >= 9)
                    status[t].Enabled = false;
                if (comm.kasaMelviriaE && t == 6)
                    status[t].Enabled = false;
            }
        }

        /// <summary>
        /// form closing button
        /// break read or write operation if pressed when operation in progress
        /// </summary>
        private void pZamknij_Click(object sender, EventArgs e)
        {
            // The caption is the only state this checks. While a handler runs the caption reads
            // "&Przerwij", so a click at that point requests an abort instead of closing the form.
            if (pZamknij.Text == "&Zamknij")
                Close();//close if reading or writing not in progress
            else
            {
                // This click is delivered only while a running read or write is pumping messages,
                // such as through Application.DoEvents in the file-transfer loops or while a
                // message box is open. The running handler notices the flag at its next check.
                przerwij = true;//set to break operation
                pZamknij.Text = "Czekaj...";//set waiting capture
                // Repaints the new caption at once, because the running handler may not return to
                // the message loop for some time.
                Application.DoEvents();//refresh form
            }
        }
        /// <summary>
        /// zwraca ciągi 1 lub 0 na podstawie wartości bool
        /// </summary>
        string getBool(bool c)
        {
            // Turns one checkbox state into the digit stored in the registry string built by
            // zapamietajDane.
            return (c) ? "1" : "0";
        }
        /// <summary>
        /// zapisuje do rejestru informacje o zaznaczonych elementach do odczytu
        /// </summary>
        void zapamietajDane()
        {
            // Appends one digit plus a separator per row, so rows that are checked, unchecked,
            // checked give "1|0|1|". The trailing separator leaves an empty last part, which
            // WymianaDanych_Load skips.
            string s = "";
            for (int t = 0; t < doOdczytu.Length; t++)
                s += getBool(doOdczytu[t].Checked) + "|";
            // Stored under the key "wymiana", which WymianaDanych_Load reads back when the form
            // opens.
            rejestr.zapisRejestru("wymiana", s);
        }
        /// <summary>
        /// reading data from file from kasa
        /// </summary>
        private void pOdczyt_Click(object sender, EventArgs e)
        {
            // Reads each checked, enabled element from the register and writes its file. The byte
            // counter t is enough for the 17 elements. tk is a scratch writer that most cases open
            // and close for their output file.
            byte t;
            TextWriter tk;
            try
            {
                // Cleared at the start so that an abort request left over from an earlier run
                // cannot stop this one immediately.
                przerwij = false;//reset break flag
                // The selection is saved before any register traffic, so it is kept even if the
                // run is aborted or fails.
                zapamietajDane();
                pOdczyt.Enabled = pZapis.Enabled = false;//block reading and writing options
                pZamknij.Text = "&Przerwij";//operation can be abort - pressed close button
                string wynik = "";
                // Resets every status row, including disabled and unchecked ones, so that only the
                // rows handled in this run show a new result.
                foreach (Label ls in status)
                    ls.Text = "      ?";
                //wykonanie operacji
                for (t = 0; t < elementy.Length; t++)
                {
                    // Unchecked and disabled rows are skipped, and continue moves straight to the
                    // next element.
                    if (!doOdczytu[t].Checked || !doOdczytu[t].Enabled) continue;
                    // Each case sets its own status text. Inside the switch, break ends only the
                    // current element and the loop goes on, and continue also moves to the next
                    // element. A return ends the whole read and leaves the cleanup to the finally
                    // block.
                    switch (t)
                    {
                        case 0:
                            // Every case tests the abort flag first, so an abort takes effect
                            // between elements. It also takes effect inside the loops that test
                            // the flag again.
                            if (przerwij) return;//przerwano operacje
                            wpisz(t, "Odczyt...");
                            // Update forces the status text to paint now, because the handler
                            // blocks the UI thread until the exchange ends. The 100 ms sleep then
                            // runs before the register is queried. The same three steps open
                            // almost every case.
                            Update();
                            Thread.Sleep(100);
                            bool naglowekOk = false;
                            // Without comm.kasaMelviriaE, the header is read with raw serial
                            // commands in odczytNaglowka. Otherwise comm.odczytNaglowka fills
                            // comm.iloscLiniiNaglowka headerLine objects, which are then written
                            // out one after another.
                            if (!comm.kasaMelviriaE)
                                naglowekOk = odczytNaglowka(pliki[t]);
                            else
                            {
                                // Every slot gets a headerLine before the call and before getLine
                                // is used on it, so neither step meets a null entry.
                                headerLine[] naglowekL = new headerLine[comm.iloscLiniiNaglowka];
                                for (int i = 0; i < naglowekL.Length; i++)
                                    naglowekL[i] = new headerLine();
                                //zapisuje do pliku nagłówka
                                if (!comm.odczytNaglowka(naglowekL))
                                    naglowekOk = false;
                                else
                                {
                                    naglowekOk = true;
                                    try
                                    {
                                        // The file is overwritten (append is false) using
                                        // comm.codePage. Each getLine result is written with
                                        // Write, which adds no separator between lines.
                                        using (StreamWriter tn = new StreamWriter(pliki[t], false, comm.codePage))
                                        {
                                            for (int i = 0; i < naglowekL.Length; i++)
                                                tn.Write(naglowekL[i].getLine());
                                            tn.Close();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        blad("Błąd zapisu pliku:\n" + ex.Message);
                                        naglowekOk = false;
                                    }
                                }
                            }
                            // A failed header marks the row as an error and continues with the
                            // next element. When the file write failed, blad has already shown the
                            // reason.
                            if (!naglowekOk)
                            {
                                wpisz(t, "Błąd");
                                continue;
                            }
                            wpisz(t, "Odczyt OK");
                            break;
                        case 1:
                            if (przerwij) return;//przerwano operacje
                            wynik = "";
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                // usunPlik deletes any old copy and clears its read-only flag
                                // first, so the StreamWriter below can create the file afresh.
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                // Without comm.kasaMelviriaE, an odczytTaksometrow object supplies
                                // matching arrays of registration and side numbers, and a status
                                // of 0 is treated as failure.
                                if (!comm.kasaMelviriaE)
                                {
                                    odczytTaksometrow taksometry = new odczytTaksometrow();
                                    if (taksometry.status == 0)
                                    {
                                        // The writer is already open at this point, so it is
                                        // closed before continue leaves the case. The file is left
                                        // empty.
                                        tk.Close();
                                        wpisz(t, "Błąd");
                                        continue;
                                    }
                                    // Writes one line per entry: registration number, a tab, then
                                    // side number. pZapis_Click case 1 splits the lines on the tab
                                    // in the same order.
                                    for (int i = 0; i < taksometry.numeryRejestracyjne.Length; i++)
                                        wynik += taksometry.numeryRejestracyjne[i].Text + "\t" + taksometry.numeryBoczne[i].Text + "\r\n";
                                }
                                else
                                {
                                    string nrRejestracyjny = "";
                                    string nrBoczny = "";
                                    string nic = "";
                                    string nic2 = "";
                                    // Queries slots 1 to 200 one at a time and keeps only the
                                    // slots for which comm.odczytTaksometru returns true. A slot
                                    // that fails is left out of the file instead of stopping the
                                    // read.
                                    for (int i = 0; i < 200; i++)
                                    {
                                        if (comm.odczytTaksometru(i + 1, ref nrRejestracyjny, ref nrBoczny, ref nic, ref nic2))
                                            wynik += nrRejestracyjny + "\t" + nrBoczny + "\r\n";
                                    }
                                }
                                // WriteLine adds one more line break after the last entry, so the
                                // file ends with a blank line.
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                // Any exception, including a file error, is shown in a message
                                // box, and the loop moves on to the next element.
                                blad(ee.Message);
                            }
                            break;
                        case 2:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);

                                // The fields of the new object are read straight after
                                // construction, so the object already carries the result. An stA
                                // of -1 is taken as failure.
                                odczytStawekVAT stawki = new odczytStawekVAT();

                                if (stawki.stA == -1)
                                {
                                    wpisz(t, "Błąd");
                                    continue;
                                }
                                // Nine tab-separated fields: the eight rates A to G and R, then
                                // nrStR. Both zapisStawekVAT and the comm.zapisStawekVAT branch of
                                // write case 2 expect this layout.
                                wynik = stawki.stA + "\t" + stawki.stB + "\t" + stawki.stC + "\t" + stawki.stD + "\t" + stawki.stE + "\t" + stawki.stF + "\t" + stawki.stG + "\t" + stawki.stR + "\t" + stawki.nrStR;

                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 3:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                // Index 0 is unused, so goods numbers 1 to 12 match the array
                                // positions. The loop runs j from 1 to 12.
                                string[] towary = new string[13];
                                byte numerStawki = 255;
                                string naz = "";
                                string nazwastawki = "";
                                for (byte j = 1; j < towary.Length; j++)
                                {
                                    // odczytPozycji returns 255 on any failure. The break here
                                    // leaves only the for loop, so the check after the loop is
                                    // needed to leave the case as well.
                                    numerStawki = odczytPozycji(j, ref naz, ref nazwastawki);
                                    if (numerStawki == 255)
                                    {
                                        wpisz(t, "Błąd");
                                        break;
                                    }
                                    // With comm.kasaMelviriaE, odczytPozycji reports a named rate
                                    // as 8, so the name is saved instead of the number. Write case
                                    // 3 turns a saved "8" into comm.nazwaStawkiRyczaltowej.
                                    if (comm.kasaMelviriaE && numerStawki == 8)
                                        towary[j] = naz + "\t" + nazwastawki;
                                    else
                                        towary[j] = naz + "\t" + numerStawki;
                                }
                                if (numerStawki == 255) break;
                                // Twelve lines joined with "\n". Together with the line break that
                                // WriteLine adds, splitting the file on '\n' gives 13 parts, which
                                // is the count pZapis_Click case 3 checks for.
                                wynik = towary[1] + "\n" + towary[2] + "\n" + towary[3] + "\n" + towary[4] + "\n" + towary[5] + "\n" + towary[6] + "\n" + towary[7] + "\n" + towary[8] + "\n" + towary[9] + "\n" + towary[10] + "\n" + towary[11] + "\n" + towary[12];

                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 4:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                odczytRabatow rabaty = new odczytRabatow();
                                // A first discount of 255 is taken as a failed read.
                                if (rabaty.rabaty[0] == 255)
                                {
                                    wpisz(t, "Błąd");
                                    continue;
                                }
                                wynik = rabaty.rabaty[0] + "\t" + rabaty.rabaty[1] + "\t" + rabaty.rabaty[2] + "\t" + rabaty.rabaty[3] + "\t" + rabaty.rabaty[4];
                                // Five discount values are saved with comm.kasaMelviriaE and ten
                                // without it. On the comm path, zapisRabatow writes at most the
                                // first five back.
                                if (!comm.kasaMelviriaE)
                                    wynik += "\t" + rabaty.rabaty[5] + "\t" + rabaty.rabaty[6] + "\t" + rabaty.rabaty[7] + "\t" + rabaty.rabaty[8] + "\t" + rabaty.rabaty[9];
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 5:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                rabatICenaOdczyt opcjeKonf = new rabatICenaOdczyt();
                                // An opcjaCena of 255 marks failure. The four saved fields are, in
                                // order, the opcje fields that zapisOpcji reads back.
                                if (opcjeKonf.opcjaCena == 255)
                                {
                                    wpisz(t, "Błąd");
                                    continue;
                                }
                                wynik = opcjeKonf.opcjaRabat + "\t" + opcjeKonf.opcjaCena + "\t" + opcjeKonf.bajt2 + "\t" + opcjeKonf.bajt3;
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 6:
                            if (przerwij) return;//przerwano operacje
                            // Row 6 is already disabled when comm.kasaMelviriaE is set, so this
                            // skip is a second guard for the same condition.
                            if (comm.kasaMelviriaE)
                                continue;
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                byte zwiekszczas;
                                byte wypr;
                                // wprowadzanie returns the first value and passes the other two
                                // through out parameters. A return value of 255 means failure.
                                byte a = wprowadzanie(out zwiekszczas, out wypr);
                                if (a == 255)
                                {
                                    wpisz(t, "Błąd");
                                    continue;
                                }
                                wynik = a + "\t" + zwiekszczas + "\t" + wypr;
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                tk.WriteLine(wynik);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 7:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                // dodatek fills ten bytes, but only the first nine are saved.
                                // Write case 7 requires exactly nine codes on a line.
                                byte[] dodatki = new byte[10];
                                if (!comm.kasaMelviriaE)
                                {
                                    if (!dodatek(dodatki))
                                    {
                                        wpisz(t, "Błąd");
                                        continue;
                                    }
                                    wynik = dodatki[0] + "\t" + dodatki[1] + "\t" + dodatki[2] + "\t" + dodatki[3] + "\t" + dodatki[4] + "\t" + dodatki[5] + "\t" + dodatki[6] + "\t" + dodatki[7] + "\t" + dodatki[8];
                                    // This path does not call usunPlik first. Opening with append
                                    // set to false replaces the old contents anyway.
                                    tk = new StreamWriter(pliki[t], false, comm.codePage);
                                    tk.WriteLine(wynik);
                                    tk.Close();
                                }
                                else
                                {
                                    // With comm.kasaMelviriaE, the six footer lines are kept in
                                    // headerLine objects and saved with getLine, the same way as
                                    // the header.
                                    headerLine[] stopkaL = new headerLine[6];
                                    for (int i = 0; i < stopkaL.Length; i++)
                                        stopkaL[i] = new headerLine();

                                    if (comm.odczytStopki(stopkaL))
                                    {
                                        usunPlik(pliki[t]);
                                        try
                                        {
                                            using (StreamWriter tn = new StreamWriter(pliki[t], false, comm.codePage))
                                            {
                                                for (int i = 0; i < stopkaL.Length; i++)
                                                    tn.Write(stopkaL[i].getLine());
                                                tn.Close();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            blad("Błąd zapisu pliku:\n" + ex.Message);
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        wpisz(t, "Błąd");
                                        continue;
                                    }
                                }
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 8:
                            if (przerwij) return;//przerwano operacje
                            // Without comm.kasaMelviriaE, currency data needs a
                            // parent.wersjaProgramu() of at least 3. Below that, return ends the
                            // entire read, so later elements are not read; the finally block still
                            // restores the buttons.
                            if (!comm.kasaMelviriaE)
                                if (parent.wersjaProgramu() < 3)
                                {
                                    blad("Niedostępne dla tej wersji kasy");
                                    wpisz(t, "Błąd");
                                    return;
                                }
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);
                                string wyn = "";
                                if (!comm.kasaMelviriaE)
                                {
                                    // The three objects are built with parent and their fields are
                                    // used straight away. The file gets the change date line, the
                                    // name line, an "A" line with the equivalent flag and currency
                                    // number, and a "Z" line with two name and rate pairs
                                    // separated by '|'.
                                    Waluta wal = new Waluta(parent);
                                    wyn = wal.dataZmianyWaluty + "\n" + wal.nazwaWaluty;
                                    rownowartosc rwn = new rownowartosc(parent);
                                    wyn += "\nA" + rwn.drukujRownowartosc + "|" + rwn.numerWaluty;
                                    kursyWalut kurs = new kursyWalut(parent);
                                    wyn += "\nZ" + kurs.strnazwa1 + "|" + kurs.strkurs1 + "|" + kurs.strnazwa2 + "|" + kurs.strkurs2;
                                }
                                else
                                {
                                    string kursjpln = "";
                                    string nazwaWaluty = "";
                                    bool drukujRownowartosc = false;
                                    bool naAutomat = false;
                                    bool programPodaje = false;
                                    string dataWaluta = "";
                                    string przelicznik = "";
                                    // On success the file holds a date line, the name line, an "E"
                                    // line with the equivalent flag and converter, an "R" line,
                                    // and eight "W" lines. The write path picks these apart by
                                    // their first letter.
                                    if (comm.odczytUstawienWaluty(ref drukujRownowartosc, ref przelicznik, ref nazwaWaluty, ref kursjpln, ref dataWaluta, ref naAutomat, ref programPodaje))
                                    {
                                        // dataWaluta is read as five two-digit fields: year,
                                        // month, day, hour and minute. The year gets 2000 added
                                        // and is reduced with % 100 again below, so the saved line
                                        // keeps the same ten-digit form. int.Parse throws on
                                        // non-digits, and the catch reports the error.
                                        int rok = 2000 + int.Parse(dataWaluta.Substring(0, 2));
                                        int miesiac = int.Parse(dataWaluta.Substring(2, 2));
                                        int dzien = int.Parse(dataWaluta.Substring(4, 2));
                                        int godzina = int.Parse(dataWaluta.Substring(6, 2));
                                        int minuta = int.Parse(dataWaluta.Substring(8, 2));
                                        wyn += string.Format("{0:00}{1:00}{2:00}{3:00}{4:00}\n{5}\n", rok % 100, miesiac, dzien, godzina, minuta, nazwaWaluty);
                                        wyn += "E" + (drukujRownowartosc ? "1" : "0") + "|" + przelicznik + "\n";
                                        bool tylkoNaZadaniem = false;
                                        comm.odczytUstawienResztyWaluty(ref tylkoNaZadaniem);
                                        wyn += "R" + (tylkoNaZadaniem ? "1" : "0") + "\n";
                                        // The register numbers its slots 1 to 8, but the file
                                        // writes them as W0 to W7. Write case 8 adds 1 back.
                                        for (int i = 0; i < 8; i++)
                                        {
                                            string nazwa = "";
                                            string kurs = "";
                                            if (!comm.odczytWaluty(i + 1, ref nazwa, ref kurs))
                                            {
                                                // The writer is closed before throwing so the file
                                                // handle is released. The catch below only shows the
                                                // message.
                                                tk.Close();
                                                throw new Exception("Błąd odczytu waluty numer " + (i + 1).ToString());
                                            }
                                            wyn += "W" + i + "|" + nazwa + "|" + kurs + "\n";
                                        }
                                    }
                                    else
                                    {
                                        tk.Close();
                                        throw new Exception("Błąd odczytu ustawień:\n" + comm.bladPolaczenia);
                                    }
                                }
                                tk.WriteLine(wyn);

                                tk.Close();

                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ee)
                            {
                                blad(ee.Message);
                            }
                            break;
                        case 9:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                // The settings come from comm.odczytUstawien as a list and are
                                // written one per line with "\n". Write case 9 splits them again
                                // on '\n'.
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                List<string> linie = new List<string>();
                                if (!comm.odczytUstawien(ref linie))
                                {
                                    tk.Close();
                                    blad("Błąd:\n" + comm.bladPolaczenia);
                                    break;
                                }
                                string wyn = "";
                                foreach (string s in linie)
                                    wyn += s + "\n";
                                tk.Write(wyn);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 10:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                bool ok = false;
                                string wyn = "";
                                // Reads displays 1 to 3, each with ustawieniaEkranow.ILOSC_POL
                                // rows, always passing 1 as the first argument. Each line is
                                // display|row|nr|text, the four fields that write case 10 parses.
                                for (int nrWyswietlacza = 1; nrWyswietlacza <= 3; nrWyswietlacza++)
                                {
                                    if (przerwij) return;//przerwano operacje
                                    for (int wiersz = 1; wiersz <= ustawieniaEkranow.ILOSC_POL; wiersz++)
                                    {
                                        int nr = 0;
                                        string linia = "";
                                        ok = comm.odczytUstawienEkranu(1, nrWyswietlacza, wiersz, ref nr, ref linia);
                                        if (!ok)
                                        {
                                            tk.Close();
                                            throw new Exception("Błąd odczytu ustawień ekranu:\n" + comm.bladPolaczenia);
                                        }
                                        wyn += nrWyswietlacza + "|" + wiersz + "|" + nr + "|" + linia + "\n";
                                    }
                                }
                                tk.Write(wyn);
                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 11:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                try
                                {
                                    usunPlik(pliki[t]);
                                    tk = new StreamWriter(pliki[t], false, comm.codePage);

                                    // Mounting is paired with odmontujSystem in the finally block
                                    // below. That block runs on every exit, including the returns
                                    // on abort and on a failed file list.
                                    comm.zamontujSystem();//zamontowanie katalogu
                                    comm.utworzKatalog("printer");//upewnienie się że w katalogu printer są wszystkie pliki
                                    List<infoOpliku> nazwyPlikow = new List<infoOpliku>();
                                    // The true argument is also passed to odczytPliku below. Case
                                    // 12 passes false in both places.
                                    if (!comm.infooPlikach(ref nazwyPlikow, true))
                                    {
                                        tk.Close();
                                        blad("Błąd pobierania nazw plików\n" + comm.bladPolaczenia);
                                        return;
                                    }
                                    // razem totals the sizes of all listed files so progress can
                                    // be shown across the whole batch. The list of names itself is
                                    // saved to nagGrE.txt, one name per line.
                                    long razem = 0;
                                    string wyn = "";
                                    foreach (infoOpliku ino in nazwyPlikow)
                                    {
                                        wyn += ino.nazwa + "\n";
                                        razem += ino.rozmiar;
                                    }
                                    tk.Write(wyn);
                                    tk.Close();
                                    // The shared byte counter is reset once before the batch and
                                    // not between files, so the percentage below covers the whole
                                    // batch.
                                    comm.przeslanychBajtow = 0;
                                    //wczytuje kolejne pliki
                                    bool wystapilBlad = false;

                                    for (int numerPliku = 0; numerPliku < nazwyPlikow.Count; numerPliku++)
                                    {
                                        if (przerwij)
                                            return;//przerwano operacje
                                        //odczyt pliku z kasy
                                        byte[] danePliku = new byte[nazwyPlikow[numerPliku].rozmiar];
                                        bool odczytOk = false;
                                        comm.opEnd = false;
                                        // Each file is read on a worker thread so this thread can
                                        // keep pumping messages and showing progress. The lambda
                                        // captures numerPliku and danePliku. These do not change
                                        // while it runs, because the loop waits for the thread to
                                        // finish before moving on.
                                        Thread watek = new Thread(() =>
                                        {
                                            odczytOk = comm.odczytPliku(nazwyPlikow[numerPliku].nazwa, ref danePliku, true);
                                        });
                                        watek.Start();
                                        // Polls every 100 ms. Setting comm.opEnd is how an abort
                                        // reaches the worker, so the loop keeps waiting until
                                        // IsAlive turns false.
                                        while (watek.IsAlive)
                                        {
                                            if (przerwij)
                                                comm.opEnd = true;//przerywa odczyt, wątek kończy się sam
                                            // The percentage is the shared byte counter over the
                                            // batch total. For example, 4500 bytes of a 9000-byte
                                            // batch gives 100 * 4500 / 9000 = 50.
                                            wpisz(t, "Odczyt pliku " + (numerPliku + 1) + " z " + nazwyPlikow.Count + " (" + (100 * comm.przeslanychBajtow / razem) + "%)");
                                            Application.DoEvents();
                                            Thread.Sleep(100);
                                        }
                                        if (przerwij)
                                            return;//przerwano operacje
                                        if (!odczytOk)
                                        {
                                            wpisz(t, "Błąd");
                                            blad("Błąd odczytu pliku:\n" + comm.bladPolaczenia);
                                            wystapilBlad = true;
                                            break;
                                        }
                                        //zapisuje plik
                                        File.WriteAllBytes(nazwyPlikow[numerPliku].nazwa, danePliku);
                                    }//next file
                                    // A failed file has already shown an error. break then leaves
                                    // the switch, and the finally block below still unmounts.
                                    if (wystapilBlad) break;
                                    wpisz(t, "Odczyt OK");
                                }
                                catch (Exception ex)
                                {
                                    // The full exception text is logged and shown, while the
                                    // simpler cases show only the message.
                                    comm.loguj(ex.ToString());
                                    blad("Błąd odczytu:\n" + ex.ToString());
                                }
                                finally
                                {
                                    // comm.opEnd is left true on every exit from this case, the
                                    // same value an abort sets.
                                    comm.opEnd = true;
                                    comm.odmontujSystem();
                                }
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 12:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);

                                try
                                {
                                    usunPlik(pliki[t]);
                                    tk = new StreamWriter(pliki[t], false, comm.codePage);

                                    comm.zamontujSystem();//zamontowanie katalogu
                                    // Same flow as case 11, but for the "taxi" directory. It
                                    // passes false to infooPlikach and odczytPliku and saves the
                                    // list of names to plikiGrE.txt.
                                    comm.utworzKatalog("taxi");//upewnienie się że w katalogu taxi są wszystkie pliki

                                    List<infoOpliku> nazwyPlikow = new List<infoOpliku>();
                                    if (!comm.infooPlikach(ref nazwyPlikow, false))
                                    {
                                        tk.Close();
                                        blad("Błąd pobierania nazw plików\n" + comm.bladPolaczenia);
                                        return;
                                    }
                                    //odczytuje pliki
                                    long razem = 0;
                                    string wyn = "";
                                    foreach (infoOpliku ino in nazwyPlikow)
                                    {
                                        wyn += ino.nazwa + "\n";
                                        razem += ino.rozmiar;
                                    }
                                    tk.Write(wyn);
                                    tk.Close();
                                    bool wystapilBlad = false;
                                    comm.przeslanychBajtow = 0;
                                    for (int numerPliku = 0; numerPliku < nazwyPlikow.Count; numerPliku++)
                                    {
                                        if (przerwij)
                                            return;//przerwano operacje
                                        //odczyt pliku z kasy
                                        byte[] danePliku = new byte[nazwyPlikow[numerPliku].rozmiar];
                                        bool odczytOk = false;
                                        comm.opEnd = false;
                                        Thread watek = new Thread(() =>
                                        {
                                            odczytOk = comm.odczytPliku(nazwyPlikow[numerPliku].nazwa, ref danePliku, false);
                                        });
                                        watek.Start();
                                        while (watek.IsAlive)
                                        {
                                            if (przerwij)
                                                comm.opEnd = true;//przerywa odczyt, wątek kończy się sam
                                            wpisz(t, "Odczyt pliku " + (numerPliku + 1) + " z " + nazwyPlikow.Count + " (" + (100 * comm.przeslanychBajtow / razem) + "%)");
                                            Application.DoEvents();
                                            Thread.Sleep(100);
                                        }
                                        if (przerwij)
                                            return;//przerwano operacje
                                        if (!odczytOk)
                                        {
                                            wpisz(t, "Błąd");
                                            blad("Błąd odczytu pliku:\n" + comm.bladPolaczenia);
                                            wystapilBlad = true;
                                            break;
                                        }
                                        //zapisuje plik
                                        File.WriteAllBytes(nazwyPlikow[numerPliku].nazwa, danePliku);
                                    }//next file
                                    if (wystapilBlad) break;
                                    wpisz(t, "Odczyt OK");
                                }
                                catch (Exception ex)
                                {
                                    comm.loguj(ex.ToString());
                                    blad("Błąd odczytu:\n" + ex.ToString());
                                }
                                finally
                                {
                                    comm.opEnd = true;
                                    comm.odmontujSystem();
                                }
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 13:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                string wyn = "";
                                string nazwa = "";
                                // Saves payments 2 to platnosci.ILOSCPLATNOSCI, one name per line,
                                // then the default payment number as the last line. Write case 13
                                // reads the default from the last line and the names from the
                                // lines before it.
                                for (int nrPlatnosci = 2; nrPlatnosci <= platnosci.ILOSCPLATNOSCI; nrPlatnosci++)
                                {
                                    if (!comm.odczytPlatnosci(nrPlatnosci, ref nazwa))
                                        throw new Exception("Bład:\n" + comm.bladPolaczenia);
                                    wyn += nazwa + "\n";
                                }
                                int domyslna = 1;
                                if (!comm.odczytDomyslnejPlatnosci(ref domyslna))
                                    throw new Exception("Bład:\n" + comm.bladPolaczenia);
                                wyn += domyslna + "\n";//zapisuje bajt płatności domyślnej
                                tk.Write(wyn);

                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 14://kierowcy
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                string wyn = "";
                                // Saves ten drivers, each as name, password and kind number
                                // separated by tabs. On the write path, line n of the file goes to
                                // driver n.
                                for (int nrKierowcy = 1; nrKierowcy <= 10; nrKierowcy++)
                                {
                                    string nazwa = "";
                                    string haslo = "";
                                    int numerRodzaju = 0;
                                    if (!comm.odczytKierowcy(nrKierowcy, ref nazwa, ref haslo, ref numerRodzaju))
                                        throw new Exception("Błąd:\n" + comm.bladPolaczenia);
                                    wyn += nazwa + "\t" + haslo + "\t" + numerRodzaju + "\n";
                                }
                                tk.Write(wyn);

                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 15://rodzaje kierowców
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                string wyn = "";
                                // Saves kinds 1 to rodzajeKierowcow.ILOSCRODZAJOW, each as name,
                                // permissions and maximum discount separated by tabs. On the write
                                // path, line n goes to kind n.
                                for (int i = 1; i <= rodzajeKierowcow.ILOSCRODZAJOW; i++)
                                {
                                    string nazwa = "";
                                    string uprawnienia = "";
                                    string maxRabat = "";
                                    if (!comm.odczytRodzaju(i, ref nazwa, ref uprawnienia, ref maxRabat))
                                        throw new Exception("Błąd:\n" + comm.bladPolaczenia);
                                    wyn += nazwa + "\t" + uprawnienia + "\t" + maxRabat + "\n";
                                }
                                tk.Write(wyn);

                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                        case 16://daty przeglądu/legalizacji
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(t, "Odczyt...");
                                Update();
                                Thread.Sleep(100);
                                usunPlik(pliki[t]);
                                tk = new StreamWriter(pliki[t], false, comm.codePage);

                                // Builds two lines, the review first and the legalization second,
                                // each as date, a tab and description. Write case 16 accepts only
                                // this two-line, two-field form.
                                string wyn = "";
                                string data = ""; string opis = "";
                                //odczyt przeglądu
                                if (comm.odczytUstawienPrzegladu(ref data, ref opis))
                                    wyn += data + "\t" + opis + "\n";
                                else
                                {
                                    // On failure the writer is closed and break ends the case, so
                                    // the file is left empty.
                                    tk.Close();
                                    blad("Błąd: " + comm.bladPolaczenia);
                                    break;
                                }
                                //odczyt legalizacji
                                if (comm.odczytUstawienLegalizacji(ref data, ref opis))
                                    wyn += data + "\t" + opis + "\n";
                                else
                                {
                                    tk.Close();
                                    blad("Błąd: " + comm.bladPolaczenia);
                                    break;
                                }

                                tk.Write(wyn);

                                tk.Close();
                                wpisz(t, "Odczyt OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(t, "Błąd");
                                blad(ex.Message);
                                continue;
                            }
                            break;
                    }//case
                }
            }
            finally
            {
                // Runs on every exit from the loop, including the abort returns, so the buttons
                // and caption are always restored.
                pOdczyt.Enabled = pZapis.Enabled = true;//unblock reading and writing options
                pZamknij.Text = "&Zamknij";//close mark
                // The abort message appears only after the cleanup, and przerwij is cleared so the
                // next run starts fresh.
                if (przerwij) blad("Odczyt został przerwany");
                przerwij = false;
            }
        }
        /// <summary>
        /// writing data from file to kasa
        /// </summary>
        private void pZapis_Click(object sender, EventArgs e)
        {
            // Sends the file of each checked, enabled element to the register. linia, j, tk and f
            // are scratch variables that several cases reuse.
            string linia;
            int j;
            StreamReader tk;
            FileInfo f;
            try
            {
                przerwij = false;
                pOdczyt.Enabled = pZapis.Enabled = false;//prevent taking control over form controls
                pZamknij.Text = "&Przerwij";//set information that process can be break
                //zapamiętuje
                zapamietajDane();
                linia = "";
                //zapis
                int i;
                j = 0;
                foreach (Label ls in status)
                    ls.Text = "       ?";

                for (i = 0; i < elementy.Length; i++)
                {
                    // Checked before every element: when parent.skasowanyRAM(true) returns true,
                    // the whole write stops at once.
                    if (parent.skasowanyRAM(true)) return;//sprawdza czy autoryzacja nie kazała mi się zamknąć
                    //sparwdza czy kasa drukuje
                    if (parent.wydrukTrwa())
                    {
                        // If the register is printing, the prompt appears on the previous row's
                        // status (row 0 for the first element) while parent.czekajNaWydruk waits.
                        // The earlier text is then put back. For i = 3 the message appears on row
                        // 2.
                        int poprzedni = i > 0 ? i - 1 : 0;
                        string ss = status[poprzedni].Text;
                        wpisz(poprzedni, "Zakończ wydruk");
                        Update();
                        Thread.Sleep(500);
                        parent.czekajNaWydruk();
                        wpisz(poprzedni, ss);
                    }
                    if (i >= elementy.Length || !doOdczytu[i].Checked) continue;
                    if (!doOdczytu[i].Enabled) continue;
                    switch (i)
                    {
                        case 0:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            // A missing file only sets the status. The loop then goes on, so the
                            // other elements are still written.
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            // Raw path: collects the lines that start with "$" into tab[1] to
                            // tab[4], each with the "$" removed and padded or cut to 40 characters
                            // by uzupelnij. Other lines, such as the "#" lines written by
                            // odczytNaglowka, are ignored.
                            if (!comm.kasaMelviriaE)
                            {
                                byte ll = 1;
                                string[] tab = new string[10];
                                tk = new StreamReader(pliki[i], comm.codePage);
                                while ((linia = tk.ReadLine()) != null)
                                {

                                    if (linia.StartsWith("$"))
                                    {
                                        // A "$" line shorter than 10 characters shows an error and
                                        // stops reading. ll is then below 5, so the row reports
                                        // "Błąd pliku".
                                        if (linia.Length < 10)
                                        {
                                            blad("Błąd danych w pliku!");
                                            break;
                                        }
                                        tab[ll] = linia.Substring(1);
                                        tab[ll] = uzupelnij(tab[ll], 40);
                                        ll++;
                                    }
                                    // Reading stops after the fourth header line. ll is then 5,
                                    // the only value accepted below.
                                    if (ll > 4) break;
                                }
                                tk.Close();
                                if (ll != 5)
                                {
                                    wpisz(i, "Błąd pliku");
                                    break;
                                }
                                // The fourth line must contain "NIP"; otherwise nothing is sent.
                                if (tab[4].IndexOf("NIP") < 0)
                                {
                                    blad("Brak słowa NIP w ostatniej linii!");
                                    wpisz(i, "Błąd danych");
                                    break;
                                }
                                Thread.Sleep(500);
                                if (!zapisNaglowka(tab))
                                {
                                    wpisz(i, "Błąd zapisu");
                                    break;
                                }
                            }
                            else
                            {
                                // Each "$" line is placed by the number in its first tab field, so
                                // "$3\t..." goes to slot 2. A line whose first field is not a
                                // number keeps its running position instead. The exception is the
                                // fourth "$" line, which goes to slot 5 when its first field
                                // starts with "NIP".
                                headerLine[] naglowekL = new headerLine[comm.iloscLiniiNaglowka];
                                for (int l = 0; l < naglowekL.Length; l++)
                                    naglowekL[l] = new headerLine();
                                //odczyt z pliku
                                try
                                {
                                    int m = 0;
                                    string s = "";
                                    using (StreamReader tn = new StreamReader(pliki[i], comm.codePage))
                                    {
                                        while (!tn.EndOfStream)
                                        {
                                            string linia2 = tn.ReadLine();
                                            if (linia2.StartsWith("#"))
                                                s += linia2 + "\r\n";
                                            else
                                                if (linia2.StartsWith("$"))
                                            {
                                                string[] pola = linia2.Substring(1).Split('\t');
                                                int nr = m++;
                                                try
                                                {
                                                    nr = int.Parse(pola[0]) - 1;
                                                }
                                                catch
                                                {
                                                    if (m == 4 && pola[0].Trim().StartsWith("NIP"))
                                                        //jest to ostatnia linia więc taki wypadek trzeba uwzględnić
                                                        nr = 5;
                                                }
                                                // A line number outside the slot range throws, and
                                                // the catch below reports it as a file read error
                                                // before the case ends.
                                                naglowekL[nr].setLine(pola);
                                            }
                                        }
                                        tn.Close();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    blad("Błąd odczytu pliku:\n" + ex.Message);
                                    break;
                                }
                                // Slot 5 must hold the NIP line, whether it got there by its
                                // number or by the fallback above.
                                if (naglowekL[5].getLine().IndexOf("NIP") < 0)
                                {
                                    blad("Brak słowa NIP w ostatniej linii!");
                                    wpisz(i, "Błąd danych");
                                    break;
                                }
                                if (comm.zapisNaglowka(naglowekL))
                                {
                                    //zapisano dobrze
                                }
                                else
                                {
                                    blad("Błąd zapisu nagłówka:\n" + comm.bladPolaczenia);
                                    wpisz(i, "Błąd");
                                    break;
                                }
                            }
                            wpisz(i, "Zapis OK");
                            break;
                        case 1:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            j = 0;
                            string[] tabel = new string[200];
                            while ((linia = tk.ReadLine()) != null)
                            {
                                tabel[j] = linia;
                                j++;
                                if (j >= tabel.Length) break;
                            }
                            tk.Close();
                            // Fewer than 8 lines is rejected on both paths, because
                            // zapisTaksometrow always sends eight entries. At most 200 lines are
                            // kept.
                            if (j < 8)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            if (!comm.kasaMelviriaE)
                            {
                                if (!zapisTaksometrow(tabel))
                                {
                                    wpisz(i, "Błąd zapisu");
                                    break;
                                }
                            }
                            else
                            {
                                // Line k goes to slot k + 1. Empty lines are skipped without
                                // shifting the later lines, so the slot always follows the line's
                                // position. Every used line needs a tab, because dane[1] is read.
                                for (int k = 0; k < tabel.Length && k < 200; k++)
                                {
                                    if (string.IsNullOrEmpty(tabel[k])) continue;
                                    string[] dane = tabel[k].Split(new char[] { '\t' });
                                    string nrRejestracyjny = dane[0];
                                    string nrBoczny = dane[1].Trim();
                                    if (!comm.zapisTaksometru(k + 1, nrRejestracyjny, nrBoczny))
                                    {
                                        MessageBox.Show(this, "Błąd zapisu taksometru numer " + (k + 1), "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        break;
                                    }
                                }
                            }
                            wpisz(i, "Zapis OK");
                            break;
                        case 2:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            linia = tk.ReadLine();
                            tk.Close();
                            if (linia == null)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            // The raw path checks and sends the rates in zapisStawekVAT. The comm
                            // path parses the same nine fields directly, in file order.
                            if (!comm.kasaMelviriaE)
                            {
                                if (!zapisStawekVAT(linia))
                                {
                                    wpisz(i, "Błąd zapisu");
                                    break;
                                }
                            }
                            else
                            {
                                string[] stawki = linia.Split('\t');
                                if (!comm.zapisStawekVAT(int.Parse(stawki[0]),
                                    int.Parse(stawki[1]),
                                    int.Parse(stawki[2]),
                                    int.Parse(stawki[3]),
                                    int.Parse(stawki[4]),
                                    int.Parse(stawki[5]),
                                    int.Parse(stawki[6]),
                                    int.Parse(stawki[7]),
                                    int.Parse(stawki[8])))
                                {
                                    blad("Błąd: " + comm.bladPolaczenia);
                                    wpisz(i, "Błąd");
                                    break;
                                }
                            }
                            Thread.Sleep(500);
                            wpisz(i, "Zapis OK");
                            break;
                        case 3:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            // Splitting on '\n' must give exactly 13 parts: the twelve goods lines
                            // plus the empty part left after the final line break that read case 3
                            // writes.
                            string[] stawieczki = tk.ReadToEnd().Split('\n');
                            tk.Close();
                            if (stawieczki.Length != 13)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            bool wynik = false;
                            if (!comm.kasaMelviriaE)
                            {
                                // The raw path collects only the rate field of each line and joins
                                // them with tabs. Trim then removes the final tab and any trailing
                                // carriage return, leaving the 12 fields that zapisstTowarow
                                // expects.
                                string s = "";
                                for (int k = 0; k < stawieczki.Length; k++)
                                {
                                    string[] pola = stawieczki[k].Split('\t');
                                    if (pola.Length > 1) s += pola[1] + "\t";
                                }
                                wynik = zapisstTowarow(s.Trim());
                            }
                            else
                            {
                                // The comm path writes goods k + 1 one at a time. A rate of "8" is
                                // replaced with comm.nazwaStawkiRyczaltowej, and any other text is
                                // passed as the rate name.
                                for (int k = 0; k < stawieczki.Length; k++)
                                {
                                    string[] pola = stawieczki[k].Split('\t');
                                    if (pola.Length > 1)
                                    {
                                        string nazwaStawki = pola[1].Trim();
                                        if (nazwaStawki == "8")
                                            nazwaStawki = comm.nazwaStawkiRyczaltowej;
                                        wynik = comm.zapisTowaruBezNazwy((k + 1), nazwaStawki);
                                    }
                                    // A line with no tab makes no call, so wynik keeps its
                                    // previous value. On the first line that value is false, which
                                    // counts as a failure.
                                    if (!wynik)
                                    {
                                        blad("Błąd:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                }
                            }
                            if (!wynik)
                                wpisz(i, "Błąd zapisu");
                            else
                            {
                                wpisz(i, "Zapis OK");
                                Thread.Sleep(500);
                            }
                            break;
                        case 4:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            linia = tk.ReadLine();
                            tk.Close();
                            if (linia == null)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            // zapisRabatow handles both register kinds itself and shows its own
                            // error messages.
                            if (!zapisRabatow(linia))
                            {
                                wpisz(i, "Błąd zapisu");
                                break;
                            }
                            Thread.Sleep(500);
                            wpisz(i, "Zapis OK");
                            break;
                        case 5:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            linia = tk.ReadLine();
                            tk.Close();
                            if (linia == null)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            // zapisOpcji chooses between the comm call and the raw command and
                            // shows its own messages.
                            if (!zapisOpcji(linia))
                            {
                                wpisz(i, "Błąd zapisu");
                                break;
                            }
                            Thread.Sleep(500);
                            wpisz(i, "Zapis OK");
                            break;
                        case 6:
                            if (przerwij) return;//przerwano operacje
                            if (comm.kasaMelviriaE)
                                continue;
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            linia = tk.ReadLine();
                            tk.Close();
                            if (linia == null)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            if (!zapisCenyU(linia))
                            {
                                wpisz(i, "Błąd zapisu");
                                break;
                            }
                            Thread.Sleep(500);
                            wpisz(i, "Zapis OK");
                            break;
                        case 7:
                            if (przerwij) return;//przerwano operacje
                            wpisz(i, "Zapis...");
                            Update();
                            Thread.Sleep(100);
                            f = new FileInfo(pliki[i]);
                            if (!f.Exists)
                            {
                                wpisz(i, "Brak pliku " + pliki[i]);
                                break;
                            }
                            tk = new StreamReader(pliki[i], comm.codePage);
                            // A split that gives fewer than three parts is the one-line form of
                            // nine codes that read case 7 writes on the raw path. Longer files are
                            // the headerLine footer form.
                            string[] tablic = tk.ReadToEnd().Split('\n');
                            tk.Close();
                            if (tablic.Length == 0)
                            {
                                wpisz(i, "Błąd pliku");
                                break;
                            }
                            headerLine[] stopkaL = new headerLine[6];
                            for (int l = 0; l < stopkaL.Length; l++)
                                stopkaL[l] = new headerLine();
                            if (tablic.Length < 3)
                            {
                                string[] kody = tablic[0].Split('\t');
                                // The one-line form must have exactly nine tab fields.
                                if (kody.Length != 9)
                                {
                                    wpisz(i, "Błędny format");
                                    break;
                                }
                                if (!comm.kasaMelviriaE)
                                {
                                    if (!zapisDodatkow(tablic[0]))
                                    {
                                        wpisz(i, "Błąd zapisu");
                                        break;
                                    }
                                }
                                else
                                {
                                    // With comm.kasaMelviriaE, each code k within the range of
                                    // dodatkoweLinie.dodatki becomes the next footer line,
                                    // numbered from 1. Its text is trimmed and the other three
                                    // fields are "0", "0" and "1". Codes out of range are skipped
                                    // without using a line, and at most six lines are filled.
                                    int nr = 0;
                                    foreach (string kod in kody)
                                    {
                                        int k = int.Parse(kod);
                                        if (k >= 0 && k < dodatkoweLinie.dodatki.Length)
                                        {
                                            stopkaL[nr].setLine(new string[]{
                                            (nr+1).ToString(),//numer wiersza
                                            dodatkoweLinie.dodatki[k].Trim(),//tekst linii
                                            "0",//podkreślenie
                                            "0",//wysokość tekstu
                                            "1"});//grubość pisma
                                            nr++;
                                        }
                                        if (nr >= stopkaL.Length)
                                            break;
                                    }
                                    if (comm.zapisStopki(stopkaL))
                                        wpisz(i, "OK");
                                    else
                                    {
                                        blad("Błąd: " + comm.bladPolaczenia);
                                        wpisz(i, "Błąd");
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // The multi-line form is accepted only with comm.kasaMelviriaE.
                                // Without it the case ends here without changing the status text.
                                if (!comm.kasaMelviriaE)
                                    break;//tego nie ma w vAT starym
                                //odczyt nagłówka z dzielonego pliku
                                if (File.Exists(pliki[i]))
                                {
                                    try
                                    {
                                        int m = 0;
                                        using (StreamReader tn = new StreamReader(pliki[i], comm.codePage))
                                        {
                                            while (!tn.EndOfStream)
                                            {
                                                string linia2 = tn.ReadLine();
                                                if (linia2.StartsWith("$"))
                                                {
                                                    string[] pola = linia2.Substring(1).Split('\t');
                                                    // Footer lines are placed by number the same way as
                                                    // header lines in case 0, including the NIP fallback
                                                    // to slot 5.
                                                    int nr = m++;
                                                    try
                                                    {
                                                        nr = int.Parse(pola[0]) - 1;
                                                    }
                                                    catch
                                                    {
                                                        if (m == 4 && pola[0].Trim().StartsWith("NIP"))
                                                            //jest to ostatnia linia więc taki wypadek trzeba uwzględnić
                                                            nr = 5;
                                                    }
                                                    stopkaL[nr].setLine(pola);
                                                }
                                            }
                                            tn.Close();
                                        }
                                        if (comm.zapisStopki(stopkaL))
                                            wpisz(i, "OK");
                                        else
                                        {
                                            blad("Błąd: " + comm.bladPolaczenia);
                                            wpisz(i, "Błąd");
                                            break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        blad("Błąd odczytu pliku:\n" + ex.Message);
                                        wpisz(i, "Błąd pliku");
                                        break;
                                    }
                                }
                            }
                            // After the pause, "Zapis OK" replaces the "OK" that a successful
                            // footer write has set.
                            Thread.Sleep(500);
                            wpisz(i, "Zapis OK");
                            break;
                        case 8:
                            if (przerwij) return;//przerwano operacje
                            // As on the read side, without comm.kasaMelviriaE a
                            // parent.wersjaProgramu() below 3 ends the whole write with return.
                            if (!comm.kasaMelviriaE)
                                if (parent.wersjaProgramu() < 3)
                                    return;
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                Thread.Sleep(100);
                                f = new FileInfo(pliki[i]);
                                if (!f.Exists)
                                {
                                    wpisz(i, "Brak pliku " + pliki[i]);
                                    break;
                                }
                                tk = new StreamReader(pliki[i], comm.codePage);
                                string[] linie = tk.ReadToEnd().Split('\n');
                                tk.Close();
                                // At least four lines are required, starting with the date line
                                // and the name line.
                                if (linie.Length < 4)
                                {
                                    wpisz(i, "Błąd pliku");
                                    break;
                                }
                                // The first line is read as five two-digit fields: year, month,
                                // day, hour and minute. It must therefore have at least ten
                                // characters, or Substring throws into the catch.
                                int rok = int.Parse(linie[0].Substring(0, 2));
                                int miesiac = int.Parse(linie[0].Substring(2, 2));
                                int dzien = int.Parse(linie[0].Substring(4, 2));
                                int godzina = int.Parse(linie[0].Substring(6, 2));
                                int minuta = int.Parse(linie[0].Substring(8, 2));
                                bool drukujRownowartosc = false;
                                string numerWaluty = "0";
                                string przelicznik = "0";
                                string nazwa1 = "";
                                string kurs1 = "";
                                string nazwa2 = "";
                                string kurs2 = "";
                                bool reszta = false;
                                List<string> walutyLinie = new List<string>();
                                // Constructing the DateTime throws for an impossible date, which
                                // sends control to the catch and marks the row. The value itself
                                // is not used, and an all-zero line skips the check.
                                if (linie[0] != "0000000000")
                                    new DateTime(2000 + rok, miesiac, dzien, godzina, minuta, 0);
                                // Lines are recognised by their first letter. "A" and "Z" lines
                                // come from the raw read path, while "E", "R" and "W" lines come
                                // from the comm.kasaMelviriaE path. Lines that match none of these
                                // are ignored.
                                foreach (string linia2 in linie)
                                {
                                    if (linia2.StartsWith("A"))
                                    {
                                        //start(waluta(6),wartrown(7))
                                        string[] parametryRownowartosci = linie[2].Split('|');
                                        drukujRownowartosc = (parametryRownowartosci[0].Substring(1).Equals("1"));
                                        if (parametryRownowartosci.Length > 1)
                                            numerWaluty = parametryRownowartosci[1];
                                    }
                                    else
                                        if (linia2.StartsWith("E"))
                                    {
                                        //start(waluta(35),statewja(36),kodwaldew(37),menu(40),zaploszysk(41),malw(43),zmiananav(45))
                                        string[] parametryRownowartosci = linie[2].Split('|');
                                        drukujRownowartosc = (parametryRownowartosci[0].Substring(1).Equals("1"));
                                        if (parametryRownowartosci.Length > 1)
                                            przelicznik = parametryRownowartosci[1];
                                    }
                                    else
                                        if (linia2.StartsWith("R"))
                                        reszta = linia2.Substring(1).Equals("1");
                                    else if (linia2.StartsWith("W"))
                                    {
                                        // Keeps the text after "W", for example "3|name|rate",
                                        // whose first field is the zero-based slot.
                                        walutyLinie.Add(linia2.Substring(1));
                                    }
                                    else if (linia2.StartsWith("Z"))
                                    {
                                        //stan(waluta(6),kodwaldef(7),menu(40),zaploszysk(41),malw(43),zmiananav(62),zmiananap(63))=kodwaldef*10+nawiasy+1+2+8
                                        string[] parametryRownowartosci = linia2.Substring(1).Split('|');
                                        // The "Z" line is used only when it has exactly four
                                        // fields: name and rate for each of two currencies.
                                        if (parametryRownowartosci.Length == 4)
                                        {
                                            nazwa1 = parametryRownowartosci[0];
                                            kurs1 = parametryRownowartosci[1];
                                            nazwa2 = parametryRownowartosci[2];
                                            kurs2 = parametryRownowartosci[3];
                                        }
                                    }
                                }
                                if (!comm.kasaMelviriaE)
                                {
                                    // The raw path sends the change date and name, then the
                                    // equivalent settings, then up to two rates. Each helper shows
                                    // its own error message and returns nothing.
                                    zapisWaluty(rok, miesiac, dzien, godzina, minuta, linie[1].Trim());
                                    zapisRownowartosci(drukujRownowartosc, numerWaluty);
                                    zapisDanychWalut(nazwa1, kurs1, nazwa2, kurs2);
                                }
                                else
                                {
                                    // The name and date lines are passed with trailing whitespace
                                    // removed, which also drops any carriage return left by
                                    // splitting on '\n'.
                                    if (!comm.zapisUstawienZmianyWaluty(linie[1].TrimEnd(),linie[0].TrimEnd()))
                                    {
                                        blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                    if (!comm.zapisUstawienResztyWaluty(reszta))
                                    {
                                        blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                    if (!comm.zapisUstawienWalutyRownowartosc(drukujRownowartosc, przelicznik))
                                    {
                                        blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                    // "W" lines take priority: each one with three fields writes
                                    // slot dane[0] + 1, so "0|..." goes to slot 1. Only when there
                                    // are none are the two "Z" pairs used, for slots 1 and 2. A
                                    // pair with an empty name or rate is skipped.
                                    if (walutyLinie.Count > 0)
                                    {
                                        foreach (string s in walutyLinie)
                                        {
                                            string[] dane = s.Split('|');
                                            if (dane.Length == 3)
                                                if (!comm.zapisWaluty(int.Parse(dane[0])+1, dane[1], dane[2]))
                                                {
                                                    blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                                    break;
                                                }
                                        }
                                    }
                                    else
                                    {
                                        //zapis 1
                                        if (nazwa1 != "" && kurs1 != "")
                                            if (!comm.zapisWaluty(1, nazwa1, kurs1))
                                            {
                                                blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                                break;
                                            }
                                        //zapis 2
                                        if (nazwa2 != "" && kurs2 != "")
                                            if (!comm.zapisWaluty(2, nazwa2, kurs2))
                                            {
                                                blad("Błąd zapisu:\n" + comm.bladPolaczenia);
                                                break;
                                            }
                                    }
                                }
                                Thread.Sleep(500);
                                wpisz(i, "Zapis OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                blad("Błąd zapisu waluty:\n" + ex.Message);
                            }
                            break;
                        case 9:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                Thread.Sleep(100);
                                f = new FileInfo(pliki[i]);
                                if (!f.Exists)
                                {
                                    wpisz(i, "Brak pliku " + pliki[i]);
                                    break;
                                }
                                tk = new StreamReader(pliki[i], comm.codePage);
                                string[] linijkiTab = tk.ReadToEnd().Split(new char[] { '\n' });
                                tk.Close();
                                for (int k = 0; k < linijkiTab.Length; k++)
                                    if (linijkiTab[k].StartsWith("bsaa"))
                                    {
                                        string[] czesci = linijkiTab[k].Substring(4).Split(new char[] { '\u001E' });
                                        string polaczone = "";
                                        foreach (string czesc in czesci)
                                            if (czesc[0] != ' ' && czesc[0] != '!')
                                                polaczone += czesc;
                                        linijkiTab[k] = "bsa" + polaczone;
                                    }
                                // All lines, including any empty last part from the split, go to
                                // comm.zapisUstawien in a single call.
                                if (comm.zapisUstawien(new List<string>(linijkiTab)))
                                    wpisz(i, "Zapis OK");
                                else
                                {
                                    wpisz(i, "Błąd");
                                    blad("Błąd zapisu ustawień:\n" + comm.bladPolaczenia);
                                    continue;
                                }
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu ustawień:\n" + ex.Message);
                            }
                            break;
                        case 10:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                Thread.Sleep(100);
                                f = new FileInfo(pliki[i]);
                                if (!f.Exists)
                                {
                                    wpisz(i, "Brak pliku " + pliki[i]);
                                    break;
                                }
                                tk = new StreamReader(pliki[i], comm.codePage);
                                List<string> linijki = new List<string>(tk.ReadToEnd().Split(new char[] { '\n' }));
                                tk.Close();
                                // Each non-empty line needs four '|' fields: display, row, option
                                // and text, and the first argument is always 1. A failure throws,
                                // so the catch marks the row and no later lines from the file are
                                // sent.
                                foreach (string linijka in linijki)
                                {
                                    if (przerwij)
                                        return;
                                    if (String.IsNullOrEmpty(linijka))
                                        continue;
                                    string[] dane = linijka.Split(new char[] { '|' });
                                    if (!comm.zapisUstawienEkranu(1, //zawsze melviria e
                                        int.Parse(dane[0]),//numer wyswietlacza
                                        int.Parse(dane[1]),//numer wiersza
                                        int.Parse(dane[2]),//opcja
                                        dane[3]))//zawartość
                                        throw new Exception(comm.bladPolaczenia);
                                }
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu ustawień ekranu:\n" + ex.Message);
                                break;
                            }
                            wpisz(i, "Zapis OK");
                            break;
                        case 11:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                comm.przeslanychBajtow = 0;
                                //tworzona jest lista plików do zapisania
                                List<string> nazwyPlikow = new List<string>();
                                // Only graphic_1.bmp to graphic_4.bmp are considered, and each one
                                // only if its length is exactly 1598 or 6206 bytes; files of other
                                // sizes are left out without a message. razem is their combined
                                // length, used for the progress figure.
                                int razem = 0;
                                for (int numerPliku = 1; numerPliku <= 4; numerPliku++)
                                {
                                    if (przerwij)
                                        return;//przerwano operacje
                                    string nazwa = "graphic_" + numerPliku + ".bmp";
                                    if (File.Exists(nazwa))
                                    {
                                        byte[] odczyt = File.ReadAllBytes(nazwa);
                                        if (odczyt.Length == 1598 || odczyt.Length == 6206)
                                        {
                                            nazwyPlikow.Add(nazwa);
                                            razem += odczyt.Length;
                                        }
                                    }
                                }
                                int numerBiezacegoPliku = 0;
                                bool wystapilBlad = false;
                                //zamontowanie pamięci systemowej
                                comm.zamontujSystem();
                                foreach (string nazwa in nazwyPlikow)
                                {
                                    numerBiezacegoPliku++;
                                    if (przerwij)
                                        return;//przerwano operacje
                                    //wczytuje dane z pliku lub plików
                                    byte[] danePliku = File.ReadAllBytes(nazwa);
                                    //wysłanie do kasy danych z bieżącego pliku
                                    comm.opEnd = false;
                                    wynik = false;
                                    // Each file is sent on a worker thread while this thread
                                    // polls, pumps messages and shows progress, as in the read
                                    // cases. nazwa and danePliku are fresh for each iteration, so
                                    // the lambda sends the current file.
                                    Thread watek = new Thread(() => {
                                        wynik = comm.zapisPliku(nazwa, danePliku, true);
                                    });
                                    watek.Start();
                                    while (watek.IsAlive)
                                    {
                                        if (przerwij)
                                            comm.opEnd = true;//przerywa zapis, wątek kończy się sam
                                        Application.DoEvents();
                                        wpisz(i, "Zapis pliku " + numerBiezacegoPliku + " z " + nazwyPlikow.Count + " (" + (100 * comm.przeslanychBajtow / razem) + "%)");
                                        Thread.Sleep(100);
                                    }
                                    if (przerwij)
                                        return;//przerwano operacje
                                    if (!wynik)
                                    {
                                        wpisz(i, "Błąd");
                                        blad("Błąd zapisu pliku:\n" + comm.bladPolaczenia);
                                        wystapilBlad = true;
                                        break;
                                    }
                                }//next file
                                if (wystapilBlad) break;
                                wpisz(i, "Zapis OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu ustawień nagłówka graficznego:\n" + ex.Message);
                            }
                            finally
                            {
                                // Unmounts to match the mount at the top. This also runs when no
                                // file qualified or the loop returned on abort.
                                comm.opEnd = true;
                                comm.odmontujSystem();
                            }
                            break;
                        case 12:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                comm.przeslanychBajtow = 0;
                                //tworzona jest lista plików do zapisania
                                List<string> nazwyPlikow = new List<string>();
                                uint razem = 0;
                                if (!File.Exists(pliki[i]))
                                {
                                    blad("Brak pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                // Each line of plikiGrE.txt names a file to send, and names that
                                // do not exist are skipped. razem adds up the sizes of the
                                // remaining files for the progress figure.
                                string[] linieTab = File.ReadAllLines(pliki[i], comm.codePage);
                                foreach (string linia2 in linieTab)
                                    if (File.Exists(linia2))
                                    {
                                        nazwyPlikow.Add(linia2);
                                        razem += (uint)new FileInfo(linia2).Length;
                                    }
                                int numerBiezacegoPliku = 0;
                                bool wystapilBlad = false;
                                //zamontowanie pamięci systemowej
                                comm.zamontujSystem();
                                foreach (string nazwa in nazwyPlikow)
                                {
                                    numerBiezacegoPliku++;
                                    if (przerwij)
                                        return;//przerwano operacje
                                    //wczytuje dane z pliku lub plików
                                    byte[] danePliku = File.ReadAllBytes(nazwa);
                                    //wysłanie do kasy danych z bieżącego pliku
                                    comm.opEnd = false;
                                    wynik = false;
                                    Thread watek = new Thread(() =>
                                    {
                                        wynik = comm.zapisPliku(nazwa, danePliku, false);
                                    });
                                    watek.Start();
                                    while (watek.IsAlive)
                                    {
                                        if (przerwij)
                                            comm.opEnd = true;//przerywa zapis, wątek kończy się sam
                                        Application.DoEvents();
                                        wpisz(i, "Zapis pliku " + numerBiezacegoPliku + " z " + nazwyPlikow.Count + " (" + (100*comm.przeslanychBajtow/razem) + "%)");
                                        Thread.Sleep(100);
                                    }
                                    if (przerwij)
                                        return;//przerwano operacje
                                    if (!wynik)
                                    {
                                        wpisz(i, "Błąd");
                                        blad("Błąd zapisu pliku:\n" + comm.bladPolaczenia);
                                        wystapilBlad = true;
                                        break;
                                    }
                                }//next file
                                if (wystapilBlad) break;
                                wpisz(i, "Zapis OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu ustawień nagłówka graficznego:\n" + ex.Message);
                            }
                            finally
                            {
                                comm.opEnd = true;
                                comm.odmontujSystem();
                            }
                            break;
                        case 13:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                if (!File.Exists(pliki[i]))
                                {
                                    blad("Brak pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                // The last line is the default payment. If it does not parse,
                                // int.TryParse sets domyslna to 0, not to 1.
                                string[] linieTab = File.ReadAllLines(pliki[i], comm.codePage);
                                int domyslna = 1;
                                int.TryParse(linieTab[linieTab.Length - 1], out domyslna);

                                bool wystapilBlad = false;
                                // Line j2 - 2 goes to payment j2, so the first line is payment 2.
                                // The loop stops early when the file has fewer lines than there
                                // are payments.
                                for (int j2 = 2; j2 <= platnosci.ILOSCPLATNOSCI; j2++)
                                {
                                    if (j2 > linieTab.Length)
                                        break;
                                    if (!comm.zapisPlatnosci(j2, linieTab[j2 - 2]))
                                    {
                                        wpisz(i, "Błąd");
                                        wystapilBlad = true;
                                        blad("Błąd zapisu płatności:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                }
                                // The default is written even after a failed payment, because the
                                // break above leaves only the loop. wystapilBlad then ends the
                                // case.
                                if (!comm.zapisDomyslnejPlatnosci(domyslna))
                                {
                                    wpisz(i, "Błąd");
                                    wystapilBlad = true;
                                    blad("Błąd zapisu domyślnej platności:\n" + comm.bladPolaczenia);
                                    break;
                                }
                                if (wystapilBlad)
                                {
                                    break;
                                }

                                wpisz(i, "Zapis OK");

                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu płatności:\n" + ex.Message);
                            }
                            break;
                        case 14:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                if (!File.Exists(pliki[i]))
                                {
                                    blad("Brak pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                string[] linieTab = File.ReadAllLines(pliki[i], comm.codePage);
                                bool wystapilBlad = false;
                                // Line n goes to driver n. Empty lines and lines with an empty
                                // name are skipped, and later lines keep their own numbers. Each
                                // used line needs three tab fields and a numeric kind.
                                for (int j2 = 1; j2 <= linieTab.Length; j2++)
                                {
                                    string dana = linieTab[j2 - 1];
                                    if (String.IsNullOrEmpty(dana))
                                        continue;
                                    string[] pola = dana.Split('\t');
                                    if (pola[0] != "")
                                        if (!comm.zapisKierowcy(j2, pola[0], pola[1], int.Parse(pola[2])))
                                        {
                                            wpisz(i, "Błąd");
                                            wystapilBlad = true;
                                            blad("Błąd zapisu danych kierowcy:\n" + comm.bladPolaczenia);
                                            break;
                                        }
                                }
                                if (wystapilBlad)
                                {
                                    break;
                                }

                                wpisz(i, "Zapis OK");

                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu płatności:\n" + ex.Message);
                            }
                            break;
                        case 15:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                if (!File.Exists(pliki[i]))
                                {
                                    blad("Brak pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                string[] linieTab = File.ReadAllLines(pliki[i], comm.codePage);
                                bool wystapilBlad = false;
                                // Line n goes to driver kind n. Each non-empty line needs three
                                // tab fields, or indexing pola throws into the catch.
                                for (int j2 = 1; j2 <= linieTab.Length; j2++)
                                {
                                    string dana = linieTab[j2 - 1];
                                    if (String.IsNullOrEmpty(dana))
                                        continue;
                                    string[] pola = dana.Split('\t');
                                    if (!comm.zapisRodzaju(j2, pola[0], pola[1], pola[2]))
                                    {
                                        wpisz(i, "Błąd");
                                        wystapilBlad = true;
                                        blad("Błąd zapisu rodzaju:\n" + comm.bladPolaczenia);
                                        break;
                                    }
                                }
                                if (wystapilBlad)
                                {
                                    break;
                                }

                                wpisz(i, "Zapis OK");

                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu płatności:\n" + ex.Message);
                            }
                            break;
                        case 16:
                            if (przerwij) return;//przerwano operacje
                            try
                            {
                                wpisz(i, "Zapis...");
                                Update();
                                if (!File.Exists(pliki[i]))
                                {
                                    blad("Brak pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                string[] linieTab = File.ReadAllLines(pliki[i], comm.codePage);
                                // The file must have exactly two lines, review then legalization,
                                // each as date, a tab and description.
                                if (linieTab.Length != 2)
                                {
                                    blad("Błąd w pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                string[] parametry = linieTab[0].Split('\t');
                                if (parametry.Length != 2)
                                {
                                    blad("Błąd w pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                //sprawdza formatowanie daty
                                if (parametry[0] != "000000")
                                {
                                    // A date other than "000000" must be in YYMMDD form. Building
                                    // the DateTime throws for an invalid date, which the catch
                                    // reports.
                                    DateTime dat = new DateTime(2000 + int.Parse(parametry[0].Substring(0, 2)),
                                        int.Parse(parametry[0].Substring(2, 2)), int.Parse(parametry[0].Substring(4)));
                                }
                                // Writing is refused when comm.zworaSerwisowa() returns false
                                // while comm.bladPolaczenia is empty. If the check failed with a
                                // connection error, the write is still attempted.
                                if (!comm.zworaSerwisowa() && comm.bladPolaczenia=="") {
                                    blad("Zwora w położeniu normalnym");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                if (!comm.zapisUstawienPrzegladu(parametry[0], parametry[1]))//data w formacie RRMMDD
                                {
                                    blad("Błąd zapisu danych przeglądu: " + comm.bladPolaczenia);
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                parametry = linieTab[1].Split('\t');
                                if (parametry.Length != 2)
                                {
                                    blad("Błąd w pliku");
                                    wpisz(i, "Błąd");
                                    break;
                                }
                                //sprawdza formatowanie daty
                                if (parametry[0] != "000000")
                                {
                                    DateTime dat = new DateTime(2000 + int.Parse(parametry[0].Substring(0, 2)),
                                        int.Parse(parametry[0].Substring(2, 2)), int.Parse(parametry[0].Substring(4)));
                                }
                                if (!comm.zapisUstawienLegalizacji(parametry[0], parametry[1]))//data w formacie RRMMDD
                                {
                                    blad("Błąd zapisu danych legalizacji: " + comm.bladPolaczenia);
                                    wpisz(i, "Błąd");
                                    break;
                                }

                                wpisz(i, "Zapis OK");
                            }
                            catch (Exception ex)
                            {
                                wpisz(i, "Błąd zapisu");
                                comm.loguj(ex.ToString());
                                blad("Błąd zapisu dat przeglądu i legalizacji:\n" + ex.Message);
                            }
                            break;
                    }
                }//koniec iteracji
            }
            finally
            {
                // Runs on every exit, including abort returns and the return after
                // parent.skasowanyRAM.
                pOdczyt.Enabled = pZapis.Enabled = true;//unlock controls
                pZamknij.Text = "&Zamknij";//set close button back in normal mode
                if (przerwij) blad("Zapis został przerwany");
                przerwij = false;
            }
        }
        /// <summary>
        /// informs about operation status
        /// </summary>
        /// <param name="i">item index</param>
        /// <param name="s">message to print</param>
        void wpisz(int i, String s)
        {
            // Only sets the text. Callers that need it painted immediately follow with Update or
            // Application.DoEvents. i must be a valid row index.
            status[i].Text = s;
        }
        /// <summary>
        /// delete file
        /// </summary>
        /// <param name="nazwa">file path</param>
        void usunPlik(string nazwa)
        {
            FileInfo plik = new FileInfo(nazwa);
            if (plik.Exists)
            {
                // Clears the read-only flag first so that Delete can remove the file. A missing
                // file is simply ignored.
                plik.IsReadOnly = false;//try remove protection
                plik.Delete();
            }
        }
        /// <summary>
        /// read four headder lines
        /// </summary>
        /// <returns>false when error occured</returns>
        bool odczytNaglowka(string plik)
        {
            // Raw header read: fetches four lines, each with its own ESC command, then saves three
            // "#" lines followed by four "$" lines. pZapis_Click case 0 reads this format back.
            try
            {
                byte[] bufor = new byte[50];
                string[] tablica = new String[5];
                for (byte t = 1; t <= 4; t++)
                {
                    try
                    {
                        // Bytes 0 and 1 hold the command and byte 2 holds the line number. Only
                        // the first two bytes go out at first. After the ACK the number is sent
                        // from bufor[2], which the one-byte read into bufor[0] has left untouched.
                        bufor[0] = ESC;
                        bufor[1] = 157;
                        bufor[2] = t;
                        comm.port.DiscardInBuffer();
                        comm.port.Write(bufor, 0, 2);
                        Thread.Sleep(100);
                        // DiscardInBuffer above drops any leftover bytes, so this read sees the
                        // reply to the command just sent.
                        int i = comm.port.Read(bufor, 0, 1);
                        if (bufor[0] == ACK)
                        {
                            comm.port.Write(bufor, 2, 1);
                            Thread.Sleep(100);
                            // The answer is read into 42 bytes. Bytes 1 to 41 form the line and
                            // byte 0 is not used; bytes below 20 are dropped and the rest go
                            // through Utils.lat2win.
                            comm.port.Read(bufor, 0, 42);
                            tablica[t] = "";
                            for (int j = 1; j < 42; j++)
                            {
                                if (bufor[j] >= 20)
                                    tablica[t] += Utils.lat2win(bufor[j]);
                            }
                        }
                        else
                        {
                            blad("Błąd przy próbie odczytu nagłówka");
                            return false;
                        }
                    }
                    catch (TimeoutException)
                    {
                        parent.TO();
                        return false;
                    }
                    catch (Exception ex)
                    {
                        blad("Błąd " + ex.Message);
                        return false;
                    }
                }
                string s = "$" + tablica[1] + "\r\n$" + tablica[2] + "\r\n$" + tablica[3] + "\r\n$" + tablica[4] + "\r\n";
                //zapisuje do pliku
                usunPlik(plik);
                StreamWriter tk = new StreamWriter(plik,false, comm.codePage);
                if (tk != null)
                {
                    using (tk)
                    {
                        // Three "#" lines, the first of them "#1", come before the four header
                        // lines.
                        tk.Write("#1\r\n#\r\n#\r\n" + s);
                        tk.Close();
                    }
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// pobieranie danych o towarach
        /// </summary>
        /// <param name="numerTowaru">index of item to search</param>
        /// <returns>numer stawki vAT lub 255 w przypadku błędu</returns>
        byte odczytPozycji(byte numerTowaru, ref string nazwaTowaru, ref string nazwaStawki)
        {
            // With comm.kasaMelviriaE the rate comes back as text. A number is returned as it is.
            // Any other text is stored in nazwaStawki and returned as 8, except "-", which returns
            // 0 (with nazwaStawki also set to "-"). So "3" gives 3 and a named rate gives 8.
            if (comm.kasaMelviriaE)
            {
                string nazwaSt = "255";
                if (!comm.odczytTowaru(numerTowaru, ref nazwaTowaru, ref nazwaSt))
                    return 255;
                byte s = 0;
                if (!byte.TryParse(nazwaSt, out s))
                {
                    nazwaStawki = nazwaSt;
                    s = 8;
                }
                if (nazwaSt == "-") s = 0;
                return s;
            }
            // Raw path: sends ESC, 17 and the goods number, then reads up to 40 bytes. The last
            // byte received is the rate, and characters 1 to 28 of the decoded buffer are the
            // name. A rate above 8 becomes 255, the failure value.
            byte[] bufor = new byte[40];
            try
            {
                comm.port.DiscardInBuffer();
                bufor[0] = ESC;
                bufor[1] = 17;
                bufor[2] = numerTowaru;
                comm.port.Write(bufor, 0, 3);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 40);
                byte s = bufor[i - 1];
                nazwaTowaru = comm.codePage.GetString(bufor).Substring(1, 28);
                if (s > 8) s = 255;
                return s;
            }
            catch (TimeoutException)
            {
                return 255;
            }
        }
        /// <summary>
        /// odczyt wartości o wprowadzaniu z klawiatury
        /// </summary>
        /// <returns>numer stawki vAT lub 255 w przypadku błędu</returns>
        byte wprowadzanie(out byte b2, out byte b3)
        {
            // Only the two command bytes are sent. The four-byte reply lands in bufor[1] to
            // bufor[4], so bufor[1] is the ACK and bufor[2] to bufor[4] are the three values.
            byte[] bufor = { ESC, 195, 0, 0, 0, 0 };
            b2 = 0; b3 = 0;
            try
            {
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 1, 4);
                //sprawdza czy jest ACK
                if (bufor[1] == ACK)
                {
                    b2 = bufor[3]; b3 = bufor[4];
                    return bufor[2];
                }
                // A missing ACK returns 255, the value that read case 6 treats as failure.
                return 255;
            }
            catch (TimeoutException)
            {
                return 255;
            }
        }
        /// <summary>
        /// odczyt wartości wejścia programowalnego
        /// </summary>
        /// <param name="dodatki">wynik odczytu </param>
        /// <returns>operacja sie powiodła</returns>
        bool dodatek(byte[] dodatki)
        {
            // Sends ESC, 133 and reads up to ten bytes into bufor[0] to bufor[9]. After an ACK in
            // bufor[0], bytes 1 to 10 are copied out, which is why bufor has 15 bytes rather than
            // 10.
            byte[] bufor = new byte[15];
            bufor[0] = ESC;
            bufor[1] = 133;
            try
            {
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 10);
                //sprawdza czy jest ACK
                if (bufor[0] == ACK)
                {
                    Array.Copy(bufor, 1, dodatki, 0, 10);
                    return true;
                }
                return false;
            }
            catch (TimeoutException)
            {
                return false;
            }
        }
        /// <summary>
        /// zapis nagłówka na kasę
        /// </summary>
        /// <param name="linie">wiersze w tablicy</param>
        /// <returns>wynik operacji</returns>
        bool zapisNaglowka(string[] linie)
        {
            // Writes linie[1] to linie[4]. Each line needs at least 40 characters, which case 0
            // ensures with uzupelnij(..., 40).
            byte t;
            byte[] bufor = new byte[50];
            for (t = 1; t <= 4; t++)
            {
                try
                {
                    bufor[0] = ESC;
                    bufor[1] = 156;
                    //wysyła ESC SŁOWO
                    comm.port.DiscardInBuffer();
                    // Each line is its own exchange: the command, an ACK, then a 42-byte block of
                    // line number, a zero byte and 40 characters converted with Utils.win2lat. Any
                    // reply other than 0 stops with a message naming the line and the code.
                    comm.port.Write(bufor, 0, 2);
                    Thread.Sleep(100);
                    char[] tablicachar = new char[200];
                    int j = comm.port.Read(bufor, 0, 1);
                    if (bufor[0] == ACK)
                    {
                        //przygotowanie linii
                        tablicachar = linie[t].ToCharArray();
                        bufor[0] = t;
                        bufor[1] = 0;
                        for (int i = 0; i < 40; i++)
                            bufor[2 + i] = Utils.win2lat(tablicachar[i]);
                        //zapis na kasę
                        comm.port.DiscardInBuffer();
                        comm.port.Write(bufor, 0, 42);
                        Thread.Sleep(100);
                        j = comm.port.Read(bufor, 0, 1);//czeka na potwierdzenie ACK
                        //sprawdza czy zapisano
                        if (bufor[0] != 0)
                        {
                            blad("Błąd przy zapisie linii " + t + ".Kod: " + bufor[0]);
                            return false;
                        }
                    }
                    else
                    {
                        string s = "Nie można zapisać nagłówka";
                        // When the register refuses the command, the message adds a note if
                        // parent.fiskalna(false) reports fiscal mode.
                        if (parent.fiskalna(false))
                            s += "\r\nKasa jest w trybie fiskalnym";
                        blad(s);
                        return false;
                    }
                }
                catch (TimeoutException)
                {
                    parent.TO();
                    return false;
                }
                catch (Exception ex)
                {
                    blad(ex.Message);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// zapis numerów rejestracyjnych
        /// </summary>
        /// <param name="numery">wiersze w tablicy</param>
        /// <returns>wynik operacji</returns>
        bool zapisTaksometrow(string[] numery)
        {
            // One ESC, 25 command and its ACK, then eight entries sent back to back without
            // waiting for further replies. Each entry is 10 bytes of registration number and 6 of
            // side number, padded with spaces by uzupelnij and converted with Utils.win2lat.
            byte[] bufor = new byte[200];
            try
            {
                bufor[0] = ESC;
                bufor[1] = 25;
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] == ACK)
                {
                    //zapisuje numery rejestracyjne
                    char[] tablicachar = new char[20];
                    for (int t = 0; t < 8; t++)
                    {
                        // numery[t] must contain a tab, because tabel[1] is used. Lines after the
                        // eighth are not sent.
                        string[] tabel = numery[t].Split(new char[] { '\t' });
                        tabel[0] = uzupelnij(tabel[0], 10);
                        tablicachar = tabel[0].ToCharArray();
                        for (int j = 0; j < tabel[0].Length; j++)
                            bufor[j] = Utils.win2lat(tablicachar[j]);
                        comm.port.Write(bufor, 0, 10);
                        //zapisuje tablicę numerów bocznych
                        tabel[1] = uzupelnij(tabel[1], 6);
                        tablicachar = tabel[1].ToCharArray();
                        for (int j = 0; j < tabel[1].Length; j++)
                            bufor[j] = Utils.win2lat(tablicachar[j]);
                        comm.port.Write(bufor, 0, 6);
                    }
                    return true;
                }
                return false;
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// uzupełnia string do n znaków od początku spacjami
        /// </summary>
        /// <param name="s1">string do uzupniania</param>
        /// <param name="ilosc">długość</param>
        /// <returns></returns>
        string uzupelnij(string s1, byte ilosc)
        {
            // Pads with spaces on the right and cuts to exactly ilosc characters: ("AB", 5) gives
            // "AB   " and ("ABCDEFG", 5) gives "ABCDE".
            return (s1 + new string(' ', ilosc)).Substring(0, ilosc);
        }
        /// <summary>
        /// zapis stawek vat
        /// </summary>
        /// <param name="linia">string do rozbioru lub dane pliku</param>
        /// <returns>wynik operacji</returns>
        bool zapisStawekVAT(string linia)
        {
            try
            {
                // Rates are refused while parent.fiskalna(false) reports fiscal mode.
                if (parent.fiskalna(false))
                {
                    blad("Kasa jest w trybie fiskalnym.\r\nNie można wpiasć stawek VAT!");
                    return false;
                }
                int stA, stB, stC, stD, stE, stF, stG, stR;
                int nrStR;
                string[] stawki = linia.Split(new char[] { '\t' });
                if (stawki.Length != 9)
                {
                    blad("Błąd pliku!");
                    return false;
                }
                stA = int.Parse(stawki[0]);
                stB = int.Parse(stawki[1]);
                stC = int.Parse(stawki[2]);
                stD = int.Parse(stawki[3]);
                stE = int.Parse(stawki[4]);
                stF = int.Parse(stawki[5]);
                stG = int.Parse(stawki[6]);
                stR = int.Parse(stawki[7]);
                nrStR = int.Parse(stawki[8]);
                // Every rate must pass sprST, and nrStR must be at most 7.
                if (!(sprST(stA) && sprST(stB) && sprST(stC) && sprST(stD) && sprST(stE) && sprST(stF) && sprST(stG) && sprST(stR)) || nrStR > 7)
                {
                    blad("Błąd stawki");
                    return false;
                }

                //zapisuje nowe stawki
                byte[] bufor = new byte[19];
                // Each rate becomes two bytes, high byte then low byte: 2300 gives 8 and 252,
                // since 8 * 256 + 252 = 2300. bufor[2] to bufor[18] then hold eight such pairs
                // followed by nrStR.
                bufor[2] = (byte)(stA / 256);
                bufor[3] = (byte)(stA % 256);
                bufor[4] = (byte)(stB / 256);
                bufor[5] = (byte)(stB % 256);
                bufor[6] = (byte)(stC / 256);
                bufor[7] = (byte)(stC % 256);
                bufor[8] = (byte)(stD / 256);
                bufor[9] = (byte)(stD % 256);
                bufor[10] = (byte)(stE / 256);
                bufor[11] = (byte)(stE % 256);
                bufor[12] = (byte)(stF / 256);
                bufor[13] = (byte)(stF % 256);
                bufor[14] = (byte)(stG / 256);
                bufor[15] = (byte)(stG % 256);
                bufor[16] = (byte)(stR / 256);
                bufor[17] = (byte)(stR % 256);
                bufor[18] = (byte)nrStR;
                // The command bytes in bufor[0] and bufor[1] are sent on their own. After the ACK,
                // bufor[2] to bufor[18] go out as 17 bytes, and a reply of 0 means success.
                bufor[0] = ESC;
                bufor[1] = 18;
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] == ACK)
                {
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 2, 17);
                    Thread.Sleep(100);
                    i = comm.port.Read(bufor, 0, 1);
                    if (bufor[0] == 0)
                    {
                        return true;
                    }
                    else
                    {
                        blad("Nie można wpisac stawek!");
                        return false;
                    }
                }
                else
                {
                    blad("Nie można zapisać stawek PTU");
                    return false;
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// sparwdza czy wartość stawki jest poprawna
        /// </summary>
        /// <param name="stawka"></param>
        /// <returns></returns>
        bool sprST(int stawka)
        {
            // Accepts the two special values from stawkiPodatku as they are, and otherwise any
            // value from 0 to 9983, so 9984 is rejected.
            if (stawka == stawkiPodatku.stawkaNiezdefiniowna || stawka == stawkiPodatku.stawkaZwolniona)
                return true;
            if (stawka < 0 || stawka > 9983)
                return false;
            return true;
        }
        /// <summary>
        /// zapis stawek towarów
        /// </summary>
        /// <param name="linia">string to decode of file</param>
        /// <returns>wynik operacji</returns>
        bool zapisstTowarow(string linia)
        {
            try
            {
                // Index 0 is empty so that entries 1 to 12 match the goods numbers. Each name is
                // 31 characters long, and its first three characters ("01 " and so on) are not
                // sent, leaving 28.
                string[] towarNazwa = new string[] {
                "", 
                "01 TARYFA 1                    ",
                "02 TARYFA 2                    ", 
                "03 TARYFA 3                    ", 
                "04 TARYFA 4                    ", 
                "05 TARYFA 5                    ", 
                "06 TARYFA 6                    ", 
                "07 TARYFA 7                    ", 
                "08 TARYFA 8                    ", 
                "09 TARYFA 9                    ", 
                "10 OPŁATA POCZĄTKOWA           ", 
                "11 DOPŁATA                     ", 
                "12 CENA UMOWNA ZA PRZEJAZD     "
                };
                string[] stawki = linia.Split(new char[] { '\t' });
                if (stawki.Length != 12)
                {
                    blad("Błąd pliku");
                    return false;
                }
                byte[] stawkaN = new byte[13];
                // A field containing "R" means rate 8. Otherwise the field must parse to a byte
                // from 1 to 8, so "0" or "9" fails, and text that is not a number throws into the
                // general catch.
                for (byte t = 0; t < 12; t++)
                {
                    //ryczałt jest 8 w ustawieniu
                    if (stawki[t].IndexOf("R") >= 0)
                        stawkaN[t] = 8;
                    else
                        stawkaN[t] = byte.Parse(stawki[t]);//można przekształcać na int tylko w melviria serw
                    if (stawkaN[t] == 0 || stawkaN[t] > 8)
                    {
                        blad("Błąd wartości stawki " + t);
                        return false;
                    }
                }
                //zapis
                byte[] bufor = new byte[30];
                bufor[0] = ESC;
                bufor[1] = 16;
                bufor[2] = 0;
                comm.port.DiscardInBuffer();
                // Only the two command bytes go out; bufor[2] is set but not sent. After the ACK,
                // each of the 12 goods is sent as a 29-byte block: 28 name bytes in bufor[0] to
                // bufor[27] and the rate in bufor[28].
                comm.port.Write(bufor, 0, 2);//wysyła żądanie programowania stawek
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] != ACK)
                {
                    blad("Nie można zapisać stawek\r\nBłąd: " + bufor[0]);
                    return false;
                }
                for (int j = 0; j < 12; j++)
                {
                    //wypełnia bufor
                    char[] tablicachar = towarNazwa[j + 1].ToCharArray();
                    for (i = 3; i < tablicachar.Length; i++)
                        bufor[i - 3] = Utils.win2lat(tablicachar[i]);
                    bufor[28] = stawkaN[j];
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 0, 29);
                    Thread.Sleep(100);
                }
                // The register's single reply is read after all 12 blocks, and 0 means success.
                i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] == 0)
                {
                    return true;
                }
                else
                {
                    blad("Błąd przy zapisie stawek:\r\n" + bufor[0]);
                    return false;
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// zapisuje rabaty na kasie
        /// </summary>
        /// <param name="linia">wiersz do przetworzenia lub dane</param>
        /// <returns>wynik operacji</returns>
        bool zapisRabatow(string linia)
        {
            try
            {
                // Each field must be a byte of at most 99. More than ten fields overruns bufor and
                // throws into the catch.
                string[] rabaty = linia.Split(new char[] { '\t' });
                byte[] bufor = new byte[10];
                for (int t = 0; t < rabaty.Length; t++)
                {
                    bufor[t] = byte.Parse(rabaty[t]);
                    if (bufor[t] > 99)
                    {
                        blad("Błędna wartość rabatu " + (t + 1).ToString());
                        return false;
                    }
                }
                // With comm.kasaMelviriaE, at most the first five values are written, to discounts
                // 1 to 5, one at a time.
                if (comm.kasaMelviriaE)
                {
                    for(int i=0;i<rabaty.Length && i<5;i++)
                        if (!comm.zapisRabatu(i+1, bufor[i]))
                        {
                            blad("Błąd:\n" + comm.bladPolaczenia);
                            return false;
                        }
                    return true;
                }
                //zapisuje rabaty
                byte[] rozkaz = new byte[] { ESC, 20 };
                comm.port.DiscardInBuffer();
                comm.port.Write(rozkaz, 0, 2);
                Thread.Sleep(100);
                comm.port.Read(rozkaz, 0, 1);
                if (rozkaz[0] == ACK)
                {
                    comm.port.Write(bufor, 0, 10);
                    return true;
                }
                else
                {
                    blad("Nie można zapisać rabatów");
                    return false;
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// zapisuje używane opcje kasy
        /// </summary>
        /// <param name="linia">wiersz do przetworzenia lub dane</param>
        /// <returns>wynik operacji</returns>
        bool zapisOpcji(string linia)
        {
            try
            {
                string[] opcje = linia.Split(new char[] { '\t' });
                bool b = false;
                byte[] bufor = new byte[10];
                if (comm.kasaMelviriaE)
                {
                    // With comm.kasaMelviriaE, only the first two fields are used, each true when
                    // it is exactly "1". b holds the failure state, so the method returns its
                    // negation.
                    b = !comm.zapisUstawienRabatICena(opcje[0] == "1", opcje[1] == "1");
                    if (b)
                        blad("Błąd:\n" + comm.bladPolaczenia);
                    return (!b);
                }
                else
                {
                    //zapisuje bajty konfiguracji
                    bufor[2] = 0;
                    // The raw path packs the two flags into one byte, bit 0 from the first field
                    // and bit 1 from the second: "1" and "1" give 3, "0" and "1" give 2. The third
                    // and fourth fields follow as plain bytes.
                    if (opcje[0].Equals("1")) bufor[2] |= 1;
                    if (opcje[1].Equals("1")) bufor[2] |= 2;
                    bufor[0] = ESC;
                    bufor[1] = 179;
                    bufor[3] = byte.Parse(opcje[2]);
                    bufor[4] = byte.Parse(opcje[3]);
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 0, 2);
                    Thread.Sleep(100);
                    comm.port.Read(bufor, 0, 1);
                    if (bufor[0] == ACK)
                    {
                        comm.port.Write(bufor, 2, 3);
                        Thread.Sleep(100);
                    }
                    else b = true;
                }
                if (b)
                {
                    string q = "Nie można zapisać bajtów konfiguracji";
                    // When the register refuses, the message adds a note if
                    // parent.zworaSerwisowa(false) reports the jumper in its normal position.
                    if (!parent.zworaSerwisowa(false)) q += "\nZwora serwisowa w położeniu normalnym";
                    blad(q);
                    return false;
                    
                }
                return true;
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// zapisuje parametry dotyczące ceny umownej
        /// </summary>
        /// <param name="linia">wiersz do przetworzenia lub dane</param>
        /// <returns>wynik operacji</returns>
        bool zapisCenyU(string linia)
        {
            try
            {
                byte[] bufor = new byte[10];
                //zapisuje bajty konfiguracji
                string[] opcje = linia.Split(new char[] { '\t' });
                // After an ACK, three byte fields from the file follow the ESC, 194 command. No
                // reply to the data is read.
                bufor[0] = ESC;
                bufor[1] = 194;
                bufor[2] = byte.Parse(opcje[0]);
                bufor[3] = byte.Parse(opcje[1]);
                bufor[4] = byte.Parse(opcje[2]);
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] == ACK)
                {
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 2, 3);
                    return true;
                }
                else
                {
                    blad("Nie można zapisać ustawień");
                    return false;
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// zapisuje dane dotyczące wejścia programowalnego
        /// </summary>
        /// <param name="linia">wiersz do przetworzenia lub dane</param>
        /// <returns>wynik operacji</returns>
        bool zapisDodatkow(string linia)
        {
            try
            {
                byte[] bufor = new byte[15];
                //zapisuje bajty konfiguracji
                string[] opcje = linia.Split(new char[] { '\t' });
                // Unlike the other writers, this one sends the command and all nine code bytes in
                // a single 11-byte write. A single ACK afterwards counts as success.
                bufor[0] = ESC;
                bufor[1] = 134;
                bufor[2] = byte.Parse(opcje[0]);
                bufor[3] = byte.Parse(opcje[1]);
                bufor[4] = byte.Parse(opcje[2]);
                bufor[5] = byte.Parse(opcje[3]);
                bufor[6] = byte.Parse(opcje[4]);
                bufor[7] = byte.Parse(opcje[5]);
                bufor[8] = byte.Parse(opcje[6]);
                bufor[9] = byte.Parse(opcje[7]);
                bufor[10] = byte.Parse(opcje[8]);
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 11);
                Thread.Sleep(100);
                int i = comm.port.Read(bufor, 0, 1);
                if (bufor[0] == ACK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (TimeoutException)
            {
                parent.TO();
                return false;
            }
            catch (Exception ex)
            {
                blad(ex.Message);
                return false;
            }
        }
        public void blad(string s)
        {
            // Logs the text, then shows it in a modal box over this form. The box pumps messages
            // while it is open.
            comm.loguj("error info: " + s);
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        public void info(string s)
        {
            comm.loguj("info: " + s);
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        public DialogResult pytanie(string s)
        {
            // A Yes/No question whose default button is the second one, No.
            return MessageBox.Show(this, s, "Pytanie", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        }
        /// <summary>
        /// zapisuje datę i nazwę kolejnej waluty
        /// </summary>
        /// <param name="rok">data</param>
        /// <param name="miesiac">data</param>
        /// <param name="dzien">data</param>
        /// <param name="godzina">data</param>
        /// <param name="minuta">data</param>
        /// <param name="nazwaWaluty">nazwa waluty</param>
        /// <returns>wynik operacji</returns>
        void zapisWaluty(int rok, int miesiac, int dzien, int godzina, int minuta, string nazwaWaluty)
        {
            byte[] bufor = new byte[100];
            // The name, with spaces removed, must be exactly three characters long.
            string nowaNazwa = nazwaWaluty;
            nowaNazwa=nowaNazwa.Replace(" ", "");//bez spacji nazwa
            if (nowaNazwa.Length != 3)
            {
                blad("Błąd w nazwie przyszłej waluty\nMuszą być 3 litery nazwy!");
                return;
            }
            try
            {
                // First exchange: ESC, 91, then two reply bytes, of which the first must be ACK.
                // Otherwise the method returns without any message.
                bufor[0] = ESC;
                bufor[1] = 91;
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);//wysyła żądanie programowania waluty
                Thread.Sleep(100);
                bufor[0] = bufor[1] = 0;
                int ret = comm.port.Read(bufor, 0, 2);
                if (bufor[0] != ACK) return;
            }
            catch (TimeoutException)
            {
                blad("Timeout odbierania");
                return;
            }
            try
            {
                //odczytuje zmianę dekadową równowartości waluty
                bufor[0] = ESC;
                // bufor[2] holds 33 while only bytes 0 and 1 are sent. After a reply that is not
                // NAK, bufor[2] to bufor[13] are sent, so 33 leads the data block.
                bufor[1] = 137;
                bufor[2] = 33;
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);//wysyła żądanie programowania waluty
                Thread.Sleep(100);
                comm.port.Read(bufor, 0, 1);
                if (bufor[0] == NAK)
                {
                    blad("Operacja niedozwolona");
                    return;
                }
                //wysyła rozkaz zapisu daty, czasu i waluty
                byte bcd = (byte)rok;
                bufor[3] = (byte)((bcd / 10 << 4) + bcd % 10);
                bcd = (byte)miesiac;
                bufor[4] = (byte)((bcd / 10 << 4) + bcd % 10);
                bcd = (byte)dzien;
                bufor[5] = (byte)((bcd / 10 << 4) + bcd % 10);
                bufor[6] = (byte)(godzina / 10);
                bufor[7] = (byte)(godzina % 10);
                bufor[8] = (byte)(minuta / 10);
                bufor[9] = (byte)(minuta % 10);
                //nazwa waluty
                char[] tablicachar = nazwaWaluty.ToUpper().ToCharArray();
                bufor[10] = (byte)tablicachar[0];
                bufor[11] = (byte)tablicachar[1];
                bufor[12] = (byte)tablicachar[2];
                bufor[13] = 0;
                comm.port.Write(bufor, 2, 12);
                Thread.Sleep(100);
                int ret = comm.port.Read(bufor, 0, 50);
                if (bufor[0] != ACK)
                {
                    blad("Nie mogę zapisać daty lub nazwy waluty");
                    return;
                }
            }
            catch (Exception ex)
            {
                blad(ex.ToString());
            }
        }
        /// <summary>
        /// zapisuje parametry przeliczania walut
        /// </summary>
        /// <param name="drukujRownowartsc">czu ma drukowac</param>
        /// <param name="numerWaluty">zmiana dekadowa</param>
        /// <returns>wynik operacji</returns>
        void zapisRownowartosci(bool drukujRownowartsc, string numerWaluty)
        {
            try
            {
                byte[] bufor = new byte[30];
                //odczytuje zmianę dekadową równowartości waluty
                bufor[0] = ESC;
                // Same two-step exchange, with 35 in bufor[2]. The data is the flag byte and the
                // character code of the first character of numerWaluty, so "2" sends 50.
                bufor[1] = 137;
                bufor[2] = 35;
                comm.port.DiscardInBuffer();
                comm.port.Write(bufor, 0, 2);//wysyła żądanie programowania waluty
                Thread.Sleep(100);
                comm.port.Read(bufor, 0, 1);
                if (bufor[0] == NAK)
                {
                    blad("Nie można zapisać parametrów równowartości");
                    return;
                }
                //wysyła rozkaz zapisu daty, czasu i waluty
                bufor[3] = (byte)(drukujRownowartsc ? 1 : 0);
                bufor[4] = (byte)numerWaluty[0];
                comm.port.Write(bufor, 2, 3);
                Thread.Sleep(100);
                int ret = comm.port.Read(bufor, 0, 20);
                if (bufor[0] != ACK)
                {
                    blad("Nie mogę zapisać parametrów równowazności");
                    return;
                }
            }
            catch (Exception ex)
            {
                blad(ex.ToString());
            }
        }
        void zapisDanychWalut(string nazwa1, string kurs1, string nazwa2, string kurs2)
        {
            try
            {
                // Sends up to two rates and skips any that is empty. Each rate gets its own ESC,
                // 137 exchange, with 47 leading the data block.
                byte[] bufor = new byte[30];
                for (int t = 1; t <= 2; t++)
                {
                    //waluta bez kursu jest pomijana
                    if ((t == 1 ? kurs1 : kurs2) == "") continue;
                    //nr przelicznika (jmp)
                    byte jmp = 0;
                    //sprawdza przecinek i kropki
                    string kurs = "";
                    string nazwa = "";
                    double dd = 0;
                    if (t == 1)
                    {
                        // The rate is parsed with the current culture and reformatted with up to
                        // eight decimals. Any '.' becomes ',', jmp records the comma's position,
                        // and the digits are kept without it. "4.2315" becomes "42315" with jmp =
                        // 1.
                        dd = double.Parse(kurs1);
                        kurs = string.Format("{0:0.########}", dd);
                        kurs = kurs.Replace(".", ",");//zmienia kropki na przecinki
                        jmp = (byte)kurs.IndexOf(',');//zapamiętuje pozycję przecinka
                        kurs = kurs.Replace(",", "");//usuwa przecinki
                        nazwa = nazwa1;
                    }
                    if (t == 2)
                    {
                        dd = double.Parse(kurs2);
                        kurs = string.Format("{0:0.########}", dd);
                        kurs = kurs.Replace(".", ",");//zmienia kropki na przecinki
                        jmp = (byte)kurs.IndexOf(',');//zapamiętuje pozycję przecinka
                        kurs = kurs.Replace(",", "");//usuwa przecinki
                        nazwa = nazwa2;
                    }
                    if (kurs.Length == 0)
                    {
                        blad("Nie podano wartości kursu");
                        return;
                    }

                    bufor[0] = ESC;
                    bufor[1] = 137;
                    bufor[2] = 47;
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 0, 2);//wysyła żądanie programowania waluty
                    Thread.Sleep(100);
                    comm.port.Read(bufor, 0, 1);
                    if (bufor[0] == NAK)
                    {
                        blad("Błąd przy zapisie kursów");
                        return;
                    }
                    //wypełnia elementy rozkazu
                    bufor[3] = (byte)t;
                    // The digit string is sent as a 32-bit little-endian integer: 42315, which is
                    // 0xA54B, gives bytes 75, 165, 0, 0. bufor[8] is the number of decimal digits,
                    // 5 - 1 = 4 here. With no comma, IndexOf gives -1, which cast to byte is 255,
                    // so the count is set to 0.
                    int kursL = int.Parse(kurs);
                    bufor[4] = (byte)(kursL & 0xFF);
                    bufor[5] = (byte)((kursL & 0xFF00) >> 8);
                    bufor[6] = (byte)((kursL & 0xFF0000) >> 16);
                    bufor[7] = (byte)((kursL & 0xFF000000) >> 24);
                    bufor[8] = (byte)(kurs.Length - jmp);
                    if (jmp == 255) bufor[8] = 0;
                    //nazwa waluty piersza trzy znakiwnazwy, jeśli znaków jest mniej to są spacje
                    char[] tab = (nazwa + "   ").ToCharArray();
                    bufor[9] = Utils.win2lat(tab[0]);
                    bufor[10] = Utils.win2lat(tab[1]);
                    bufor[11] = Utils.win2lat(tab[2]);
                    //wysyła instrukcję do kasy
                    comm.port.DiscardInBuffer();
                    comm.port.Write(bufor, 2, 10);
                    Thread.Sleep(300);
                    // The reply is read after a longer 300 ms pause. A first byte other than 0
                    // stops before the second rate is sent.
                    int ret = comm.port.Read(bufor, 0, 10);
                    if (bufor[0] != 0)
                    {
                        blad("Błąd przy zapisie kursu waluty " + t);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                blad(ex.ToString());
            }
        }
        private void WymianaDanych_Load(object sender, EventArgs e)
        {
            //try to read select data
            string[] zaznaczone = rejestr.odczytRejestru("wymiana").Split('|');
            for (int n = 0; n < zaznaczone.Length && n < doOdczytu.Length; n++)
            {
                if (!string.IsNullOrEmpty(zaznaczone[n]))
                    doOdczytu[n].Checked = (zaznaczone[n] == "1");//sets value read from the registry
            }
        }

        private void cZaznaczOdznacz_CheckedChanged(object sender, EventArgs e)
        {
            // Also changes disabled rows, which both handlers skip anyway.
            foreach (CheckBox cb in doOdczytu)
                cb.Checked = cZaznaczOdznacz.Checked;
        }
        /// <summary>
        /// pobiera listę plików do zapisania do archiwum lub odtworzenia z archiwum
        /// </summary>
        /// <returns>tablica nazw plików</returns>
        string[] nazwyPlikowDoArchiwum()
        {
            // Returns every name in pliki, whether or not the file exists, followed by the
            // existing files listed in nagGrE.txt and plikiGrE.txt. The caller checks again that
            // each file exists.
            List<string> lista = new List<string>();
            lista.AddRange(pliki);//lista plików z katalogu głównego
            if (File.Exists("nagGrE.txt"))
            {
                foreach (string s in File.ReadAllLines("nagGrE.txt", comm.codePage))
                    if (File.Exists(s)) lista.Add(s);
            }
            if (File.Exists("plikiGrE.txt"))
            {
                foreach (string s in File.ReadAllLines("plikiGrE.txt", comm.codePage))
                    if (File.Exists(s)) lista.Add(s);
            }
            return lista.ToArray();
        }

        private void bOdczytZArchiwum_Click(object sender, EventArgs e)
        {
            var d = new OpenFileDialog();
            d.Title = "Wybierz archiwum z danymi";
            d.DefaultExt = "zip";
            d.Filter = "Pliki archiwum zip|*zip";
            d.CheckFileExists = true;
            d.Multiselect = false;
            d.InitialDirectory = Application.StartupPath;
            d.CheckPathExists = true;
            d.RestoreDirectory = true;
            if (d.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The working directory is reset so that the relative names in pliki, which
                    // usunPlik deletes below, point into the startup folder.
                    Directory.SetCurrentDirectory(Application.StartupPath);
                    using (ZipFile zip = ZipFile.Read(d.FileName))
                    {
                        // The archive is accepted only if its comment contains the fixed marker
                        // text that bZapisDoArchiwum_Click writes.
                        if(zip.Comment==null || zip.Comment.IndexOf("TELNELIX Melviria")<0)
                        {
                            blad("Archiwum jest niepoprawne");
                            return;
                        }
                        // Every entry is checked with sciezkaWKatalogu before anything is deleted
                        // or extracted, so a single entry outside the startup folder rejects the
                        // whole archive.
                        foreach (ZipEntry wpis in zip.Entries)
                        {
                            if (!sciezkaWKatalogu(Application.StartupPath, wpis.FileName))
                            {
                                blad("Archiwum jest niepoprawne");
                                return;
                            }
                        }
                        //kasuje pliki do odczytu
                        foreach (string s in pliki)
                            usunPlik(s);
                        // The element files were deleted just before extraction, so afterwards
                        // only the ones in the archive exist. Existing files with the same names
                        // are overwritten without asking.
                        zip.ExtractAll(Application.StartupPath, ExtractExistingFileAction.OverwriteSilently);
                        Directory.SetCurrentDirectory(Application.StartupPath);
                    }
                    info("Pliki zostały odtworzone");
                }
                catch (Exception ex)
                {
                    blad("Błąd: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// sprawdza czy ścieżka pliku z archiwum leży wewnątrz katalogu docelowego
        /// </summary>
        private static bool sciezkaWKatalogu(string katalog, string nazwa)
        {
            // The base path is normalised to end with exactly one separator, so a sibling folder
            // whose name only starts with the same text does not count as inside. GetFullPath
            // resolves ".." parts in the combined path. A rooted entry name replaces the base in
            // Path.Combine, so it fails the prefix test.
            string baza = Path.GetFullPath(katalog).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string pelna = Path.GetFullPath(Path.Combine(baza, nazwa));
            return pelna.StartsWith(baza, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// zapis plików do pliku archiwum
        /// </summary>
        private void bZapisDoArchiwum_Click(object sender, EventArgs e)
        {
            var d = new SaveFileDialog();
            d.InitialDirectory = Application.StartupPath;
            // The built-in overwrite prompt is off because the handler asks the question itself
            // and deletes the old file. The archive is then always built from scratch.
            d.OverwritePrompt = false;
            d.Title = "Zapis archiwum do pliku";
            d.Filter = "Pliki archiwum zip|*.zip";
            d.AddExtension = true;
            if (d.ShowDialog() == DialogResult.OK)
            {
                string nazwaPliku = d.FileName;
                if (File.Exists(nazwaPliku))
                {
                    if (pytanie("Plik istnieje. Skasować?") == DialogResult.Yes)
                        usunPlik(nazwaPliku);
                    else return;
                }
                try
                {
                    using (ZipFile zip = new ZipFile(d.FileName))
                    {
                        // Set before adding files so that AddFile resolves the relative names in
                        // the startup folder.
                        Directory.SetCurrentDirectory(Application.StartupPath);
                        bool brak = true;
                        foreach (string s in nazwyPlikowDoArchiwum())
                            if (File.Exists(s))
                            {
                                zip.AddFile(s);
                                brak = false;
                            }
                        // When no listed file exists, the method returns before Save, so no
                        // archive file is written.
                        if (brak)
                        {
                            blad("Brak plików do zapisu");
                            return;
                        }
                        // The comment carries the marker text that bOdczytZArchiwum_Click
                        // requires, followed by the current time in the general format.
                        zip.Comment = "Plik stworzony przez program TELNELIX Melviria dnia " + DateTime.Now.ToString("G");
                        zip.Save();
                        Directory.SetCurrentDirectory(Application.StartupPath);
                    }
                }
                catch (Exception ex)
                {
                    comm.loguj(ex.ToString());
                    blad("Błąd: " + ex.Message);
                    return;
                }
                info("Dane zapisano prawidłowo");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when there is one, then the form's own resources
            // through the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the fixed controls: the title and column headings, the read, write
        /// and close buttons, the select-all checkbox and the archive buttons. ControlBox is off,
        /// so there is no title-bar close button. AutoScroll lets the 17 element rows, which the
        /// constructor adds later, fit in the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.pOdczyt = new Button();
            this.pZapis = new Button();
            this.pZamknij = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.cZaznaczOdznacz = new CheckBox();
            this.bOdczytZArchiwum = new Button();
            this.bZapisDoArchiwum = new Button();
            this.SuspendLayout();
            // 
            // pOdczyt
            // 
            this.pOdczyt.AutoSize = true;
            this.pOdczyt.Location = new Point(30, 645);
            this.pOdczyt.Name = "pOdczyt";
            this.pOdczyt.Size = new Size(106, 23);
            this.pOdczyt.TabIndex = 0;
            this.pOdczyt.Text = "&Odczyt z kasy";
            this.pOdczyt.UseVisualStyleBackColor = true;
            this.pOdczyt.Click += new EventHandler(this.pOdczyt_Click);
            // 
            // pZapis
            // 
            this.pZapis.AutoSize = true;
            this.pZapis.Location = new Point(149, 645);
            this.pZapis.Name = "pZapis";
            this.pZapis.Size = new Size(106, 23);
            this.pZapis.TabIndex = 1;
            this.pZapis.Text = "Z&apis do kasy";
            this.pZapis.UseVisualStyleBackColor = true;
            this.pZapis.Click += new EventHandler(this.pZapis_Click);
            // 
            // pZamknij
            // 
            this.pZamknij.AutoSize = true;
            this.pZamknij.Location = new Point(442, 645);
            this.pZamknij.Name = "pZamknij";
            this.pZamknij.Size = new Size(75, 23);
            this.pZamknij.TabIndex = 4;
            this.pZamknij.Text = "&Zamknij";
            this.pZamknij.UseVisualStyleBackColor = true;
            this.pZamknij.Click += new EventHandler(this.pZamknij_Click);
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new Point(123, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(308, 24);
            this.label1.TabIndex = 3;
            this.label1.Text = "Wymiana danych z kasą fiskalną";
            // 
            // label2
            // 
            this.label2.AutoEllipsis = true;
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.label2.Location = new Point(43, 37);
            this.label2.Name = "label2";
            this.label2.Size = new Size(58, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Operacja";
            // 
            // label3
            // 
            this.label3.AutoEllipsis = true;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.label3.Location = new Point(238, 37);
            this.label3.Name = "label3";
            this.label3.Size = new Size(28, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Plik";
            // 
            // label4
            // 
            this.label4.AutoEllipsis = true;
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.label4.Location = new Point(388, 37);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Status";
            // 
            // cZaznaczOdznacz
            // 
            this.cZaznaczOdznacz.AutoSize = true;
            this.cZaznaczOdznacz.Checked = true;
            this.cZaznaczOdznacz.CheckState = CheckState.Checked;
            this.cZaznaczOdznacz.Location = new Point(290, 650);
            this.cZaznaczOdznacz.Name = "cZaznaczOdznacz";
            this.cZaznaczOdznacz.Size = new Size(112, 30);
            this.cZaznaczOdznacz.TabIndex = 3;
            this.cZaznaczOdznacz.Text = "Zaznacz/odznacz\r\nwszystkie";
            this.cZaznaczOdznacz.UseVisualStyleBackColor = true;
            this.cZaznaczOdznacz.CheckedChanged += new EventHandler(this.cZaznaczOdznacz_CheckedChanged);
            // 
            // bOdczytZArchiwum
            // 
            this.bOdczytZArchiwum.AutoSize = true;
            this.bOdczytZArchiwum.Location = new Point(30, 674);
            this.bOdczytZArchiwum.Name = "bOdczytZArchiwum";
            this.bOdczytZArchiwum.Size = new Size(106, 23);
            this.bOdczytZArchiwum.TabIndex = 7;
            this.bOdczytZArchiwum.Text = "Odczy&t z archiwum";
            this.bOdczytZArchiwum.UseVisualStyleBackColor = true;
            this.bOdczytZArchiwum.Click += new EventHandler(this.bOdczytZArchiwum_Click);
            // 
            // bZapisDoArchiwum
            // 
            this.bZapisDoArchiwum.AutoSize = true;
            this.bZapisDoArchiwum.Location = new Point(149, 674);
            this.bZapisDoArchiwum.Name = "bZapisDoArchiwum";
            this.bZapisDoArchiwum.Size = new Size(106, 23);
            this.bZapisDoArchiwum.TabIndex = 8;
            this.bZapisDoArchiwum.Text = "Zapis &do archiwum";
            this.bZapisDoArchiwum.UseVisualStyleBackColor = true;
            this.bZapisDoArchiwum.Click += new EventHandler(this.bZapisDoArchiwum_Click);
            // 
            // WymianaDanych
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new Size(528, 707);
            this.ControlBox = false;
            this.Controls.Add(this.bZapisDoArchiwum);
            this.Controls.Add(this.bOdczytZArchiwum);
            this.Controls.Add(this.cZaznaczOdznacz);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pZamknij);
            this.Controls.Add(this.pZapis);
            this.Controls.Add(this.pOdczyt);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WymianaDanych";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Wymiana danych z kasą";
            this.Load += new EventHandler(this.WymianaDanych_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
