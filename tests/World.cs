using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a scene as the example does, in a fresh world with its own persistentDataPath, and
// reads what the game printed. A test fails when the game threw, unless it clears Host.errors itself.
public abstract class World : IDisposable
{
    public static readonly string Src = Path.Combine(FindRoot(AppContext.BaseDirectory), "src");
    protected readonly string persistent = Directory.CreateTempSubdirectory("persistent").FullName;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected World() => Console.SetOut(output);

    static string FindRoot(string dir) => Directory.Exists(Path.Combine(dir, "src", "Resources")) ? dir : FindRoot(Path.GetDirectoryName(dir));

    protected void Start(string scene = "main", string dataPath = null) => Scenes.Load(scene, dataPath ?? Src, persistent);

    // A dataPath of the test's own, with a copy of the game's Resources.
    protected string CopyOfSrc()
    {
        string dir = Directory.CreateTempSubdirectory("data").FullName;
        foreach (string f in Directory.GetFiles(Path.Combine(Src, "Resources"), "*.xml", SearchOption.AllDirectories))
        {
            string to = Path.Combine(dir, Path.GetRelativePath(Src, f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        return dir;
    }

    protected static void Do(params string[] commands) { foreach (string c in commands) Shell.Run(c); }
    protected static GameObject Find(string path) => Shell.Find(path);
    protected static T Get<T>(string path) => Shell.Find(path).GetComponent<T>();
    protected string Output => output.ToString();

    protected static Texture2D Png(string path)
    {
        var t = new Texture2D(2, 2);
        t.LoadImage(File.ReadAllBytes(path));
        return t;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(persistent, true);
        Assert.Empty(Host.errors);
    }
}
