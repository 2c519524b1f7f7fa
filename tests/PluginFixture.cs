/*
 * Provides the xUnit collection fixture shared by every class marked [Collection("Plugin")]. It is
 * built once, loads the plug-in through Host.Load while capturing console output, and keeps the
 * returned body prefab and that output. Wearer builds a new body that shares the prefab's skin
 * array and selects index 1, the added outfit. Capture swaps Console.Out for a StringWriter and
 * restores it even if the action throws.
 */
using System;
using System.IO;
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
        // The lambda assigns a local because a readonly field can be set only directly in the
        // constructor, not from inside a lambda.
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
        // This assigns the prefab's array by reference, so both controllers hold the same SkinDef
        // objects.
        SkinController(body).skins = SkinController(bodyPrefab).skins;
        // Index 0 is the base skin and index 1 is the outfit, as SkinTests asserts.
        SkinController(body).currentSkinIndex = 1;
        return body;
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

/// <summary>
/// This binds the name "Plugin" to PluginFixture, so one instance serves every test class in the
/// collection, and xUnit runs those classes one after another rather than in parallel.
/// </summary>
[CollectionDefinition("Plugin")]
public class PluginCollection : ICollectionFixture<PluginFixture> { }
