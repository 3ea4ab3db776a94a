/*
 * Talks to Windows Core Audio through NAudio to list active capture endpoints and to read or set
 * their master volume as a 0 to 1 scalar. Devices are addressed by a 32-bit hash of their endpoint
 * ID string; each call opens its own enumerator, finds the matching device and disposes the
 * devices it opens.
 */
using NAudio.CoreAudioApi;
using System.Collections.Generic;
using System.Linq;

public class MicrophoneControl
{
    public List<AudioDevice> GetAvailableMicrophones()
    {
        var devices = new List<AudioDevice>();
        
        using var enumerator = new MMDeviceEnumerator();
        var captureDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
        
        foreach (var device in captureDevices)
        {
            devices.Add(new AudioDevice
            {
                Id = GetStableId(device.ID),
                Name = device.FriendlyName ?? "Unknown Device"
            });
            device.Dispose();
        }
        
        return devices;
    }

    public bool SetMicrophoneVolume(uint deviceID, float volume)
    {
        // The range is inclusive: 1.0 is accepted, while 1.5 returns false before any device is
        // opened.
        if (volume < 0.0f || volume > 1.0f)
            return false;

        using var enumerator = new MMDeviceEnumerator();
        var device = GetDeviceById(enumerator, deviceID);
        if (device == null)
            return false;

        try
        {
            device.AudioEndpointVolume.MasterVolumeLevelScalar = volume;
            return true;
        }
        finally
        {
            device.Dispose();
        }
    }

    public float GetMicrophoneVolume(uint deviceID)
    {
        using var enumerator = new MMDeviceEnumerator();
        var device = GetDeviceById(enumerator, deviceID);
        if (device == null)
            return 0.0f;

        try
        {
            return device.AudioEndpointVolume.MasterVolumeLevelScalar;
        }
        finally
        {
            device.Dispose();
        }
    }

    private MMDevice? GetDeviceById(MMDeviceEnumerator enumerator, uint deviceID)
    {
        var captureDevices = enumerator.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active);
        // If two endpoint IDs hash to the same value, the first one enumerated wins.
        var device = captureDevices.FirstOrDefault(d => GetStableId(d.ID) == deviceID);
        
        foreach (var d in captureDevices)
        {
            if (d != device)
                d.Dispose();
        }
        
        return device; // Caller must dispose this device
    }

    private static uint GetStableId(string deviceId)
    {
        // FNV-1a over the UTF-16 chars, wrapping on overflow in the default unchecked context; the
        // same ID string always gives the same number, so IDs printed by list stay usable for set
        // and get.
        uint hash = 2166136261;
        foreach (char c in deviceId ?? string.Empty)
        {
            hash ^= c;
            hash *= 16777619;
        }
        return hash;
    }
}
