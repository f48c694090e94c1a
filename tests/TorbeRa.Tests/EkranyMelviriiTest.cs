/*
 * UI tests for the screens opened from the main window's menu against a simulated Kasa with preset
 * settings. zMenu connects the window, clicks a menu item, and runs the test body on the dialog
 * that opens. Reflection reaches private controls, and the kasa's stored values are compared with
 * what the screens show and save. Values inside one setting are joined with the RS separator, and
 * one character from KODY prefixes each permission.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Ekrany kasy Melviria E otwierane z okna głównego: płatności, rodzaje kierowców, przegląd
    /// okresowy i legalizacja, stan kasy, zegar, numer unikatowy.
    /// </summary>
    public class EkranyMelviriiTest
    {
        private const string RS = "\x1e";
        /// <summary>
        /// Its 27 characters are the permission codes in row order of daneUprawnien. Row i is sent
        /// as KODY[i] followed by "1" or "0".
        /// </summary>
        private const string KODY = " !\"#$0123:;FIJKNOPRSTUVWXYZ";

        private static T pole<T>(object o, string nazwa)
        {
            // Reads a public or private instance field by name, so tests can reach the designer's
            // controls. A misspelled name gives no field and ends the test with an exception.
            return (T)o.GetType().GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        private static void klik(Form f, string przycisk)
        {
            pole<Button>(f, przycisk).PerformClick();
        }

        /// <summary>
        /// Łączy okno główne z kasą, wybiera pozycję menu i na otwartym ekranie wykonuje pracę
        /// (poza zegarem Okna, więc jej komunikaty są zamykane); potem zamyka ekran.
        /// </summary>
        private static void zMenu(Kasa k, string pozycja, Action<Form> praca)
        {
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                Assert.True(o.polacz(k.port, true, true));
                Form okno = null;
                ExceptionDispatchInfo blad = null;
                // The dialog hook receives the form about to be shown modally. The work is queued
                // with BeginInvoke, so it runs once the dialog's message loop is going, not before
                // ShowDialog.
                Okna.dialog = f =>
                {
                    okno = f;
                    f.BeginInvoke(new Action(() =>
                    {
                        // An exception here would be lost inside the message loop. It is captured
                        // and rethrown after the menu click returns, keeping its stack trace. The
                        // finally closes a still-open dialog so the modal call can return.
                        try { praca(f); }
                        catch (Exception e) { blad = ExceptionDispatchInfo.Capture(e); }
                        finally { if (f.Visible) f.Close(); }
                    }));
                };
                // The hook is reset to null in finally, so a failed click never leaves it set for
                // the next test.
                try { pole<ToolStripMenuItem>(o, pozycja).PerformClick(); }
                finally { Okna.dialog = null; o.Close(); }
                // Checks that the menu item actually opened a dialog, so a test body that never
                // ran cannot pass silently.
                Assert.NotNull(okno);
                blad?.Throw();
            });
        }

        /// <summary>Kliknięcie myszą w środek komórki siatki.</summary>
        private static void klikMyszy(DataGridView d, int kolumna, int wiersz)
        {
            System.Drawing.Rectangle r = d.GetCellDisplayRectangle(kolumna, wiersz, false);
            // The click goes to the centre of the cell's displayed rectangle. A cell that is not
            // on screen gives an empty rectangle, and the click lands at 0,0.
            MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, r.X + r.Width / 2, r.Y + r.Height / 2, 0);
            // The protected mouse handlers are invoked in real order: down, up, click. The
            // screen's mouse logic then runs just as it does for a real click, not as it does when
            // Value is set.
            foreach (string n in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(DataGridView).GetMethod(n, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(d, new object[] { m });
        }

        /// <summary>Czeka na wątek ekranu, obsługując w tym czasie komunikaty okien.</summary>
        private static void czekajNaWatek(Thread t)
        {
            // Waits at most 100 × 50 ms, about 5 s, while pumping messages, so a thread that calls
            // back into the form can finish. A null thread counts as finished.
            for (int i = 0; i < 100 && t != null && t.IsAlive; i++) { Application.DoEvents(); Thread.Sleep(50); }
            Assert.False(t != null && t.IsAlive, "Wątek ekranu nie skończył pracy");
        }

        [Fact]
        public void PlatnosciOdczytIZapis()
        {
            // Grid row i shows platnosc.(i+1), so platnosc.4 appears in row 3. The number in the H
            // field of ustawienia.ya.b marks the default, so H4 checks row 3.
            using (Kasa k = new Kasa("melviria", "platnosc.4=BON ŻŁOBKOWY", "ustawienia.ya.b=A0\\x1eD1\\x1eH4"))
            {
                zMenu(k, "mPlatnosci", f =>
                {
                    DataGridView d = pole<DataGridView>(f, "danePlatnosci");
                    Assert.Equal("BON ŻŁOBKOWY", d[1, 3].Value);
                    Assert.True((bool)d[2, 3].Value);
                    d[1, 5].Value = "BLIK";
                    klikMyszy(d, 2, 6);     // rodzaj bez nazwy nie zostaje domyślnym
                    klikMyszy(d, 2, 5);
                    // Only row 5 is checked among the 7 rows. The earlier click on unnamed row 6
                    // changed nothing, and the click on row 5 cleared row 3.
                    Assert.Equal(new[] { false, false, false, false, false, true, false }, Enumerable.Range(0, d.RowCount).Select(i => (bool)d[2, i].Value));
                    Okna.komunikaty.Clear();
                    klik(f, "bZapis");
                    Assert.Equal(new[] { "Dane zostały zapisane prawidłowo" }, Okna.komunikaty);
                    Assert.Equal("BLIK", k["platnosc.6"]);
                    // Making row 5 the default is saved as H6 (row 5 + 1). The A0 and D1 fields
                    // are kept.
                    Assert.Equal("A0" + RS + "D1" + RS + "H6", k["ustawienia.ya.b"]);
                    d[1, 5].Value = "";
                    d[2, 5].Value = false;
                    // Blanking the cells and then reading back shows that the values come from the
                    // kasa, not from the grid.
                    klik(f, "bOdczyt");
                    Assert.Equal("BLIK", d[1, 5].Value);
                    Assert.True((bool)d[2, 5].Value);
                });
            }
        }

        [Fact]
        public void RodzajeKierowcowOdczytIZapis()
        {
            // Row 2 of nazwyRodzajow corresponds to rodzaj.3, and its rabat fills nMaxRabat.
            using (Kasa k = new Kasa("melviria", "rodzaj.3.nazwa=KIEROWNIK ZMIANY", "rodzaj.3.rabat=15"))
            {
                zMenu(k, "mRodzajeKierowcow", f =>
                {
                    DataGridView n = pole<DataGridView>(f, "nazwyRodzajow");
                    DataGridView u = pole<DataGridView>(f, "daneUprawnien");
                    NumericUpDown r = pole<NumericUpDown>(f, "nMaxRabat");
                    Assert.Equal("KIEROWNIK ZMIANY", n[1, 2].Value);
                    // nMaxRabat follows the selected row, so the row is selected before the
                    // discount is checked.
                    n.CurrentCell = n[1, 2];
                    Assert.Equal(15m, r.Value);
                    n[1, 2].Value = "NOCNY";
                    r.Value = 40;
                    u[1, 7].Value = true;     //Raport dobowy fiskalny, kod '2'
                    klik(f, "bZapis");
                    Assert.Equal("NOCNY", k["rodzaj.3.nazwa"]);
                    Assert.Equal("40", k["rodzaj.3.rabat"]);
                    // Row 7 is saved as KODY[7] followed by "1", between two separators.
                    Assert.Contains(RS + "21" + RS, k["rodzaj.3.uprawnienia"]);
                    n[1, 2].Value = "";
                    r.Value = 0;
                    u[1, 7].Value = false;
                    klik(f, "bOdczyt");
                    Assert.Equal("NOCNY", n[1, 2].Value);
                    Assert.Equal(40m, r.Value);
                    Assert.True((bool)u[1, 7].Value);
                });
            }
        }

        /// <summary>
        /// Każde z 27 uprawnień dochodzi do kasy z separatorem i swoim kodem, we wzorze
        /// naprzemiennym i odwrotnym.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void UprawnieniaZSeparatoremIKodem(int parzystosc)
        {
            using (Kasa k = new Kasa("melviria"))
            {
                zMenu(k, "mRodzajeKierowcow", f =>
                {
                    DataGridView u = pole<DataGridView>(f, "daneUprawnien");
                    // parzystosc 0 checks rows 0, 2, 4…; parzystosc 1 checks rows 1, 3, 5…. Each
                    // code is therefore tested both ways.
                    for (int i = 0; i < KODY.Length; i++) u[1, i].Value = i % 2 == parzystosc;
                    klik(f, "bZapis");
                });
                // For parzystosc 0, the expected value starts with KODY[0]+"1", RS, KODY[1]+"0".
                // It has 27 entries joined with RS. A freshly opened screen saves into rodzaj.1.
                string oczekiwane = string.Join(RS, KODY.Select((c, i) => c + (i % 2 == parzystosc ? "1" : "0")));
                Assert.Equal(oczekiwane, k["rodzaj.1.uprawnienia"]);
            }
        }

        /// <summary>Najpierw odczyt daty zapisanej w kasie: sprzed 2016 roku albo uszkodzonej.</summary>
        [Theory]
        [InlineData("mPrzegladOkresowy", "ustawienia.yy.c", "B", "C", "140301")]
        [InlineData("mLegalizacja", "ustawienia.bs.b", "E", "F", "1403")]
        public void DataPrzegladuLegalizacjiZapisOdczytKasowanie(string pozycja, string klucz, string d, string o, string stara)
        {
            // The setting holds the date field (prefix d) and the description field (prefix o),
            // separated by \x1e. zwora=1 allows writing.
            using (Kasa k = new Kasa("melviria", "zwora=1", klucz + "=" + d + stara + "\\x1e" + o + "Stary opis"))
            {
                zMenu(k, pozycja, f =>
                {
                    DateTimePicker data = pole<DateTimePicker>(f, "dataPrzegladu");
                    TextBox opis = pole<TextBox>(f, "tOpisPrzegladu");
                    Okna.komunikaty.Clear();
                    klik(f, "bOdczyt");
                    Assert.Equal("Stary opis", opis.Text);
                    // A six-digit date is read as yyMMdd, so "140301" gives 1 March 2014. The
                    // four-digit "1403" is rejected with a message.
                    if (stara.Length == 6) Assert.Equal(new DateTime(2014, 3, 1), data.Value.Date);
                    else Assert.Equal(new[] { "Nieprawidłowa data w kasie: 1403" }, Okna.komunikaty);
                    data.Value = new DateTime(2031, 7, 5);
                    opis.Text = "Stacja kontroli nr 7";
                    Okna.komunikaty.Clear();
                    klik(f, "bZapis");
                    Assert.Equal(new[] { "Data została zapisana" }, Okna.komunikaty);
                    // 5 July 2031 is saved as d+"310705", with the description next to it under
                    // prefix o.
                    Assert.Contains(d + "310705", k[klucz].Split(RS[0]));
                    Assert.Contains(o + "Stacja kontroli nr 7", k[klucz].Split(RS[0]));
                    data.Value = new DateTime(2020, 1, 1);
                    opis.Text = "";
                    klik(f, "bOdczyt");
                    Assert.Equal(new DateTime(2031, 7, 5), data.Value.Date);
                    Assert.Equal("Stacja kontroli nr 7", opis.Text);
                    klik(f, "bSkasuj");
                    // bSkasuj writes a zeroed date, d+"000000". Reading it back reports that no
                    // date is programmed.
                    Assert.Contains(d + "000000", k[klucz].Split(RS[0]));
                    Okna.komunikaty.Clear();
                    klik(f, "bOdczyt");
                    Assert.Equal(new[] { "Data nie jest jeszcze zaprogramowana" }, Okna.komunikaty);
                });
            }
        }

        [Theory]
        [InlineData("mPrzegladOkresowy", "ustawienia.yy.c", "B")]
        [InlineData("mLegalizacja", "ustawienia.bs.b", "E")]
        public void ZapisDatyOdrzuconyBezZworySerwisowej(string pozycja, string klucz, string d)
        {
            // zwora=0 is the normal position, in which the kasa refuses both writing and erasing a
            // date.
            using (Kasa k = new Kasa("melviria", "zwora=0"))
            {
                zMenu(k, pozycja, f =>
                {
                    pole<DateTimePicker>(f, "dataPrzegladu").Value = new DateTime(2031, 7, 5);
                    Okna.komunikaty.Clear();
                    klik(f, "bZapis");
                    klik(f, "bSkasuj");
                    Assert.Equal(new[] { "Zwora serwisowa w położeniu normalnym!", "Zwora serwisowa w położeniu normalnym!" }, Okna.komunikaty);
                });
                // Even after both refused attempts, the kasa still holds the zeroed date.
                Assert.Contains(d + "000000", k[klucz].Split(RS[0]));
            }
        }

        [Fact]
        public void StanKasyMelviriiE()
        {
            using (Kasa k = new Kasa("melviria", "zwora=1", "paragon.ostatni=57", "raporty_dobowe=11"))
            {
                zMenu(k, "mStanKasy", f =>
                {
                    RichTextBox t = pole<RichTextBox>(f, "daneOKasie");
                    // The text is filled in later by the screen's thread, so the test waits up to
                    // about 5 s for the receipt line to appear.
                    for (int i = 0; i < 100 && !t.Text.Contains("paragonu"); i++) { Application.DoEvents(); Thread.Sleep(50); }
                    Assert.Contains("Zwora serwisowa w położeniu serwisowym", t.Text);
                    // With paragon.ostatni=57 and raporty_dobowe=11, the screen shows 57/0012.
                    Assert.Contains("Numer ostatniego paragonu: 57/0012", t.Text);
                    // The thread is read before button1 is clicked, because the click may change
                    // or clear the field.
                    Thread w = pole<Thread>(f, "test");
                    klik(f, "button1");
                    czekajNaWatek(w);
                });
            }
        }

        /// <summary>Kasa nie odpowiada przy otwarciu rodzajów kierowców; wybór innego rodzaju.</summary>
        [Fact]
        public void RodzajeKierowcowBezOdczytuPrzyOtwarciu()
        {
            // With the port closed, the kasa cannot answer the read made when the screen opens.
            comm.zamknijPort();
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                rodzajeKierowcow f = new rodzajeKierowcow();
                // The form is opened directly and non-modally, so the zMenu dialog hook is not
                // used. Changing the selected row must still work without data from the kasa.
                f.Show(o);
                try
                {
                    DataGridView n = pole<DataGridView>(f, "nazwyRodzajow");
                    n.CurrentCell = n[1, 2];
                    Assert.Equal(2, n.CurrentCell.RowIndex);
                }
                finally { f.Close(); o.Close(); }
            });
        }

        [Fact]
        public void ZegarMelviriiE()
        {
            DateTime teraz = DateTime.Now.AddDays(400);
            // The clock offset is given in seconds: 400 days × 86400 = 34,560,000. The kasa's
            // clock then matches teraz.
            using (Kasa k = new Kasa("melviria", "zegar.przesuniecie=" + (400 * 86400)))
            {
                zMenu(k, "mOdczytZegara", f =>
                {
                    Label l = pole<Label>(f, "lCzas");
                    for (int i = 0; i < 100 && l.Text == ""; i++) { Application.DoEvents(); Thread.Sleep(50); }
                    // Only the date prefix is compared, for example "2027r05.14, g.". Seconds
                    // elapsing during the test therefore cannot break the assertion.
                    Assert.StartsWith(teraz.ToString("yyyy'r'MM.dd, 'g.'"), l.Text);
                    // The clock thread is read before pOK is clicked. The test then waits for that
                    // thread to stop after the screen is closed.
                    Thread w = pole<Thread>(f, "zeg");
                    klik(f, "pOK");
                    czekajNaWatek(w);
                });
            }
        }

        [Fact]
        public void NumerUnikatowyMelviriiE()
        {
            // The label must show numer_unikatowy exactly as stored in the kasa.
            using (Kasa k = new Kasa("melviria", "numer_unikatowy=ZAY12345678"))
                zMenu(k, "mNumerUnikatowy", f => Assert.Equal("ZAY12345678", pole<Label>(f, "lNumer").Text));
        }
    }
}
