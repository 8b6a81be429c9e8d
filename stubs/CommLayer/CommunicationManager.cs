// Stand-in for the host's communication manager: it carries reads, writes, lock/unlock and
// command entries to the in-memory device stand-in of each node.
using System.Collections.Generic;
using NetworkLayout;

namespace CommLayerInterface
{
    public class CommunicationMessage
    {
        /// <summary>The start address of the read.</summary>
        public byte Addr { get; init; }

        /// <summary>The bytes read.</summary>
        public byte[] Data { get; init; }
    }
}

namespace CommLayer
{
    public interface ICommunicationManager
    {
        byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length);
        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);
        void UnlockMemoryBank(NetworkNode node, ushort bank);
        void LockMemoryBank(NetworkNode node, ushort bank);
        void WriteCommandEntry(NetworkNode node, ushort commandBank, byte command, byte[] parameters);
    }

    public class CommunicationManager : ICommunicationManager
    {
        private readonly Dictionary<NetworkNode, MemoryBankDevice> _devices = new Dictionary<NetworkNode, MemoryBankDevice>();

        /// <summary>The device behind a node; a node met for the first time gets a blank one.</summary>
        public MemoryBankDevice Device(NetworkNode node)
        {
            if (!_devices.TryGetValue(node, out var device))
            {
                device = new MemoryBankDevice();
                _devices.Add(node, device);
            }
            return device;
        }

        public byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length)
        {
            return Device(node).Read(bank, address, length);
        }

        public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
        {
            Device(node).Write(bank, address, data);
        }

        public void UnlockMemoryBank(NetworkNode node, ushort bank)
        {
            Device(node).Unlock(bank);
        }

        public void LockMemoryBank(NetworkNode node, ushort bank)
        {
            Device(node).Lock(bank);
        }

        public void WriteCommandEntry(NetworkNode node, ushort commandBank, byte command, byte[] parameters)
        {
            Device(node).CommandEntry(commandBank, command, parameters);
        }
    }
}
