/// <summary>
/// Plain data object pairing a numeric device id with a volume level.
/// </summary>
public class VolumeInfo
{
    public uint Device { get; set; }
    public float Volume { get; set; }
}
