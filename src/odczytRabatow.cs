using System;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt rabatów: 10 ze starszej kasy, 5 z kasy Melviria E; rabaty[0] == 255 - błąd odczytu.
    /// </summary>
    // Starsza kasa: rozkaz ESC 15 z tabeli poleceń odczytu w stubs/kasa.py (ACK i 10 rabatów).
    public class odczytRabatow
    {
        private const byte ACK = 6;
        private const byte ESC = 27;

        public byte[] rabaty;

        public odczytRabatow()
        {
            if (comm.kasaMelviriaE)
            {
                rabaty = new byte[5];
                for (int i = 0; i < rabaty.Length; i++)
                {
                    string wartosc = "";
                    if (!comm.odczytRabatu(i + 1, ref wartosc) || !byte.TryParse(wartosc, out rabaty[i]))
                    {
                        rabaty[0] = 255;
                        return;
                    }
                }
                return;
            }
            rabaty = new byte[10];
            rabaty[0] = 255;
            byte[] b = new byte[11];
            try
            {
                b[0] = ESC;
                b[1] = 0x15;
                comm.port.DiscardInBuffer();
                comm.port.Write(b, 0, 2);
                System.Threading.Thread.Sleep(100);
                int n = 0;
                while (n < b.Length) n += comm.port.Read(b, n, b.Length - n);
            }
            catch (TimeoutException)
            {
                return;
            }
            if (b[0] == ACK) Array.Copy(b, 1, rabaty, 0, 10);
        }
    }
}
