/*
 * Drives the settings screens through the main window the way a user would, against a simulated
 * till (Kasa), and checks both the till's stored keys and the form fields after saving and
 * re-reading. naEkranie runs everything inside Okna.wykonaj: it connects a new main window to the
 * till's port and installs a one-shot Okna.dialog hook. It then calls the private menu handler by
 * reflection, and the hook posts the test body onto the opened form so the body runs while that
 * form is shown. The pole and klik helpers find private fields and handlers by name, so renaming a
 * control or handler breaks these tests at run time, not at compile time.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Ekrany kasy Melviria E otwierane z menu okna głównego: ustawienia ogólne i ustawienia
    /// ekranów; zmiana trafia do kasy i wraca przy odczycie.
    /// </summary>
    public class UstawieniaEkranyTest
    {
        /// <summary>
        /// Searches only the object's own runtime type, not its base types; an unknown name makes
        /// GetField return null and the call throw NullReferenceException, and a wrong T throws
        /// InvalidCastException.
        /// </summary>
        internal static T pole<T>(object o, string nazwa)
        {
            return (T)o.GetType().GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        internal static void klik(object o, string nazwa)
        {
            // Invokes a private event handler with a null sender and empty arguments, so the
            // handler must not rely on sender.
            o.GetType().GetMethod(nazwa, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Łączy okno główne z kasą, otwiera ekran pozycją menu i wykonuje na nim pracę (w pętli
        /// okna modalnego), potem zamyka ekran; wyjątek pracy przechodzi do testu.
        /// </summary>
        internal static void naEkranie(Kasa k, string menu, Action<Form> praca)
        {
            // The body runs on the form's message loop, where an exception would not reach xUnit,
            // so it is kept here and rethrown after Okna.wykonaj returns.
            Exception blad = null;
            Okna.wykonaj(() =>
            {
                // Clearing earlier messages lets the test bodies use Last() to see only this
                // screen's messages.
                Okna.komunikaty.Clear();
                tetasw o = new tetasw();
                tetasw.laczAutomatycznie = false;   // opcje z rejestru: bez łączenia przy pokazaniu
                o.Show();
                // On failure, the assertion message lists whatever the window reported while
                // connecting.
                Assert.True(o.polacz(k.port, true, true), string.Join("\n", Okna.komunikaty));
                // BeginInvoke posts the body onto the form's message queue, so it runs after the
                // form is up rather than inside the hook call.
                Okna.dialog = f => f.BeginInvoke((Action)(() =>
                {
                    // The hook is cleared before the body runs, so a dialog the body opens does
                    // not run the body again; the finally block closes the form, which ends its
                    // modal loop.
                    Okna.dialog = null;
                    try { praca(f); }
                    catch (Exception e) { blad = e; }
                    finally { Okna.dialog = null; f.Close(); }
                }));
                // klik returns only after the hook has closed the modal screen; the finally block
                // clears the hook and closes the main window even if the handler throws.
                try { klik(o, menu); }
                finally { Okna.dialog = null; o.Close(); }
            });
            // Rethrowing on the test thread keeps the original exception as InnerException.
            if (blad != null) throw new Exception(blad.Message, blad);
        }

        [Fact]
        public void UstawieniaOgolneZapisIOdczyt()
        {
            // Seeds one ustawienia.bs.b record, so the read at opening has values to carry into
            // the save.
            using (Kasa k = new Kasa("melviria", "ustawienia.bs.b=A0,00\\x1eB0,00\\x1eC0\\x1eG\\x1eH3"))
                naEkranie(k, "mUstawieniaOgolne_Click", f =>
                {
                    Assert.IsType<ustawieniaMelviriaE>(f);
                    timeSetter czas = pole<timeSetter>(f, "czasWyswietlacza");
                    NumericUpDown platnosc = pole<NumericUpDown>(f, "nDomyslnaPlatnosc");
                    TextBox korporacja = pole<TextBox>(f, "tNazwaKorporacji");
                    CheckBox kierowcy = pole<CheckBox>(f, "cUzycieKierowcow");
                    Assert.Equal(30, czas.getValue());           // odczyt przy otwarciu
                    czas.setValue(300);
                    pole<timeSetter>(f, "tOszczedzanieEnergii").setValue("600");
                    platnosc.Value = 3;
                    korporacja.Text = "Taxi Łódź";
                    kierowcy.Checked = true;
                    pole<RadioButton>(f, "rKolor4").Checked = true;
                    pole<Button>(f, "bZapiszWszystko").PerformClick();
                    Assert.Equal("Ustawienia zostały zapisane", Okna.komunikaty.Last());
                    // Record fields are separated by U+001E; StartsWith and EndsWith pin only the
                    // fields this test changes.
                    Assert.StartsWith("A300\u001eC8\u001eE4\u001e", k["ustawienia.xh.b"]);
                    Assert.Equal("E600\u001eF14400", k["ustawienia.xh.f"]);
                    Assert.StartsWith(" 1\u001e", k["ustawienia.yy.a"]);
                    Assert.EndsWith("H3", k["ustawienia.ya.b"]);
                    Assert.EndsWith("\u001eGTaxi Łódź\u001eH3", k["ustawienia.bs.b"]);   // automatyczny rabat z odczytu

                    // Each field is set to a different value, so the read that follows must
                    // overwrite all of them for the asserts to pass.
                    czas.setValue(5);
                    platnosc.Value = 1;
                    korporacja.Text = "";
                    kierowcy.Checked = false;
                    pole<RadioButton>(f, "rKolor1").Checked = true;
                    pole<Button>(f, "bOdczyt").PerformClick();
                    Assert.Equal("Ustawienia zostały odczytane", Okna.komunikaty.Last());
                    Assert.Equal(300, czas.getValue());
                    Assert.Equal(600, pole<timeSetter>(f, "tOszczedzanieEnergii").getValue());
                    Assert.Equal(3, platnosc.Value);
                    Assert.Equal("Taxi Łódź", korporacja.Text);
                    Assert.True(kierowcy.Checked);
                    Assert.True(pole<RadioButton>(f, "rKolor4").Checked);
                });
        }

        [Fact]
        public void UstawieniaEkranuZGrafikaZapisIOdczyt()
        {
            // Seeds a file under plik.taxi so choosing the graphic has a file whose name the save
            // can store in the .plik key.
            using (Kasa k = new Kasa("melviria", "plik.taxi/logo.bmp=424D00"))
                naEkranie(k, "mUstawieniaEkranow_Click", f =>
                {
                    pole<TabControl>(f, "taby").SelectedIndex = 1;   // początek kursu
                    // The combo boxes are addressed by their index in the panel, so the order of
                    // controls in ekranPoczatekKursu matters.
                    Control.ControlCollection pola = pole<TableLayoutPanel>(f, "ekranPoczatekKursu").Controls;
                    ((ComboBox)pola[0]).SelectedItem = "Dystans";
                    ((ComboBox)pola[6]).SelectedItem = "Grafika (logo)";
                    pole<Button>(f, "bZapis").PerformClick();
                    // Combo box i on tab 1 is stored under ekran.1.2.(i+1): "Dystans" in box 0
                    // becomes position 1 = 6, the graphic in box 6 becomes position 7 = 16 with a
                    // .plik name, and the untouched box 7 stores 1 at position 8.
                    Assert.Equal("6", k["ekran.1.2.1"]);
                    Assert.Equal("16", k["ekran.1.2.7"]);
                    Assert.Equal("logo.bmp", k["ekran.1.2.7.plik"]);
                    Assert.Equal("1", k["ekran.1.2.8"]);

                    ((ComboBox)pola[0]).SelectedIndex = 0;
                    ((ComboBox)pola[6]).SelectedIndex = 0;
                    // Both combo boxes were reset to their first item above, so the read must
                    // bring the saved choices back.
                    pole<Button>(f, "bOdczyt").PerformClick();
                    Assert.Equal("Ustawienia bieżącego ekranu zostały odczytane", Okna.komunikaty.Last());
                    Assert.Equal("Dystans", pola[0].Text);
                    Assert.Equal("Grafika (logo)", pola[6].Text);
                });
        }

        [Theory]
        [InlineData("bKasowanie", "Ustawienia zostały skasowane", "Pole puste")]
        [InlineData("bPrzywrocenie", "Ustawienia zostały przywrócone", "Stan kursu")]
        public void KasowanieIPrzywrocenieEkranu(string przycisk, string komunikat, string pierwszePole)
        {
            // Seeds screen 1.3 with a graphic at position 2, so both buttons are checked to remove
            // the .plik key.
            using (Kasa k = new Kasa("melviria", "ekran.1.3.1=6", "ekran.1.3.2=16", "ekran.1.3.2.plik=logo.bmp"))
                naEkranie(k, "mUstawieniaEkranow_Click", f =>
                {
                    pole<TabControl>(f, "taby").SelectedIndex = 2;   // kurs
                    // Preset answer for the confirmation the button asks for, so the operation
                    // goes ahead.
                    Okna.odpowiedz = DialogResult.Yes;
                    pole<Button>(f, przycisk).PerformClick();
                    Assert.Equal(komunikat, Okna.komunikaty.Last());
                    Assert.Null(k["ekran.1.3.2.plik"]);
                    // Clearing leaves position 1 at 1 and restoring sets it to 2, and the first
                    // control's text changes to match.
                    Assert.Equal(przycisk == "bKasowanie" ? "1" : "2", k["ekran.1.3.1"]);
                    Assert.Equal(pierwszePole, pole<TableLayoutPanel>(f, "ekranKurs").Controls[0].Text);
                });
        }
    }
}
