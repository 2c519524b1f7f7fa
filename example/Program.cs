/*
 * Runs the Hoshino Bandit plug-in outside the game and prints what it did. Host.Load plays the
 * loader's part in a fixed order: it registers both dependency GUIDs, creates the plug-in
 * component, invokes the load-finished callback, builds a Bandit2Body and then fills the body
 * catalog. Main then inspects the added skin, its localized name and the parts attached as skins
 * change. It raises game events through Host.Raise and prints the Wwise events and face layers
 * they leave, and finally changes the voice volume setting.
 */
using System;
using System.Linq;
using BepInEx.Bootstrap;
using HoshinoBandit;
using MwSkinAdditions;
using RoR2;
using UnityEngine;

/// <summary>
/// Does what BepInEx and the game would, in their order.
/// </summary>
public static class Host
{
    /// <summary>
    /// The seven child renderers of the model; Load and the default-skin body at the end of Main
    /// both build from this list, so a name changed here changes both.
    /// </summary>
    public static readonly string[] RendererNames = { "Bandit2BodyMesh", "BanditShotgunMesh", "BanditPistolMesh", "Bandit2AccessoriesMesh", "Bandit2CoatMesh", "Bandit2HatMesh", "Bandit2ArmsMesh" };

    /// <summary>
    /// Loads the plug-in beside MwSkinAdditions and Risk of Options, ends the game's loading and
    /// fills the body catalog; returns the Bandit2Body prefab.
    /// </summary>
    public static GameObject Load()
    {
        // Both GUIDs are in PluginInfos before the plug-in component exists, so anything read from
        // that dictionary while the plug-in starts finds both mods present.
        Chainloader.PluginInfos["mwmw.MwSkinAdditions"] = new BepInEx.PluginInfo();
        Chainloader.PluginInfos["com.rune580.riskofoptions"] = new BepInEx.PluginInfo();
        new GameObject("BepInEx_Manager").AddComponent<HoshinoBanditPlugin>();
        // Invoking the delegate directly needs a subscriber by now; with none it is null and this
        // call throws.
        RoR2Application.onLoadFinished();

        // The body is built and the catalog filled only after loading finishes, and SetBodyPrefabs
        // is what makes BodyCatalog.availability run the callbacks queued on it.
        GameObject bodyPrefab = BuildBody(RendererNames);
        BodyCatalog.SetBodyPrefabs(new[] { bodyPrefab });
        return bodyPrefab;
    }

    /// <summary>
    /// A Bandit2Body whose model has one default skin, the given renderers and the bones.
    /// </summary>
    public static GameObject BuildBody(string[] rendererNames)
    {
        GameObject body = new GameObject("Bandit2Body");
        body.AddComponent<CharacterBody>().healthComponent = body.AddComponent<HealthComponent>();
        body.GetComponent<HealthComponent>().fullCombinedHealth = 600f;
        GameObject model = Child(body, "mdlBandit2");
        body.AddComponent<ModelLocator>().modelTransform = model.transform;

        GameObject chest = Child(Child(model, "stomach"), "chest");
        foreach (string bone in new[] { "head", "upper_arm.l", "upper_arm.r" })
            Child(chest, bone);

        Renderer[] renderers = rendererNames.Select(rendererName => Child(model, rendererName).AddComponent<Renderer>()).ToArray();
        SkinDef defaultSkin = ScriptableObject.CreateInstance<SkinDef>();
        defaultSkin.name = "skinBandit2Default";
        defaultSkin.skinDefParams = ScriptableObject.CreateInstance<SkinDefParams>();
        defaultSkin.skinDefParams.gameObjectActivations = renderers.Select(r => new SkinDefParams.GameObjectActivation { gameObject = r.gameObject, shouldActivate = r.name != "Bandit2AccessoriesMesh" }).ToArray();
        defaultSkin.skinDefParams.rendererInfos = renderers.Select(r => new CharacterModel.RendererInfo { renderer = r, defaultMaterial = new Material { name = "matBandit2" } }).ToArray();
        defaultSkin.skinDefParams.meshReplacements = renderers.Select(r => new SkinDefParams.MeshReplacement { renderer = r, mesh = new Mesh { name = r.name } }).ToArray();
        model.AddComponent<ModelSkinController>().skins = new[] { defaultSkin };
        return body;
    }

