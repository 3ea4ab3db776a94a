/// <summary>
/// Plain data object for one audio device, pairing a numeric id with a display name.
/// </summary>
public class AudioDevice
{
    public uint Id { get; set; }
    public string Name { get; set; } = string.Empty;
}
