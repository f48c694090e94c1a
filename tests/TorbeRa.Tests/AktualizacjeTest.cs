/*
 * Tests the update check that runs when the main window opens. A Serwer wrapper starts a Python
 * stub serving a given version date on the port taken from App.config. The start helper writes the
 * options and the last-check month to the registry, then opens and closes the main window. Both
 * restore the registry values and static flags they change, so the tests do not affect each other.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Sprawdzanie aktualizacji przy starcie okna głównego: serwer zastępczy stubs/aktualizacje.py
    /// na adresie z App.config testów, opcja C i miesiąc ostatniego sprawdzenia w rejestrze.
    /// </summary>
    public class AktualizacjeTest
    {
        [Theory]
        [InlineData("2027.01.15", true)]
        [InlineData("2026.12.14", false)]
        [InlineData("2026.11.30", false)]
        [InlineData(null, false)]
        public void StartZglaszaTylkoNowszaWersje(string naSerwerze, bool komunikat)
        {
            using (new Serwer(naSerwerze))
            {
                string info = start("A0\nB0\nC1", "");
                Assert.Equal(komunikat ? 1 : 0, Okna.komunikaty.Count);
                if (komunikat) Assert.StartsWith("Dostępna jest nowa wersja programu z dnia 2027.01.15", Okna.komunikaty[0]);
                // After a successful query, dateNV holds today's month number as text, for example
                // "3" in March. With no server it stays empty, so the next start tries again.
                Assert.Equal(naSerwerze == null ? "" : DateTime.Today.Month.ToString(), rejestr.odczytRejestru("dateNV"));
                // Only the no-server case checks lInfo. When the server answers, the info text is
                // not asserted.
                if (naSerwerze == null) Assert.Equal("Nie można sprawdzić aktualizacji", info);
            }
        }

        [Fact]
        public void RazWMiesiacuITylkoZOpcja()
        {
            using (new Serwer("2027.01.15"))
            {
                // Option C0 turns the check off. No message appears, and dateNV stays empty.
                start("A0\nB0\nC0", "");
                Assert.Empty(Okna.komunikaty);
                Assert.Equal("", rejestr.odczytRejestru("dateNV"));
                start("A0\nB0\nC1", "");
                Assert.Single(Okna.komunikaty);
                // Passing the month just stored by the previous start simulates a second start in
                // the same month. The check is then skipped, so no message appears even though the
                // server offers a newer version.
                start("A0\nB0\nC1", rejestr.odczytRejestru("dateNV"));
                Assert.Empty(Okna.komunikaty);
            }
        }

        /// <summary>
        /// Otwiera okno główne przy danych opcjach i miesiącu sprawdzenia; zwraca lInfo. Opcje
        /// wracają do poprzednich wartości, dateNV przywraca Serwer.
        /// </summary>
        private string start(string opcje, string miesiac)
        {
            string staraOpcje = rejestr.odczytRejestru("opcje");
            // Opening the window can overwrite these static flags from the options. They are saved
            // here and restored in finally, so later tests see the values from before.
            bool a = tetasw.laczAutomatycznie, b = tetasw.automatycznieWyszukujPorty, c = tetasw.automatycznieSprawdzajAktualizacje;
            rejestr.zapisRejestru("opcje", opcje);
            rejestr.zapisRejestru("dateNV", miesiac);
            string info = null;
            try
            {
                Okna.wykonaj(() =>
                {
                    // The message list is cleared inside the action, before the window is created.
                    // The count the caller asserts then covers only this start.
                    Okna.komunikaty.Clear();
                    tetasw o = new tetasw();
                    o.Show();
                    // lInfo is read before Close, while the window and its label still exist.
                    info = o.lInfo.Text;
                    o.Close();
                });
            }
            finally
            {
                rejestr.zapisRejestru("opcje", staraOpcje);
                tetasw.laczAutomatycznie = a; tetasw.automatycznieWyszukujPorty = b; tetasw.automatycznieSprawdzajAktualizacje = c;
            }
            return info;
        }

        /// <summary>Serwer zastępczy z daną wersją (null: żaden); na koniec przywraca dateNV.</summary>
        private class Serwer : IDisposable
        {
            private readonly Process proces;
            /// <summary>
            /// A field initializer runs before the constructor body. The month is therefore
            /// captured even when wersja is null and no server is started.
            /// </summary>
            private readonly string staryMiesiac = rejestr.odczytRejestru("dateNV");

            public Serwer(string wersja)
            {
                if (wersja == null) return;
                // The stub must listen on the same port the program uses for its update address.
                // The port is taken from that URL rather than fixed.
                int port = new Uri(ConfigurationManager.AppSettings["adresAktualizacji"]).Port;
                ProcessStartInfo p = new ProcessStartInfo("python3", "\"" + Path.Combine(Kasa.katalogRepo, "stubs", "aktualizacje.py") + "\" " + port + " " + wersja);
                p.UseShellExecute = false;
                proces = Process.Start(p);
                // Polls for up to 50 × 100 ms, about 5 s, until the stub accepts a TCP connection.
                // Only then does the test open the window.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", port).Close(); return; }
                    catch (SocketException) { Thread.Sleep(100); }
                }
                throw new Exception("Serwer aktualizacji nie wystartował na porcie " + port);
            }

            public void Dispose()
            {
                // dateNV is restored first, so it is reset even when no process was started.
                rejestr.zapisRejestru("dateNV", staryMiesiac);
                if (proces == null) return;
                proces.Kill();
                // Waits up to 5 s for the killed stub to exit, so the port can be freed before the
                // next Serwer starts.
                proces.WaitForExit(5000);
            }
        }
    }
}
