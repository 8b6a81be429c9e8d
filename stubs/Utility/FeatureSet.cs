// Stand-in for the host's feature set: one descriptor per feature, holding its id, its script ids
// and the names of its items and table columns.
using FeatureGenerics.Interfaces;

namespace Utility
{
    public static class FeatureSet
    {
        public static readonly GeneralItems ActiLumeGeneral = new GeneralItems();
        public static readonly ModeItems ActiLumeMode = new ModeItems();
        public static readonly SceneItems ActiLumeScene = new SceneItems();
        public static readonly WiredGeneralItems ActiLumeWiredGeneral = new WiredGeneralItems();
        public static readonly WiredModeItems ActiLumeWiredMode = new WiredModeItems();
        public static readonly WiredSceneItems ActiLumeWiredScene = new WiredSceneItems();
        public static readonly WirelessGeneralItems ActiLumeWirelessGeneral = new WirelessGeneralItems();
        public static readonly WirelessModeItems ActiLumeWirelessMode = new WirelessModeItems();

        public abstract class Descriptor : IFeatures
        {
            protected Descriptor(string featureId, string shortName)
            {
                FeatureId = featureId;
                ShortName = shortName;
            }

            public string FeatureId { get; }
            public string ShortName { get; }
            public string ParametersScriptId => Named("Parameters");

            /// <summary>An item, column or script name, unique across the features.</summary>
            protected string Named(string name) => FeatureId + "." + name;
        }

        public sealed class WirelessModeItems : Descriptor
        {
            internal WirelessModeItems() : base("ActiLumeWirelessMode", "Wireless mode") { }
            public string ReadLitePVersionScriptId => Named("ReadLitePVersion");
            public string GeneralValues => Named(nameof(GeneralValues));
            public string GroupValues => Named(nameof(GroupValues));
            public string HoldTimer => Named(nameof(HoldTimer));
            public string ProlongTimer => Named(nameof(ProlongTimer));
            public string ProlongTimeBackgroundLevel => Named(nameof(ProlongTimeBackgroundLevel));
            public string LightStatusOnPowerUp => Named(nameof(LightStatusOnPowerUp));
            public string CalibratedSetpoint => Named(nameof(CalibratedSetpoint));
            public string RetentionTime => Named(nameof(RetentionTime));
            public string GroupOccupancyMode => Named(nameof(GroupOccupancyMode));
        }

        public sealed class GeneralItems : Descriptor
        {
            internal GeneralItems() : base("ActiLumeGeneral", "General") { }
            public string Values => Named(nameof(Values));
            public string Mode => Named(nameof(Mode));
            public string DaliConfig => Named(nameof(DaliConfig));
            public string IrChannel => Named(nameof(IrChannel));
            public string CalibratedSetpoint => Named(nameof(CalibratedSetpoint));
            public string Region => Named(nameof(Region));
            public string BurnIn => Named(nameof(BurnIn));
            public string SendHvacMessages => Named(nameof(SendHvacMessages));
            public string WalkTest => Named(nameof(WalkTest));
            public string OccupancySharing => Named(nameof(OccupancySharing));
            public string FadeTime => Named(nameof(FadeTime));
        }

        public sealed class WirelessGeneralItems : Descriptor
        {
            internal WirelessGeneralItems() : base("ActiLumeWirelessGeneral", "Wireless general") { }
            public string Values => Named(nameof(Values));
            public string BurnIn => Named(nameof(BurnIn));
            public string Mode => Named(nameof(Mode));
            public string IrChannel => Named(nameof(IrChannel));
            public string Region => Named(nameof(Region));
            public string CalibratedSetpoint => Named(nameof(CalibratedSetpoint));
            public string SetpointCorrectionFactor => Named(nameof(SetpointCorrectionFactor));
            public string OccupancyModeOverride => Named(nameof(OccupancyModeOverride));
        }

        public sealed class ModeItems : Descriptor
        {
            internal ModeItems() : base("ActiLumeMode", "Mode") { }
            public string GeneralValues => Named(nameof(GeneralValues));
            public string GroupValues => Named(nameof(GroupValues));
            public string ModeBasedLinking => Named(nameof(ModeBasedLinking));
            public string GroupBasedLinking => Named(nameof(GroupBasedLinking));
            public string HoldTimer => Named(nameof(HoldTimer));
            public string ProlongTimer => Named(nameof(ProlongTimer));
            public string SmartTimer => Named(nameof(SmartTimer));
            public string GraceTimer => Named(nameof(GraceTimer));
            public string GraceFading => Named(nameof(GraceFading));
            public string ProlongTimeBackgroundLevel => Named(nameof(ProlongTimeBackgroundLevel));
            public string LightStatusOnPowerUp => Named(nameof(LightStatusOnPowerUp));
            public string RetentionTime => Named(nameof(RetentionTime));
            public string GroupOccupancyMode => Named(nameof(GroupOccupancyMode));
            public string GroupDaylightOverride => Named(nameof(GroupDaylightOverride));
            public string GroupDaylightSwitching => Named(nameof(GroupDaylightSwitching));
            public string GroupDaylightRegulation => Named(nameof(GroupDaylightRegulation));
            public string GroupDaylightOffset => Named(nameof(GroupDaylightOffset));
            public string GroupActivateDaylightRegulation => Named(nameof(GroupActivateDaylightRegulation));
        }

