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
            public string ParametersScriptId => FeatureId + ".Parameters";
        }

        public sealed class WirelessModeItems : Descriptor
        {
            internal WirelessModeItems() : base("ActiLumeWirelessMode", "Wireless mode") { }
            public string ReadLitePVersionScriptId => FeatureId + ".ReadLitePVersion";
            public string GeneralValues => nameof(GeneralValues);
            public string GroupValues => nameof(GroupValues);
            public string HoldTimer => nameof(HoldTimer);
            public string ProlongTimer => nameof(ProlongTimer);
            public string ProlongTimeBackgroundLevel => nameof(ProlongTimeBackgroundLevel);
            public string LightStatusOnPowerUp => nameof(LightStatusOnPowerUp);
            public string CalibratedSetpoint => nameof(CalibratedSetpoint);
            public string RetentionTime => nameof(RetentionTime);
            public string GroupOccupancyMode => nameof(GroupOccupancyMode);
        }

        public sealed class GeneralItems : Descriptor
        {
            internal GeneralItems() : base("ActiLumeGeneral", "General") { }
            public string Values => nameof(Values);
            public string Mode => nameof(Mode);
            public string DaliConfig => nameof(DaliConfig);
            public string IrChannel => nameof(IrChannel);
            public string CalibratedSetpoint => nameof(CalibratedSetpoint);
            public string Region => nameof(Region);
            public string BurnIn => nameof(BurnIn);
            public string SendHvacMessages => nameof(SendHvacMessages);
            public string WalkTest => nameof(WalkTest);
            public string OccupancySharing => nameof(OccupancySharing);
            public string FadeTime => nameof(FadeTime);
        }

        public sealed class WirelessGeneralItems : Descriptor
        {
            internal WirelessGeneralItems() : base("ActiLumeWirelessGeneral", "Wireless general") { }
            public string Values => nameof(Values);
            public string BurnIn => nameof(BurnIn);
            public string Mode => nameof(Mode);
            public string IrChannel => nameof(IrChannel);
            public string Region => nameof(Region);
            public string CalibratedSetpoint => nameof(CalibratedSetpoint);
            public string SetpointCorrectionFactor => nameof(SetpointCorrectionFactor);
            public string OccupancyModeOverride => nameof(OccupancyModeOverride);
        }

        public sealed class ModeItems : Descriptor
        {
            internal ModeItems() : base("ActiLumeMode", "Mode") { }
            public string GeneralValues => nameof(GeneralValues);
            public string GroupValues => nameof(GroupValues);
            public string ModeBasedLinking => nameof(ModeBasedLinking);
            public string GroupBasedLinking => nameof(GroupBasedLinking);
            public string HoldTimer => nameof(HoldTimer);
            public string ProlongTimer => nameof(ProlongTimer);
            public string SmartTimer => nameof(SmartTimer);
            public string GraceTimer => nameof(GraceTimer);
            public string GraceFading => nameof(GraceFading);
            public string ProlongTimeBackgroundLevel => nameof(ProlongTimeBackgroundLevel);
            public string LightStatusOnPowerUp => nameof(LightStatusOnPowerUp);
            public string RetentionTime => nameof(RetentionTime);
            public string GroupOccupancyMode => nameof(GroupOccupancyMode);
            public string GroupDaylightOverride => nameof(GroupDaylightOverride);
            public string GroupDaylightSwitching => nameof(GroupDaylightSwitching);
            public string GroupDaylightRegulation => nameof(GroupDaylightRegulation);
            public string GroupDaylightOffset => nameof(GroupDaylightOffset);
            public string GroupActivateDaylightRegulation => nameof(GroupActivateDaylightRegulation);
        }

        public sealed class WiredGeneralItems : Descriptor
        {
            internal WiredGeneralItems() : base("ActiLumeWiredGeneral", "Wired general") { }
            public string Values => nameof(Values);
            public string NightModeValues => nameof(NightModeValues);
            public string Configuration => nameof(Configuration);
            public string Mode => nameof(Mode);
            public string IrChannel => nameof(IrChannel);
            public string Region => nameof(Region);
            public string OccupancySharing => nameof(OccupancySharing);
            public string LocalDaylightSensing => nameof(LocalDaylightSensing);
            public string LocalPresenceSensing => nameof(LocalPresenceSensing);
            public string PresenceSensorSensitivity => nameof(PresenceSensorSensitivity);
            public string CalibratedSetpoint => nameof(CalibratedSetpoint);
            public string SendHvacMessages => nameof(SendHvacMessages);
            public string DaliOccupancyReporting => nameof(DaliOccupancyReporting);
            public string NightModeHoldTime => nameof(NightModeHoldTime);
            public string NightModeBackgroundLevel => nameof(NightModeBackgroundLevel);
            public string NightModeProlongTime => nameof(NightModeProlongTime);
        }

        public sealed class WiredModeItems : Descriptor
        {
            internal WiredModeItems() : base("ActiLumeWiredMode", "Wired mode") { }
            public string GeneralValues => nameof(GeneralValues);
            public string GroupValues => nameof(GroupValues);
            public string GroupBasedLinking => nameof(GroupBasedLinking);
            public string ModeBasedLinking => nameof(ModeBasedLinking);
            public string GroupBasedLinkingGroup0 => nameof(GroupBasedLinkingGroup0);
            public string ModeBasedLinkingGroup0 => nameof(ModeBasedLinkingGroup0);
            public string HoldTimer => nameof(HoldTimer);
            public string ProlongTimer => nameof(ProlongTimer);
            public string SmartTimer => nameof(SmartTimer);
            public string LightStatusOnPowerUp => nameof(LightStatusOnPowerUp);
            public string BackgroundLevel => nameof(BackgroundLevel);
            public string DwellTime => nameof(DwellTime);
            public string CalibratedSetpoint => nameof(CalibratedSetpoint);
            public string DaylightRegulationCutoff => nameof(DaylightRegulationCutoff);
            public string GraceTimer => nameof(GraceTimer);
            public string GraceFading => nameof(GraceFading);
            public string RetentionTime => nameof(RetentionTime);
            public string GroupOccupancyMode => nameof(GroupOccupancyMode);
            public string GroupDaylightOverride => nameof(GroupDaylightOverride);
            public string GroupDaylightSwitching => nameof(GroupDaylightSwitching);
            public string GroupDaylightRegulation => nameof(GroupDaylightRegulation);
            public string GroupDaylightOffset => nameof(GroupDaylightOffset);
            public string GroupLocalOccupancySwitchOnLevel => nameof(GroupLocalOccupancySwitchOnLevel);
        }

        public sealed class SceneItems : Descriptor
        {
            internal SceneItems() : base("ActiLumeScene", "Scene") { }
            public string Values => nameof(Values);
            public string GroupDimLevel => nameof(GroupDimLevel);
            public string GroupEnableDaylight => nameof(GroupEnableDaylight);
            public string GroupOverrideDaylight => nameof(GroupOverrideDaylight);
        }

        public sealed class WiredSceneItems : Descriptor
        {
            internal WiredSceneItems() : base("ActiLumeWiredScene", "Wired scene") { }
            public string Values => nameof(Values);
            public string GroupDimBehavior => nameof(GroupDimBehavior);
            public string GroupDimLevel => nameof(GroupDimLevel);
        }
    }
}
