using System;

namespace TorbeRa
{
    /// <summary>
    /// Pozycja katalogu kasy z odpowiedzi fRD/fST: rozmiar jako osiem cyfr szesnastkowych, potem
    /// nazwa. Pusta nazwa kończy listę.
    /// </summary>
    public class infoOpliku
    {
        public string nazwa = "";
        public long rozmiar = 0;

        public infoOpliku(string K)
        {
            if (K == null || K.Length < 8) return;
            rozmiar = Convert.ToInt64(K.Substring(0, 8), 16);
            nazwa = K.Substring(8);
        }
    }
}
