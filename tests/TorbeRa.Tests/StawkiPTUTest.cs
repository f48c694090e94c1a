/*
 * Exercises the PTU rate dialog and fiscalization reached from the tetasw menu on both register
 * models, and the round trip of rates through comm.zapisStawekVAT and odczytStawekVAT. The local
 * wykonaj connects, clears Okna.komunikaty, runs the test body, and always clears Okna.dialog and
 * closes the window. Dialog handlers here run directly when called, and defer through BeginInvoke
 * only where a message must first be closed by the window timer.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Stawki PTU i fiskalizacja z okna głównego, dla obu rodzajów kasy; zamiana stawek na pola
    /// FTR i z powrotem.
    /// </summary>
    public class StawkiPTUTest
    {
        /// <summary>
        /// Looks only at non-public instance fields of tetasw, so the named menu item must be
        /// declared non-public.
        /// </summary>
        private static void menu(tetasw o, string nazwa)
        {
            ((ToolStripMenuItem)typeof(tetasw).GetField(nazwa, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o)).PerformClick();
        }

        private static Control pole(Form f, string nazwa)
        {
            // Searches child controls at any depth, and a name that matches nothing makes the [0]
            // index throw.
            return f.Controls.Find(nazwa, true)[0];
        }

        private static void wykonaj(Kasa k, Action<tetasw> akcja)
        {
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                Okna.komunikaty.Clear();
                try
                {
                    Assert.True(o.polacz(k.port, true, true));
                    akcja(o);
                }
                finally { Okna.dialog = null; o.Close(); }
            });
        }

        [Theory]
        [InlineData("melviria")]
        [InlineData("starsza")]
        public void StawkiOdczytaneZmienioneIZapisane(string model)
        {
            // E holds = and F holds ?; the screen must show Zwolniona for E and stFn checked.
            using (Kasa k = new Kasa(model, "stawka.A=23,00", "stawka.B=8,00", "stawka.E==", "stawka.F=?"))
                wykonaj(k, o =>
                {
                    string widoczne = null;
                    Okna.dialog = f =>
                    {
                        widoczne = pole(f, "wStA").Text + "|" + pole(f, "wStB").Text + "|" + pole(f, "wStE").Text + "|" + ((CheckBox)pole(f, "stFn")).Checked;
                        // Only B is changed, so the save must leave the = stored for E untouched.
                        pole(f, "wStB").Text = "8,20";
                        ((Button)pole(f, "pZapisz")).PerformClick();
                    };
                    menu(o, "mStawkiPTU");
                    Assert.Equal("23,00|8,00|Zwolniona|True", widoczne);
                    Assert.Equal("8,20", k["stawka.B"]);
                    Assert.Equal("=", k["stawka.E"]);
                    odczytStawekVAT s = new odczytStawekVAT();
                    // Values are read back as integers in hundredths, so 23,00 is 2300 and 8,20 is
                    // 820, with = read as 16384 and ? as 32768.
                    Assert.Equal(new[] { 2300, 820, 16384, 32768 }, new[] { s.stA, s.stB, s.stE, s.stF });
                });
        }

        /// <summary>
        /// Three ways nothing gets sent: an older register that is already fiscal refuses with a
        /// message, cancel on melviria sends silently, and a lone comma is rejected as a bad value.
        /// </summary>
        [Theory]
        [InlineData("starsza", "fiskalna=1", "7,00", "pZapisz", "Kasa jest w trybie fiskalnym.\r\nNie można wpisać stawek PTU!")]
        [InlineData("melviria", "fiskalna=0", "7,00", "pAnuluj", null)]
        [InlineData("starsza", "fiskalna=0", ",", "pZapisz", "Błędna wartość stawki")]
        public void StawkiNieWyslaneGdyOdmowaLubAnuluj(string model, string stan, string tekst, string przycisk, string komunikat)
        {
            using (Kasa k = new Kasa(model, stan))
                wykonaj(k, o =>
                {
                    // z pętli okna, by zegar okien zamknął komunikat błędu, po którym okno zostaje otwarte
                    Okna.dialog = f => f.BeginInvoke((Action)(() =>
                    {
                        pole(f, "wStA").Text = tekst;
                        ((Button)pole(f, przycisk)).PerformClick();
                        f.Close();
                    }));
                    menu(o, "mStawkiPTU");
                    // stawka.A is not in the settings, so the fixture's own 23,00 must still be
                    // there.
                    Assert.Equal("23,00", k["stawka.A"]);
                    if (komunikat != null) Assert.Contains(komunikat, Okna.komunikaty);
                    else Assert.Empty(Okna.komunikaty);
                });
        }

        [Theory]
        [InlineData("melviria", ": tryb fiskalny")]
        [InlineData("starsza", ": fiskalna")]
        public void FiskalizacjaRazIDrugiRazOdmowa(string model, string status)
        {
            using (Kasa k = new Kasa(model, "naglowek.6=NIP 526-000-12-46"))
                wykonaj(k, o =>
                {
                    int okna = 0;
                    Okna.dialog = f =>
                    {
                        okna++;
                        if (f is stawkiPodatku)
                        {
                            Assert.Equal("&Kontynuuj fiskalizację", pole(f, "pZapisz").Text);
                            // Rate D is changed here, so a stored 8,20 proves the rates were sent
                            // during fiscalization.
                            pole(f, "wStD").Text = "8,20";
                            ((Button)pole(f, "pZapisz")).PerformClick();
                        }
                        else if (f is edycjaDanych)
                        {
                            // po zegarze okien, by zamknął on komunikat zapisu
                            pole(f, "linia4").Text = "NIP 526-000-12-46";
                            f.BeginInvoke((Action)(() => ((Button)pole(f, "pZapisdokasy")).PerformClick()));
                        }
                        else ((Button)pole(f, "bKontynuuj")).PerformClick();
                    };
                    menu(o, "mFiskalizacja");
                    Assert.Equal(2, okna);
                    Assert.Equal("1", k["fiskalna"]);
                    Assert.Equal("8,20", k["stawka.D"]);
                    Assert.Contains(status, o.lInfo.Text);
                    Assert.Contains("NIP 526-000-12-46", k[model == "starsza" ? "naglowek.4" : "naglowek.6"]);

                    Okna.komunikaty.Clear();
                    // A second attempt must open no dialog, leaving okna at 2, and raise only the
                    // already-fiscal message.
                    menu(o, "mFiskalizacja");
                    Assert.Equal(2, okna);
                    Assert.Equal(new[] { "Kasa jest już w trybie fiskalnym" }, Okna.komunikaty);
                });
        }

        [Theory]
        [InlineData("melviria", 1)]
        [InlineData("melviria", 2)]
        [InlineData("starsza", 1)]
        [InlineData("starsza", 2)]
        public void FiskalizacjaPrzerwanaNaNaglowkuLubStawkach(string model, int przerwijNa)
        {
            using (Kasa k = new Kasa(model))
                wykonaj(k, o =>
                {
                    int okna = 0;
                    Okna.dialog = f =>
                    {
                        // Setting DialogResult on a modally shown form closes it, so the dialog
                        // numbered przerwijNa ends with Cancel; headerForm continues through
                        // bKontynuuj and the others through bKontynuujFiskalizacje.
                        if (++okna == przerwijNa) f.DialogResult = DialogResult.Cancel;
                        else ((Button)pole(f, f is headerForm ? "bKontynuuj" : "bKontynuujFiskalizacje")).PerformClick();
                    };
                    menu(o, "mFiskalizacja");
                    // No dialog may follow the cancelled one, and the register must stay
                    // non-fiscal.
                    Assert.Equal(przerwijNa, okna);
                    Assert.Equal("0", k["fiskalna"]);
                });
        }

        /// <summary>
        /// Each row holds A to G, then stR and nrStR; rates are hundredths, 16384 is stored as =
        /// and 32768 as ?, and the first row's 400 with 3 becomes J4,00 while the last row's 1234
        /// with 7 becomes N12,34.
        /// </summary>
        [Theory]
        [InlineData(new[] { 2300, 820, 500, 0, 16384, 32768, 32768, 400, 3 }, "A23,00|B8,20|C5,00|D0,00|E=|F?|G?|H?|I?|J4,00|K?|L?|M?|N?|O?")]
        [InlineData(new[] { 2300, 32768, 32768, 32768, 32768, 32768, 16384, 16384, 0 }, "A23,00|B?|C?|D?|E?|F?|G=|H?|I?|J?|K?|L?|M?|N?|O=")]
        [InlineData(new[] { 32768, 32768, 32768, 32768, 32768, 32768, 32768, 32768, 0 }, "A?|B?|C?|D?|E?|F?|G?|H?|I?|J?|K?|L?|M?|N?|O?")]
        [InlineData(new[] { 9999, 32768, 32768, 32768, 32768, 32768, 32768, 1234, 7 }, "A99,99|B?|C?|D?|E?|F?|G?|H?|I?|J?|K?|L?|M?|N12,34|O?")]
        public void StawkiMelviriiTamIZPowrotem(int[] st, string ftr)
        {
            using (Kasa k = new Kasa("melviria"))
                wykonaj(k, o =>
                {
                    Assert.True(comm.zapisStawekVAT(st[0], st[1], st[2], st[3], st[4], st[5], st[6], st[7], st[8]));
                    string zapisane = "";
                    // Builds a letter-plus-stored-value string for A to O from the fixture, to
                    // compare with the expected FTR form.
                    foreach (char l in "ABCDEFGHIJKLMNO") zapisane += (l == 'A' ? "" : "|") + l + k["stawka." + l];
                    Assert.Equal(ftr, zapisane);
                    odczytStawekVAT s = new odczytStawekVAT();
                    // Reading the rates back must give the same nine integers that were written.
                    Assert.Equal(st, new[] { s.stA, s.stB, s.stC, s.stD, s.stE, s.stF, s.stG, s.stR, s.nrStR });
                });
        }
    }
}
