using System;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt zmiany waluty starszej kasy: data i godzina zmiany "YYMMDDhhmm" i nazwa nowej waluty
    /// (3 litery).
    /// </summary>
    // Rozkaz ESC 89, podrozkaz 22 z tabeli poleceń odczytu w stubs/kasa.py (układ jak w 21).
    public class Waluta
    {
        private const byte ACK = 6;

        public string dataZmianyWaluty = "";
        public string nazwaWaluty = "";

        public Waluta(tetasw owner)
        {
            byte[] b;
            try
            {
                // ACK na ESC 89, potem YY MM DD (BCD), h h m m (cyfry), 3 litery, 00.
                b = tetasw.podrozkaz89(0x22, 11);
            }
            catch (TimeoutException)
            {
                owner.TO();
                return;
            }
            if (b[0] != ACK)
            {
                owner.blad("Błąd odczytu zmiany waluty");
                return;
            }
            dataZmianyWaluty = String.Format("{0:X2}{1:X2}{2:X2}{3}{4}{5}{6}", b[1], b[2], b[3], b[4], b[5], b[6], b[7]);
            nazwaWaluty = Utils.lat2win(b[8]).ToString() + Utils.lat2win(b[9]).ToString() + Utils.lat2win(b[10]).ToString();
        }
    }
}
