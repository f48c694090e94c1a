using System;
using System.Globalization;

namespace TorbeRa
{
    /// <summary>
    /// Odczyt stawek VAT z podłączonej kasy. Wartości w setnych procenta, 16384 = zwolniona,
    /// 32768 = nieużywana; stA == -1 oznacza błąd odczytu.
    /// Starsza kasa: ESC 13, odpowiedź ACK i 17 bajtów w układzie zapisu ESC 12 (A..G, R po dwa
    /// bajty, starszy pierwszy, i nrStR).
    /// Melviria E: FTR, odwrotnie niż comm.zapisStawekVAT (stawka R w polu H..N o numerze nrStR,
    /// zwolniona R to "O=").
    /// </summary>
    public class odczytStawekVAT
    {
        public int stA = -1, stB, stC, stD, stE, stF, stG, stR, nrStR;

        public odczytStawekVAT()
        {
            if (comm.kasaMelviriaE)
            {
                string s = "";
                if (comm.odczytStawekVAT(ref s) && !String.IsNullOrEmpty(s)) zStx(s);
            }
            else odczytStarszej();
        }

        private void odczytStarszej()
        {
            byte[] b = tetasw.rozkazStarszej(0x13, 17);
            if (b != null) zBajtow(b, 1);
        }

        /// <summary>
        /// 17 bajtów od i: A..G, R (starszy bajt pierwszy) i nrStR.
        /// </summary>
        private void zBajtow(byte[] b, int i)
        {
            int[] st = new int[8];
            for (int k = 0; k < 8; k++) st[k] = b[i + 2 * k] * 256 + b[i + 2 * k + 1];
            stA = st[0]; stB = st[1]; stC = st[2]; stD = st[3];
            stE = st[4]; stF = st[5]; stG = st[6]; stR = st[7];
            nrStR = b[i + 16];
        }

        /// <summary>
        /// Łańcuch FTR "A23,00␞B8,00␞...␞O?": "=" zwolniona, "?" nieużywana.
        /// </summary>
        private void zStx(string s)
        {
            int[] st = new int[15];
            for (int k = 0; k < st.Length; k++) st[k] = stawkiPodatku.stawkaNiezdefiniowna;
            foreach (string p in s.Split(comm.RS))
            {
                if (p.Length < 2 || p[0] < 'A' || p[0] > 'O') continue;
                st[p[0] - 'A'] = wartosc(p.Substring(1));
            }
            stA = st[0]; stB = st[1]; stC = st[2]; stD = st[3];
            stE = st[4]; stF = st[5]; stG = st[6];
            // stawka R: zwolniona w O, inna w polu H..N o numerze nrStR (1 = H)
            stR = stawkiPodatku.stawkaNiezdefiniowna;
            nrStR = 0;
            if (st[14] == stawkiPodatku.stawkaZwolniona) stR = stawkiPodatku.stawkaZwolniona;
            else
                for (int k = 7; k < 15; k++)
                    if (st[k] != stawkiPodatku.stawkaNiezdefiniowna)
                    {
                        stR = st[k];
                        nrStR = k - 6;
                        break;
                    }
        }

        private int wartosc(string r)
        {
            if (r == "=") return stawkiPodatku.stawkaZwolniona;
            if (r == "?") return stawkiPodatku.stawkaNiezdefiniowna;
            return (int)Math.Round(100 * decimal.Parse(r.Replace(',', '.'), CultureInfo.InvariantCulture));
        }
    }
}
