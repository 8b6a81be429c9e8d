using System;

namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Carries one set of general settings between the table, the UI and the node. The integer
    /// values are range-checked before a write and cast to bytes.
    /// </summary>
    public class ActiLumeGeneralData
    {
        internal Int32 Mode { get; set; }

        internal Int32 CalibratedSetpoint { get; set; }

        internal Int32 DaliConfig { get; set; }

        internal Boolean BurnIn { get; set; }

        internal Int32 OccupancySharing { get; set; }

        internal Int32 IrChannel { get; set; }

        internal Int32 Region { get; set; }

        internal Int32 ApplicationMode { get; set; }

        internal Boolean SendHvacMessages { get; set; }

        internal Boolean WalkTest { get; set; }
    }
}
