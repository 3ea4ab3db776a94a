/*
 * Tests that run Program.Main in the same process, capture its console output and read it as JSON
 * where JSON is expected. Each test instance writes a temporary tab-separated endpoint file,
 * points AUDIO_DEVICES_FILE at it, and deletes the file on Dispose. The environment variable,
 * Console.Out and the current culture are process-wide state, so they are shared by every test.
 * ListedId feeds the ids printed by "list" back into "get" and "set".
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class ProgramTests : IDisposable
{
    private readonly string _file = Path.GetTempFileName();

    public ProgramTests()
    {
        // Four endpoints, but only {a} and {b} are both Capture and Active; the disabled {c} and
        // the Render {d} must not be listed.
        File.WriteAllText(_file, "{a}\tCapture\tActive\t0.5\tDesk Mic\n{b}\tCapture\tActive\t0.25\tHeadset Mic\n"
            + "{c}\tCapture\tDisabled\t0.5\tOld Mic\n{d}\tRender\tActive\t0.5\tSpeakers\n");
        Environment.SetEnvironmentVariable("AUDIO_DEVICES_FILE", _file);
    }

    public void Dispose()
    {
        File.Delete(_file);
    }

    private static (int Code, string Output) Run(params string[] args)
    {
        // Console.Out is replaced for the whole process, so output from Main lands here.
        var output = new StringWriter();
        Console.SetOut(output);
        int code = Program.Main(args);
        return (code, output.ToString());
    }

    private static JsonElement RunJson(params string[] args)
    {
        return JsonDocument.Parse(Run(args).Output).RootElement;
    }

    private static string ListedId(int index)
    {
        // Ids come from "list" output rather than from the file, because the listed ids are
        // numbers, not the endpoint strings.
        return RunJson("list")[index].GetProperty("id").ToString();
    }

    [Fact]
    public void ListShowsActiveCaptureEndpointsWithStableIdsThatGetAccepts()
    {
        var devices = RunJson("list").EnumerateArray().ToArray();

        Assert.Equal(new[] { "Desk Mic", "Headset Mic" }, devices.Select(d => d.GetProperty("name").GetString()));
        // Pins the exact numeric id listed for {a}, so the id stays the same from run to run.
        Assert.Equal(877842260u, devices[0].GetProperty("id").GetUInt32());
        Assert.Equal(0.25f, RunJson("get", devices[1].GetProperty("id").ToString()).GetProperty("volume").GetSingle());
    }

    [Fact]
    public void SetThenGetGivesNewVolumeAndFileHoldsIt()
    {
        string id = ListedId(1);
        // German formatting uses a comma as the decimal separator, so this checks that "0.8" is
        // parsed and written back to the file with a dot.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");

        var set = RunJson("set", id, "0.8");

        Assert.True(set.GetProperty("success").GetBoolean());
        Assert.Equal(0.8f, RunJson("get", id).GetProperty("volume").GetSingle());
        Assert.Contains("{b}\tCapture\tActive\t0.8\tHeadset Mic", File.ReadAllText(_file));
    }

    [Fact]
    public void SetWithVolumeOutOfRangeOrUnknownIdFailsAndChangesNothing()
    {
        string before = File.ReadAllText(_file);

        // A volume of 1.5 lies outside the 0 to 1 scalar range, and "1" matches no listed
        // endpoint; both must fail without rewriting the file.
        Assert.False(RunJson("set", ListedId(0), "1.5").GetProperty("success").GetBoolean());
        Assert.False(RunJson("set", "1", "0.5").GetProperty("success").GetBoolean());
        Assert.Equal(before, File.ReadAllText(_file));
    }

    [Fact]
    public void GetOfUnknownIdAnswersZero()
    {
        // An id that parses but matches no endpoint gives volume 0 rather than an error.
        Assert.Equal(0f, RunJson("get", "1").GetProperty("volume").GetSingle());
    }

    [Fact]
    public void NoArgumentsPrintsUsageAndReturnsOne()
    {
        var (code, output) = Run();

        Assert.Equal(1, code);
        Assert.Contains("MicrophoneControl set <device> <volume>", output);
    }

    /// <summary>
    /// "x" is not an unsigned number and "loud" is not a float, which produces the parse errors; a
    /// wrong argument count or an unknown command produces "Invalid command" instead.
    /// </summary>
    [Theory]
    [InlineData("Invalid device ID or volume value", "set", "x", "0.5")]
    [InlineData("Invalid device ID or volume value", "set", "1", "loud")]
    [InlineData("Invalid device ID", "get", "x")]
    [InlineData("Invalid command", "set", "1")]
    [InlineData("Invalid command", "get")]
    [InlineData("Invalid command", "mute")]
    public void BadInputPrintsErrorJsonAndReturnsOne(string error, params string[] args)
    {
        var (code, output) = Run(args);

        Assert.Equal(1, code);
        Assert.Equal(error, JsonDocument.Parse(output).RootElement.GetProperty("error").GetString());
    }
}
