/*
 * Stores and reads string values under one fixed subkey of the current user's registry hive, plus
 * a marker that holds the month of the last check.
 */
using System;
using Microsoft.Win32;

namespace TorbeRa
{
    class rejestr
    {
        private const string klucz = @"SOFTWARE\EL_Tetaserw";

        /// <summary>
        /// Any failure yields an empty string, including a missing subkey or a value that is not a
        /// string; an absent value does too.
        /// </summary>
        public static string odczytRejestru(string key)
        {
            try
            {
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(klucz, false);
                string result = (string)rKey.GetValue(key);
                rKey.Close();
                if (result == null)
                    result = "";
                return result;
            }
            catch (Exception )
            {
                return "";
            }
        }

        /// <summary>
        /// If opening for write fails, including when the subkey does not exist, the catch creates
        /// it and writes again; a failure there propagates.
        /// </summary>
        public static void zapisRejestru(string key, string value)
        {
            RegistryKey rKey;
            try
            {
                rKey = Registry.CurrentUser.OpenSubKey(klucz, true);
                rKey.SetValue(key, value, RegistryValueKind.String);
                rKey.Close();
            }
            catch(Exception)
            {
                rKey = Registry.CurrentUser.CreateSubKey(klucz);
                rKey.SetValue(key, value, RegistryValueKind.String);
                rKey.Close();
            }
        }

        public static void zapiszSprawdzenie()
        {
            DateTime dz = DateTime.Today;
            // Only the month number is kept, e.g. "7" for any day in July.
            zapisRejestru("dateNV", dz.Month.ToString());

        }
        public static string ostatnieSprawdzenie()
        {
            string dz = odczytRejestru("dateNV");
            // Returns "0" when nothing was stored, so callers never get an empty string.
            if (dz == "")
                dz="0";
            return dz;
        }
        public static void usunDane()
        {
            // Removes the whole subkey; passing false means no exception is thrown when it is
            // already absent.
            Registry.CurrentUser.DeleteSubKeyTree(klucz, false);
        }
    }
}
