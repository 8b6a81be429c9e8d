/*
 * Holds one set of general wired-mode values as private fields behind internal properties, and
 * each getter returns exactly what its setter last stored. No setter checks, clamps or converts
 * its value, so a negative timer or level is kept as given. Nothing links one property to another,
 * so a caller may assign them in any order. The class is public, but only code in the same
 * assembly can read or write these properties.
 */
namespace FeatureActiLume.Scripts
{
    public class ActiLumeWiredModeGeneralData
    {
        private int holdTimer;

        private int prolongTimer;

        private int smartTimer;

        private int lightStatus;

        private int backgroundLevel;

        private int dwellTime;

        private int calibratedSetpoint;

        private int graceTimer;

        /// <summary>
        /// A new instance starts with this false and every number at zero, until a caller sets
        /// them.
        /// </summary>
        private bool graceFading;

        private int retentionTime;

        /// <summary>
        /// Declared as a byte, so the stored cutoff can only be 0 to 255. An int assigned from
        /// outside needs an explicit cast.
        /// </summary>
        private byte daylightRegulationCutoff;

        /// <summary>
        /// Plain pass-through: the stored value is read back unchanged, so any range rule for the
        /// timers must be enforced by the caller.
        /// </summary>
        internal int HoldTimer
        {
            get
            {
                return this.holdTimer;
            }
            set
            {
                this.holdTimer = value;
            }
        }

        internal int ProlongTimer
        {
            get
            {
                return this.prolongTimer;
            }
            set
            {
                this.prolongTimer = value;
            }
        }

        internal int SmartTimer
        {
            get
            {
                return this.smartTimer;
            }
            set
            {
                this.smartTimer = value;
            }
        }

        /// <summary>
        /// LightStatus is a raw int; nothing here limits it to a set of named values.
        /// </summary>
        internal int LightStatus
        {
            get
            {
                return this.lightStatus;
            }
            set
            {
                this.lightStatus = value;
            }
        }

        internal int BackgroundLevel
        {
            get
            {
                return this.backgroundLevel;
            }
            set
            {
                this.backgroundLevel = value;
            }
        }

        internal int DwellTime
        {
            get
            {
                return this.dwellTime;
            }
            set
            {
                this.dwellTime = value;
            }
        }

        internal int CalibratedSetpoint
        {
            get
            {
                return this.calibratedSetpoint;
            }
            set
            {
                this.calibratedSetpoint = value;
            }
        }

        internal int GraceTimer
        {
            get
            {
                return this.graceTimer;
            }
            set
            {
                this.graceTimer = value;
            }
        }

        /// <summary>
        /// GraceFading is stored apart from GraceTimer, so setting the timer to zero leaves this
        /// flag as it was.
        /// </summary>
        internal bool GraceFading
        {
            get
            {
                return this.graceFading;
            }
            set
            {
                this.graceFading = value;
            }
        }

        internal int RetentionTime
        {
            get
            {
                return this.retentionTime;
            }
            set
            {
                this.retentionTime = value;
            }
        }

        /// <summary>
        /// In the default unchecked context a caller's cast wraps silently before it reaches this
        /// setter, so (byte)300 arrives as 44.
        /// </summary>
        internal byte DaylightRegulationCutoff
        {
            get
            {
                return this.daylightRegulationCutoff;
            }
            set
            {
                this.daylightRegulationCutoff = value;
            }
        }
    }
}
