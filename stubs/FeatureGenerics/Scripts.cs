// Stand-in for the host framework's script base: it runs a feature's queued device actions in
// order through the communication manager, hands each read reply to its callback and signals the
// item name when the queue is done.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility.Types;

namespace FeatureGenerics.Scripts
{
    public enum ReadWriteStatus
    {
        Read,
        Write,
        Reading,
        Writing,
        ReadStarted,
        WriteStarted,
        ResetStarted,
        FeatureGetDataStart,
        FeatureSetValueStart,
        Pending,
        PendingCommand,
        OtherPendingCommand,
        Updating
    }

    public abstract class FeatureScript
    {
        private readonly ICommunicationManager _communicationManager;

        protected FeatureScript(ICommunicationManager communicationManager, CancellationToken cancellationToken = null)
        {
            _communicationManager = communicationManager;
        }

        /// <summary>Raised when the queue for an item name is done, with the status it was queued with.</summary>
        public event Action<string, ReadWriteStatus> QueueCompleted;

        /// <summary>The tables the script fills, by item name.</summary>
        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public abstract List<ushort> UsedMemoryBanks();

        public DataTable GetData(string featureName)
        {
            return FeatureData.TryGetValue(featureName, out var table) ? table : null;
        }

        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            QueueActions(new List<Action> { action }, featureName, status, node);
        }

        protected void QueueActions(List<Action> actions, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            foreach (var action in actions)
            {
                action();
            }
            QueueCompleted?.Invoke(featureName, status);
        }

        protected void ReadMemoryBank(ushort bank, byte address, byte length, Action<CommunicationMessage> onReply, NetworkNode node)
        {
            byte[] data = _communicationManager.ReadMemoryBank(node, bank, address, length);
            onReply(new CommunicationMessage { Addr = address, Data = data });
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            _communicationManager.WriteMemoryBank(node, bank, address, data);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            _communicationManager.UnlockMemoryBank(node, bank);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            _communicationManager.LockMemoryBank(node, bank);
        }

        /// <summary>The flag asks to wait for the command to finish; every call here completes before it returns.</summary>
        protected void WriteCommandEntry(ushort commandBank, byte command, byte[] parameters, NetworkNode node, bool waitForCompletion)
        {
            _communicationManager.WriteCommandEntry(node, commandBank, command, parameters);
        }
    }
}
