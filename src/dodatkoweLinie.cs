namespace TorbeRa
{
    /// <summary>
    /// Teksty linii dodatkowych starszej kasy według ich kodu (kody 9 linii daje ESC 85); kod 0 -
    /// linia pusta. Kod programu nie podaje tekstów drukowanych przez kasę: poniższe są zastępcze.
    /// </summary>
    public static class dodatkoweLinie
    {
        public static string[] dodatki = {
            "",
            "LINIA DODATKOWA 1",
            "LINIA DODATKOWA 2",
            "LINIA DODATKOWA 3",
            "LINIA DODATKOWA 4",
            "LINIA DODATKOWA 5",
            "LINIA DODATKOWA 6",
            "LINIA DODATKOWA 7",
            "LINIA DODATKOWA 8",
            "LINIA DODATKOWA 9"
        };
    }
}
