/*
 * Reads a device's settings into this dialog's controls and writes them back. It uses
 * comm.odczytUstawien to read and comm.zapisUstawien to write. Every exchanged line is either "id"
 * followed by the identifier, or a two-character function, a one-character subfunction, and
 * comm.RS-separated parameters, each a one-character key followed by its value. The read handler
 * parses these lines into the controls, and the save handler rebuilds lines of the same shape from
 * them. The form holds no other state, and it triggers a read by itself once it is first shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRa
{
    /// <summary>
    /// A dialog whose fields are all designer controls; every setting lives only in the control
    /// that shows it until it is read or saved.
    /// </summary>
    public class ustawieniaMelviriaE : Form
    {
        private Button bOdczyt;
        private Button bZapiszWszystko;
        private Button bZamknij;
        private CheckBox cKontrolaRaportuMiesiecznego;
        private CheckBox cKontrolaRaportuDobowego;
        private CheckBox cZmianyTylkoNaKopii;
        private CheckBox cKierowcySumacyjni;
        private CheckBox cUzycieKierowcow;
        private TextBox tIdentyfikator;
        private Label label9;
        private TextBox tNazwaKorporacji;
        private Label label7;
        private GroupBox groupBox4;
        private RadioButton rPortStalyDlaModelu;
        private RadioButton rPortZmienny;
        private RadioButton rPortStaly;
        private GroupBox groupBox3;
        private CheckBox cDzwiekSlabejBaterii;
        private CheckBox cDzwiekPotwierdzenia;
        private CheckBox cDzwiekBledow;
        private CheckBox cDzwiekKlawiszy;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private RadioButton rKolor2;
        private RadioButton rKolor1;
        /// <summary>
        /// Display time, limited in InitializeComponent to 5..43200; it is filled from key 'A' of
        /// xhb and sent back under the same key.
        /// </summary>
        private timeSetter czasWyswietlacza;
        private Label label3;
        private CheckBox cPodswietlenieAutomatyczne;
        private Label label2;
        private NumericUpDown nPoziomPodswietlenia;
        private Label label1;
        private GroupBox groupBox7;
        private CheckBox cAutomatyczneZamkniecie;
        private CheckBox cObowiazekWpisaniaZaplaty;
        private NumericUpDown nDomyslnaCenaUmowna;
        private Label label15;
        private Label label13;
        private Label label14;
        private NumericUpDown nDomyslnyRabat;
        private NumericUpDown nMaksymalnaCenaUmowna;
        private Label label12;
        private Label label11;
        private Label label10;
        private NumericUpDown nMaksymalnyRabat;
        private CheckBox cWydrukPotwierdzeniaZapisu;
        private CheckBox cAutomatycznaKopiaKarty;
        private Label label16;
        private ComboBox cNumerGrafiki;
        private Label label20;
        private NumericUpDown nIntensywnoscPodswAutomNoc;
        private Label label21;
        private NumericUpDown nJasnoscPodswZewnAutomNoc;
        private Label label22;
        private Label label18;
        private NumericUpDown nIntensywnoscPodswAutomDzien;
        private Label label19;
        private NumericUpDown nJasnoscPodswAutomDzien;
        private Label label17;
        private RadioButton rKolor5;
        private RadioButton rKolor4;
        private RadioButton rKolor3;
        private Label label23;
        private NumericUpDown nDomyslnaPlatnosc;
        private Label label24;
        private Label label25;
        private NumericUpDown nAutomatycznyRabat;
        private Label label4;
        /// <summary>
        /// Energy-saving time, limited to 60..3540; it starts at 900 from the constructor until a
        /// read supplies xhfE.
        /// </summary>
        private timeSetter tOszczedzanieEnergii;
        /// <summary>
        /// Switch-off time, limited to 3600..43200; it starts at 14400 from the constructor until a
        /// read supplies xhfF.
        /// </summary>
        private timeSetter tWylaczanieKasy;
        private Label label5;
        /// <summary>
        /// Stays null unless components are added to it; Dispose checks for that before disposing
        /// it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent has to run first because it creates the timeSetter controls that the
        /// next lines set. If the device sends no xhf line, these two defaults stay and are later
        /// saved as they are.
        /// </summary>
        public ustawieniaMelviriaE(tetasw owner)
        {
            InitializeComponent();
            Owner = owner;
            tOszczedzanieEnergii.setValue(900);
            tWylaczanieKasy.setValue(14400);
        }

        /// <summary>
        /// Parses every returned line before it looks at the success flag, so lines read before a
        /// failure still reach the controls. Any function, subfunction or key that no case names is
        /// skipped without notice.
        /// </summary>
        private void bOdczyt_Click(object sender, EventArgs e)
        {
            // Filled by odczytUstawien through ref; the loop below reads only what ends up in it.
            List<string> output = new List<string>();
            bool b = comm.odczytUstawien(ref output);
            foreach (string outputLine in output)
            {
                // Identifier lines are handled first because they do not follow the
                // function/subfunction/parameter layout; for example "id1234" puts 1234 into the
                // text box.
                if (outputLine.StartsWith("id"))
                    tIdentyfikator.Text = outputLine.Substring(2);
                else
                {
                    // Example: the line "xhbA30", then RS, then "C50" yields function "xh",
                    // subfunction 'b' and parameters "A30" and "C50". Each non-id line is expected
                    // to carry at least these three header characters, and each parameter at least
                    // its key character.
                    string function = outputLine.Substring(0, 2);
                    char subfunction = outputLine[2];
                    string[] parameters = outputLine.Substring(3).Split(comm.RS);
                    switch (function)
                    {
                        // Display group; its subfunctions are a, b, f, g, k and the uppercase D,
                        // which is a separate case from lowercase letters.
                        case "xh": // Wyświetlacz
                            switch (subfunction)
                            {
                                case 'a':
                                    foreach (string ss in parameters)
                                    {
                                        // Only the '"' key matters under xha; other keys on the
                                        // same line are ignored.
                                        switch (ss[0])
                                        {
                                            case '"':   // Podświetlenie wyświetlacza automatyczne
                                                // Flags are true only for the exact value "1"; "0"
                                                // or any other text clears the box.
                                                cPodswietlenieAutomatyczne.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'b':
                                    foreach (string ss in parameters)
                                    {
                                        // The value is everything after the one-character key, so
                                        // "C50" gives "50".
                                        string wartosc = ss.Substring(1);
                                        switch (ss[0])
                                        {
                                            case 'A':   // Maksymalny czas podświetlenia [s]
                                                czasWyswietlacza.setValue(wartosc);
                                                break;
                                            case 'C':   // Poziom podświetlenia
                                                nPoziomPodswietlenia.Text = wartosc;
                                                break;
                                            case 'E':   // kolorystyka
                                                // Values "2" to "5" pick the matching swatch, while
                                                // "1" or any unrecognized value picks rKolor1. This
                                                // mirrors the save side, where numerKoloru starts at
                                                // 1.
                                                switch (ss.Substring(1))
                                                {
                                                    case "2":
                                                        rKolor2.Checked = true;
                                                        break;
                                                    case "3":
                                                        rKolor3.Checked = true;
                                                        break;
                                                    case "4":
                                                        rKolor4.Checked = true;
                                                        break;
                                                    case "5":
                                                        rKolor5.Checked = true;
                                                        break;
                                                    default:
                                                        rKolor1.Checked = true;
                                                        break;

                                                }
                                                break;
                                            case 'G':   // JP
                                                nJasnoscPodswAutomDzien.Text = wartosc;
                                                break;
                                            case 'H':   // IP
                                                nIntensywnoscPodswAutomDzien.Text = wartosc;
                                                break;
                                            case 'I':   // JPN
                                                nJasnoscPodswZewnAutomNoc.Text = wartosc;
                                                break;
                                            case 'J':   // IPN
                                                nIntensywnoscPodswAutomNoc.Text = wartosc;
                                                break;
                                        }
                                    }
                                    break;
                                case 'f':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            // Times arrive as text and go to the string overload
                                            // of setValue, whereas the constructor uses numeric
                                            // values.
                                            case 'E':   // czas oszczędzania energii
                                                tOszczedzanieEnergii.setValue(ss.Substring(1));
                                                break;
                                            case 'F':   // czas wyłączania kasy
                                                tWylaczanieKasy.setValue(ss.Substring(1));
                                                break;
                                        }
                                    }
                                    break;
                                case 'g':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            // The keys ' ', '!', '"' and '#' are character codes
                                            // 32 to 35, the same numbers the save handler passes
                                            // to Utils.getBoolSettingValue for these four boxes.
                                            case ' ':   // Dźwięk klawiszy
                                                cDzwiekKlawiszy.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '!':   // Dźwięk błędów
                                                cDzwiekBledow.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '"':   // Dźwięk potwierdzenia
                                                cDzwiekPotwierdzenia.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '#':   // Dźwięk słabej baterii
                                                cDzwiekSlabejBaterii.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'k':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case ' ':   // Wydruki
                                                cAutomatycznaKopiaKarty.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'D':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case 'A':  // Porty
                                                // "1", "2" and "3" select a port mode; any other
                                                // value leaves the current radio selection
                                                // unchanged.
                                                switch (ss.Substring(1))
                                                {
                                                    case "1": rPortStaly.Checked = true; break;
                                                    case "2": rPortZmienny.Checked = true; break;
                                                    case "3": rPortStalyDlaModelu.Checked = true; break;
                                                }
                                                break;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case "yy": // Program.
                            switch (subfunction)
                            {
                                case 'a':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case ' ':   // Użycie kierowców
                                                cUzycieKierowcow.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '!':   // Zmiany tylko na kopii
                                                cZmianyTylkoNaKopii.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '+':   // Kierowcy sumacyjni
                                                cKierowcySumacyjni.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '.':   // Kontrola raportu dobowego
                                                cKontrolaRaportuDobowego.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '/':   // Kontrola raportu miesięcznego
                                                cKontrolaRaportuMiesiecznego.Checked = ss.Substring(1).Equals("1");
                                                break;
                                            case '1':   // Wydruk potwierdzenia zapisu na kartę
                                                cWydrukPotwierdzeniaZapisu.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'c':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case 'D':   // Numer loga
                                                // The value is used directly as the list index: 0 is
                                                // "Brak" and 1 to 4 are the numbered items.
                                                // Non-numeric text makes int.Parse throw, and an
                                                // index outside 0..4 is rejected by SelectedIndex.
                                                cNumerGrafiki.SelectedIndex = int.Parse(ss.Substring(1));
                                                break;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case "ya":
                            switch (subfunction)
                            {
                                case 'a':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case '$':   // Obowiązkowe wpisywanie zapłaty
                                                cObowiazekWpisaniaZaplaty.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'b':
                                    foreach (string ss in parameters)
                                    {
                                        string wartosc = ss.Substring(1);
                                        switch (ss[0])
                                        {
                                            case 'A':   // Maksymalny rabat dozwolony przez kierowcę
                                                nMaksymalnyRabat.Text = wartosc;
                                                break;
                                            case 'H':   // Domyślna płatność
                                                // Default payment, whose control allows only 1..7.
                                                nDomyslnaPlatnosc.Text = wartosc;
                                                break;
                                        }
                                    }
                                    break;
                            }
                            break;
                        case "bs":
                            switch (subfunction)
                            {
                                case 'a':
                                    foreach (string ss in parameters)
                                    {
                                        switch (ss[0])
                                        {
                                            case '"':   // Automatyczne zamykanie paragonu
                                                cAutomatyczneZamkniecie.Checked = ss.Substring(1).Equals("1");
                                                break;
                                        }
                                    }
                                    break;
                                case 'b':
                                    foreach (string ss in parameters)
                                    {
                                        string wartosc = ss.Substring(1);
                                        switch (ss[0])
                                        {
                                            case 'A':   // Maksymalna cena umowna dozwolona przez kierowcę
                                                nMaksymalnaCenaUmowna.Text = wartosc;
                                                break;
                                            case 'B':   // Domyślna cena umowna
                                                nDomyslnaCenaUmowna.Text = wartosc;
                                                break;
                                            case 'C':   // Domyślny rabat
                                                nDomyslnyRabat.Text = wartosc;
                                                break;
                                            case 'G':   // Nazwa korporacji
                                                // Corporation name, taken as plain text; the box
                                                // accepts up to 40 characters when edited.
                                                tNazwaKorporacji.Text = wartosc;
                                                break;
                                            case 'H':   // Automatyczny rabat
                                                // Unlike the neighboring fields, this one goes
                                                // through Value. The text must parse as a decimal
                                                // and lie within the control's 0..99 range, or an
                                                // exception is thrown.
                                                nAutomatycznyRabat.Value = decimal.Parse(wartosc);
                                                break;
                                        }
                                    }
                                    break;
                            }
                            break;
                    }
                }
            }
            // Reached only after all lines are applied, so the failure message can appear over
            // fields that were partly refreshed.
            if (!b)
                blad("Błąd odczytu ustawień");
            else info("Ustawienia zostały odczytane");
        }

        /// <summary>
        /// Builds one line per function and subfunction in the same shapes the read handler parses,
        /// then sends the whole list in a single zapisUstawien call. A field is written back
        /// exactly as it is shown, even if the last read never filled it.
        /// </summary>
        private void bZapiszWszystko_Click(object sender, EventArgs e)
        {
            List<string> lista = new List<string>();
            // The first argument of Utils.getBoolSettingValue matches the character code of the
            // key the read side checks: 34 is '"', the key used for xha.
            lista.Add("xha" + Utils.getBoolSettingValue(34, cPodswietlenieAutomatyczne.Checked));
            // The swatches share one group box, so at most one is checked; if none of 2 to 5 is
            // checked, 1 is sent.
            int numerKoloru = 1;
            if (rKolor2.Checked) numerKoloru = 2;
            else if (rKolor3.Checked) numerKoloru = 3;
            else if (rKolor4.Checked) numerKoloru = 4;
            else if (rKolor5.Checked) numerKoloru = 5;
            // Example with the designer defaults and a display time of 30: "xhbA30", then RS and
            // "C50", then RS and "E1", and so on through key J.
            lista.Add("xhbA" + czasWyswietlacza.getValue().ToString()
                + comm.RS + 'C' + nPoziomPodswietlenia.Value.ToString()
                + comm.RS + 'E' + numerKoloru.ToString()
                + comm.RS + 'G' + nJasnoscPodswAutomDzien.Value.ToString()
                + comm.RS + 'H' + nIntensywnoscPodswAutomDzien.Value.ToString()
                + comm.RS + 'I' + nJasnoscPodswZewnAutomNoc.Value.ToString()
                + comm.RS + 'J' + nIntensywnoscPodswAutomNoc.Value.ToString());
            // With untouched defaults this becomes "xhfE900", then RS and "F14400".
            lista.Add("xhfE" + tOszczedzanieEnergii.getValue().ToString() + comm.RS + 'F' + tWylaczanieKasy.getValue().ToString());
            // Four flags on one line, keyed by codes 32 to 35, the same order and keys the read
            // handler's xhg case expects.
            lista.Add("xhg"
                + Utils.getBoolSettingValue(32, cDzwiekKlawiszy.Checked)
                + comm.RS + Utils.getBoolSettingValue(33, cDzwiekBledow.Checked)
                + comm.RS + Utils.getBoolSettingValue(34, cDzwiekPotwierdzenia.Checked)
                + comm.RS + Utils.getBoolSettingValue(35, cDzwiekSlabejBaterii.Checked));
            lista.Add("xhk" + Utils.getBoolSettingValue(32, cAutomatycznaKopiaKarty.Checked));

            // Mode 3 is checked before mode 2, and mode 1 is the fallback; this matches the "1" to
            // "3" mapping the read handler uses.
            int trybPortu = 1;
            if (rPortStalyDlaModelu.Checked) trybPortu = 3;
            else if (rPortZmienny.Checked) trybPortu = 2;
            lista.Add("xhDA" + trybPortu.ToString());

            // The codes 32, 33, 43, 46, 47 and 49 are the characters ' ', '!', '+', '.', '/' and
            // '1' matched under yya when reading.
            lista.Add("yya" + Utils.getBoolSettingValue(32, cUzycieKierowcow.Checked)
                + comm.RS + Utils.getBoolSettingValue(33, cZmianyTylkoNaKopii.Checked)
                + comm.RS + Utils.getBoolSettingValue(43, cKierowcySumacyjni.Checked)
                + comm.RS + Utils.getBoolSettingValue(46, cKontrolaRaportuDobowego.Checked)
                + comm.RS + Utils.getBoolSettingValue(47, cKontrolaRaportuMiesiecznego.Checked)
                + comm.RS + Utils.getBoolSettingValue(49, cWydrukPotwierdzeniaZapisu.Checked));
            // Load sets the index to 0, and the list is DropDownList, so a value from 0 to 4 is
            // sent here.
            lista.Add("yycD" + cNumerGrafiki.SelectedIndex.ToString());

            // Code 36 is '$', the key read under yaa.
            lista.Add("yaa" + Utils.getBoolSettingValue(36, cObowiazekWpisaniaZaplaty.Checked));

            lista.Add("yabA" + nMaksymalnyRabat.Value.ToString()
                + comm.RS + 'H' + nDomyslnaPlatnosc.Value.ToString());
            // Sends whatever text the box holds, which is at most 20 characters when typed.
            lista.Add("id"+tIdentyfikator.Text);

            lista.Add("bsa" + Utils.getBoolSettingValue(34, cAutomatyczneZamkniecie.Checked));

            // The two contract prices are sent as the displayed Text, which carries two decimal
            // places, whereas the other numeric fields send Value.
            lista.Add("bsbA" + nMaksymalnaCenaUmowna.Text
                + comm.RS + 'B' + nDomyslnaCenaUmowna.Text
                + comm.RS + 'C' + nDomyslnyRabat.Value.ToString()
                + comm.RS + 'G' + tNazwaKorporacji.Text
                + comm.RS + 'H' + nAutomatycznyRabat.Value.ToString());

            // On failure the message adds comm.bladPolaczenia on a new line after the fixed text.
            if (comm.zapisUstawien(lista))
                info("Ustawienia zostały zapisane");
            else
                blad("Błąd zapisu ustawień:\n" + comm.bladPolaczenia);

        }

        /// <summary>
        /// Shows a modal error box owned by this form; both handlers use it for failures.
        /// </summary>
        public void blad(string s)
        {
            MessageBox.Show(this, s, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Shows a modal information box owned by this form; both handlers use it to report
        /// success.
        /// </summary>
        public void info(string s)
        {
            MessageBox.Show(this, s, "Informacja", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Runs a read as soon as the dialog is first displayed, so the fields show the device's
        /// values rather than designer defaults. PerformClick goes through the same bOdczyt_Click
        /// handler as a user click.
        /// </summary>
        private void ustawieniaMelviriaE_Shown(object sender, EventArgs e)
        {
            bOdczyt.PerformClick();
        }

        /// <summary>
        /// Load runs before Shown, so this index is already set when the read starts and when any
        /// later save runs.
        /// </summary>
        private void ustawieniaMelviriaE_Load(object sender, EventArgs e)
        {
            // Aktualne domyślnie: Brak - 0, 1 - 1, 2 - 2, 3 - 3, 4 - 4
            cNumerGrafiki.SelectedIndex = 0;
        }

        /// <summary>
        /// Disposes the component container only on an explicit dispose and only if it exists, then
        /// lets Form release the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control and sets their value ranges. Numeric boxes without an
        /// explicit Maximum keep NumericUpDown's default range of 0..100. The price limits use
        /// scale 2, which gives 99999.99. rPortStaly and rKolor1 start checked, bZamknij is both
        /// the CancelButton and a Cancel result, and ControlBox is off, so the window has no
        /// title-bar close button. The Load and Shown handlers are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.bOdczyt = new Button();
            this.bZapiszWszystko = new Button();
            this.bZamknij = new Button();
            this.cKontrolaRaportuMiesiecznego = new CheckBox();
            this.cKontrolaRaportuDobowego = new CheckBox();
            this.cZmianyTylkoNaKopii = new CheckBox();
            this.cKierowcySumacyjni = new CheckBox();
            this.cUzycieKierowcow = new CheckBox();
            this.tIdentyfikator = new TextBox();
            this.label9 = new Label();
            this.tNazwaKorporacji = new TextBox();
            this.label7 = new Label();
            this.groupBox4 = new GroupBox();
            this.rPortStalyDlaModelu = new RadioButton();
            this.rPortZmienny = new RadioButton();
            this.rPortStaly = new RadioButton();
            this.groupBox3 = new GroupBox();
            this.cDzwiekSlabejBaterii = new CheckBox();
            this.cDzwiekPotwierdzenia = new CheckBox();
            this.cDzwiekBledow = new CheckBox();
            this.cDzwiekKlawiszy = new CheckBox();
            this.groupBox1 = new GroupBox();
            this.label20 = new Label();
            this.nIntensywnoscPodswAutomNoc = new NumericUpDown();
            this.label21 = new Label();
            this.nJasnoscPodswZewnAutomNoc = new NumericUpDown();
            this.label22 = new Label();
            this.label18 = new Label();
            this.nIntensywnoscPodswAutomDzien = new NumericUpDown();
            this.label19 = new Label();
            this.nJasnoscPodswAutomDzien = new NumericUpDown();
            this.label17 = new Label();
            this.groupBox2 = new GroupBox();
            this.rKolor5 = new RadioButton();
            this.rKolor4 = new RadioButton();
            this.rKolor3 = new RadioButton();
            this.rKolor2 = new RadioButton();
            this.rKolor1 = new RadioButton();
            this.label3 = new Label();
            this.cPodswietlenieAutomatyczne = new CheckBox();
            this.label2 = new Label();
            this.nPoziomPodswietlenia = new NumericUpDown();
            this.label1 = new Label();
            this.groupBox7 = new GroupBox();
            this.label24 = new Label();
            this.label25 = new Label();
            this.nAutomatycznyRabat = new NumericUpDown();
            this.cAutomatyczneZamkniecie = new CheckBox();
            this.cObowiazekWpisaniaZaplaty = new CheckBox();
            this.nDomyslnaCenaUmowna = new NumericUpDown();
            this.label15 = new Label();
            this.label13 = new Label();
            this.label14 = new Label();
            this.nDomyslnyRabat = new NumericUpDown();
            this.nMaksymalnaCenaUmowna = new NumericUpDown();
            this.label12 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.nMaksymalnyRabat = new NumericUpDown();
            this.cWydrukPotwierdzeniaZapisu = new CheckBox();
            this.cAutomatycznaKopiaKarty = new CheckBox();
            this.label16 = new Label();
            this.cNumerGrafiki = new ComboBox();
            this.label23 = new Label();
            this.nDomyslnaPlatnosc = new NumericUpDown();
            this.label4 = new Label();
            this.label5 = new Label();
            this.tWylaczanieKasy = new timeSetter();
            this.tOszczedzanieEnergii = new timeSetter();
            this.czasWyswietlacza = new timeSetter();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)(this.nIntensywnoscPodswAutomNoc)).BeginInit();
            ((ISupportInitialize)(this.nJasnoscPodswZewnAutomNoc)).BeginInit();
            ((ISupportInitialize)(this.nIntensywnoscPodswAutomDzien)).BeginInit();
            ((ISupportInitialize)(this.nJasnoscPodswAutomDzien)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.nPoziomPodswietlenia)).BeginInit();
            this.groupBox7.SuspendLayout();
            ((ISupportInitialize)(this.nAutomatycznyRabat)).BeginInit();
            ((ISupportInitialize)(this.nDomyslnaCenaUmowna)).BeginInit();
            ((ISupportInitialize)(this.nDomyslnyRabat)).BeginInit();
            ((ISupportInitialize)(this.nMaksymalnaCenaUmowna)).BeginInit();
            ((ISupportInitialize)(this.nMaksymalnyRabat)).BeginInit();
            ((ISupportInitialize)(this.nDomyslnaPlatnosc)).BeginInit();
            this.SuspendLayout();
            // 
            // bOdczyt
            // 
            this.bOdczyt.AutoSize = true;
            this.bOdczyt.Location = new Point(20, 528);
            this.bOdczyt.Name = "bOdczyt";
            this.bOdczyt.Size = new Size(122, 23);
            this.bOdczyt.TabIndex = 100;
            this.bOdczyt.Text = "&Odczyt z kasy";
            this.bOdczyt.UseVisualStyleBackColor = true;
            this.bOdczyt.Click += new EventHandler(this.bOdczyt_Click);
            // 
            // bZapiszWszystko
            // 
            this.bZapiszWszystko.AutoSize = true;
            this.bZapiszWszystko.Location = new Point(164, 528);
            this.bZapiszWszystko.Name = "bZapiszWszystko";
            this.bZapiszWszystko.Size = new Size(126, 23);
            this.bZapiszWszystko.TabIndex = 101;
            this.bZapiszWszystko.Text = "&Zapis do kasy";
            this.bZapiszWszystko.UseVisualStyleBackColor = true;
            this.bZapiszWszystko.Click += new EventHandler(this.bZapiszWszystko_Click);
            // 
            // bZamknij
            // 
            this.bZamknij.AutoSize = true;
            this.bZamknij.DialogResult = DialogResult.Cancel;
            this.bZamknij.Location = new Point(502, 528);
            this.bZamknij.Name = "bZamknij";
            this.bZamknij.Size = new Size(114, 23);
            this.bZamknij.TabIndex = 102;
            this.bZamknij.Text = "Z&amknij";
            this.bZamknij.UseVisualStyleBackColor = true;
            // 
            // cKontrolaRaportuMiesiecznego
            // 
            this.cKontrolaRaportuMiesiecznego.AutoSize = true;
            this.cKontrolaRaportuMiesiecznego.Location = new Point(467, 390);
            this.cKontrolaRaportuMiesiecznego.Name = "cKontrolaRaportuMiesiecznego";
            this.cKontrolaRaportuMiesiecznego.Size = new Size(168, 17);
            this.cKontrolaRaportuMiesiecznego.TabIndex = 21;
            this.cKontrolaRaportuMiesiecznego.Text = "Kontrola raportu miesięcznego";
            this.cKontrolaRaportuMiesiecznego.UseVisualStyleBackColor = true;
            // 
            // cKontrolaRaportuDobowego
            // 
            this.cKontrolaRaportuDobowego.AutoSize = true;
            this.cKontrolaRaportuDobowego.Location = new Point(467, 367);
            this.cKontrolaRaportuDobowego.Name = "cKontrolaRaportuDobowego";
            this.cKontrolaRaportuDobowego.Size = new Size(154, 17);
            this.cKontrolaRaportuDobowego.TabIndex = 20;
            this.cKontrolaRaportuDobowego.Text = "Kontrola raportu dobowego";
            this.cKontrolaRaportuDobowego.UseVisualStyleBackColor = true;
            // 
            // cZmianyTylkoNaKopii
            // 
            this.cZmianyTylkoNaKopii.AutoSize = true;
            this.cZmianyTylkoNaKopii.Location = new Point(231, 413);
            this.cZmianyTylkoNaKopii.Name = "cZmianyTylkoNaKopii";
            this.cZmianyTylkoNaKopii.Size = new Size(125, 17);
            this.cZmianyTylkoNaKopii.TabIndex = 18;
            this.cZmianyTylkoNaKopii.Text = "Zmiany tylko na kopii";
            this.cZmianyTylkoNaKopii.UseVisualStyleBackColor = true;
            // 
            // cKierowcySumacyjni
            // 
            this.cKierowcySumacyjni.AutoSize = true;
            this.cKierowcySumacyjni.Location = new Point(231, 390);
            this.cKierowcySumacyjni.Name = "cKierowcySumacyjni";
            this.cKierowcySumacyjni.Size = new Size(118, 17);
            this.cKierowcySumacyjni.TabIndex = 17;
            this.cKierowcySumacyjni.Text = "Kierowcy sumacyjni";
            this.cKierowcySumacyjni.UseVisualStyleBackColor = true;
            // 
            // cUzycieKierowcow
            // 
            this.cUzycieKierowcow.AutoSize = true;
            this.cUzycieKierowcow.Location = new Point(231, 367);
            this.cUzycieKierowcow.Name = "cUzycieKierowcow";
            this.cUzycieKierowcow.Size = new Size(112, 17);
            this.cUzycieKierowcow.TabIndex = 16;
            this.cUzycieKierowcow.Text = "Użycie kierowców";
            this.cUzycieKierowcow.UseVisualStyleBackColor = true;
            // 
            // tIdentyfikator
            // 
            this.tIdentyfikator.Location = new Point(249, 278);
            this.tIdentyfikator.MaxLength = 20;
            this.tIdentyfikator.Name = "tIdentyfikator";
            this.tIdentyfikator.Size = new Size(193, 20);
            this.tIdentyfikator.TabIndex = 14;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(257, 254);
            this.label9.Name = "label9";
            this.label9.Size = new Size(90, 13);
            this.label9.TabIndex = 23;
            this.label9.Text = "Identyfikator kasy";
            // 
            // tNazwaKorporacji
            // 
            this.tNazwaKorporacji.Location = new Point(249, 228);
            this.tNazwaKorporacji.MaxLength = 40;
            this.tNazwaKorporacji.Name = "tNazwaKorporacji";
            this.tNazwaKorporacji.Size = new Size(190, 20);
            this.tNazwaKorporacji.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(260, 212);
            this.label7.Name = "label7";
            this.label7.Size = new Size(89, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "Nazwa korporacji";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.rPortStalyDlaModelu);
            this.groupBox4.Controls.Add(this.rPortZmienny);
            this.groupBox4.Controls.Add(this.rPortStaly);
            this.groupBox4.Location = new Point(252, 91);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(191, 100);
            this.groupBox4.TabIndex = 12;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Ustawienia portu COM";
            // 
            // rPortStalyDlaModelu
            // 
            this.rPortStalyDlaModelu.AutoSize = true;
            this.rPortStalyDlaModelu.Location = new Point(12, 71);
            this.rPortStalyDlaModelu.Name = "rPortStalyDlaModelu";
            this.rPortStalyDlaModelu.Size = new Size(104, 17);
            this.rPortStalyDlaModelu.TabIndex = 2;
            this.rPortStalyDlaModelu.TabStop = true;
            this.rPortStalyDlaModelu.Text = "Stały dla modelu";
            this.rPortStalyDlaModelu.UseVisualStyleBackColor = true;
            // 
            // rPortZmienny
            // 
            this.rPortZmienny.AutoSize = true;
            this.rPortZmienny.Location = new Point(12, 46);
            this.rPortZmienny.Name = "rPortZmienny";
            this.rPortZmienny.Size = new Size(65, 17);
            this.rPortZmienny.TabIndex = 1;
            this.rPortZmienny.TabStop = true;
            this.rPortZmienny.Text = "Zmienny";
            this.rPortZmienny.UseVisualStyleBackColor = true;
            // 
            // rPortStaly
            // 
            this.rPortStaly.AutoSize = true;
            this.rPortStaly.Checked = true;
            this.rPortStaly.Location = new Point(12, 23);
            this.rPortStaly.Name = "rPortStaly";
            this.rPortStaly.Size = new Size(50, 17);
            this.rPortStaly.TabIndex = 0;
            this.rPortStaly.TabStop = true;
            this.rPortStaly.Text = "Stały";
            this.rPortStaly.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cDzwiekSlabejBaterii);
            this.groupBox3.Controls.Add(this.cDzwiekPotwierdzenia);
            this.groupBox3.Controls.Add(this.cDzwiekBledow);
            this.groupBox3.Controls.Add(this.cDzwiekKlawiszy);
            this.groupBox3.Location = new Point(14, 358);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(200, 119);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Dźwięki";
            // 
            // cDzwiekSlabejBaterii
            // 
            this.cDzwiekSlabejBaterii.AutoSize = true;
            this.cDzwiekSlabejBaterii.Location = new Point(14, 90);
            this.cDzwiekSlabejBaterii.Name = "cDzwiekSlabejBaterii";
            this.cDzwiekSlabejBaterii.Size = new Size(124, 17);
            this.cDzwiekSlabejBaterii.TabIndex = 2;
            this.cDzwiekSlabejBaterii.Text = "Dźwięk słabej baterii";
            this.cDzwiekSlabejBaterii.UseVisualStyleBackColor = true;
            // 
            // cDzwiekPotwierdzenia
            // 
            this.cDzwiekPotwierdzenia.AutoSize = true;
            this.cDzwiekPotwierdzenia.Location = new Point(14, 67);
            this.cDzwiekPotwierdzenia.Name = "cDzwiekPotwierdzenia";
            this.cDzwiekPotwierdzenia.Size = new Size(129, 17);
            this.cDzwiekPotwierdzenia.TabIndex = 2;
            this.cDzwiekPotwierdzenia.Text = "Dźwięk potwierdzenia";
            this.cDzwiekPotwierdzenia.UseVisualStyleBackColor = true;
            // 
            // cDzwiekBledow
            // 
            this.cDzwiekBledow.AutoSize = true;
            this.cDzwiekBledow.Location = new Point(14, 44);
            this.cDzwiekBledow.Name = "cDzwiekBledow";
            this.cDzwiekBledow.Size = new Size(100, 17);
            this.cDzwiekBledow.TabIndex = 1;
            this.cDzwiekBledow.Text = "Dźwięk błędów";
            this.cDzwiekBledow.UseVisualStyleBackColor = true;
            // 
            // cDzwiekKlawiszy
            // 
            this.cDzwiekKlawiszy.AutoSize = true;
            this.cDzwiekKlawiszy.Location = new Point(14, 21);
            this.cDzwiekKlawiszy.Name = "cDzwiekKlawiszy";
            this.cDzwiekKlawiszy.Size = new Size(103, 17);
            this.cDzwiekKlawiszy.TabIndex = 0;
            this.cDzwiekKlawiszy.Text = "Dźwięk klawiszy";
            this.cDzwiekKlawiszy.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label20);
            this.groupBox1.Controls.Add(this.nIntensywnoscPodswAutomNoc);
            this.groupBox1.Controls.Add(this.label21);
            this.groupBox1.Controls.Add(this.nJasnoscPodswZewnAutomNoc);
            this.groupBox1.Controls.Add(this.label22);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.nIntensywnoscPodswAutomDzien);
            this.groupBox1.Controls.Add(this.label19);
            this.groupBox1.Controls.Add(this.nJasnoscPodswAutomDzien);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.czasWyswietlacza);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cPodswietlenieAutomatyczne);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.nPoziomPodswietlenia);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(234, 340);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Wyświetlacz";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new Point(215, 250);
            this.label20.Name = "label20";
            this.label20.Size = new Size(15, 13);
            this.label20.TabIndex = 16;
            this.label20.Text = "%";
            // 
            // nIntensywnoscPodswAutomNoc
            // 
            this.nIntensywnoscPodswAutomNoc.Location = new Point(152, 244);
            this.nIntensywnoscPodswAutomNoc.Name = "nIntensywnoscPodswAutomNoc";
            this.nIntensywnoscPodswAutomNoc.Size = new Size(48, 20);
            this.nIntensywnoscPodswAutomNoc.TabIndex = 7;
            this.nIntensywnoscPodswAutomNoc.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new Point(6, 244);
            this.label21.Name = "label21";
            this.label21.Size = new Size(115, 26);
            this.label21.TabIndex = 14;
            this.label21.Text = "Intensywność podśw. \r\nw trybie autom. w nocy\r\n";
            // 
            // nJasnoscPodswZewnAutomNoc
            // 
            this.nJasnoscPodswZewnAutomNoc.Location = new Point(153, 218);
            this.nJasnoscPodswZewnAutomNoc.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.nJasnoscPodswZewnAutomNoc.Name = "nJasnoscPodswZewnAutomNoc";
            this.nJasnoscPodswZewnAutomNoc.Size = new Size(59, 20);
            this.nJasnoscPodswZewnAutomNoc.TabIndex = 6;
            this.nJasnoscPodswZewnAutomNoc.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new Point(6, 212);
            this.label22.Name = "label22";
            this.label22.Size = new Size(128, 26);
            this.label22.TabIndex = 12;
            this.label22.Text = "Jasność podśw. zewn. w \r\ntrybie autom. w nocy";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new Point(215, 175);
            this.label18.Name = "label18";
            this.label18.Size = new Size(15, 13);
            this.label18.TabIndex = 11;
            this.label18.Text = "%";
            // 
            // nIntensywnoscPodswAutomDzien
            // 
            this.nIntensywnoscPodswAutomDzien.Location = new Point(152, 173);
            this.nIntensywnoscPodswAutomDzien.Name = "nIntensywnoscPodswAutomDzien";
            this.nIntensywnoscPodswAutomDzien.Size = new Size(48, 20);
            this.nIntensywnoscPodswAutomDzien.TabIndex = 5;
            this.nIntensywnoscPodswAutomDzien.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new Point(6, 173);
            this.label19.Name = "label19";
            this.label19.Size = new Size(117, 26);
            this.label19.TabIndex = 9;
            this.label19.Text = "Intensywność podśw. \r\nw trybie autom. w dzień\r\n";
            // 
            // nJasnoscPodswAutomDzien
            // 
            this.nJasnoscPodswAutomDzien.Location = new Point(153, 147);
            this.nJasnoscPodswAutomDzien.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            this.nJasnoscPodswAutomDzien.Name = "nJasnoscPodswAutomDzien";
            this.nJasnoscPodswAutomDzien.Size = new Size(59, 20);
            this.nJasnoscPodswAutomDzien.TabIndex = 4;
            this.nJasnoscPodswAutomDzien.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new Point(6, 141);
            this.label17.Name = "label17";
            this.label17.Size = new Size(128, 26);
            this.label17.TabIndex = 7;
            this.label17.Text = "Jasność podśw. zewn. w \r\ntrybie autom. w dzień";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = Color.FromArgb(192, 255, 255);
            this.groupBox2.Controls.Add(this.rKolor5);
            this.groupBox2.Controls.Add(this.rKolor4);
            this.groupBox2.Controls.Add(this.rKolor3);
            this.groupBox2.Controls.Add(this.rKolor2);
            this.groupBox2.Controls.Add(this.rKolor1);
            this.groupBox2.Location = new Point(8, 286);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(219, 47);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Kolorystyka";
            // 
            // rKolor5
            // 
            this.rKolor5.AutoSize = true;
            this.rKolor5.BackColor = Color.FromArgb(0, 192, 0);
            this.rKolor5.FlatAppearance.BorderSize = 3;
            this.rKolor5.Location = new Point(182, 19);
            this.rKolor5.Name = "rKolor5";
            this.rKolor5.Size = new Size(31, 17);
            this.rKolor5.TabIndex = 4;
            this.rKolor5.Text = "  ";
            this.rKolor5.UseVisualStyleBackColor = false;
            // 
            // rKolor4
            // 
            this.rKolor4.AutoSize = true;
            this.rKolor4.BackColor = Color.White;
            this.rKolor4.FlatAppearance.BorderSize = 3;
            this.rKolor4.Location = new Point(143, 19);
            this.rKolor4.Name = "rKolor4";
            this.rKolor4.Size = new Size(31, 17);
            this.rKolor4.TabIndex = 3;
            this.rKolor4.Text = "  ";
            this.rKolor4.UseVisualStyleBackColor = false;
            // 
            // rKolor3
            // 
            this.rKolor3.AutoSize = true;
            this.rKolor3.BackColor = Color.Red;
            this.rKolor3.FlatAppearance.BorderSize = 3;
            this.rKolor3.Location = new Point(94, 19);
            this.rKolor3.Name = "rKolor3";
            this.rKolor3.Size = new Size(31, 17);
            this.rKolor3.TabIndex = 2;
            this.rKolor3.Text = "  ";
            this.rKolor3.UseVisualStyleBackColor = false;
            // 
            // rKolor2
            // 
            this.rKolor2.AutoSize = true;
            this.rKolor2.BackColor = Color.FromArgb(255, 128, 0);
            this.rKolor2.FlatAppearance.BorderSize = 3;
            this.rKolor2.Location = new Point(50, 19);
            this.rKolor2.Name = "rKolor2";
            this.rKolor2.Size = new Size(31, 17);
            this.rKolor2.TabIndex = 1;
            this.rKolor2.Text = "  ";
            this.rKolor2.UseVisualStyleBackColor = false;
            // 
            // rKolor1
            // 
            this.rKolor1.AutoSize = true;
            this.rKolor1.BackColor = Color.Blue;
            this.rKolor1.Checked = true;
            this.rKolor1.FlatAppearance.BorderSize = 5;
            this.rKolor1.ForeColor = Color.Blue;
            this.rKolor1.Location = new Point(7, 19);
            this.rKolor1.Name = "rKolor1";
            this.rKolor1.Size = new Size(31, 17);
            this.rKolor1.TabIndex = 0;
            this.rKolor1.TabStop = true;
            this.rKolor1.Text = "  ";
            this.rKolor1.UseVisualStyleBackColor = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(11, 20);
            this.label3.Name = "label3";
            this.label3.Size = new Size(97, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Czas podświetlenia";
            // 
            // cPodswietlenieAutomatyczne
            // 
            this.cPodswietlenieAutomatyczne.AutoSize = true;
            this.cPodswietlenieAutomatyczne.Location = new Point(9, 112);
            this.cPodswietlenieAutomatyczne.Name = "cPodswietlenieAutomatyczne";
            this.cPodswietlenieAutomatyczne.Size = new Size(160, 17);
            this.cPodswietlenieAutomatyczne.TabIndex = 2;
            this.cPodswietlenieAutomatyczne.Text = "Podświetlenie automatyczne";
            this.cPodswietlenieAutomatyczne.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(213, 68);
            this.label2.Name = "label2";
            this.label2.Size = new Size(15, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "%";
            // 
            // nPoziomPodswietlenia
            // 
            this.nPoziomPodswietlenia.AutoSize = true;
            this.nPoziomPodswietlenia.Location = new Point(159, 66);
            this.nPoziomPodswietlenia.Name = "nPoziomPodswietlenia";
            this.nPoziomPodswietlenia.Size = new Size(41, 20);
            this.nPoziomPodswietlenia.TabIndex = 1;
            this.nPoziomPodswietlenia.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 68);
            this.label1.Name = "label1";
            this.label1.Size = new Size(108, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "Poziom podświetlenia\r\nręczny";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            // 
            // groupBox7
            // 
            this.groupBox7.AutoSize = true;
            this.groupBox7.Controls.Add(this.label24);
            this.groupBox7.Controls.Add(this.label25);
            this.groupBox7.Controls.Add(this.nAutomatycznyRabat);
            this.groupBox7.Controls.Add(this.cAutomatyczneZamkniecie);
            this.groupBox7.Controls.Add(this.cObowiazekWpisaniaZaplaty);
            this.groupBox7.Controls.Add(this.nDomyslnaCenaUmowna);
            this.groupBox7.Controls.Add(this.label15);
            this.groupBox7.Controls.Add(this.label13);
            this.groupBox7.Controls.Add(this.label14);
            this.groupBox7.Controls.Add(this.nDomyslnyRabat);
            this.groupBox7.Controls.Add(this.nMaksymalnaCenaUmowna);
            this.groupBox7.Controls.Add(this.label12);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Controls.Add(this.nMaksymalnyRabat);
            this.groupBox7.Location = new Point(449, 93);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(216, 252);
            this.groupBox7.TabIndex = 15;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Ustawienia paragonu";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new Point(193, 76);
            this.label24.Name = "label24";
            this.label24.Size = new Size(15, 13);
            this.label24.TabIndex = 20;
            this.label24.Text = "%";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new Point(8, 76);
            this.label25.Name = "label25";
            this.label25.Size = new Size(100, 13);
            this.label25.TabIndex = 18;
            this.label25.Text = "Automatyczny rabat";
            // 
            // nAutomatycznyRabat
            // 
            this.nAutomatycznyRabat.Location = new Point(136, 71);
            this.nAutomatycznyRabat.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nAutomatycznyRabat.Name = "nAutomatycznyRabat";
            this.nAutomatycznyRabat.Size = new Size(51, 20);
            this.nAutomatycznyRabat.TabIndex = 19;
            // 
            // cAutomatyczneZamkniecie
            // 
            this.cAutomatyczneZamkniecie.AutoSize = true;
            this.cAutomatyczneZamkniecie.Location = new Point(11, 216);
            this.cAutomatyczneZamkniecie.Name = "cAutomatyczneZamkniecie";
            this.cAutomatyczneZamkniecie.Size = new Size(149, 17);
            this.cAutomatyczneZamkniecie.TabIndex = 17;
            this.cAutomatyczneZamkniecie.Text = "Automatyczne zamknięcie";
            this.cAutomatyczneZamkniecie.UseVisualStyleBackColor = true;
            // 
            // cObowiazekWpisaniaZaplaty
            // 
            this.cObowiazekWpisaniaZaplaty.AutoSize = true;
            this.cObowiazekWpisaniaZaplaty.Location = new Point(11, 194);
            this.cObowiazekWpisaniaZaplaty.Name = "cObowiazekWpisaniaZaplaty";
            this.cObowiazekWpisaniaZaplaty.Size = new Size(161, 17);
            this.cObowiazekWpisaniaZaplaty.TabIndex = 16;
            this.cObowiazekWpisaniaZaplaty.Text = "Obowiązek wpisania zapłaty";
            this.cObowiazekWpisaniaZaplaty.UseVisualStyleBackColor = true;
            // 
            // nDomyslnaCenaUmowna
            // 
            this.nDomyslnaCenaUmowna.DecimalPlaces = 2;
            this.nDomyslnaCenaUmowna.Location = new Point(28, 169);
            this.nDomyslnaCenaUmowna.Maximum = new decimal(new int[] { 9999999, 0, 0, 131072 });
            this.nDomyslnaCenaUmowna.Name = "nDomyslnaCenaUmowna";
            this.nDomyslnaCenaUmowna.Size = new Size(113, 20);
            this.nDomyslnaCenaUmowna.TabIndex = 15;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new Point(5, 153);
            this.label15.Name = "label15";
            this.label15.Size = new Size(123, 13);
            this.label15.TabIndex = 14;
            this.label15.Text = "Domyślna cena umowna";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new Point(193, 48);
            this.label13.Name = "label13";
            this.label13.Size = new Size(15, 13);
            this.label13.TabIndex = 13;
            this.label13.Text = "%";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new Point(8, 48);
            this.label14.Name = "label14";
            this.label14.Size = new Size(79, 13);
            this.label14.TabIndex = 11;
            this.label14.Text = "Domyślny rabat";
            // 
            // nDomyslnyRabat
            // 
            this.nDomyslnyRabat.Location = new Point(136, 43);
            this.nDomyslnyRabat.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nDomyslnyRabat.Name = "nDomyslnyRabat";
            this.nDomyslnyRabat.Size = new Size(51, 20);
            this.nDomyslnyRabat.TabIndex = 12;
            this.nDomyslnyRabat.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // nMaksymalnaCenaUmowna
            // 
            this.nMaksymalnaCenaUmowna.DecimalPlaces = 2;
            this.nMaksymalnaCenaUmowna.Location = new Point(30, 117);
            this.nMaksymalnaCenaUmowna.Maximum = new decimal(new int[] { 9999999, 0, 0, 131072 });
            this.nMaksymalnaCenaUmowna.Name = "nMaksymalnaCenaUmowna";
            this.nMaksymalnaCenaUmowna.Size = new Size(113, 20);
            this.nMaksymalnaCenaUmowna.TabIndex = 10;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new Point(7, 101);
            this.label12.Name = "label12";
            this.label12.Size = new Size(136, 13);
            this.label12.TabIndex = 9;
            this.label12.Text = "Maksymalna cena umowna";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new Point(193, 20);
            this.label11.Name = "label11";
            this.label11.Size = new Size(15, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "%";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(8, 20);
            this.label10.Name = "label10";
            this.label10.Size = new Size(92, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "Maksymalny rabat";
            // 
            // nMaksymalnyRabat
            // 
            this.nMaksymalnyRabat.Location = new Point(136, 18);
            this.nMaksymalnyRabat.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nMaksymalnyRabat.Name = "nMaksymalnyRabat";
            this.nMaksymalnyRabat.Size = new Size(51, 20);
            this.nMaksymalnyRabat.TabIndex = 7;
            this.nMaksymalnyRabat.Value = new decimal(new int[] { 50, 0, 0, 0 });
            // 
            // cWydrukPotwierdzeniaZapisu
            // 
            this.cWydrukPotwierdzeniaZapisu.AutoSize = true;
            this.cWydrukPotwierdzeniaZapisu.Location = new Point(430, 436);
            this.cWydrukPotwierdzeniaZapisu.Name = "cWydrukPotwierdzeniaZapisu";
            this.cWydrukPotwierdzeniaZapisu.Size = new Size(206, 17);
            this.cWydrukPotwierdzeniaZapisu.TabIndex = 22;
            this.cWydrukPotwierdzeniaZapisu.Text = "Wydruk potwierdzenia zapisu na kartę";
            this.cWydrukPotwierdzeniaZapisu.UseVisualStyleBackColor = true;
            // 
            // cAutomatycznaKopiaKarty
            // 
            this.cAutomatycznaKopiaKarty.AutoSize = true;
            this.cAutomatycznaKopiaKarty.Location = new Point(231, 436);
            this.cAutomatycznaKopiaKarty.Name = "cAutomatycznaKopiaKarty";
            this.cAutomatycznaKopiaKarty.Size = new Size(148, 17);
            this.cAutomatycznaKopiaKarty.TabIndex = 19;
            this.cAutomatycznaKopiaKarty.Text = "Automatyczna kopia karty";
            this.cAutomatycznaKopiaKarty.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new Point(33, 488);
            this.label16.Name = "label16";
            this.label16.Size = new Size(69, 26);
            this.label16.TabIndex = 33;
            this.label16.Text = "Numer grafiki\r\nna wydruku";
            this.label16.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // cNumerGrafiki
            // 
            this.cNumerGrafiki.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cNumerGrafiki.FormattingEnabled = true;
            this.cNumerGrafiki.Items.AddRange(new object[] {
            "Brak",
            "1",
            "2",
            "3",
            "4"});
            this.cNumerGrafiki.Location = new Point(123, 492);
            this.cNumerGrafiki.Name = "cNumerGrafiki";
            this.cNumerGrafiki.Size = new Size(121, 21);
            this.cNumerGrafiki.TabIndex = 23;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new Point(303, 487);
            this.label23.Name = "label23";
            this.label23.Size = new Size(53, 26);
            this.label23.TabIndex = 35;
            this.label23.Text = "Domyślna\r\npłatność";
            this.label23.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // nDomyslnaPlatnosc
            // 
            this.nDomyslnaPlatnosc.AutoSize = true;
            this.nDomyslnaPlatnosc.Location = new Point(378, 492);
            this.nDomyslnaPlatnosc.Maximum = new decimal(new int[] { 7, 0, 0, 0 });
            this.nDomyslnaPlatnosc.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nDomyslnaPlatnosc.Name = "nDomyslnaPlatnosc";
            this.nDomyslnaPlatnosc.Size = new Size(41, 20);
            this.nDomyslnaPlatnosc.TabIndex = 24;
            this.nDomyslnaPlatnosc.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(273, 31);
            this.label4.Name = "label4";
            this.label4.Size = new Size(107, 13);
            this.label4.TabIndex = 36;
            this.label4.Text = "Oszczędzanie energii";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(459, 31);
            this.label5.Name = "label5";
            this.label5.Size = new Size(89, 13);
            this.label5.TabIndex = 40;
            this.label5.Text = "Wyłączanie kasy";
            // 
            // tWylaczanieKasy
            // 
            this.tWylaczanieKasy.AutoSize = true;
            this.tWylaczanieKasy.Location = new Point(462, 51);
            this.tWylaczanieKasy.maxValue = new decimal(new int[] { 43200, 0, 0, 0 });
            this.tWylaczanieKasy.minValue = new decimal(new int[] { 3600, 0, 0, 0 });
            this.tWylaczanieKasy.Name = "tWylaczanieKasy";
            this.tWylaczanieKasy.Size = new Size(134, 26);
            this.tWylaczanieKasy.TabIndex = 11;
            // 
            // tOszczedzanieEnergii
            // 
            this.tOszczedzanieEnergii.AutoSize = true;
            this.tOszczedzanieEnergii.Location = new Point(276, 51);
            this.tOszczedzanieEnergii.maxValue = new decimal(new int[] { 3540, 0, 0, 0 });
            this.tOszczedzanieEnergii.minValue = new decimal(new int[] { 60, 0, 0, 0 });
            this.tOszczedzanieEnergii.Name = "tOszczedzanieEnergii";
            this.tOszczedzanieEnergii.Size = new Size(134, 26);
            this.tOszczedzanieEnergii.TabIndex = 10;
            // 
            // czasWyswietlacza
            // 
            this.czasWyswietlacza.AutoSize = true;
            this.czasWyswietlacza.Location = new Point(11, 38);
            this.czasWyswietlacza.maxValue = new decimal(new int[] { 43200, 0, 0, 0 });
            this.czasWyswietlacza.minValue = new decimal(new int[] { 5, 0, 0, 0 });
            this.czasWyswietlacza.Name = "czasWyswietlacza";
            this.czasWyswietlacza.Size = new Size(134, 27);
            this.czasWyswietlacza.TabIndex = 3;
            // 
            // ustawieniaMelviriaE
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.bZamknij;
            this.ClientSize = new Size(688, 574);
            this.ControlBox = false;
            this.Controls.Add(this.tWylaczanieKasy);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tOszczedzanieEnergii);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.nDomyslnaPlatnosc);
            this.Controls.Add(this.label23);
            this.Controls.Add(this.cNumerGrafiki);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.cAutomatycznaKopiaKarty);
            this.Controls.Add(this.cWydrukPotwierdzeniaZapisu);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.cKontrolaRaportuMiesiecznego);
            this.Controls.Add(this.cKontrolaRaportuDobowego);
            this.Controls.Add(this.cZmianyTylkoNaKopii);
            this.Controls.Add(this.cKierowcySumacyjni);
            this.Controls.Add(this.cUzycieKierowcow);
            this.Controls.Add(this.tIdentyfikator);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tNazwaKorporacji);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bZamknij);
            this.Controls.Add(this.bZapiszWszystko);
            this.Controls.Add(this.bOdczyt);
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Name = "ustawieniaMelviriaE";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Ustawienia";
            this.Load += new EventHandler(this.ustawieniaMelviriaE_Load);
            this.Shown += new EventHandler(this.ustawieniaMelviriaE_Shown);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)(this.nIntensywnoscPodswAutomNoc)).EndInit();
            ((ISupportInitialize)(this.nJasnoscPodswZewnAutomNoc)).EndInit();
            ((ISupportInitialize)(this.nIntensywnoscPodswAutomDzien)).EndInit();
            ((ISupportInitialize)(this.nJasnoscPodswAutomDzien)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.nPoziomPodswietlenia)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((ISupportInitialize)(this.nAutomatycznyRabat)).EndInit();
            ((ISupportInitialize)(this.nDomyslnaCenaUmowna)).EndInit();
            ((ISupportInitialize)(this.nDomyslnyRabat)).EndInit();
            ((ISupportInitialize)(this.nMaksymalnaCenaUmowna)).EndInit();
            ((ISupportInitialize)(this.nMaksymalnyRabat)).EndInit();
            ((ISupportInitialize)(this.nDomyslnaPlatnosc)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
