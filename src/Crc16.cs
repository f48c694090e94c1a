using System;

namespace TorbeRa
{
    /// <summary>
    /// CRC-16 ramek protokołu STX (wielomian 0xA001 odwrócony, start 0), zapisane jako cztery
    /// cyfry szesnastkowe ASCII, najstarsza pierwsza.
    /// </summary>
    public class Crc16
    {
        public static ushort ComputeChecksum(byte[] bajty)
        {
            ushort crc = 0;
            foreach (byte b in bajty)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        public static byte[] ComputeChecksumBytes(byte[] bajty)
        {
            return System.Text.Encoding.ASCII.GetBytes(ComputeChecksum(bajty).ToString("X4"));
        }
    }
}
