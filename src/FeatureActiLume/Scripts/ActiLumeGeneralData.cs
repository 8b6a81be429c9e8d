/*
 * Holds the general settings that ActiLumeGeneralScript validates and packs into bank writes, and
 * fills field by field from read replies before storing them as a table row.
 */
using System;

namespace FeatureActiLume.Scripts
{
    public class ActiLumeGeneralData
    {
        internal Int32 Region { get; set; }

        internal Int32 Mode { get; set; }

        internal Int32 CalibratedSetpoint { get; set; }

        internal Boolean SendHvacMessages { get; set; }

        internal Int32 FadeTime { get; set; }

        internal Int32 IrChannel { get; set; }

        internal Int32 OccupancySharing { get; set; }

        internal Int32 Configuration { get; set; }

        internal Boolean BurnIn { get; set; }

        internal Boolean WalkTest { get; set; }
    }
}
