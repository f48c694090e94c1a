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
        private const byte ESC = 27;

        public string drukujRownowartosc = "0";
        public string numerWaluty = "0";

        public rownowartosc(tetasw owner)
        {
            byte[] b = new byte[3];
            try
            {
                b[0] = ESC;
                b[1] = 137;
                b[2] = 0x24;
                comm.port.DiscardInBuffer();
                comm.port.Write(b, 0, 2);
                System.Threading.Thread.Sleep(100);
                comm.port.Write(b, 2, 1);
                System.Threading.Thread.Sleep(100);
                // ACK na ESC 89, potem flaga i numer.
                int n = 0;
                while (n < b.Length) n += comm.port.Read(b, n, b.Length - n);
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
