/// <summary>
/// Plain data object for the answer to a volume change: success flag, device id and volume.
/// </summary>
public class VolumeResponse
{
    public bool Success { get; set; }
    public uint Device { get; set; }
    public float Volume { get; set; }
}
