namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Plain holder for one wired mode's general settings. The class is public, but every property
    /// is internal, so only code in this assembly can read or set the values. Setters store values
    /// as given, with no range checks.
    /// </summary>
    public class ActiLumeWiredModeGeneralData
    {
        private int mode;

        private int level;

        private int channel;

        private int speed;

        private int duration;

        private int delay;

        private int intensity;

        private int timeout;

        /// <summary>
        /// A new instance starts with this false and every int field at zero, until a caller sets
        /// them.
        /// </summary>
        private bool isEnabled;

        private int flags;

        /// <summary>
        /// Declared as a byte, so the stored priority can only be 0 to 255. An int assigned from
        /// outside needs an explicit cast.
        /// </summary>
        private byte priority;

        internal int Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        internal int Level
        {
            get
            {
                return this.level;
            }
            set
            {
                this.level = value;
            }
        }

        internal int Channel
        {
            get
            {
                return this.channel;
            }
            set
            {
                this.channel = value;
            }
        }

        internal int Speed
        {
            get
            {
                return this.speed;
            }
            set
            {
                this.speed = value;
            }
        }

        internal int Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
            }
        }

        internal int Delay
        {
            get
            {
                return this.delay;
            }
            set
            {
                this.delay = value;
            }
        }

        internal int Intensity
        {
            get
            {
                return this.intensity;
            }
            set
            {
                this.intensity = value;
            }
        }

        internal int Timeout
        {
            get
            {
                return this.timeout;
            }
            set
            {
                this.timeout = value;
            }
        }

        internal bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
            }
        }

        /// <summary>
        /// Kept as one raw int. No bit in it is read or tested in this class.
        /// </summary>
        internal int Flags
        {
            get
            {
                return this.flags;
            }
            set
            {
                this.flags = value;
            }
        }

        internal byte Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
            }
        }
    }
}
