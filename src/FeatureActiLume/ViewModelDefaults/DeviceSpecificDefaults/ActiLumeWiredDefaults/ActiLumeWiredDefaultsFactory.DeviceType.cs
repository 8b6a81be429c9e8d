/*
 * Gives the wired defaults factories an exact, case-sensitive type-name match against the
 * DaliZentevik ID.
 */
using CommLayer.ActiLume.Translatables;

namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults.ActiLumeWiredDefaults
{
	public partial class ActiLumeWiredDefaultsFactory
	{
		protected static bool IsDaliZentevikDevice(string typeName)
		{
			return typeName == DaliZentevikStrings.ID;
		}
	}
}
