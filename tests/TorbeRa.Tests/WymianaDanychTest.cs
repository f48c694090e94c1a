using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;

namespace TorbeRa.Tests
{
    public class WymianaDanychTest
    {
        private readonly ITestOutputHelper wy;
        public WymianaDanychTest(ITestOutputHelper w) { wy = w; }

        private static T pole<T>(object o, string nazwa)
        {
            return (T)o.GetType().GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Otwiera wymianę danych z menu okna głównego i naciska przycisk; zwraca statusy.</summary>
        private static string[] wymiana(Kasa k, string przycisk)
        {
            string[] statusy = null;
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                Assert.True(o.polacz(k.port, true, true));
                Okna.dialog = f => f.BeginInvoke((Action)(() =>
                {
                    pole<Button>(f, przycisk).PerformClick();
                    statusy = pole<Label[]>(f, "status").Select(l => l.Text.Trim()).ToArray();
                    pole<Button>(f, "pZamknij").PerformClick();
                }));
                try { pole<ToolStripMenuItem>(o, "mWymianaDanych").PerformClick(); }
                finally { Okna.dialog = null; o.Close(); }
            });
            return statusy;
        }

        private static readonly string bmp = "424D" + new string('A', 2 * 1596);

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
            "rownowartosc.drukuj=1", "rownowartosc.waluta=2", "waluta.1.nazwa=EUR", "waluta.1.kurs=4,3",
            "waluta.2.nazwa=GBP", "waluta.2.kurs=5,125" };

        /// <summary>Klucze stanu, które wymiana danych przenosi.</summary>
        private static readonly string[] przenoszone = { "naglowek.", "stopka.", "taksometr.", "stawka.", "towar.",
            "rabat.", "ustawienia.", "opcje.", "wprowadzanie.", "dodatki", "waluta.", "rownowartosc.", "ekran.",
            "identyfikator", "plik.", "platnosc.", "kierowca.", "rodzaj." };

        private static Dictionary<string, string> przeniesione(Kasa k)
        {
            return k.stan().Where(p => przenoszone.Any(q => p.Key.StartsWith(q)) && !p.Key.EndsWith(".typ")
                && !p.Key.EndsWith(".podlaczony") && !(p.Key.StartsWith("towar.") && p.Key.EndsWith(".nazwa")))
                .Where(p => p.Value.TrimEnd() != "").ToDictionary(p => p.Key, p => p.Value.TrimEnd());
        }

        /// <summary>
        /// Odczyt z kasy z danymi zapisuje pliki wszystkich dostępnych elementów, a zapis tych
        /// plików do nowej kasy daje jej te same dane.
        /// </summary>
        [Theory]
        [InlineData("melviria")]
        [InlineData("starsza")]
        public void OdczytIZapisPrzenosząDaneDoNowejKasy(string model)
        {
            string kat = Path.Combine(Path.GetTempPath(), "wymiana-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(kat);
            Directory.SetCurrentDirectory(kat);
            rejestr.zapisRejestru("wymiana", "");
            Dictionary<string, string> a, b;
            string[] odczyt, zapis;
            Okna.komunikaty.Clear();
            using (Kasa k = new Kasa(model, model == "melviria" ? daneMelviria : daneStarszej))
            {
                odczyt = wymiana(k, "pOdczyt");
                a = przeniesione(k);
            }
            wy.WriteLine(kat);
            using (Kasa k = new Kasa(model, "zwora=1"))
            {
                zapis = wymiana(k, "pZapis");
                b = przeniesione(k);
            }
            wy.WriteLine(string.Join(" | ", odczyt));
            wy.WriteLine(string.Join(" | ", zapis));
            wy.WriteLine(string.Join("\n", Okna.komunikaty));
            foreach (string x in a.Keys.Union(b.Keys))
                if (!a.ContainsKey(x) || !b.ContainsKey(x) || a[x] != b[x])
                    wy.WriteLine(x + ": " + (a.ContainsKey(x) ? a[x] : "-") + " / " + (b.ContainsKey(x) ? b[x] : "-"));
            Assert.Equal(a, b);
        }
    }
}
