/*
 * Holds the wired general settings as one mutable object. Each value goes in and out through an
 * internal property that reads or writes one private backing field directly, so no member
 * computes, shares or orders anything with another.
 */
using FeatureActiLume.Scripts;

namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Plain settings holder: every property stores and returns its value unchanged, with no range
    /// check, clamping or change notification, so callers must validate inputs themselves. All
    /// fields start at 0 or false.
    /// </summary>
    public class ActiLumeWiredGeneralData
    {
        /// <summary>
        /// Each of these eleven fields belongs to exactly one property below, so writing a property
        /// and reading it back returns the same value.
        /// </summary>
        int configuration;
        int mode;
        int irChannel;
        int region;
        int occupancySharing;
        bool localDaylightSensing;
        bool localPresenceSensing;
        int presenceSensorSensitivity;
        int calibratedSetpoint;
        bool sendHvacMessages;
        bool daliOccupancyReporting;
        /// <summary>
        /// The properties are internal while the class is public, so code outside this assembly can
        /// create the object but cannot read or set any setting.
        /// </summary>
        internal int Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }
        internal int Mode
        {
            get { return mode; }
            set { mode = value; }
        }
        internal int IrChannel
        {
            get { return irChannel; }
            set { irChannel = value; }
        }
        internal int Region
        {
            get { return region; }
            set { region = value; }
        }
        internal int OccupancySharing
        {
            get { return occupancySharing; }
            set { occupancySharing = value; }
        }
        internal bool LocalDaylightSensing
        {
            get { return localDaylightSensing; }
            set { localDaylightSensing = value; }
        }
        internal bool LocalPresenceSensing
        {
            get { return localPresenceSensing; }
            set { localPresenceSensing = value; }
        }
        /// <summary>
        /// Like every integer setting here, this accepts any int, including zero and negative
        /// values, and the setter never rejects a value.
        /// </summary>
        internal int PresenceSensorSensitivity
        {
            get { return presenceSensorSensitivity; }
            set { presenceSensorSensitivity = value; }
        }
        internal int CalibratedSetpoint
        {
            get { return calibratedSetpoint; }
            set { calibratedSetpoint = value; }
        }
        internal bool SendHvacMessages
        {
            get { return sendHvacMessages; }
            set { sendHvacMessages = value; }
        }
        internal bool DaliOccupancyReporting
        {
            get { return daliOccupancyReporting; }
            set { daliOccupancyReporting = value; }
        }
    }
}
