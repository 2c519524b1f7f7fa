using System;
using System.IO;
using System.Linq;
using RoR2;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the plug-in once per run, through the host's path.
/// </summary>
public class PluginFixture
{
    public readonly GameObject bodyPrefab;
    public readonly string loadLog;

    public PluginFixture()
    {
        GameObject prefab = null;
        loadLog = Capture(() => prefab = Host.Load());
        bodyPrefab = prefab;
    }

    public static ModelSkinController SkinController(GameObject body)
    {
        return body.GetComponent<ModelLocator>().modelTransform.GetComponent<ModelSkinController>();
    }

    /// <summary>A new body wearing the outfit.</summary>
    public GameObject Wearer()
    {
        GameObject body = Host.BuildBody(Host.RendererNames);
        SkinController(body).skins = SkinController(bodyPrefab).skins;
        SkinController(body).currentSkinIndex = 1;
        return body;
    }

    /// <summary>The Wwise events that raising the game event posts.</summary>
    public static string[] Raise(GameObject body, string eventName, params object[] args)
    {
        int posted = AkSoundEngine.postedEvents.Count;
        MwSkinAdditions.EventSub.Raise(body, eventName, args);
        return AkSoundEngine.postedEvents.Skip(posted).Select(e => e.Key).ToArray();
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return captured.ToString();
    }
}

[CollectionDefinition("Plugin")]
public class PluginCollection : ICollectionFixture<PluginFixture> { }
