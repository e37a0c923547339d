using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game from empty prefs and plays it through the host's typed commands.</summary>
public abstract class Play
{
    protected Play()
    {
        PlayerPrefs.DeleteAll();
        Host.Start(false);
    }

    protected static string Do(params string[] commands) => string.Concat(commands.Select(Host.Run));

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static bool Shown(string name) => GameObject.Find(name) && GameObject.Find(name).activeInHierarchy;
}
