namespace FeatureActiLume.ViewModelDefaults.DeviceSpecificDefaults
{
    /// <summary>
    /// Device defaults of a scene, per scene and light group.
    /// </summary>
    public interface IActiLumeSceneDeviceSpecificDefaults
    {
        bool GetEnableDaylight(int scene, int group);
        int GetDimLevel(int scene, int group);
        bool GetOverrideDaylight(int scene, int group);
    }
}
