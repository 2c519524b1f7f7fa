/*
 * Checks the outfit from start to end against the host's stub game. Loading must log nothing and
 * must give the bundle materials the game's HGStandard shader. The catalog prefab must gain a
 * second skin whose application swaps meshes and materials. Registration against a missing body or
 * renderer must log the problem and leave the skins unchanged. The name token must survive
 * language reloads, and applying the outfit must hang halo and hair bones from the head while
 * applying another skin removes them. Tests that replace shared state, such as the body catalog,
 * restore it in finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HoshinoBandit;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;

[Collection("Plugin")]
public class SkinTests
{
    private readonly PluginFixture fixture;

    public SkinTests(PluginFixture fixture)
    {
        this.fixture = fixture;
    }

    [Fact]
    public void LoadingRunsAwakeAndStartAndGivesTheBundleMaterialsTheGameShader()
    {
        // An empty capture means that loading wrote nothing at all to the console.
        Assert.Equal("", fixture.loadLog);
        Assert.NotNull(MwSkinEvents.voiceGroups);
        // The Addressables stub returns the same object for a repeated key, so Assert.Same checks
        // that each material got the very shader instance the game would load.
        Shader shader = Addressables.LoadAssetAsync<Shader>("RoR2/Base/Shaders/HGStandard.shader").WaitForCompletion();
        foreach (string material in new[] { "matBody", "matShotgun", "matSkirt", "matHalo" })
            Assert.Same(shader, HoshinoBanditPlugin.assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/" + material + ".mat").shader);
    }

    [Fact]
    public void TheCatalogAddsTheOutfitAndApplyingItDressesTheModel()
    {
        ModelSkinController controller = PluginFixture.SkinController(fixture.bodyPrefab);
        Assert.Equal(2, controller.skins.Length);
        SkinDef skin = controller.skins[1];
        Assert.Equal(("DefHoshinoBandit", "JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", "DefHoshinoBanditIcon"), (skin.name, skin.nameToken, skin.icon.name));
        Assert.Same(controller.skins[0], Assert.Single(skin.baseSkins));
        // Exactly one renderer info ignores overlays, and it is the coat renderer, which the
        // outfit turns into the halo.
        Assert.Equal("Bandit2CoatMesh", Assert.Single(skin.skinDefParams.rendererInfos, r => r.ignoreOverlays).renderer.name);

        controller.ApplySkin(1);
        // Each entry maps a renderer name to "mesh material active". For example, the hat keeps
        // its base mesh and matBandit2 but ends up inactive, so the outfit hides it instead of
        // replacing it.
        Dictionary<string, string> worn = controller.gameObject.GetComponentsInChildren<Renderer>(true)
            .ToDictionary(r => r.name, r => r.sharedMesh.name + " " + r.sharedMaterial.name + " " + r.gameObject.activeSelf);
        Assert.Equal(new Dictionary<string, string>
        {
            ["Bandit2BodyMesh"] = "HoshinoMesh matBody True",
            ["BanditShotgunMesh"] = "Hosino_Origninal_Weapon matShotgun True",
            ["BanditPistolMesh"] = "HoshinoPistolMesh matBody True",
            ["Bandit2AccessoriesMesh"] = "HoshinoMeshSkirt matSkirt True",
            ["Bandit2CoatMesh"] = "HoshinoMeshHalo matHalo True",
            ["Bandit2HatMesh"] = "Bandit2HatMesh matBandit2 False",
            ["Bandit2ArmsMesh"] = "Bandit2ArmsMesh matBandit2 False",
        }, worn);
    }

    [Fact]
    public void RegistrationLogsAMissingBodyOrRendererAndLeavesTheSkinsAsTheyWere()
    {
        // The private registration method is invoked by reflection so it runs again against a
        // catalog that this test controls.
        MethodInfo addSkin = typeof(HoshinoBanditPlugin).GetMethod("AddBandit2BodyDefHoshinoBanditSkin", BindingFlags.NonPublic | BindingFlags.Static);
        GameObject withoutHat = Host.BuildBody(Host.RendererNames.Where(r => r != "Bandit2HatMesh").ToArray());
        try
        {
            // With an empty catalog the lookup of "Bandit2Body" fails, which should produce the
            // logged message.
            BodyCatalog.SetBodyPrefabs(new GameObject[0]);
            Assert.Contains("skin because \"Bandit2Body\" doesn't exist", PluginFixture.Capture(() => addSkin.Invoke(null, null)));

            BodyCatalog.SetBodyPrefabs(new[] { withoutHat });
            // With the hat renderer missing, the failure is reported under the Game Object
            // Activations field.
            Assert.Contains("Field causing issue: Game Object Activations", PluginFixture.Capture(() => addSkin.Invoke(null, null)));
            // The skin array still holds only the base skin, so the failed registration added
            // nothing.
            Assert.Single(PluginFixture.SkinController(withoutHat).skins);
        }
        finally
        {
            // The fixture's prefab is put back so that other tests find the body again.
            BodyCatalog.SetBodyPrefabs(new[] { fixture.bodyPrefab });
        }
    }

    [Fact]
    public void TheNameTokenReadsHoshinoAfterEveryLanguageLoad()
    {
        Language language = new Language();
        language.LoadStrings();
        Assert.Equal("Hoshino", language.GetLocalizedStringByToken("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME"));

        // Overwriting the token and loading again shows that each LoadStrings call writes
        // "Hoshino" back.
        language.SetStringByToken("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", "stale");
        language.LoadStrings();
        Assert.Equal("Hoshino", language.GetLocalizedStringByToken("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME"));
    }

    [Fact]
    public void TheOutfitHangsHaloAndHairFromTheHeadAndAnotherSkinTakesThemOff()
    {
        ModelSkinController controller = PluginFixture.SkinController(fixture.bodyPrefab);
        GameObject model = controller.gameObject;
        Transform head = model.GetComponentsInChildren<Transform>(true).Single(t => t.name == "head");
        // Applying 0, then 1, then 1 again checks that a repeated application does not add a
        // second halo or hair: the head must end with exactly two children.
        controller.ApplySkin(0);
        controller.ApplySkin(1);
        controller.ApplySkin(1);

        Assert.Equal(new[] { "halobase", "backhair_01" }, Enumerable.Range(0, head.childCount).Select(i => head.GetChild(i).name));
        DynamicBone[] bones = head.gameObject.GetComponentsInChildren<DynamicBone>(true);
        // Every bone uses its own transform as its root.
        Assert.All(bones, bone => Assert.Same(bone.transform, bone.m_Root));
        // The tuples are in the order that GetComponentsInChildren finds the bones, halo first,
        // then hair, and they list damping, elasticity, stiffness, inert, radius, gravity y and
        // update rate.
        Assert.Equal(new[] { (0.55f, 0.5f, 0.2f, 0f, 0f, 0f, 120f), (0.421f, 0.12f, 0.71f, 0f, 0.03f, -0.01f, 45f) },
            bones.Select(b => (b.m_Damping, b.m_Elasticity, b.m_Stiffness, b.m_Inert, b.m_Radius, b.m_Gravity.y, b.m_UpdateRate)));
        // The halo bone has 3 colliders and the hair bone has 5. Together that is 8, the count
        // asserted below, so the two bones use separate collider components.
        Assert.Equal(new[] { ("head", 0f, 0.21f, 0f), ("chest", 0f, 0.17f, 1.02f), ("stomach", -0.08f, 0.18f, 0.31f) },
            bones[0].m_Colliders.Select(c => (c.name, c.m_Center.y, c.m_Radius, c.m_Height)));
        Assert.Equal(new[] { ("stomach", -0.08f, 0.18f, 0.31f), ("chest", 0f, 0.17f, 1.02f), ("head", 0f, 0.21f, 0f), ("upper_arm.l", 0.13f, 0.12f, 0f), ("upper_arm.r", 0.13f, 0.12f, 0f) },
            bones[1].m_Colliders.Select(c => (c.name, c.m_Center.y, c.m_Radius, c.m_Height)));
        Assert.All(bones.SelectMany(b => b.m_Colliders), c => Assert.Equal((DynamicBoneCollider.Direction.Y, DynamicBoneCollider.Bound.Outside), (c.m_Direction, c.m_Bound)));
        Assert.Equal(8, model.GetComponentsInChildren<DynamicBoneCollider>(true).Length);

        // Switching to the base skin must remove both attached objects and every collider.
        controller.ApplySkin(0);
        Assert.Equal(0, head.childCount);
        Assert.Empty(model.GetComponentsInChildren<DynamicBoneCollider>(true));

        // Applying the outfit again must rebuild the same two children and 8 colliders.
        controller.ApplySkin(1);
        Assert.Equal(2, head.childCount);
        Assert.Equal(8, model.GetComponentsInChildren<DynamicBoneCollider>(true).Length);
    }
}
