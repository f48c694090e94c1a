/*
 * Opens the older model's screens from the tetasw menu, fills and reads their controls through
 * reflection, and checks what the Kasa fixture stored by reading its string indexer. A typical
 * test connects with polacz(k), sets Okna.dialog to a handler wrapped by wPetli so that it runs
 * inside the dialog's own message loop, clicks a menu item with menu, and in finally clears
 * Okna.dialog and closes the window. Classes such as kursyWalut, Waluta, rownowartosc,
 * odczytRabatow and rabatICenaOdczyt are instead constructed directly after connecting, and their
 * fields already hold what the register returned.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Ekrany starszej kasy otwierane z okna głównego (taksometry, kursy walut, numer kasy i kod,
    /// numer unikatowy, stan i zegar) oraz odczyty, których używa wymiana danych.
    /// </summary>
    public class StarszaKasaTest
    {
        private static T pole<T>(object o, string nazwa)
        {
            // Finds an instance field, public or not, by exact name; an unknown name makes
            // GetField return null and a wrong T makes the cast throw, so either way the test
            // fails.
            return (T)o.GetType().GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        private static void klik(Form f, string przycisk)
        {
            // The button is taken from the form's field and clicked through PerformClick, so the
            // form's own Click handlers run.
            pole<Button>(f, przycisk).PerformClick();
        }

        /// <summary>
        /// Obsługa dialogu wykonana z jego pętli komunikatów, nie z zegara Okna: zegar Mono nie
        /// wchodzi ponownie w siebie, więc komunikaty otwarte przez obsługę nie byłyby zamykane.
        /// </summary>
        private static Action<Form> wPetli(Action<Form> obsluga)
        {
            // BeginInvoke only queues the call on the form's thread and returns, so Okna continues
            // at once and the handler runs when the form's loop picks it up.
            return f => f.BeginInvoke((Action)(() => obsluga(f)));
        }

        /// <summary>Łączy okno główne z kasą i wybiera pozycję menu.</summary>
        private static tetasw polacz(Kasa k)
        {
            tetasw o = new tetasw();
            o.Show();
            Assert.True(o.polacz(k.port, true, true));
            return o;
        }

        private static void menu(tetasw o, string pozycja)
        {
            ToolStripMenuItem m = pole<ToolStripMenuItem>(o, pozycja);
            // The connection must already have enabled the item; a disabled ToolStripMenuItem
            // would ignore PerformClick, so this is checked first.
            Assert.True(m.Enabled);
            m.PerformClick();
        }

        /// <summary>Obsługuje zdarzenia okna, aż warunek się spełni (najwyżej 10 s).</summary>
        private static void czekaj(Func<bool> warunek)
        {
            // 200 rounds of 50 ms give the 10 s limit; the loop simply stops when time runs out,
            // so the caller's next assertion reports the failure.
            for (int i = 0; i < 200 && !warunek(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>Taksometr w zapisie: 10 znaków numeru rejestracyjnego i 6 bocznego, spacjami.</summary>
        [Fact]
        public void NumeryRejestracyjneZapisujeIPokazujeOdczyt()
        {
            // Two taximeters are configured: the first with registration WX12345 and side number
            // 17, the second only with a name.
            using (Kasa k = new Kasa("starsza", "taksometry.ilosc=2", "taksometr.1.rejestracja=WX12345",
                "taksometr.1.boczny=17", "taksometr.2.nazwa=TAXI DWA"))
            {
                string[] ekran = null, odczyt = null;
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Okna.dialog = wPetli(f =>
                    {
                        if (f is numeryRejestracyjne)
                        {
                            // With taksometry.ilosc=2, the third row's registration box is
                            // expected to be disabled.
                            ekran = new[] { pole<TextBox>(f, "nR1").Text, pole<TextBox>(f, "nB1").Text, pole<Label>(f, "nT2").Text, pole<TextBox>(f, "nR3").Enabled.ToString() };
                            // A one-letter registration tests padding, while the second row uses
                            // Polish letters at the full 10 and 6 characters.
                            pole<TextBox>(f, "nR1").Text = "X";
                            pole<TextBox>(f, "nR2").Text = "ŁÓDŹ123456";
                            pole<TextBox>(f, "nB2").Text = "ŚĆ4321";
                            klik(f, "pZapisz");
                        }
                        else
                        {
                            // Any other dialog is the odczytTaksometrow screen shown after saving,
                            // which holds what was read back.
                            odczytTaksometrow t = (odczytTaksometrow)f;
                            odczyt = new string[] { t.numeryRejestracyjne[0].Text, t.numeryRejestracyjne[1].Text, t.numeryBoczne[1].Text, t.nazwyTaksometrow[1].Text };
                            klik(f, "pOK");
                        }
                    });
                    try { menu(o, "mNumeryRejestracyjne"); }
                    finally { Okna.dialog = null; o.Close(); }
                });
                Assert.Equal(new[] { "WX12345", "17", "TAXI DWA", "False" }, ekran);
                // The read-back screen shows X without the padding written to the register.
                Assert.Equal(new[] { "X", "ŁÓDŹ123456", "ŚĆ4321", "TAXI DWA" }, odczyt);
                // Saved values are right-padded with spaces: X becomes ten characters and 17
                // becomes six, while ŁÓDŹ123456 and ŚĆ4321 already fill their widths; the unused
                // third row is written as ten spaces.
                Assert.Equal("X         ", k["taksometr.1.rejestracja"]);
                Assert.Equal("17    ", k["taksometr.1.boczny"]);
                Assert.Equal("ŁÓDŹ123456", k["taksometr.2.rejestracja"]);
                Assert.Equal("ŚĆ4321", k["taksometr.2.boczny"]);
                Assert.Equal("          ", k["taksometr.3.rejestracja"]);
            }
        }

        /// <summary>Kasa odmawia odczytu taksometrów: pola puste, wpisany numer i tak trafia do kasy.</summary>
        [Fact]
        public void NumeryRejestracyjneBezOdczytu()
        {
            using (Kasa k = new Kasa("starsza", "odmowa=1A"))
            {
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Okna.dialog = wPetli(f =>
                    {
                        // Every dialog is closed in finally, including any shown after saving, so
                        // menu returns even when the read is refused.
                        try { if (f is numeryRejestracyjne) { pole<TextBox>(f, "nR1").Text = "WX1"; klik(f, "pZapisz"); } }
                        finally { f.Close(); }
                    });
                    try { menu(o, "mNumeryRejestracyjne"); }
                    finally { Okna.dialog = null; o.Close(); }
                });
                // The typed WX1 still reaches the register, padded to ten characters.
                Assert.Equal("WX1       ", k["taksometr.1.rejestracja"]);
            }
        }

        [Fact]
        public void KursyWalutPokazujeIZapisuje()
        {
            using (Kasa k = new Kasa("starsza", "waluta.1.kurs=4,1234", "waluta.1.nazwa=EUR"))
            {
                string[] odczyt = null;
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Okna.dialog = wPetli(f =>
                    {
                        // Captured before editing: the first currency comes from the settings, and
                        // with no waluta.2 values given, cW2 is expected to be unchecked.
                        odczyt = new[] { pole<TextBox>(f, "kurs1").Text, pole<TextBox>(f, "nazwa1").Text, pole<CheckBox>(f, "cW2").Checked.ToString() };
                        pole<TextBox>(f, "kurs1").Text = "4,5";
                        pole<CheckBox>(f, "cW2").Checked = true;
                        pole<TextBox>(f, "kurs2").Text = "3,98765";
                        pole<TextBox>(f, "nazwa2").Text = "USD";
                        klik(f, "pZapisz");
                    });
                    // Cleared so the save confirmation is the message checked afterwards.
                    Okna.komunikaty.Clear();
                    try { menu(o, "mKursyWalut"); }
                    finally { Okna.dialog = null; o.Close(); }
                });
                Assert.Equal(new[] { "4,1234", "EUR", "False" }, odczyt);
                Assert.Contains("Dane zapisano poprawnie", Okna.komunikaty);
                // Values reach the register in the form typed, decimal comma included.
                Assert.Equal("4,5", k["waluta.1.kurs"]);
                Assert.Equal("3,98765", k["waluta.2.kurs"]);
                Assert.Equal("USD", k["waluta.2.nazwa"]);
            }
        }

        [Fact]
        public void KursyWalutOdmawiaPonizejWersji3()
        {
            // wersja_programu=2 is below the version the screen requires for saving rates.
            using (Kasa k = new Kasa("starsza", "wersja_programu=2"))
            {
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Okna.dialog = wPetli(f =>
                    {
                        pole<CheckBox>(f, "cW1").Checked = true;
                        pole<TextBox>(f, "kurs1").Text = "4,5";
                        pole<TextBox>(f, "nazwa1").Text = "EUR";
                        klik(f, "pZapisz");
                        // pAnuluj closes the dialog after the refused save.
                        klik(f, "pAnuluj");
                    });
                    Okna.komunikaty.Clear();
                    try { menu(o, "mKursyWalut"); }
                    finally { Okna.dialog = null; o.Close(); }
                    Assert.Contains("Opcja dostępna dopiero od wersji 3 programu pracy kasy!", Okna.komunikaty);
                });
                // The indexer returns null for a key never written, which shows nothing was sent.
                Assert.Null(k["waluta.1.kurs"]);
            }
        }

        /// <summary>Kurs: cyfry jako 32 bity od młodszego bajtu i liczba miejsc po przecinku.</summary>
        [Theory]
        [InlineData("4,1234")]
        [InlineData("0,0123")]
        [InlineData("41234")]
        [InlineData("123456,789")]
        public void KursWalutyZCyfrIMiejscPoPrzecinku(string kurs)
        {
            // The same text is stored for both currencies and must come back unchanged through the
            // kursyWalut constructor; by the format in the summary, 4,1234 and 41234 share the
            // digits 41234 and differ only in the decimal count, 4 against 0, and 0,0123 must keep
            // its leading zeros.
            using (Kasa k = new Kasa("starsza", "waluta.1.kurs=" + kurs, "waluta.1.nazwa=EUR",
                "waluta.2.kurs=" + kurs, "waluta.2.nazwa=GBP"))
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    kursyWalut w = new kursyWalut(o);
                    Assert.Equal(new[] { kurs, "EUR", kurs, "GBP" }, new[] { w.strkurs1, w.strnazwa1, w.strkurs2, w.strnazwa2 });
                    w.Dispose();
                    o.Close();
                });
        }

        /// <summary>
        /// Only a full save changes both values: cancel keeps 12 and 34, and a one-digit number or
        /// an empty code is rejected, so neither value is sent.
        /// </summary>
        [Theory]
        [InlineData(true, "56", "AB", "56", "AB")]
        [InlineData(false, "56", "AB", "12", "34")]
        [InlineData(true, "5", "AB", "12", "34")]
        [InlineData(true, "56", "", "12", "34")]
        public void NumerKasyIKodOdsylanePoZapisz(bool zapisz, string nowyNumer, string nowyKod, string numer, string kod)
        {
            using (Kasa k = new Kasa("starsza", "kasa.numer=12", "operator.kod=34"))
            {
                string ekran = null;
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Okna.dialog = wPetli(f =>
                    {
                        ekran = pole<TextBox>(f, "tNumer").Text + "/" + pole<TextBox>(f, "tKod").Text;
                        pole<TextBox>(f, "tNumer").Text = nowyNumer;
                        pole<TextBox>(f, "tKod").Text = nowyKod;
                        klik(f, zapisz ? "pZapisz" : "pAnuluj");
                        // A rejected save leaves the dialog visible, so it is closed with pAnuluj.
                        if (f.Visible) klik(f, "pAnuluj");
                    });
                    try { menu(o, "mNumerIKod"); }
                    finally { Okna.dialog = null; o.Close(); }
                });
                // Every case first shows the stored 12/34.
                Assert.Equal("12/34", ekran);
                Assert.Equal(numer, k["kasa.numer"]);
                Assert.Equal(kod, k["operator.kod"]);
            }
        }

        [Fact]
        public void NumerUnikatowyStarszejKasy()
        {
            using (Kasa k = new Kasa("starsza", "numer_unikatowy=AB 12345678"))
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    string numer = null;
                    Okna.dialog = wPetli(f => { numer = pole<Label>(f, "lNumer").Text; klik(f, "pOK"); });
                    try { menu(o, "mNumerUnikatowy"); }
                    finally { Okna.dialog = null; o.Close(); }
                    // The space in the stored unique number is expected to appear as a question
                    // mark in lNumer.
                    Assert.Equal("AB?12345678", numer);
                });
        }

        [Fact]
        public void StanIZegarStarszejKasy()
        {
            DateTime czas = new DateTime(2031, 5, 6, 7, 8, 0);
            // The offset in seconds from now makes the fixture's clock read the fixed time; only
            // the text up to the minutes is compared at the end.
            int przesuniecie = (int)(czas - DateTime.Now).TotalSeconds;
            // The texts asserted below for the fiscal mode, the jumper, the supply voltage and the
            // remaining daily reports are expected from these settings.
            using (Kasa k = new Kasa("starsza", "fiskalna=1", "zwora=1", "uklad_pamieci=4", "raporty_dobowe=10",
                "zasilanie.napiecie=255", "zegar.przesuniecie=" + przesuniecie))
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    string stan = null, zegar = null;
                    // odpytywanie takes the dialog's private thread field named test, and koncz
                    // takes its flag, read right after the second Close.
                    Thread odpytywanie = null;
                    int otwarcia = 0;
                    bool koncz = false;
                    Okna.dialog = wPetli(f =>
                    {
                        if (f is stanKasy)
                        {
                            // daneOKasie is filled after the dialog appears, so the handler waits
                            // for text before copying it.
                            RichTextBox t = pole<RichTextBox>(f, "daneOKasie");
                            czekaj(() => t.Text != "");
                            stan = t.Text;
                            // Za drugim razem okno zamknięte inaczej niż przyciskiem OK (jak Alt+F4).
                            // Wyjątku wątku odpytywania, który kończy program, host testów nie
                            // zgłasza (legacyUnhandledExceptionPolicy), więc sprawdzana jest jego
                            // przyczyna: odpytywanie ma się skończyć jak po OK.
                            if (++otwarcia == 2) { odpytywanie = pole<Thread>(f, "test"); f.Close(); koncz = pole<bool>(f, "koncz"); }
                            else while (f.Visible) { klik(f, "button1"); czekaj(() => !f.Visible); }
                        }
                        else
                        {
                            Label l = pole<Label>(f, "lCzas");
                            // The label counts as filled once it starts with a year beginning with
                            // 20.
                            czekaj(() => l.Text.StartsWith("20"));
                            zegar = l.Text;
                            klik(f, "pOK");
                        }
                    });
                    Okna.komunikaty.Clear();
                    try
                    {
                        menu(o, "mStanKasy"); menu(o, "mStanKasy");
                        // Odpytywanie kończy się samo, bez komunikatu, a program działa dalej.
                        czekaj(() => !odpytywanie.IsAlive);
                        menu(o, "mOdczytZegara");
                    }
                    finally { Okna.dialog = null; o.Close(); }
                    // koncz being set, the thread having ended and no message being raised
                    // together show that the non-OK close stops polling the same way OK does.
                    Assert.True(koncz);
                    Assert.False(odpytywanie.IsAlive);
                    Assert.Empty(Okna.komunikaty);
                    Assert.Contains("Moduł w trybie fiskalnym", stan);
                    Assert.Contains("Zwora serwisowa w pozycji serwisowej", stan);
                    Assert.Contains("Napięcie zasilania >=15,3 V", stan);
                    Assert.Contains("Pozostało raportów dobowych do zrobienia: 1820", stan);
                    Assert.StartsWith("2031r05-06  g.07:08", zegar);
                });
        }

        /// <summary>Data zmiany waluty: rok, miesiąc, dzień w BCD, godzina i minuta cyframi.</summary>
        [Fact]
        public void ZmianaWalutyIRownowartoscDlaWymianyDanych()
        {
            // The change date is a ten-character string that must come back unchanged in
            // Waluta.dataZmianyWaluty.
            using (Kasa k = new Kasa("starsza", "waluta.zmiana.data=2412310945", "waluta.zmiana.nazwa=USD",
                "rownowartosc.drukuj=1", "rownowartosc.waluta=2"))
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    Waluta w = new Waluta(o);
                    rownowartosc r = new rownowartosc(o);
                    // The window is closed before asserting, because both constructors already
                    // read their values while connected.
                    o.Close();
                    Assert.Equal("2412310945", w.dataZmianyWaluty);
                    Assert.Equal("USD", w.nazwaWaluty);
                    Assert.Equal("1", r.drukujRownowartosc);
                    Assert.Equal("2", r.numerWaluty);
                });
        }

        [Theory]
        [InlineData("starsza", "1\t2\t3\t4\t5\t6\t7\t8\t9\t99", "0\t1\t7\t9")]
        [InlineData("melviria", "1\t2\t3\t4\t5", "0\t1\t0\t0")]
        public void RabatyIOpcjeDlaWymianyDanych(string model, string rabaty, string opcje)
        {
            // Ten rebates are configured: the older model returns all ten and melviria only the
            // first five, while both must report the option pair 0 and 1 and only the older model
            // the bytes 7 and 9.
            using (Kasa k = new Kasa(model, "rabat.1=1", "rabat.2=2", "rabat.3=3", "rabat.4=4", "rabat.5=5",
                "rabat.6=6", "rabat.7=7", "rabat.8=8", "rabat.9=9", "rabat.10=99",
                "opcje.flagi=2", "opcje.bajt2=7", "opcje.bajt3=9", "ustawienia.bs.a= 0\\x1e!1\\x1e\"0"))
                Okna.wykonaj(() =>
                {
                    tetasw o = polacz(k);
                    odczytRabatow r = new odczytRabatow();
                    rabatICenaOdczyt c = new rabatICenaOdczyt();
                    o.Close();
                    Assert.Equal(rabaty, string.Join("\t", r.rabaty));
                    Assert.Equal(opcje, c.opcjaRabat + "\t" + c.opcjaCena + "\t" + c.bajt2 + "\t" + c.bajt3);
                });
        }
    }
}
