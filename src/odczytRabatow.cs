using System;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt rabatów: 10 ze starszej kasy, 5 z kasy Melviria E; rabaty[0] == 255 - błąd odczytu.
    /// </summary>
    // Starsza kasa: rozkaz ESC 15 z tabeli poleceń odczytu w stubs/kasa.py (ACK i 10 rabatów).
    public class odczytRabatow
    {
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
            byte[] b = tetasw.rozkazStarszej(0x15, 10);
            if (b != null) Array.Copy(b, 1, rabaty, 0, 10);
        }
    }
}
