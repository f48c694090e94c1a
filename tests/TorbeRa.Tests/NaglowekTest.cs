/*
 * Drives the header and extra-line screens of tetasw against a script-run cash register. Each test
 * opens a screen by invoking a private menu handler, then types lines or loads them from a file.
 * It then checks both the register state and the controls after a round trip through the register
 * or a cp852 text file. zMenu sends the first dialog opened to the test body and later dialogs
 * (file choosers, the GUS search) to a second handler. It carries failures from those UI callbacks
 * back to the test thread. Tests that change the static Okna.odpowiedz restore Yes in finally.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Nagłówek i linie dodatkowe Melvirii E (headerForm, daneGUS z zastępnikiem GUS) i nagłówek
    /// starszej kasy (edycjaDanych), otwierane z menu okna głównego.
    /// </summary>
    public class NaglowekTest
    {
        /// <summary>
        /// Private instance members, so menu and screen event handlers can be called by name.
        /// </summary>
        private const BindingFlags P = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Code page 852 carries the Polish letters in the header files the screens write and read.
        /// </summary>
        private static readonly Encoding cp852 = Encoding.GetEncoding(852);

        /// <summary>
        /// Łączy okno główne z kasą, otwiera ekran jego pozycją menu i wykonuje na nim praca;
        /// dalsze dialogi (pliku, GUS) dostaje inny, który sam je zamyka.
        /// </summary>
        private static void zMenu(Kasa k, string menu, Action<Form> praca, Action<Form> inny = null)
        {
            Exception blad = null;
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                // The second argument is false only for the older register's menu.
                Assert.True(o.polacz(k.port, menu != "mNaglowekStarszej_Click", true));
                Form ekran = null;
                Okna.dialog = f =>
                {
                    // The first dialog to arrive is taken as the screen; each later one goes to
                    // inny, or is cancelled when none was given.
                    Action<Form> a = ekran == null ? praca : inny;
                    if (ekran == null) ekran = f;
                    if (a == null) { f.DialogResult = DialogResult.Cancel; return; }
                    // Deferred with BeginInvoke so the action runs from the dialog's message queue
                    // after the current call returns.
                    f.BeginInvoke(new Action(() =>
                    {
                        // Only the first failure is kept; it is rethrown after wykonaj returns,
                        // with the original as inner exception.
                        try { a(f); } catch (Exception e) { blad = blad ?? e; }
                        // The screen is always closed after its body; other dialogs are closed
                        // only if their handler left DialogResult at None, since setting it on a
                        // modal form already ends it.
                        if (a == praca || f.DialogResult == DialogResult.None) f.Close();
                    }));
                };
                // Cleared so assertions on Okna.komunikaty see only this screen's messages.
                Okna.komunikaty.Clear();
                // The menu handler gets a null sender; the finally unhooks the dialog handler for
                // later tests and closes the main window even if the handler throws.
                try { typeof(tetasw).GetMethod(menu, P).Invoke(o, new object[] { null, EventArgs.Empty }); }
                finally { Okna.dialog = null; o.Close(); }
                // Fails when the menu handler never opened a dialog.
                Assert.NotNull(ekran);
            });
            if (blad != null) throw new Exception(blad.Message, blad);
        }

        private static T c<T>(Control f, string nazwa) where T : Control
        {
            // Searches all nested controls and takes the first match; a missing name throws
            // IndexOutOfRangeException.
            return (T)f.Controls.Find(nazwa, true)[0];
        }

        private static void klik(Control f, string przycisk)
        {
            c<Button>(f, przycisk).PerformClick();
        }

        private static headerLine linia(Form f, int n)
        {
            return c<headerLine>(f, "headerLine" + n);
        }

        /// <summary>Dialog pliku Mono: wpisuje ścieżkę w pole nazwy i zatwierdza.</summary>
        private static Action<Form> plik(string sciezka)
        {
            return f =>
            {
                // The editable combo box sits deep in the file dialog's control tree, so the tree
                // is flattened recursively before searching.
                Func<Control, Control[]> wszystkie = null;
                wszystkie = x => x.Controls.Cast<Control>().SelectMany(y => new[] { y }.Concat(wszystkie(y))).ToArray();
                wszystkie(f).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = sciezka;
                f.AcceptButton.PerformClick();
            };
        }

        private static string tymczasowy()
        {
            return Path.Combine(Path.GetTempPath(), "naglowek-" + Guid.NewGuid().ToString("N") + ".txt");
        }

        [Theory]
        [InlineData("mNaglowek_Click", "naglowek")]
        [InlineData("mLinieDodatkowe_Click", "stopka")]
        public void ZapisujeDoKasyIOdczytujeZKasy(string menu, string klucz)
        {
            // Both screens store line N under naglowek.N or stopka.N and its centring as "1" under
            // N.srodek.
            using (Kasa k = new Kasa("melviria"))
                zMenu(k, menu, f =>
                {
                    linia(f, 1).setTekst("Zakład Taksówek Łódź");
                    linia(f, 2).setTekst("ul. Źródłowa 7");
                    c<CheckBox>(linia(f, 2), "cCentruj").Checked = true;
                    linia(f, 6).setTekst("NIP 526-000-12-46");
                    klik(f, "bZapiszDoKasy");
                    Assert.Equal("Zakład Taksówek Łódź", k[klucz + ".1"]);
                    Assert.Equal("ul. Źródłowa 7", k[klucz + ".2"]);
                    Assert.Equal("1", k[klucz + ".2.srodek"]);
                    Assert.Equal("NIP 526-000-12-46", k[klucz + ".6"]);

                    for (int i = 1; i <= 6; i++) linia(f, i).setTekst("");
                    c<CheckBox>(linia(f, 2), "cCentruj").Checked = false;
                    klik(f, "bOdczyt");
                    Assert.Equal("Zakład Taksówek Łódź", linia(f, 1).tLinia.Text);
                    Assert.True(linia(f, 2).getCentrowanie());
                    Assert.Equal("NIP 526-000-12-46", linia(f, 6).tLinia.Text);
                });
        }

        [Fact]
        public void PodgladPokazujeLinieDodatkoweZKasy()
        {
            // Only the state is preloaded; the preview fills itself on opening, with no button
            // click.
            using (Kasa k = new Kasa("melviria", "stopka.1=Dziękujemy za przejazd", "stopka.1.srodek=1"))
                zMenu(k, "mPodgladLinii_Click", f =>
                {
                    Assert.Equal("Dziękujemy za przejazd", linia(f, 1).tLinia.Text);
                    Assert.True(linia(f, 1).getCentrowanie());
                    Assert.True(linia(f, 1).tLinia.ReadOnly);
                    Assert.Contains("Dodatkowe linie zostały odczytane prawidłowo", Okna.komunikaty);
                });
        }

        [Theory]
        [InlineData(DialogResult.Yes, "NIP 526-000-12-47")]
        [InlineData(DialogResult.No, "")]
        public void BlednyNipWymagaPotwierdzenia(DialogResult odpowiedz, string zapisany)
        {
            using (Kasa k = new Kasa("melviria"))
                try
                {
                    // The NIP typed below is in lowercase and differs only in its last digit from
                    // the one other tests save without a question.
                    Okna.odpowiedz = odpowiedz;
                    zMenu(k, "mNaglowek_Click", f =>
                    {
                        linia(f, 6).setTekst("nip 526-000-12-47");
                        klik(f, "bZapiszDoKasy");
                    });
                    Assert.Contains("Błąd w numerze NIP.\nNa pewno zapisać?", Okna.komunikaty);
                    Assert.Equal(zapisany, k["naglowek.6"]);
                }
                finally { Okna.odpowiedz = DialogResult.Yes; }
        }

        [Fact]
        public void WydrukKontrolnyNaglowka()
        {
            using (Kasa k = new Kasa("melviria", "czas_wydruku=-1"))
            {
                zMenu(k, "mNaglowek_Click", f => klik(f, "bWydruk"));
                // The print request shows up as drukuje=1 in the register state, with no message
                // box.
                Assert.Equal("1", k["drukuje"]);
                Assert.Empty(Okna.komunikaty);
            }
        }

        [Fact]
        public void CentrujOdwracaCentrowanieLinii()
        {
            using (Kasa k = new Kasa("melviria"))
                zMenu(k, "mNaglowek_Click", f =>
                {
                    linia(f, 2).setCentrowanie(true);
                    f.GetType().GetMethod("label1_Click", P).Invoke(f, new object[] { null, EventArgs.Empty });
                    Assert.Equal(new[] { true, false, true, true, true, true }, Enumerable.Range(1, 6).Select(i => linia(f, i).getCentrowanie()));
                });
        }

        [Theory]
        [InlineData("mNaglowek_Click")]
        [InlineData("mLinieDodatkowe_Click")]
        public void PlikNaglowkaWracaPoOdczycie(string menu)
        {
            string p = tymczasowy();
            try
            {
                using (Kasa k = new Kasa("melviria"))
                    zMenu(k, menu, f =>
                    {
                        linia(f, 1).setTekst("Zakład Taksówek Łódź");
                        c<CheckBox>(linia(f, 1), "cSzerokiGenerator").Checked = true;
                        c<CheckBox>(linia(f, 1), "cCentruj").Checked = true;
                        linia(f, 6).setTekst("NIP 526-000-12-46");
                        klik(f, "bZapisz");
                        string[] l = File.ReadAllLines(p, cp852);
                        Assert.Equal("$1\tZakład Taksówek Łódź\t1\t0\t1", l[0]);
                        Assert.Equal("$6\tNIP 526-000-12-46\t0\t0\t0", l[5]);

                        // Text and all three flags are reset so only the file load can set them
                        // again.
                        for (int i = 1; i <= 6; i++) linia(f, i).setLine(new[] { "", "", "0", "0", "0" });
                        klik(f, "bOdczytZPliku");
                        Assert.Equal("Zakład Taksówek Łódź", linia(f, 1).tLinia.Text);
                        Assert.True(c<CheckBox>(linia(f, 1), "cSzerokiGenerator").Checked);
                        Assert.True(linia(f, 1).getCentrowanie());
                        Assert.Equal("NIP 526-000-12-46", linia(f, 6).tLinia.Text);
                    }, plik(p));
            }
            finally { File.Delete(p); }
        }

        [Fact]
        public void LinieBezKoncowychPolWczytane()
        {
            string p = tymczasowy();
            // Lines stop after one or two flags; the missing trailing fields must still load
            // without a message, and the second flag is the tall font.
            File.WriteAllLines(p, new[] { "$1\tZakład Taksówek Łódź\t1", "$2\tul. Źródłowa 7\t0\t1" }, cp852);
            try
            {
                using (Kasa k = new Kasa("melviria"))
                    zMenu(k, "mNaglowek_Click", f =>
                    {
                        klik(f, "bOdczytZPliku");
                        Assert.Empty(Okna.komunikaty);
                        Assert.True(c<CheckBox>(linia(f, 1), "cSzerokiGenerator").Checked);
                        Assert.Equal("ul. Źródłowa 7", linia(f, 2).tLinia.Text);
                        Assert.True(c<CheckBox>(linia(f, 2), "cWysokiGenerator").Checked);

                        headerLine h = new headerLine();
                        // A blank headerLine's own output, split on U+001D and read back in, must
                        // leave Tag null.
                        h.ustawLinie(h.zwrocLinie().Split('\u001D'));
                        Assert.Null(h.Tag);
                    }, plik(p));
            }
            finally { File.Delete(p); }
        }

        /// <summary>
        /// Zastępnik GUS ze stubs/ na porcie z adresGUS w ustawieniach testów (gdy port jest
        /// zajęty przez zastępnik z uruchom.sh, odpowiada tamten, z tymi samymi danymi).
        /// </summary>
        private static void zGus(Action akcja)
        {
            // The port comes from the adresGUS URL in the test configuration.
            int port = new Uri(ConfigurationManager.AppSettings["adresGUS"]).Port;
            Process gus = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Kasa.katalogRepo, "stubs", "gus.py") + "\" " + port) { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                // Polls up to 50 × 100 ms = 5 s until the port accepts a TCP connection; the
                // action runs even if it never does.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); break; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                akcja();
            }
            finally { if (!gus.HasExited) gus.Kill(); gus.WaitForExit(); }
        }

        [Fact]
        public void DaneZGusWypelniajaNaglowek()
        {
            using (Kasa k = new Kasa("melviria"))
                zGus(() => zMenu(k, "mNaglowek_Click", f =>
                {
                    klik(f, "bPObierzZGUS");
                    Assert.Equal("Przedsiębiorstwo Taksówkowe Żuraw Spółka", linia(f, 1).tLinia.Text);
                    Assert.Equal("z ograniczoną odpowiedzialnością", linia(f, 2).tLinia.Text);
                    Assert.Equal("02-677 Warszawa", linia(f, 3).tLinia.Text);
                    Assert.Equal("ul. Świętokrzyska 12/4", linia(f, 4).tLinia.Text);
                    Assert.Equal("NIP 9512003408", linia(f, 6).tLinia.Text);
                }, g =>
                {
                    c<TextBox>(g, "tNIP").Text = "951-200-34-08";
                    klik(g, "bSzukaj");
                    klik(g, "bOK");
                }));
        }

        [Fact]
        public void DlugaNazwaZGusZostawiaAdresINip()
        {
            using (Kasa k = new Kasa("melviria"))
                zMenu(k, "mNaglowek_Click", f =>
                {
                    for (int i = 1; i <= 6; i++) c<CheckBox>(linia(f, i), "cSzerokiGenerator").Checked = true;
                    klik(f, "bPObierzZGUS");
                    Assert.Equal(new[] { "02-677 Warszawa", "ul. Złota 1", "NIP 9512003408" }, Enumerable.Range(4, 3).Select(i => linia(f, i).tLinia.Text));
                }, g =>
                {
                    // No GUS process here: the dialog's result fields are set directly, and
                    // DialogResult OK ends it, so zMenu does not close it.
                    daneGUS d = (daneGUS)g;
                    d.nazwaPelna = "Miejskie Przedsiębiorstwo Taksówkowe Złota Taryfa Spółka z ograniczoną odpowiedzialnością";
                    d.adresKod = "02-677"; d.adresMiasto = "Warszawa"; d.adresUlica = "ul. Złota"; d.adresNumer = "1"; d.NIP = "9512003408";
                    g.DialogResult = DialogResult.OK;
                });
        }

        [Fact]
        public void NieznanyNipWGusJestZgloszony()
        {
            // ok carries bOK's state out of the dialog handler for checking after the screen has
            // closed.
            bool ok = true;
            using (Kasa k = new Kasa("melviria"))
                zGus(() => zMenu(k, "mNaglowek_Click", f =>
                {
                    linia(f, 1).setTekst("bez zmian");
                    klik(f, "bPObierzZGUS");
                    Assert.Equal("bez zmian", linia(f, 1).tLinia.Text);
                }, g =>
                {
                    c<TextBox>(g, "tNIP").Text = "1234567890";
                    klik(g, "bSzukaj");
                    ok = c<Button>(g, "bOK").Enabled;
                    klik(g, "bAnuluj");
                }));
            Assert.False(ok);
            Assert.Contains("Nie znaleziono w rejestrze GUS firmy o numerze NIP 1234567890", Okna.komunikaty);
        }

        //*** starsza kasa ***

        [Fact]
        public void StarszaOdczytujeNaglowekZKasy()
        {
            // Text boxes are compared after TrimEnd because the older header's lines come back
            // padded.
            using (Kasa k = new Kasa("starsza", "naglowek.1=Taksówki Źródłowa s.c.", "naglowek.4=NIP 725-100-42-17"))
                zMenu(k, "mNaglowekStarszej_Click", f =>
                {
                    klik(f, "pOdczytzkasy");
                    Assert.Equal("Taksówki Źródłowa s.c.", c<TextBox>(f, "linia1").Text.TrimEnd());
                    Assert.Equal("NIP 725-100-42-17", c<TextBox>(f, "linia4").Text.TrimEnd());
                });
        }

        [Fact]
        public void StarszaZapisujeNaglowekDoKasy()
        {
            using (Kasa k = new Kasa("starsza"))
            {
                zMenu(k, "mNaglowekStarszej_Click", f =>
                {
                    c<CheckBox>(f, "cL1").Checked = false;
                    c<TextBox>(f, "linia1").Text = "Taksówki Źródłowa s.c.";
                    c<TextBox>(f, "linia3").Text = "90-001 Łódź";
                    c<TextBox>(f, "linia4").Text = "NIP 725-100-42-17";
                    klik(f, "pZapisdokasy");
                });
                // Every saved line is padded to 40 characters, Polish letters included.
                Assert.Equal("Taksówki Źródłowa s.c.".PadRight(40), k["naglowek.1"]);
                Assert.Equal(40, k["naglowek.3"].Length);
                Assert.Equal("90-001 Łódź", k["naglowek.3"].Trim());
                Assert.Equal("NIP 725-100-42-17", k["naglowek.4"].Trim());
                Assert.Contains("Nagłówek został poprawnie zapisany", Okna.komunikaty);
            }
        }

        [Fact]
        public void StarszaBlednyNipWymagaPotwierdzenia()
        {
            using (Kasa k = new Kasa("starsza"))
                try
                {
                    Okna.odpowiedz = DialogResult.No;
                    zMenu(k, "mNaglowekStarszej_Click", f =>
                    {
                        c<TextBox>(f, "linia4").Text = "NIP 725-100-42-18";
                        klik(f, "pZapisdokasy");
                    });
                    Assert.Contains("Błąd w danych NIP!\n\rCzy chcesz zapisać mimo to?", Okna.komunikaty);
                    Assert.Equal("", k["naglowek.4"]);
                }
                finally { Okna.odpowiedz = DialogResult.Yes; }
        }

        [Theory]
        [InlineData("0", "Wykonano kontrolny wydruk", "1")]
        [InlineData("1", "Kontrolny wydruk nagłówka jest możliwy tylko w trybie niefiskalnym", "0")]
        public void StarszaWydrukKontrolnyTylkoNiefiskalna(string fiskalna, string komunikat, string drukuje)
        {
            // Only fiskalna=0 lets the control print through; drukuje records whether printing
            // happened.
            using (Kasa k = new Kasa("starsza", "fiskalna=" + fiskalna, "czas_wydruku=-1"))
            {
                zMenu(k, "mNaglowekStarszej_Click", f =>
                {
                    c<TextBox>(f, "linia4").Text = "NIP 725-100-42-17";
                    klik(f, "pWydruk");
                });
                Assert.Contains(komunikat, Okna.komunikaty);
                Assert.Equal(drukuje, k["drukuje"]);
            }
        }

        [Fact]
        public void StarszaPlikNaglowkaWracaZPolskimiLiterami()
        {
            string p = tymczasowy();
            try
            {
                using (Kasa k = new Kasa("starsza"))
                    zMenu(k, "mNaglowekStarszej_Click", f =>
                    {
                        c<CheckBox>(f, "cL1").Checked = false;
                        c<TextBox>(f, "linia1").Text = "Taksówki Źródłowa s.c.";
                        c<TextBox>(f, "linia4").Text = "NIP 725-100-42-17";
                        klik(f, "pZapisDoPliku");
                        string[] l = File.ReadAllLines(p, cp852);
                        Assert.Equal(new[] { "#1", "#", "#" }, l.Take(3));
                        Assert.Equal("$" + "Taksówki Źródłowa s.c.".PadRight(40) + "\t40", l[3]);

                        c<TextBox>(f, "linia1").Text = "";
                        klik(f, "pOdczyt");
                        Assert.Equal("Taksówki Źródłowa s.c.".PadRight(40), c<TextBox>(f, "linia1").Text);
                        Assert.Equal("NIP 725-100-42-17", c<TextBox>(f, "linia4").Text.Trim());
                    }, plik(p));
            }
            finally { File.Delete(p); }
        }
    }
}
