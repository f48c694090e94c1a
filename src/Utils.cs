using System;
using System.Text;

namespace TorbeRa
{
    /// <summary>
    /// Wspólne przekształcenia: znaki kasy (strona kodowa 852) na znaki Windows (1250) i z
    /// powrotem, wartości ustawień i bity statusu.
    /// </summary>
    public static class Utils
    {
        private static readonly Encoding kodKasy = Encoding.GetEncoding(852);
        private static readonly Encoding kodWindows = Encoding.GetEncoding(1250);
        private static byte[] tablicaLat2Win;

        /// <summary>
        /// Bajt kasy (cp852) na bajt Windows-1250; poniżej 0x80 bez zmian.
        /// </summary>
        public static byte lat2win_byte(byte b)
        {
            if (b < 0x80) return b;
            if (tablicaLat2Win == null)
            {
                byte[] t = new byte[128];
                for (int i = 0; i < 128; i++)
                {
                    byte[] w = kodWindows.GetBytes(kodKasy.GetString(new byte[] { (byte)(i + 0x80) }));
                    t[i] = w.Length == 1 ? w[0] : (byte)'?';
                }
                tablicaLat2Win = t;
            }
            return tablicaLat2Win[b - 0x80];
        }

        public static char lat2win(byte b)
        {
            return kodKasy.GetString(new byte[] { b })[0];
        }

        public static byte win2lat(char c)
        {
            return kodKasy.GetBytes(new char[] { c })[0];
        }

        public static string getBool(bool b)
        {
            return b ? "1" : "0";
        }

        /// <summary>
        /// Element ustawienia kasy Melviria E: znak o kodzie numeru ustawienia i "1"/"0".
        /// </summary>
        public static string getBoolSettingValue(int kod, bool wartosc)
        {
            return ((char)kod).ToString() + getBool(wartosc);
        }

        /// <summary>
        /// Bit 0 to najmłodszy bit wartości.
        /// </summary>
        public static bool isSet(int wartosc, int bit)
        {
            return (wartosc & (1 << bit)) != 0;
        }

        /// <summary>
        /// Sprawdza cyfrę kontrolną dziesięciu cyfr NIP, które w linii stoją po słowie "NIP"
        /// (kreski i spacje pomijane).
        /// </summary>
        public static bool isNIPok(string linia)
        {
            int poz = linia.ToUpper().IndexOf("NIP");
            if (poz < 0) return false;
            string cyfry = "";
            foreach (char c in linia.Substring(poz + 3))
                if (c >= '0' && c <= '9') cyfry += c;
            if (cyfry.Length != 10) return false;
            int[] wagi = { 6, 5, 7, 2, 3, 4, 5, 6, 7 };
            int suma = 0;
            for (int i = 0; i < 9; i++) suma += wagi[i] * (cyfry[i] - '0');
            return suma % 11 == cyfry[9] - '0';
        }
    }
}
