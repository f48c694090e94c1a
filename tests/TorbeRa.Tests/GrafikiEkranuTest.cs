/*
 * Drives the main window's screen for screen graphic files against a script-run cash register.
 * Each test keeps the register's files as uppercase hex under "plik.taxi/<name>" keys in a Kasa
 * state file and opens the screen through naEkranie with mGrafikiEkranu_Click. Before each button
 * click it sets Okna.dialog to answer the file and progress dialogs that click opens. Results are
 * read from the last Okna.komunikaty entry and by re-reading the register state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static TorbeRa.Tests.UstawieniaEkranyTest;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Pliki graficzne ekranów (taxi/) otwierane z menu okna głównego: przesyłanie w obie strony
    /// blokami po 450 bajtów, przerwany zapis, usuwanie i zmiana nazwy.
    /// </summary>
    public class GrafikiEkranuTest
    {
        /// <summary>Bitmapa 8-bitowa w*h: nagłówki, paleta 256 kolorów, piksele.</summary>
        private static byte[] bitmapa(int w, int h)
        {
            // Rows are padded to a multiple of four bytes, and pixels start after the 14-byte file
            // header, the 40-byte info header and 256 four-byte palette entries (54 + 1024 =
            // 1078). For 64×32: wiersz=64, dlugosc=1078+2048=3126; for w=5, (5+3)&~3 gives 8-byte
            // rows.
            int wiersz = (w + 3) & ~3, dane = 54 + 1024, dlugosc = dane + wiersz * h;
            byte[] b = new byte[dlugosc];
            b[0] = (byte)'B'; b[1] = (byte)'M';
            BitConverter.GetBytes(dlugosc).CopyTo(b, 2);
            BitConverter.GetBytes(dane).CopyTo(b, 10);
            // Each pair is {offset, value}: info header size, width, height, pixel data size and
            // palette colour count, in the machine's byte order.
            foreach (int[] p in new[] { new[] { 14, 40 }, new[] { 18, w }, new[] { 22, h }, new[] { 34, wiersz * h }, new[] { 46, 256 } })
                BitConverter.GetBytes(p[1]).CopyTo(b, p[0]);
            b[26] = 1; b[28] = 8;
            // Palette and pixels get a position-dependent fill, so a dropped or shifted block
            // changes the bytes compared after a transfer.
            for (int i = 54; i < dane; i++) b[i] = (byte)(i * 7);
            for (int i = dane; i < dlugosc; i++) b[i] = (byte)(i % 251);
            return b;
        }

        private static string hex(byte[] b)
        {
            // Uppercase hex with no separators, the form the register state uses for file
            // contents; {0x0A, 0xFF} gives "0AFF".
            return BitConverter.ToString(b).Replace("-", "");
        }

        /// <summary>
        /// Dialogi grafik: okno postępu zostaje (albo przerywa je po pierwszym bloku), okno
        /// pliku dostaje ścieżkę i OK.
        /// </summary>
        private static Action<Form> dialogi(string plik, bool przerwij = false)
        {
            return f =>
            {
                if (f is oknoPostepu)
                {
                    if (!przerwij) return;
                    // Waits at most 500 × 10 ms = 5 s for the first progress report, so the
                    // interrupt comes after at least one block; the caller zeroes
                    // comm.postepProcentowy first.
                    for (int i = 0; i < 500 && comm.postepProcentowy == 0; i++) Thread.Sleep(10);
                    klik(f, "bPrzerwij_Click");
                    return;
                }
                // The exact-type match skips ComboBox subclasses; the editable DropDown one takes
                // the path, and the accept button confirms it.
                f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = plik;
                ((Button)f.AcceptButton).PerformClick();
            };
        }

        private static string plikTymczasowy()
        {
            return Path.Combine(Path.GetTempPath(), "grafika-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".bmp");
        }

        [Fact]
        public void BitmapaZDyskuZapisanaDoKasy()
        {
            byte[] b = bitmapa(64, 32);                     // 3126 bajtów: 7 bloków
            string plik = plikTymczasowy(), nazwa = Path.GetFileName(plik);
            File.WriteAllBytes(plik, b);
            try
            {
                // zly.bmp is already in the register, with contents that are not a valid bitmap,
                // so a failed read from the register can be checked.
                using (Kasa k = new Kasa("melviria", "plik.taxi/zly.bmp=424D00"))
                    naEkranie(k, "mGrafikiEkranu_Click", f =>
                    {
                        Okna.dialog = dialogi(plik);
                        pole<Button>(f, "bOdczytZPliku").PerformClick();
                        Assert.Equal(nazwa, pole<Label>(f, "lNazwaPliku").Text);
                        pole<Button>(f, "bOdczytZKasy").PerformClick();    // zły plik z kasy nie zastępuje danych z dysku
                        Assert.Equal("Pobrany plik nie jest prawidłową bitmapą.", Okna.komunikaty.Last());
                        pole<Button>(f, "bZapiszDoDkasy").PerformClick();
                        Assert.Equal("Plik został zapisany prawidłowo", Okna.komunikaty.Last());
                        Assert.Equal(hex(b), k["plik.taxi/" + nazwa]);
                        // Row 0 is the new file because the list is sorted by name and "grafika-"
                        // sorts before "zly.bmp".
                        Assert.Equal(nazwa, pole<DataGridView>(f, "listaNazw")[0, 0].Value);
                    });
            }
            finally { File.Delete(plik); }
        }

        [Fact]
        public void BitmapaZKasyZapisanaNaDysk()
        {
            byte[] b = bitmapa(64, 32);
            string plik = plikTymczasowy();
            try
            {
                using (Kasa k = new Kasa("melviria", "plik.taxi/logo.bmp=" + hex(b), "plik.taxi/inny.bmp=00"))
                    naEkranie(k, "mGrafikiEkranu_Click", f =>
                    {
                        DataGridView lista = pole<DataGridView>(f, "listaNazw");
                        // The state lists logo.bmp first, yet the grid is sorted, so row 1
                        // selected next is logo.bmp.
                        Assert.Equal(new object[] { "inny.bmp", "logo.bmp" }, lista.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                        lista.CurrentCell = lista[0, 1];
                        Okna.dialog = dialogi(plik);
                        pole<Button>(f, "bOdczytZKasy").PerformClick();
                        Assert.Equal("Plik został odczytany prawidłowo", Okna.komunikaty.Last());
                        Assert.NotNull(pole<PictureBox>(f, "pictureBox").Image);
                        pole<Button>(f, "bZapisDoPliku").PerformClick();
                        Assert.Equal("Plik został zapisany", Okna.komunikaty.Last());
                    });
                // Checked after the screen closed: the file on disk must equal the bitmap put in
                // the register byte for byte.
                Assert.Equal(b, File.ReadAllBytes(plik));
            }
            finally { File.Delete(plik); }
        }

        [Fact]
        public void PrzerwanyZapisUsuwaCzesciowyPlik()
        {
            string plik = plikTymczasowy(), nazwa = Path.GetFileName(plik);
            File.WriteAllBytes(plik, bitmapa(1000, 200));   // 201078 bajtów: 447 bloków, dłużej niż krok zegara Okna
            try
            {
                using (Kasa k = new Kasa("melviria"))
                    naEkranie(k, "mGrafikiEkranu_Click", f =>
                    {
                        // This handler only answers the open dialog; the interrupting one is set
                        // just before saving.
                        Okna.dialog = dialogi(plik);
                        pole<Button>(f, "bOdczytZPliku").PerformClick();
                        Okna.dialog = dialogi(plik, true);
                        // Zeroed so the handler waits for progress from this transfer, not a value
                        // left by an earlier one.
                        comm.postepProcentowy = 0;
                        pole<Button>(f, "bZapiszDoDkasy").PerformClick();
                        Assert.Equal("Zapis został przerwany", Okna.komunikaty.Last());
                        // przesyłanie kończy się w tle: zamknięcie pliku i jego usunięcie
                        for (int i = 0; i < 50 && k["plik.taxi/" + nazwa] != null; i++) Thread.Sleep(100);
                        Assert.Null(k["plik.taxi/" + nazwa]);
                        Thread.Sleep(300);
                    });
            }
            finally { File.Delete(plik); }
        }

        [Theory]
        [InlineData("bUsunPlik", null, "Plik został usunięty")]
        [InlineData("bZmienNazwe", "nowa.bmp", "Nazwa pliku została zmieniona")]
        public void UsuniecieIZmianaNazwy(string przycisk, string nowaNazwa, string komunikat)
        {
            using (Kasa k = new Kasa("melviria", "plik.taxi/logo.bmp=424D00"))
                naEkranie(k, "mGrafikiEkranu_Click", f =>
                {
                    string stara = null;
                    Okna.odpowiedz = DialogResult.Yes;
                    // Rename dialog handler: records the offered name, which lacks the .bmp
                    // extension, and enters "nowa", which is stored as nowa.bmp.
                    Okna.dialog = z =>
                    {
                        stara = z.Controls["tNazwa"].Text;
                        z.Controls["tNazwa"].Text = "nowa";
                        klik(z, "bOK_Click");
                    };
                    pole<Button>(f, przycisk).PerformClick();
                    Assert.Equal(komunikat, Okna.komunikaty.Last());
                    Assert.Null(k["plik.taxi/logo.bmp"]);
                    if (nowaNazwa != null) Assert.Equal("logo", stara);
                    if (nowaNazwa != null) Assert.Equal("424D00", k["plik.taxi/" + nowaNazwa]);
                    // Deletion leaves the list empty; renaming leaves the single renamed file.
                    Assert.Equal(nowaNazwa == null ? 0 : 1, pole<DataGridView>(f, "listaNazw").RowCount);
                });
        }
    }
}
