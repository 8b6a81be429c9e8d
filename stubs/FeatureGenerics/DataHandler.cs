// Stand-in for the host framework's data handler base and project-file data: the host hands a
// handler its script and nodes, runs its read/write actions, passes each filled table back to it
// and collects the errors it reports.
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;

namespace FeatureGenerics.DataHandler
{
    public class FeatureItemData
    {
        public string ItemName { get; set; }
        public DataTable FeatureData { get; set; }
    }

    public class FeatureData
    {
        public FeatureData(string featureId, int? featureIdExtension, int featureVersion)
        {
            FeatureId = featureId;
            FeatureIdExtension = featureIdExtension;
            FeatureVersion = featureVersion;
        }

        public string FeatureId { get; }
        public int? FeatureIdExtension { get; }
        public int FeatureVersion { get; set; }
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    /// <summary>What the host calls to save a feature to, and load it from, project data.</summary>
    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();
        FeatureData GetFeatureData(bool allowSaving);
        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);
    }

    public abstract class FeatureDataHandlerBase
    {
        private FeatureScript _script;
        private FeatureViewModelData _tempModel;

        protected FeatureDataHandlerBase(FeatureViewModel viewModel, IFeatures features)
        {
            Model = viewModel;
            FeatureId = features.FeatureId;
        }

        public string FeatureId { get; }

        /// <summary>The edited model.</summary>
        public FeatureViewModel Model { get; }

        /// <summary>A clone of Model, taken when it is first used, that device reads fill.</summary>
        public FeatureViewModelData TempModel
        {
            get { return _tempModel ??= (FeatureViewModelData)Model?.Clone(); }
            protected set { _tempModel = value; }
        }

        /// <summary>The feature's script; the handler hears through it when a read has filled a table.</summary>
        public FeatureScript Script
        {
            get { return _script; }
            set
            {
                if (_script != null)
                {
                    _script.QueueCompleted -= OnQueueCompleted;
                }
                _script = value;
                if (_script != null)
                {
                    _script.QueueCompleted += OnQueueCompleted;
                }
            }
        }

        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        /// <summary>The errors reported to the host, in order.</summary>
        public List<string> ErrorMessages { get; } = new List<string>();

        public abstract void ReadConfiguration();
        public abstract void WriteConfiguration();
        public abstract void HandleFeatureDataReceived(string featureName);

        public virtual void ResetConfiguration()
        {
        }

        /// <summary>Runs a read or write for an item; what it throws is reported, not passed on.</summary>
        protected void ExecuteReadWriteFunction(Action action, string featureName)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                InvokeErrorMessage(exception.Message, featureName);
            }
        }

        protected void InvokeErrorMessage(string error, string info = null)
        {
            ErrorMessages.Add(info == null ? error : error + " (" + info + ")");
        }

        private void OnQueueCompleted(string featureName, ReadWriteStatus status)
        {
            if (_script.GetData(featureName)?.Rows.Count > 0)
            {
                HandleFeatureDataReceived(featureName);
            }
        }
    }
}
