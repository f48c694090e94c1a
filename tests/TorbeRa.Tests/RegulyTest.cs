/*
 * Checks shared helpers in Utils and rejestr: the NIP check on a header line, bit tests, the
 * setting-value format, and repeated removal of stored settings. The assembly attribute turns off
 * parallel test runs, so tests that change static state such as comm.timeout, Okna.dialog or
 * registry values never overlap.
 */
using System.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeRa.Tests
{
    /// <summary>
    /// Reguły wspólne dla ekranów programu: cyfra kontrolna NIP w linii nagłówka, bity statusu,
    /// format wartości ustawień.
    /// </summary>
    public class RegulyTest
    {
        [Theory]
        [InlineData("NIP 526-000-12-46", true)]
        [InlineData("NIP: 5260001246", true)]
        [InlineData("NIP 526-000-12-47", false)]
        [InlineData("NIP 526-000-12-4", false)]
        [InlineData("5260001246", false)]
        public void NipSprawdzanyCyfraKontrolna(string linia, bool ok)
        {
            // A valid line needs the NIP prefix and ten digits with a matching last digit; dashes
            // or a colon are allowed, while a changed last digit, only nine digits, or bare digits
            // without the prefix all fail.
            Assert.Equal(ok, Utils.isNIPok(linia));
        }

        [Fact]
        public void BityStatusuOdNajmlodszego()
        {
            // Bit numbers count from the least significant bit: 0x08 is 1 << 3, so bit 3 is set
            // and bit 2 is not.
            Assert.True(Utils.isSet(0x08, 3));
            Assert.False(Utils.isSet(0x08, 2));
            Assert.True(Utils.isSet(1 << 19, 19));
        }

        [Fact]
        public void UsuniecieUstawienBezZapisanych()
        {
            // ustawienia (wspólne dla wszystkich procesów) wracają od razu po usunięciu
            RegistryKey r = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\EL_Tetaserw");
            // Snapshots every value under the key as a string before deletion, so finally can
            // write them back.
            string[] nazwy = r.GetValueNames(), wartosci = nazwy.Select(n => (string)r.GetValue(n)).ToArray();
            r.Close();
            // Called twice: the second call must not throw when the data is already gone.
            try { rejestr.usunDane(); rejestr.usunDane(); }
            finally { for (int i = 0; i < nazwy.Length; i++) rejestr.zapisRejestru(nazwy[i], wartosci[i]); }
        }

        [Fact]
        public void WartoscUstawieniaToZnakKoduIBit()
        {
            // The result is the character with the given code followed by 1 or 0: code 32 gives a
            // space and code 34 a double quote.
            Assert.Equal(" 1", Utils.getBoolSettingValue(32, true));
            Assert.Equal("\"0", Utils.getBoolSettingValue(34, false));
        }
    }
}