    /// <summary>
    /// The game raising one of its events on the body; returns the Wwise events it posted.
    /// </summary>
    public static string[] Raise(GameObject body, string eventName, params object[] args)
    {
        // postedEvents only grows, so skipping the count taken before the raise leaves just this
        // raise's posts; for example, 3 earlier posts and 1 new one make Skip(3) return that one
        // event name.
        int posted = AkSoundEngine.postedEvents.Count;
        EventSub.Raise(body, eventName, args);
        return AkSoundEngine.postedEvents.Skip(posted).Select(e => e.Key).ToArray();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}

public static class Program
{
    public static void Main()
    {
        GameObject body = Host.Load();
        Console.WriteLine("HoshinoVoiceVolume at load end: " + AkSoundEngine.rtpcValues["HoshinoVoiceVolume"]);

        ModelSkinController skinController = body.GetComponent<ModelLocator>().modelTransform.GetComponent<ModelSkinController>();
        Console.WriteLine("Bandit2Body skins: " + string.Join(", ", skinController.skins.Select(skin => skin.name)));
        SkinDef hoshino = skinController.skins.Last();
        foreach (CharacterModel.RendererInfo rendererInfo in hoshino.skinDefParams.rendererInfos)
            Console.WriteLine("  " + rendererInfo.renderer.name + ": " + rendererInfo.defaultMaterial.name + ", shader " + rendererInfo.defaultMaterial.shader.name);

        Language language = new Language();
        // LoadStrings clears the table first, so the lookup sees only what was set during it; a
        // token nobody set prints as itself.
        language.LoadStrings();
        Console.WriteLine(hoshino.nameToken + " = " + language.GetLocalizedStringByToken(hoshino.nameToken));

        Transform head = body.GetComponentsInChildren<Transform>(true).First(t => t.name == "head");
        // Applying skin 1 twice, then 0, then 1 again shows whether parts are added once, removed
        // by the default skin and added back.
        foreach (int skinIndex in new[] { 1, 1, 0, 1 })
        {
            skinController.ApplySkin(skinIndex);
            Console.WriteLine("Applied " + skinController.skins[skinIndex].name + ", head holds: [" + string.Join(", ", Enumerable.Range(0, head.childCount).Select(i => head.GetChild(i).name)) + "]");
        }

        // Time.time stays 1 for every event below, so a voice group that has played stays closed
        // for the rest of the list unless its line duration and wait add up to zero.
        Time.time = 1f;
        object[][] gameEvents = [["SkinAppliedLobby"], ["SkinAppliedLobby"], ["TeleporterStart"], ["DefeatBossGroup"], ["Heal", 299f], ["Heal", 300f],
            ["ShrineFailure"], ["ShrineFailure"], ["ShrineFailure"], ["ShrineFailure"], ["ShrineFailure"], ["Death"], ["TakeDamage", new DamageReport()]];
        foreach (object[] gameEvent in gameEvents)
            Console.WriteLine(string.Join(" ", gameEvent.OfType<IConvertible>()) + ": posted [" + string.Join(", ", Host.Raise(body, (string)gameEvent[0], gameEvent.Skip(1).ToArray())) + "]");
        foreach (var layer in body.GetComponent<ExpressionController>().layers.OrderBy(l => l.Key))
            Console.WriteLine("  face layer " + layer.Key + ": " + layer.Value.blendShape);
        // A fresh body wears skin index 0, and EventSub.Raise only dispatches to subscriptions for
        // the worn skin, so this shows what posts when the added skin is not worn.
        Console.WriteLine("Death on a body in its default skin: posted [" + string.Join(", ", Host.Raise(Host.BuildBody(Host.RendererNames), "Death")) + "]");

        Options.hoshinoVoiceVolume.Value = 1.5f;
        Console.WriteLine("HoshinoVoiceVolume after the setting moved to 1.5: " + AkSoundEngine.rtpcValues["HoshinoVoiceVolume"]);
    }
}
