using System;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt drukowania równowartości w walucie starszej kasy: drukujRownowartosc "1"/"0" i
    /// numerWaluty (znak zapisany podrozkazem 23).
    /// </summary>
    // Rozkaz ESC 89, podrozkaz 24 z tabeli poleceń odczytu w stubs/kasa.py (flaga, numer jak w 23).
    public class rownowartosc
    {
        private const byte ACK = 6;

        public string drukujRownowartosc = "0";
        public string numerWaluty = "0";

        public rownowartosc(tetasw owner)
        {
            byte[] b;
            try
            {
                // ACK na ESC 89, potem flaga i numer.
                b = tetasw.podrozkaz89(0x24, 2);
            }
            catch (TimeoutException)
            {
                owner.TO();
                return;
            }
            if (b[0] != ACK)
            {
                owner.blad("Błąd odczytu równowartości");
                return;
            }
            drukujRownowartosc = Utils.getBool(b[1] != 0);
            numerWaluty = Utils.lat2win(b[2]).ToString();
        }
    }
}
