namespace FeatureActiLume.Scripts
{
    /// <summary>
    /// Per-group settings for a wired mode. Like the general data, setters accept any value,
    /// including negative order or size.
    /// </summary>
    public class ActiLumeWiredModeGroupData
    {
        /// <summary>
        /// Nothing here keeps group ids unique. Two instances may hold the same id.
        /// </summary>
        private int groupId;

        private bool isLocked;

        private bool isVisible;

        private bool isActive;

        /// <summary>
        /// Defaults to zero, so unset groups all share order zero and tie when sorted.
        /// </summary>
        private int order;

        private int size;

        internal int GroupId
        {
            get
            {
                return this.groupId;
            }
            set
            {
                this.groupId = value;
            }
        }

        internal bool IsLocked
        {
            get
            {
                return this.isLocked;
            }
            set
            {
                this.isLocked = value;
            }
        }

        internal bool IsVisible
        {
            get
            {
                return this.isVisible;
            }
            set
            {
                this.isVisible = value;
            }
        }

        internal bool IsActive
        {
            get
            {
                return this.isActive;
            }
            set
            {
                this.isActive = value;
            }
        }

        internal int Order
        {
            get
            {
                return this.order;
            }
            set
            {
                this.order = value;
            }
        }

        internal int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }
    }
}
