// Stand-in for NAudio.CoreAudioApi (Windows Core Audio endpoints), compiled on builds other than Windows.
// The endpoints are read from the tab-separated file named by AUDIO_DEVICES_FILE, one per line:
// endpoint id, data flow, state, master volume scalar (invariant culture), friendly name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NAudio.CoreAudioApi;

/// <summary>
/// This enum has only Capture, while NAudio's DataFlow also has Render and All.
/// </summary>
public enum DataFlow
{
    Capture
}

public enum DeviceState
{
    Active
}

public class MMDeviceEnumerator : IDisposable
{
    public List<MMDevice> EnumerateAudioEndPoints(DataFlow dataFlow, DeviceState stateMask)
    {
        // State is matched by exact name, while in NAudio the state argument is a bitmask that can
        // select several states at once.
        return ReadEndpoints()
            .Where(fields => fields[1] == dataFlow.ToString() && fields[2] == stateMask.ToString())
            .Select(fields => new MMDevice(fields[0], fields[4]))
            .ToList();
    }

    public void Dispose()
    {
    }

    internal static string? DevicesFile => Environment.GetEnvironmentVariable("AUDIO_DEVICES_FILE");

    internal static List<string[]> ReadEndpoints()
    {
        if (DevicesFile == null || !File.Exists(DevicesFile))
            return new List<string[]>();
        return File.ReadAllLines(DevicesFile).Where(line => line.Length > 0).Select(line => line.Split('\t', 5)).ToList();
    }
}

public class MMDevice : IDisposable
{
    public MMDevice(string id, string friendlyName)
    {
        ID = id;
        FriendlyName = friendlyName;
        AudioEndpointVolume = new AudioEndpointVolume(id);
    }

    public string ID { get; }
    public string FriendlyName { get; }
    public AudioEndpointVolume AudioEndpointVolume { get; }

    public void Dispose()
    {
    }
}

public class AudioEndpointVolume
{
    private readonly string _deviceId;

    public AudioEndpointVolume(string deviceId)
    {
        _deviceId = deviceId;
    }

    public float MasterVolumeLevelScalar
    {
        get
        {
            return float.Parse(MMDeviceEnumerator.ReadEndpoints().First(fields => fields[0] == _deviceId)[3], CultureInfo.InvariantCulture);
        }
        set
        {
            var endpoints = MMDeviceEnumerator.ReadEndpoints();
            endpoints.First(fields => fields[0] == _deviceId)[3] = value.ToString(CultureInfo.InvariantCulture);
            File.WriteAllLines(MMDeviceEnumerator.DevicesFile!, endpoints.Select(fields => string.Join('\t', fields)));
        }
    }
}
