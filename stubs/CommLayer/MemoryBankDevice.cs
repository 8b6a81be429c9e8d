// Stand-in for the light sensor/controller: plain memory banks of bytes (unwritten bytes read 0)
// and a log of what it received. It interprets no command.
using System;
using System.Collections.Generic;

namespace CommLayer
{
    public class MemoryBankDevice
    {
        private readonly Dictionary<ushort, byte[]> _banks = new Dictionary<ushort, byte[]>();

        /// <summary>What the device received, in order: "unlock 6440", "write 6440 04: 05",
        /// "command 643D 70: 01 01", "lock 6440".</summary>
        public List<string> Log { get; } = new List<string>();

        /// <summary>The bytes of a bank, by address; tests seed and check them here.</summary>
        public byte[] Bank(ushort bank)
        {
            if (!_banks.TryGetValue(bank, out var bytes))
            {
                bytes = new byte[256];
                _banks.Add(bank, bytes);
            }
            return bytes;
        }

        public byte[] Read(ushort bank, byte address, byte length)
        {
            var data = new byte[length];
            Array.Copy(Bank(bank), address, data, 0, length);
            return data;
        }

        public void Write(ushort bank, byte address, byte[] data)
        {
            Log.Add($"write {bank:X4} {address:X2}: {Hex(data)}");
            data.CopyTo(Bank(bank), address);
        }

        public void Unlock(ushort bank) => Log.Add($"unlock {bank:X4}");

        public void Lock(ushort bank) => Log.Add($"lock {bank:X4}");

        public void CommandEntry(ushort commandBank, byte command, byte[] parameters)
        {
            Log.Add($"command {commandBank:X4} {command:X2}: {Hex(parameters)}");
        }

        private static string Hex(byte[] bytes) => BitConverter.ToString(bytes).Replace('-', ' ');
    }
}
