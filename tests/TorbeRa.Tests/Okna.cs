using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TorbeRa.Tests
{
    /// <summary>
    /// Pomoc testów okien: wszystkie okna na jednym wątku, a okna modalne (komunikaty i dialogi
    /// otwierane przez kod programu) obsługiwane przez zegar, który działa w ich pętli.
    /// </summary>
    public static class Okna
    {
        private static readonly BlockingCollection<Action> kolejka = new BlockingCollection<Action>();

        static Okna()
        {
            // Opcje z rejestru użytkownika (łączenie, wyszukiwanie, aktualizacje) wyłączone na
            // czas testów: okno główne nie robi niczego samo przy pokazaniu.
            rejestr.zapisRejestru("opcje", "A0\nB0\nC0");
            Thread w = new Thread(() => { foreach (Action a in kolejka.GetConsumingEnumerable()) a(); });
            w.IsBackground = true;
            w.SetApartmentState(ApartmentState.STA);
            w.Start();
        }

        /// <summary>Wykonuje akcję na wątku okien; wyjątek przechodzi do testu.</summary>
        public static void wykonaj(Action akcja)
        {
            Exception blad = null;
            using (ManualResetEvent koniec = new ManualResetEvent(false))
            {
                kolejka.Add(() =>
                {
                    System.Windows.Forms.Timer zegar = new System.Windows.Forms.Timer { Interval = 100 };
                    zegar.Tick += (s, e) => obsluzModalne();
                    zegar.Start();
                    try { akcja(); }
                    catch (Exception e) { blad = e; }
                    finally { zegar.Stop(); zegar.Dispose(); koniec.Set(); }
                });
                if (!koniec.WaitOne(TimeSpan.FromMinutes(3))) throw new TimeoutException("Okno nie zostało zamknięte");
            }
            if (blad != null) throw new Exception(blad.Message, blad);
        }

        /// <summary>Teksty pokazanych komunikatów, od ostatniego wyczyszczenia.</summary>
        public static readonly List<string> komunikaty = new List<string>();

        /// <summary>Odpowiedź na komunikat z pytaniem (Tak/Nie).</summary>
        public static DialogResult odpowiedz = DialogResult.Yes;

        /// <summary>
        /// Obsługa dialogu otwartego przez program (nie komunikatu): dostaje okno, zamyka je sam.
        /// Bez niej dialog zamyka się jako Anuluj.
        /// </summary>
        public static Action<Form> dialog;

        private static readonly HashSet<Form> obsluzone = new HashSet<Form>();

        private static void obsluzModalne()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (!f.Visible || !f.Modal || obsluzone.Contains(f)) continue;
                obsluzone.Add(f);
                if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    string tekst = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    komunikaty.Add(tekst);
                    MessageBoxButtons b = (MessageBoxButtons)f.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    f.DialogResult = b == MessageBoxButtons.OK ? DialogResult.OK : odpowiedz;
                }
                else if (dialog != null) dialog(f);
                else f.DialogResult = DialogResult.Cancel;
            }
        }
    }
}
