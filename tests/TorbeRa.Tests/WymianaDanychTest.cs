/*
 * Tests the data exchange window end to end: reading every element from a simulated till into
 * files, writing those files into a fresh till, writing only selected elements, interrupted
 * transfers, and the zip archive. wymiana points the process's current directory at a per-test
 * temporary directory, where element files are written and read. It opens the exchange form from
 * the main window's menu, runs the given action on the form's message loop through the Okna.dialog
 * hook, collects the status labels, closes the form and restores the directory. The element
 * selection is stored in the registry value "wymiana", so tests that depend on it set it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Wymiana danych (Dane → Wymiana danych): odczyt z kasy do plików, zapis plików do kasy,
    /// archiwum zip. Pliki elementów leżą w katalogu bieżącym, archiwum w katalogu programu.
    /// </summary>
    public class WymianaDanychTest
    {
        private static T pole<T>(object o, string nazwa)
        {
            // Walks up the base types until one declares the field, public or not; if none does, t
            // becomes null and the loop throws NullReferenceException.
            Type t = o.GetType();
            while (t.GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) == null) t = t.BaseType;
            return (T)t.GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Otwiera wymianę danych z menu okna głównego połączonego z kasą, w katalogu kat, i wykonuje
        /// na niej akcję (z jej pętli komunikatów); zwraca statusy elementów.
        /// </summary>
        private static string[] wymiana(Kasa k, string kat, Action<Form> akcja)
        {
            // Filled inside the form's loop; it stays null if the hook never fires.
            string[] statusy = null;
            // The current directory is process-wide, so the previous one is restored in finally
            // even if connecting or the action fails.
            string byl = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(kat);
            try
            {
                Okna.wykonaj(() =>
                {
                    tetasw o = new tetasw();
                    o.Show();
                    Assert.True(o.polacz(k.port, true, true));
                    Okna.dialog = f => f.BeginInvoke((Action)(() =>
                    {
                        akcja(f);
                        // Statuses are read before the form closes, with one trimmed label text
                        // per element; 17 are expected.
                        statusy = pole<Label[]>(f, "status").Select(l => l.Text.Trim()).ToArray();
                        // Closing through the form's own button ends its modal loop, which lets
                        // the menu click below return.
                        pole<Button>(f, "pZamknij").PerformClick();
                    }));
                    try { pole<ToolStripMenuItem>(o, "mWymianaDanych").PerformClick(); }
                    finally { Okna.dialog = null; o.Close(); }
                });
            }
            finally { Directory.SetCurrentDirectory(byl); }
            return statusy;
        }

        /// <summary>
        /// Returns an action, so it can be passed straight to wymiana or called inside a larger
        /// action.
        /// </summary>
        private static Action<Form> klik(string przycisk)
        {
            return f => pole<Button>(f, przycisk).PerformClick();
        }

        private static string nowyKatalog()
        {
            // A GUID name gives each test an empty directory, which the exact file-list comparison
            // depends on.
            string kat = Path.Combine(Path.GetTempPath(), "wymiana-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(kat);
            return kat;
        }

        /// <summary>
        /// Two characters per byte, so this stands for a file of 2 + 1596 bytes, much larger than
        /// the small logo.bmp.
        /// </summary>
        private static readonly string bmp = "424D" + new string('A', 2 * 1596);

        /// <summary>
        /// Covers every element of the newer model. The seed includes eight currencies with names
        /// and rates, and 48 screen positions over ekran.1.1 to ekran.1.3, 16 each. Position n gets
        /// n%15+1, except n=20 (ekran.1.2.5), which gets 16 and has a .plik name.
        /// </summary>
        private static readonly string[] daneMelviria = new[] {
            "naglowek.1=PRZEDSIĘBIORSTWO ŻÓŁW", "naglowek.1.szeroki=1", "naglowek.3=UL. DŁUGA 5",
            "naglowek.3.srodek=1", "naglowek.6=NIP 123-456-32-18", "stopka.1=DZIĘKUJEMY", "stopka.2=ZAPRASZAMY",
            "stopka.2.wysoki=1", "taksometr.1.rejestracja=WX 12345", "taksometr.1.boczny=17",
            "taksometr.150.rejestracja=KR 9", "taksometr.150.boczny=150", "stawka.B=7,00", "stawka.F==",
            "stawka.H=4,00", "towar.3.stawka=2", "towar.12.stawka=1R", "rabat.1=5", "rabat.5=25",
            "ustawienia.bs.a= 0\\x1e!1\\x1e\"1", "ustawienia.xh.b=A45\\x1eC8\\x1eE0\\x1eG2048\\x1eH50\\x1eI1024\\x1eJ60",
            "ustawienia.yy.b=AUSD\\x1eC2501011200", "ustawienia.ya.a= 1\\x1e!1\\x1e$0", "ustawienia.ya.b=A0\\x1eD4,2\\x1eH3",
            "ustawienia.yy.c=B250601\\x1eCPLOMBA 7\\x1eD0", "ustawienia.bs.b=A9,00\\x1eB1,00\\x1eC5\\x1eGKORPO\\x1eH0\\x1eE250301\\x1eFLEG",
            "ekran.1.2.5.plik=logo.bmp", "identyfikator=TAXI 7",
            "plik.printer/graphic_1.bmp=" + bmp, "plik.taxi/logo.bmp=424D0102", "platnosc.3=BLIK", "platnosc.7=VOUCHER",
            "kierowca.1.nazwa=JAN", "kierowca.1.haslo=1234", "kierowca.1.rodzaj=2", "kierowca.4.nazwa=EWA",
            "kierowca.4.haslo=77", "kierowca.4.rodzaj=3", "rodzaj.2.nazwa=NOCNY", "rodzaj.2.rabat=10",
            "rodzaj.3.uprawnienia= 1\\x1e!0\\x1e\"1\\x1e#1\\x1e$0\\x1e01\\x1e11\\x1e21\\x1e31\\x1e:1\\x1e;1\\x1eF0\\x1eI1\\x1eJ1\\x1eK1\\x1eN1\\x1eO1\\x1eP1\\x1eR1\\x1eS1\\x1eT1\\x1eU1\\x1eV1\\x1eW1\\x1eX1\\x1eY1\\x1eZ1" }
            .Concat(Enumerable.Range(1, 8).Select(n => "waluta." + n + ".nazwa=W" + n)).Concat(Enumerable.Range(1, 8).Select(n => "waluta." + n + ".kurs=" + n + ",5"))
            .Concat(Enumerable.Range(0, 48).Select(n => "ekran.1." + (n / 16 + 1) + "." + (n % 16 + 1) + "=" + (n == 20 ? 16 : n % 15 + 1))).ToArray();

        private static readonly string[] daneStarszej = {
            "naglowek.1=PRZEDSIĘBIORSTWO ŻÓŁW", "naglowek.2=UL. DŁUGA 5, 00-950 WARSZAWA", "naglowek.3=TEL 22 123",
            "naglowek.4=NIP 123-456-32-18", "taksometr.1.rejestracja=WX 12345", "taksometr.1.boczny=17",
            "taksometr.8.rejestracja=KR 9", "taksometr.8.boczny=8", "stawka.A=22,00", "stawka.C==", "stawka.R=3,00",
            "stawka.nrR=2", "towar.3.stawka=2", "towar.12.stawka=8", "rabat.1=5", "rabat.10=30", "opcje.flagi=2",
            "opcje.bajt2=7", "opcje.bajt3=9", "wprowadzanie.a=1", "wprowadzanie.zwiekszczas=3", "wprowadzanie.wypr=4",
            "dodatki=1,2,3,0,0,0,0,0,9", "waluta.zmiana.data=2501011200", "waluta.zmiana.nazwa=USD",
            "rownowartosc.drukuj=1", "rownowartosc.waluta=2", "waluta.1.nazwa=EUR", "waluta.1.kurs=4,3" };   //waluta 2 bez kursu

        /// <summary>Klucze stanu, które wymiana danych przenosi.</summary>
        private static readonly string[] przenoszone = { "naglowek.", "stopka.", "taksometr.", "stawka.", "towar.",
            "rabat.", "ustawienia.", "opcje.", "wprowadzanie.", "dodatki", "waluta.", "rownowartosc.", "ekran.",
            "identyfikator", "plik.", "platnosc.", "kierowca.", "rodzaj." };

        /// <summary>
        /// Keeps only the keys the exchange moves, drops .typ, .podlaczony and product names, and
        /// trims values so fixed-width fields returned with padding compare equal; values that are
        /// blank after trimming are left out.
        /// </summary>
        private static Dictionary<string, string> przeniesione(Kasa k)
        {
            return k.stan().Where(p => przenoszone.Any(q => p.Key.StartsWith(q)) && !p.Key.EndsWith(".typ")
                && !p.Key.EndsWith(".podlaczony") && !(p.Key.StartsWith("towar.") && p.Key.EndsWith(".nazwa")))
                .Where(p => p.Value.TrimEnd() != "").ToDictionary(p => p.Key, p => p.Value.TrimEnd());
        }

        /// <summary>
        /// Odczyt z kasy z danymi zapisuje pliki wszystkich dostępnych elementów (0-8 starszej kasy,
        /// 0-5 i 7-16 Melvirii E), a zapis tych plików do nowej kasy daje jej te same dane.
        /// </summary>
        [Theory]
        [InlineData("melviria", "naglowek.txt numery.txt vat.txt stawki.txt rabat.txt opcje.txt dodatki.txt waluty.txt ustawE.txt ekranyE.txt nagGrE.txt plikiGrE.txt platnosci.txt kierowcy.txt rodzaje.txt daty.txt graphic_1.bmp logo.bmp")]
        [InlineData("starsza", "naglowek.txt numery.txt vat.txt stawki.txt rabat.txt opcje.txt cenau.txt dodatki.txt waluty.txt")]
        public void OdczytIZapisPrzenosząDaneDoNowejKasy(string model, string pliki)
        {
            string kat = nowyKatalog();
            rejestr.zapisRejestru("wymiana", "");
            Dictionary<string, string> a, b;
            string[] odczyt, zapis;
            Okna.komunikaty.Clear();
            try
            {
                using (Kasa k = new Kasa(model, model == "melviria" ? daneMelviria : daneStarszej))
                {
                    odczyt = wymiana(k, kat, klik("pOdczyt"));
                    a = przeniesione(k);
                }
                // Sorted name lists make the check independent of file-system order; any extra or
                // missing file fails it.
                Assert.Equal(pliki.Split(' ').OrderBy(n => n), Directory.GetFiles(kat).Select(Path.GetFileName).OrderBy(n => n));
                // The second till starts with only zwora=1, so everything compared afterwards must
                // have come from the files.
                using (Kasa k = new Kasa(model, "zwora=1"))
                {
                    zapis = wymiana(k, kat, klik("pZapis"));
                    b = przeniesione(k);
                }
            }
            finally { Directory.Delete(kat, true); }
            // Neither pass may show a message.
            Assert.Empty(Okna.komunikaty);
            // Elements a model lacks show "?": index 6 for "melviria" and 9 to 16 for "starsza";
            // every other element of the 17 must read and write OK.
            int[] wylaczone = model == "melviria" ? new[] { 6 } : Enumerable.Range(9, 8).ToArray();
            for (int i = 0; i < 17; i++)
            {
                Assert.Equal(wylaczone.Contains(i) ? "?" : "Odczyt OK", odczyt[i]);
                Assert.Equal(wylaczone.Contains(i) ? "?" : "Zapis OK", zapis[i]);
            }
            // Dictionary equality compares key-value pairs regardless of order.
            Assert.Equal(a, b);
        }

        /// <summary>
        /// Zapis nagłówka starszej kasy z pliku o krótkich liniach (dopełnione do 40 znaków): tylko
        /// zaznaczone elementy, zaznaczenie zapamiętane w rejestrze; kasa drukująca jest
        /// doczekiwana, kasa ze skasowaną pamięcią RAM zatrzymuje zapis.
        /// </summary>
        [Theory]
        [InlineData("", "Zapis OK")]
        [InlineData("drukuje=1", "Zapis OK")]
        [InlineData("ram_skasowany=1", "?")]
        public void ZapisNaglowkaZKrotkichLinii(string stan, string status)
        {
            string kat = nowyKatalog();
            // Written in comm.codePage so Polish letters reach the program as it reads them; the
            // lines are shorter than the 40 characters expected in the till.
            File.WriteAllText(Path.Combine(kat, "naglowek.txt"), "#1\r\n$FIRMA TAXI\r\n$UL. DŁUGA 1\r\n$TEL. 22 123\r\n$NIP 123-456-32-18\r\n", comm.codePage);
            // One "1|" or "0|" per element, in order: only element 0 is selected and the other 16
            // are not.
            string zaznaczone = "1|" + string.Concat(Enumerable.Repeat("0|", 16));
            rejestr.zapisRejestru("wymiana", zaznaczone);
            Okna.komunikaty.Clear();
            string[] statusy;
            double sekundy = 0;
            // stan chooses the case: normal, still printing, or RAM cleared; the old header line
            // shows whether anything was written.
            using (Kasa k = new Kasa("starsza", stan, "czas_wydruku=20", "naglowek.1=STARY"))
            {
                try
                {
                    statusy = wymiana(k, kat, f =>
                    {
                        // Timing the click shows whether the write waited for printing to finish.
                        DateTime t = DateTime.Now;
                        klik("pZapis")(f);
                        sekundy = (DateTime.Now - t).TotalSeconds;
                    });
                }
                finally { Directory.Delete(kat, true); }
                Assert.Equal(status == "?" ? "STARY" : "FIRMA TAXI".PadRight(40), k["naglowek.1"]);
                Assert.Equal(status == "?" ? "" : "UL. DŁUGA 1".PadRight(40), k["naglowek.2"]);
            }
            // 10 seconds separates the waiting case from the immediate one.
            Assert.True(stan == "drukuje=1" ? sekundy > 10 : sekundy < 10);   //wydruk kończy się ok. 14 s po kliknięciu
            Assert.Equal(new[] { status }.Concat(Enumerable.Repeat("?", 16)), statusy);
            // The selection stored in the registry after the run must match the one set before it.
            Assert.Equal(zaznaczone, rejestr.odczytRejestru("wymiana"));
            Assert.Equal(status == "?" ? new[] { "Skasowana pamięć RAM kasy" } : new string[0], Okna.komunikaty);
        }

        /// <summary>
        /// Odczyt i zapis plików graficznych ekranów przerwany w trakcie przesyłania: kasa odpowiada
        /// na następny odczyt (płatności), a przerwany zapis nie zostawia w kasie części pliku.
        /// </summary>
        [Theory]
        [InlineData("pOdczyt", "Odczyt został przerwany")]
        [InlineData("pZapis", "Zapis został przerwany")]
        public void PrzerwanePrzesylaniePlikuZostawiaKaseGotowa(string przycisk, string komunikat)
        {
            string kat = nowyKatalog(), plik;
            // 200000 zero bytes, large enough that the transfer is still running when the
            // one-second timer fires.
            byte[] duzy = new byte[200000];
            File.WriteAllText(Path.Combine(kat, "plikiGrE.txt"), "duzy.bmp\r\n");
            File.WriteAllBytes(Path.Combine(kat, "duzy.bmp"), duzy);
            // Selects only element 12, whose list file is plikiGrE.txt.
            rejestr.zapisRejestru("wymiana", string.Concat(Enumerable.Range(0, 17).Select(n => n == 12 ? "1|" : "0|")));
            Okna.komunikaty.Clear();
            string[] statusy;
            // For a read, the till holds the large file as 400000 characters; for a write, it
            // starts with no file.
            using (Kasa k = new Kasa("melviria", przycisk == "pOdczyt" ? "plik.taxi/duzy.bmp=" + new string('0', 400000) : ""))
            {
                try
                {
                    statusy = wymiana(k, kat, f =>
                    {
                        // A Windows Forms timer ticks on the same message loop, so it fires while
                        // the transfer pumps messages and clicks pZamknij mid-transfer.
                        Timer z = new Timer { Interval = 1000 };
                        z.Tick += (s, e) => { z.Stop(); klik("pZamknij")(f); };
                        z.Start();
                        klik(przycisk)(f);
                        // After the interruption, the selection moves to element 13 and a read
                        // runs to show the till still answers.
                        pole<CheckBox[]>(f, "doOdczytu")[12].Checked = false;
                        pole<CheckBox[]>(f, "doOdczytu")[13].Checked = true;
                        klik("pOdczyt")(f);
                    });
                }
                finally { Directory.Delete(kat, true); }
                plik = k["plik.taxi/duzy.bmp"];
            }
            Assert.Equal("Odczyt OK", statusy[13]);
            // An interrupted read leaves the seeded 400000 characters in place; an interrupted
            // write leaves no key, so null counts as length 0.
            Assert.Equal(przycisk == "pOdczyt" ? 400000 : 0, (plik ?? "").Length);
            Assert.Equal(new[] { komunikat }, Okna.komunikaty);
        }

        /// <summary>
        /// Archiwum: pliki elementów i grafiki wymienione w nagGrE.txt i plikiGrE.txt w jednym zipie
        /// z komentarzem programu, odtwarzane z niego; archiwum bez komentarza odrzucone, pliki zostają.
        /// Oba przyciski pracują w katalogu programu (Application.StartupPath).
        /// </summary>
        [Fact]
        public void ArchiwumOdtwarzaPlikiIOdrzucaObce()
        {
            // The archive buttons work in the program directory, not the current one, so the
            // element files go there and are deleted in finally.
            string kat = Application.StartupPath, tmp = nowyKatalog();
            string zip = Path.Combine(tmp, "dane.zip"), obce = Path.Combine(tmp, "obce.zip");
            Dictionary<string, byte[]> pliki = new Dictionary<string, byte[]> {
                { "rabat.txt", comm.codePage.GetBytes("5\t0\t0\t0\t25\r\n") }, { "nagGrE.txt", comm.codePage.GetBytes("graphic_1.bmp\r\n") },
                { "plikiGrE.txt", comm.codePage.GetBytes("logo.bmp\r\nbrak.bmp\r\n") }, { "graphic_1.bmp", new byte[] { 0x42, 0x4D, 1, 2 } },
                { "logo.bmp", new byte[] { 0x42, 0x4D, 3 } } };
            // An archive with no comment, which the restore must reject.
            using (ZipFile z = new ZipFile(obce)) { z.AddEntry("rabat.txt", "1"); z.Save(); }
            string wybrany = null;
            List<string> wpisy = null, komentarz = new List<string>();
            Dictionary<string, byte[]> odtworzone = new Dictionary<string, byte[]>();
            try
            {
                foreach (var p in pliki) File.WriteAllBytes(Path.Combine(kat, p.Key), p.Value);
                Okna.komunikaty.Clear();
                using (Kasa k = new Kasa("melviria"))
                    wymiana(k, tmp, f =>
                    {
                        // Replaces wymiana's hook: each file dialog the archive buttons open gets
                        // wybrany typed into its name box and confirmed, reached through private
                        // WinForms field names.
                        Okna.dialog = d =>
                        {
                            FileDialog fd = (FileDialog)d.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(d);
                            pole<ComboBox>(fd, "fileNameComboBox").Text = wybrany;
                            pole<Button>(fd, "openSaveButton").PerformClick();
                        };
                        // Set before each click, because the hook reads it when the dialog opens.
                        wybrany = zip;
                        klik("bZapisDoArchiwum")(f);
                        using (ZipFile z = ZipFile.Read(zip)) { wpisy = z.EntryFileNames.OrderBy(n => n).ToList(); komentarz.Add(z.Comment); }
                        // Deleting the originals means the restore must recreate every file.
                        foreach (string p in pliki.Keys) File.Delete(Path.Combine(kat, p));
                        klik("bOdczytZArchiwum")(f);
                        // brak.bmp is listed in plikiGrE.txt but never created; the archive holds
                        // only existing files, as the entry comparison below requires.
                        foreach (string p in pliki.Keys) odtworzone[p] = File.ReadAllBytes(Path.Combine(kat, p));
                        wybrany = obce;
                        // The foreign archive is rejected, and the rabat.txt restored a moment ago
                        // must still exist.
                        klik("bOdczytZArchiwum")(f);
                        komentarz.Add(File.Exists(Path.Combine(kat, "rabat.txt")).ToString());
                    });
            }
            finally
            {
                Directory.SetCurrentDirectory(tmp);
                foreach (string p in pliki.Keys) File.Delete(Path.Combine(kat, p));
                Directory.Delete(tmp, true);
            }
            Assert.Equal(pliki.Keys.OrderBy(n => n), wpisy);
            Assert.StartsWith("Plik stworzony przez program TELNELIX Melviria dnia ", komentarz[0]);
            Assert.Equal(pliki, odtworzone);
            Assert.Equal("True", komentarz[1]);
            // The messages must appear in this order: saved, restored, then rejected.
            Assert.Equal(new[] { "Dane zapisano prawidłowo", "Pliki zostały odtworzone", "Archiwum jest niepoprawne" }, Okna.komunikaty);
        }
    }
}
