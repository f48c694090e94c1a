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
        private const byte ESC = 27;

        public string dataZmianyWaluty = "";
        public string nazwaWaluty = "";

        public Waluta(tetasw owner)
        {
            byte[] b = new byte[12];
            try
            {
                b[0] = ESC;
                b[1] = 137;
                b[2] = 0x22;
                comm.port.DiscardInBuffer();
                comm.port.Write(b, 0, 2);
                System.Threading.Thread.Sleep(100);
                comm.port.Write(b, 2, 1);
                System.Threading.Thread.Sleep(100);
                // ACK na ESC 89, potem YY MM DD (BCD), h h m m (cyfry), 3 litery, 00.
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
                owner.blad("Błąd odczytu zmiany waluty");
                return;
            }
            dataZmianyWaluty = String.Format("{0:X2}{1:X2}{2:X2}{3}{4}{5}{6}", b[1], b[2], b[3], b[4], b[5], b[6], b[7]);
            nazwaWaluty = Utils.lat2win(b[8]).ToString() + Utils.lat2win(b[9]).ToString() + Utils.lat2win(b[10]).ToString();
        }
    }
}
