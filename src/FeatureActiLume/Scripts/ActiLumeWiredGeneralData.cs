using FeatureActiLume.Scripts;

namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Plain settings holder: every property stores and returns its value unchanged, with no range
    /// check, clamping or change notification, so callers must validate inputs themselves. All
    /// fields start at 0 or false, so a new instance reads as off, unpaused, not looping and
    /// unmuted.
    /// </summary>
    public class ActiLumeWiredGeneralData
    {
        int intensity;
        int speed;
        int delay;
        int duration;
        int threshold;
        bool isEnabled;
        bool isPaused;
        int priority;
        int interval;
        bool isLooping;
        bool isMuted;
        /// <summary>
        /// Accessors are internal while the class is public, so only this assembly can read or set
        /// the values.
        /// </summary>
        internal int Intensity
        {
            get { return intensity; }
            set { intensity = value; }
        }
        internal int Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        internal int Delay
        {
            get { return delay; }
            set { delay = value; }
        }
        internal int Duration
        {
            get { return duration; }
            set { duration = value; }
        }
        internal int Threshold
        {
            get { return threshold; }
            set { threshold = value; }
        }
        internal bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
        internal bool IsPaused
        {
            get { return isPaused; }
            set { isPaused = value; }
        }
        internal int Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        internal int Interval
        {
            get { return interval; }
            set { interval = value; }
        }
        internal bool IsLooping
        {
            get { return isLooping; }
            set { isLooping = value; }
        }
        internal bool IsMuted
        {
            get { return isMuted; }
            set { isMuted = value; }
        }
    }
}
