/*
 * Connects the main tetasw window to Kasa fixtures of the "melviria" and "starsza" models and
 * checks which protocol polacz picks, the static comm.kasaMelviriaE flag and the status text in
 * lInfo. Each window action runs inside Okna.wykonaj, while the fixture's using block keeps its
 * port available. The other cases cover a port that cannot be opened, automatic connection that
 * must search when the remembered port does not answer, and comm staying usable after a receive
 * fails.
 */
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Połączenie przez okno główne z każdym rodzajem kasy, status w lInfo, zły port.
    /// </summary>
    public class PolaczenieTest
    {
        [Fact]
        public void LaczyZMelviriaE()
        {
            // zwora=1 must show up both as the service-jumper phrase in lInfo and as a true result
            // from o.zworaSerwisowa(false).
            using (Kasa k = new Kasa("melviria", "zwora=1"))
                Okna.wykonaj(() =>
                {
                    tetasw o = new tetasw();
                    o.Show();
                    // For this model polacz must choose tetasw.protokolSTX and set
                    // comm.kasaMelviriaE.
                    Assert.True(o.polacz(k.port, true, true));
                    Assert.Equal(tetasw.protokolSTX, o.protokol);
                    Assert.True(comm.kasaMelviriaE);
                    Assert.Contains("Melviria E", o.lInfo.Text);
                    Assert.Contains("tryb szkoleniowy, zwora serwisowa", o.lInfo.Text);
                    Assert.True(o.zworaSerwisowa(false));
                    o.Close();
                });
        }

        [Fact]
        public void LaczyZeStarszaKasa()
        {
            using (Kasa k = new Kasa("starsza", "fiskalna=1", "wersja_programu=4"))
                Okna.wykonaj(() =>
                {
                    tetasw o = new tetasw();
                    o.Show();
                    Assert.True(o.polacz(k.port, true, true));
                    Assert.Equal(tetasw.protokolStarszy, o.protokol);
                    // comm.kasaMelviriaE is static, so connecting to the older model must also
                    // clear it after an earlier melviria connection.
                    Assert.False(comm.kasaMelviriaE);
                    Assert.Contains("Kasa starszego typu: fiskalna", o.lInfo.Text);
                    Assert.True(o.fiskalna(false));
                    Assert.Equal(4, o.wersjaProgramu());
                    o.Close();
                });
        }

        [Fact]
        public void ZlyPortDajeKomunikatOkna()
        {
            Okna.wykonaj(() =>
            {
                tetasw o = new tetasw();
                o.Show();
                // Cleared first so the Contains check only sees messages raised by this polacz
                // call.
                Okna.komunikaty.Clear();
                Assert.False(o.polacz("/dev/ttyUSB99", true, true));
                Assert.Contains(Okna.komunikaty, t => t.StartsWith("Nie można otworzyć portu /dev/ttyUSB99"));
                // The message only has to start with this text, while lInfo must hold exactly this
                // text.
                Assert.Equal("Nie można otworzyć portu /dev/ttyUSB99", o.lInfo.Text);
                o.Close();
            });
        }

        [Fact]
        public void WyszukujePortGdyZapamietanyNieOdpowiada()
        {
            using (Kasa k = new Kasa("melviria"))
                Okna.wykonaj(() =>
                {
                    // Stores a port that cannot answer as the remembered one before the window is
                    // created.
                    rejestr.zapisRejestru("port", "/dev/ttyUSB99");
                    tetasw o = new tetasw();
                    // A static switch, reset in finally so later tests connect to the given port
                    // without searching.
                    tetasw.automatycznieWyszukujPorty = true;
                    o.Show();
                    try
                    {
                        Assert.True(o.polaczAutomatycznie());
                        // After a successful search, the found port replaces the remembered value
                        // in the registry.
                        Assert.Equal(k.port, rejestr.odczytRejestru("port"));
                        Assert.Equal(tetasw.protokolSTX, o.protokol);
                    }
                    finally { tetasw.automatycznieWyszukujPorty = false; o.Close(); }
                });
        }

        [Fact]
        public void NieudanyOdbiorToBladAKolejnyRozkazOtwieraPort()
        {
            string s = null;
            // The timeout is shared by all comm calls, so it is lowered to make the failing reads
            // below end sooner and is restored in finally.
            int t = comm.timeout;
            comm.timeout = 1000;
            try
            {
                // A successful STX exchange with the melviria fixture, so the commands below could
                // only pass by reusing its answer.
                using (Kasa k = new Kasa("melviria"))
                    Assert.True(comm.otworzPort(k.port) && comm.polacz());
                // starsza kasa nie odpowiada na STX: nieudany odbiór, nie poprzednia odpowiedź
                using (Kasa k = new Kasa("starsza"))
                {
                    Assert.True(comm.otworzPort(k.port));
                    // Each of the three commands must report failure on its own, not just the
                    // first.
                    Assert.False(comm.odczytStawekVAT(ref s));
                    Assert.False(comm.testPamieci(1, ref s));
                    Assert.False(comm.fiskalizacja());
                }
                // port zamknięty przez nieudany odbiór otwiera następny rozkaz
                using (Kasa k = new Kasa("melviria"))
                    Assert.True(comm.polacz());
            }
            finally { comm.timeout = t; }
        }
    }
}
