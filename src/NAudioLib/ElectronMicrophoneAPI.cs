/*
 * Wraps MicrophoneControl so every result comes back as an indented JSON string with camel-cased
 * property names, for a caller that reads text. Listing and volume reads and writes pass straight
 * through to MicrophoneControl; the JSON variants then package the outcome, and any serialization
 * exception is swallowed in favor of a fixed fallback string.
 */
using System.Text.Json;

public class ElectronMicrophoneAPI
{
    private readonly MicrophoneControl _microphoneControl = new MicrophoneControl();

    public string GetAvailableMicrophones()
    {
        var devices = _microphoneControl.GetAvailableMicrophones();
        var options = new JsonSerializerOptions 
        { 
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        try
        {
            // An empty device list serializes to an empty array, and the catch returns the same
            // "[]", so a serialization failure looks like no microphones.
            return JsonSerializer.Serialize(devices, options) ?? "[]";
        }
        catch
        {
            return "[]";
        }
    }

    public bool SetMicrophoneVolume(uint deviceIdentifier, float volume)
    {
        return _microphoneControl.SetMicrophoneVolume(deviceIdentifier, volume);
    }

    public float GetMicrophoneVolume(uint deviceIdentifier)
    {
        return _microphoneControl.GetMicrophoneVolume(deviceIdentifier);
    }

    public string SetMicrophoneVolumeJSON(uint deviceIdentifier, float volume)
    {
        // The response echoes the requested volume, not a value read back from the device, even
        // when success is false.
        bool success = SetMicrophoneVolume(deviceIdentifier, volume);
        var response = new VolumeResponse { Success = success, Device = deviceIdentifier, Volume = volume };
        var options = new JsonSerializerOptions 
        { 
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        try
        {
            return JsonSerializer.Serialize(response, options) ?? "{\"success\": false, \"error\": \"JSON encoding failed\"}";
        }
        catch
        {
            return "{\"success\": false, \"error\": \"JSON encoding failed\"}";
        }
    }

    public string GetMicrophoneVolumeJSON(uint deviceIdentifier)
    {
        // An unknown ID arrives here as 0.0, so the JSON cannot tell it apart from a device whose
        // level is zero.
        float volume = GetMicrophoneVolume(deviceIdentifier);
        var info = new VolumeInfo { Device = deviceIdentifier, Volume = volume };
        var options = new JsonSerializerOptions 
        { 
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase
        };

        try
        {
            return JsonSerializer.Serialize(info, options) ?? "{\"error\": \"JSON encoding failed\"}";
        }
        catch
        {
            return "{\"error\": \"JSON encoding failed\"}";
        }
    }
}
