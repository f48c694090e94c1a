using System;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt opcji rabatów i ceny umownej (1/0) oraz bajtów 2 i 3 konfiguracji;
    /// opcjaCena == 255 - błąd odczytu.
    /// </summary>
    // Starsza kasa: rozkaz ESC B4 z tabeli poleceń odczytu w stubs/kasa.py (ACK, flagi, bajt 2, bajt 3).
    public class rabatICenaOdczyt
    {
        public int opcjaRabat = 0;
        public int opcjaCena = 255;
        public byte bajt2 = 0;
        public byte bajt3 = 0;

        public rabatICenaOdczyt()
        {
            if (comm.kasaMelviriaE)
            {
                bool rabat = false, cena = false;
                if (!comm.odczytUstawienRabatICena(ref rabat, ref cena)) return;
                opcjaRabat = rabat ? 1 : 0;
                opcjaCena = cena ? 1 : 0;
                return;
            }
            byte[] b = tetasw.rozkazStarszej(0xB4, 3);
            if (b == null) return;
            // Flagi jak w ESC B3: bit 0 rabaty, bit 1 cena umowna.
            opcjaRabat = Utils.isSet(b[1], 0) ? 1 : 0;
            opcjaCena = Utils.isSet(b[1], 1) ? 1 : 0;
            bajt2 = b[2];
            bajt3 = b[3];
        }
    }
}
