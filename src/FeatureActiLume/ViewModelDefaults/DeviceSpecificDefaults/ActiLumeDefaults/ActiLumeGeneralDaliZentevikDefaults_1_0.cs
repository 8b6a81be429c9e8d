/*
 * Fixed general defaults for DaliZentevik devices: each property returns a constant, so every
 * instance is interchangeable and the factories can create a fresh one on each call.
 */
namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeDefaults
{
	public class ActiLumeGeneralDaliZentevikDefaults_1_0 : IActiLumeGeneralDeviceSpecificDefaults
	{
		public int Region { get { return 0; } }
		public int Mode { get { return 2; } }
		public int CalibratedSetpoint { get { return 21; } }
		public int Configuration { get { return 2; } }
		public bool SendHvacMessages { get { return false; } }
		public int OccupancySharing { get { return 2; } }
		public int FadeTime { get { return 2; } }
		public int IrChannel { get { return 0; } }
		public bool BurnIn { get { return false; } }
		public bool WalkTest { get { return false; } }
	}
}
