/*
 * Shared base for the static defaults factories, supplying the DaliZentevik type check.
 */
using CommLayer.ActiLume.Translatables;

internal class DeviceDefaultsFactoryBase
{
	protected DeviceDefaultsFactoryBase()
	{
	}

	protected static bool IsDaliZentevikDevice(string typeName)
	{
		return typeName == DaliZentevikStrings.ID;
	}
}
