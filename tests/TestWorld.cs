using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh world: no objects, a PlayerPrefs file of its own, no singleton
/// instances, no bus listeners, and the console captured.
/// </summary>
public abstract class TestWorld : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected TestWorld()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", _prefs);
        Host.Reset();
        foreach (var type in typeof(Fasade).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters && !(t.IsAbstract && t.IsSealed) && !t.IsByRefLike))
        {
            for (var b = type.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(MSingleton<>))
                    b.GetProperty("Instance").SetValue(null, null);
            typeof(QuickCall<>).MakeGenericType(type).GetMethod("RemoveAllListners").Invoke(null, null);
        }
        Console.SetOut(output);
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands)
            Host.Execute(command);
        return output.ToString();
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        File.Delete(_prefs);
    }
}