        public sealed class WiredGeneralItems : Descriptor
        {
            internal WiredGeneralItems() : base("ActiLumeWiredGeneral", "Wired general") { }
            public string Values => Named(nameof(Values));
            public string NightModeValues => Named(nameof(NightModeValues));
            public string Configuration => Named(nameof(Configuration));
            public string Mode => Named(nameof(Mode));
            public string IrChannel => Named(nameof(IrChannel));
            public string Region => Named(nameof(Region));
            public string OccupancySharing => Named(nameof(OccupancySharing));
            public string LocalDaylightSensing => Named(nameof(LocalDaylightSensing));
            public string LocalPresenceSensing => Named(nameof(LocalPresenceSensing));
            public string PresenceSensorSensitivity => Named(nameof(PresenceSensorSensitivity));
            public string CalibratedSetpoint => Named(nameof(CalibratedSetpoint));
            public string SendHvacMessages => Named(nameof(SendHvacMessages));
            public string DaliOccupancyReporting => Named(nameof(DaliOccupancyReporting));
            public string NightModeHoldTime => Named(nameof(NightModeHoldTime));
            public string NightModeBackgroundLevel => Named(nameof(NightModeBackgroundLevel));
            public string NightModeProlongTime => Named(nameof(NightModeProlongTime));
        }

        public sealed class WiredModeItems : Descriptor
        {
            internal WiredModeItems() : base("ActiLumeWiredMode", "Wired mode") { }
            public string GeneralValues => Named(nameof(GeneralValues));
            public string GroupValues => Named(nameof(GroupValues));
            public string GroupBasedLinking => Named(nameof(GroupBasedLinking));
            public string ModeBasedLinking => Named(nameof(ModeBasedLinking));
            public string GroupBasedLinkingGroup0 => Named(nameof(GroupBasedLinkingGroup0));
            public string ModeBasedLinkingGroup0 => Named(nameof(ModeBasedLinkingGroup0));
            public string HoldTimer => Named(nameof(HoldTimer));
            public string ProlongTimer => Named(nameof(ProlongTimer));
            public string SmartTimer => Named(nameof(SmartTimer));
            public string LightStatusOnPowerUp => Named(nameof(LightStatusOnPowerUp));
            public string BackgroundLevel => Named(nameof(BackgroundLevel));
            public string DwellTime => Named(nameof(DwellTime));
            public string CalibratedSetpoint => Named(nameof(CalibratedSetpoint));
            public string DaylightRegulationCutoff => Named(nameof(DaylightRegulationCutoff));
            public string GraceTimer => Named(nameof(GraceTimer));
            public string GraceFading => Named(nameof(GraceFading));
            public string RetentionTime => Named(nameof(RetentionTime));
            public string GroupOccupancyMode => Named(nameof(GroupOccupancyMode));
            public string GroupDaylightOverride => Named(nameof(GroupDaylightOverride));
            public string GroupDaylightSwitching => Named(nameof(GroupDaylightSwitching));
            public string GroupDaylightRegulation => Named(nameof(GroupDaylightRegulation));
            public string GroupDaylightOffset => Named(nameof(GroupDaylightOffset));
            public string GroupLocalOccupancySwitchOnLevel => Named(nameof(GroupLocalOccupancySwitchOnLevel));
        }

        public sealed class SceneItems : Descriptor
        {
            internal SceneItems() : base("ActiLumeScene", "Scene") { }
            public string Values => Named(nameof(Values));
            public string GroupDimLevel => Named(nameof(GroupDimLevel));
            public string GroupEnableDaylight => Named(nameof(GroupEnableDaylight));
            public string GroupOverrideDaylight => Named(nameof(GroupOverrideDaylight));
        }

        public sealed class WiredSceneItems : Descriptor
        {
            internal WiredSceneItems() : base("ActiLumeWiredScene", "Wired scene") { }
            public string Values => Named(nameof(Values));
            public string GroupDimBehavior => Named(nameof(GroupDimBehavior));
            public string GroupDimLevel => Named(nameof(GroupDimLevel));
        }
    }
}
