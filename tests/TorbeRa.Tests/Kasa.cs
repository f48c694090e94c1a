/*
 * Runs stubs/kasa.sh as a cash register on a serial device path, with a fresh state file per
 * instance. The constructor writes the initial key=value lines and waits for the device path to
 * appear. The indexer re-parses the state file on each access, so it sees what the script has
 * written since. Dispose closes the port, ends the process and waits for the path to vanish.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Zastępcza kasa ze stubs/ (kasa.sh) na wirtualnym łączu, z plikiem stanu w katalogu
    /// tymczasowym; stan podany w konstruktorze ("klucz=wartość") jest zapisany przed startem.
    /// </summary>
    public class Kasa : IDisposable
    {
        public static readonly string katalogRepo = znajdzRepo();
        public readonly string port;
        public readonly string plikStanu;
        private readonly Process proces;

        /// <summary>Łącze kasy: KASA_PORT ze środowiska albo /dev/ttyUSB7.</summary>
        public Kasa(string model, params string[] stan)
        {
            port = Environment.GetEnvironmentVariable("KASA_PORT") ?? "/dev/ttyUSB7";
            plikStanu = Path.Combine(Path.GetTempPath(), "kasa-" + Guid.NewGuid().ToString("N") + ".stan");
            File.WriteAllLines(plikStanu, stan);
            ProcessStartInfo p = new ProcessStartInfo("bash", "\"" + Path.Combine(katalogRepo, "stubs", "kasa.sh") + "\" " + port + " " + model + " \"" + plikStanu + "\"");
            p.UseShellExecute = false;
            proces = Process.Start(p);
            // Up to 100 × 100 ms = 10 s for the script to create the device path.
            for (int i = 0; i < 100 && !File.Exists(port); i++) Thread.Sleep(100);
            if (!File.Exists(port)) throw new Exception("Kasa zastępcza nie wystartowała na " + port);
            Thread.Sleep(200);
        }

        /// <summary>Stan kasy z pliku, z rozwiniętymi sekwencjami \\ i \xNN.</summary>
        public Dictionary<string, string> stan()
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (string l in File.ReadAllLines(plikStanu, Encoding.UTF8))
            {
                int r = l.IndexOf('=');
                // Splits at the first '=', so values may hold '='; a repeated key keeps its last
                // value.
                if (l.StartsWith("#") || r < 0) continue;
                d[rozwin(l.Substring(0, r))] = rozwin(l.Substring(r + 1));
            }
            return d;
        }

        public string this[string klucz]
        {
            // Missing keys give null, which tests use to check deletion.
            get { string w; return stan().TryGetValue(klucz, out w) ? w : null; }
        }

        private static string rozwin(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                // A doubled backslash gives one backslash and \xNN the character with that hex
                // code (\x20 → space); anything else is copied.
                if (s[i] == '\\' && i + 1 < s.Length && s[i + 1] == '\\') { b.Append('\\'); i++; }
                else if (s[i] == '\\' && i + 3 < s.Length && s[i + 1] == 'x') { b.Append((char)Convert.ToInt32(s.Substring(i + 2, 2), 16)); i += 3; }
                else b.Append(s[i]);
            }
            return b.ToString();
        }

        public void Dispose()
        {
            comm.zamknijPort();
            try
            {
                Process.Start("kill", proces.Id.ToString()).WaitForExit();
                proces.WaitForExit(5000);
            }
            catch (Exception) { }
            // A leftover path would let the next constructor's wait end before its own script is
            // up.
            for (int i = 0; i < 50 && File.Exists(port); i++) Thread.Sleep(100);
            File.Delete(plikStanu);
        }

        private static string znajdzRepo()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (d != null && !Directory.Exists(Path.Combine(d, "stubs"))) d = Path.GetDirectoryName(d.TrimEnd('/'));
            return d;
        }
    }
}
