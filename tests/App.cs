using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts host/ as the program does, with a face file and a fresh data folder, and reads what came back.</summary>
public sealed class App
{
    [DllImport("libc")]
    static extern int setenv(string name, string value, int overwrite);

    public static readonly string Dir = AppContext.BaseDirectory;
    public readonly HostApp Host = new HostApp();
    public readonly string Data;

    /// <summary>Init, then (unless first is true) QRScan, and Main's first frames.</summary>
    public App(string face = "face.txt", bool qrScan = true, string data = null)
    {
        setenv("TRACKER_FACE", Path.Combine(Dir, face), 1);
        Data = data ?? Directory.CreateTempSubdirectory("tryon").FullName;
        Host.Start(Data);
        if (qrScan) Do("InitMain QRScan x");
        Do("frames 2");
    }

    public App Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
        return this;
    }

    public static List<(string method, object[] args)> Calls { get { return AndroidJavaObject.Calls; } }
    public static string[] Args(string method) { return Calls.Where(c => c.method == method).Select(c => string.Join("|", c.args)).ToArray(); }
    public static GameObject Find(string name) { return GameObject.Find(name); }
    public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    public static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    /// <summary>Writes a face file: the sample with its lines changed by edit.</summary>
    public static string Face(Func<string, string> edit)
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory("face").FullName, "face.txt");
        File.WriteAllLines(path, File.ReadAllLines(Path.Combine(Dir, "face.txt")).Select(edit).Where(l => l != null));
        return path;
    }

    /// <summary>A bundle made by stubs/make_bundle.py from the sample frame folder.</summary>
    public static string Bundle(string key = null)
    {
        string output = Path.Combine(Directory.CreateTempSubdirectory("bundle").FullName, "frame.bundle");
        var args = new List<string> { Path.Combine(Dir, "make_bundle.py"), Path.Combine(Dir, "sample_frame"), output };
        if (key != null) args.AddRange(new[] { "--key", key });
        using var p = Process.Start(new ProcessStartInfo("python3", args));
        p.WaitForExit();
        Assert.Equal(0, p.ExitCode);
        return output;
    }
}
