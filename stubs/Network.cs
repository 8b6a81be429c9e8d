// Stand-ins for the host's network layout, device layer and utility types that the plug-in
// takes as parameters.
namespace NetworkLayout
{
    public class NetworkNode
    {
        public NetworkNode(string name)
        {
            Name = name;
        }

        /// <summary>The device-type name.</summary>
        public string Name { get; }
    }

    public class DeviceNode : NetworkNode
    {
        public DeviceNode(string name, string version)
            : base(name)
        {
            Version = version;
        }

        /// <summary>The firmware version.</summary>
        public string Version { get; }
    }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}

namespace Utility
{
    public class PrivilegesData
    {
    }
}

namespace Utility.Types
{
    public class CancellationToken
    {
    }
}
