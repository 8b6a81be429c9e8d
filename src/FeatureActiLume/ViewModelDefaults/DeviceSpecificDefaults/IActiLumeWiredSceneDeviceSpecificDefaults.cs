namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    /// <summary>
    /// Device defaults of a wired scene, per scene and light group.
    /// </summary>
    public interface IActiLumeWiredSceneDeviceSpecificDefaults
    {
        int GetDimLevel(int scene, int group);
        int GetDimBehavior(int scene, int group);
    }
}
