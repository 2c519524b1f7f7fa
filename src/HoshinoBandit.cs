/*
 * Adds a custom skin to the game's Bandit2Body from an asset bundle embedded in this assembly, and
 * attaches dynamic-bone prefabs to it through a DynamicSkinManager. On Start the plugin hooks
 * SkinDef.ApplyAsync, loads the bundle, moves four bundle materials onto the game's HGStandard
 * shader, builds two Modification entries and hooks Language.LoadStrings to supply the skin's
 * display name. Building the SkinDef waits until BodyCatalog is available. At that point the
 * skin-added event is subscribed, the skin is appended to the body's ModelSkinController, and the
 * event passes the SkinDef to the manager. Each skin field is set inside TryCatchThrow, so a
 * failing field is logged by its label and the skin is never appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AddressableAssets;
using BepInEx;
using RoR2;

using MwSkinAdditions;
using RuneFoxMods.DynamicSkins;
using MonoMod.RuntimeDetour;
using MonoMod.RuntimeDetour.HookGen;


namespace HoshinoBandit
{
    /// <summary>
    /// BepInEx will not load this plugin unless the plugin with this GUID is also present.
    /// </summary>
    [BepInDependency("mwmw.MwSkinAdditions", BepInDependency.DependencyFlags.HardDependency)]
    [BepInPlugin("com.Jallanor.HoshinoBandit", "HoshinoBandit", "1.0.6")]
    public class HoshinoBanditPlugin : BaseUnityPlugin {
        /// <summary>
        /// Set in both Awake and Start; static helpers such as the event raiser and InstanceLogger
        /// read it.
        /// </summary>
        internal static HoshinoBanditPlugin Instance { get; private set; }

        internal static BepInEx.Logging.ManualLogSource InstanceLogger
        {
            // The null-conditional makes this return null, rather than throw, while Instance is
            // still unset.
            get { return Instance?.Logger; }
        }

        /// <summary>
        /// Filled in Start before ReplaceShaders, AfterStart and the deferred skin build, all of
        /// which load assets from it; any of them run earlier would find it null.
        /// </summary>
        public static AssetBundle assetBundle;

        public static BepInEx.Configuration.ConfigFile config;

        /// <summary>
        /// Holds every material whose shader LoadMaterialsWithReplacedShader has swapped; entries
        /// are only ever added.
        /// </summary>
        private static readonly List<Material> materialsWithRoRShader = new List<Material>();

        public delegate void VoidDelegate();

        /// <summary>
        /// Each of these four multicast delegates gets its handler attached just before it is
        /// invoked, by the matching Before/After method below.
        /// </summary>
        private static VoidDelegate BeforeStartDelegate;
        private static VoidDelegate AfterStartDelegate;
        private static VoidDelegate BeforeBodyCatalogDelegate;
        private static VoidDelegate AfterBodyCatalogDelegate;

        private void Awake()
        {
            Instance = this;
            config = Config;

            // Runs in Awake, so it happens before anything in Start.
            MwSkinEvents.CreateVoiceGroups();
        }

        private void Start()
        {
            Instance = this;
            
            // Goes first so the ApplyAsync hook is in place before any skin can be built or
            // applied.
            BeforeStart();

            // The resource name is the assembly's default namespace plus the bundle's file name;
            // the stream is disposed once LoadFromStream returns.
            using (var assetStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("HoshinoBandit.miyowihoshinobandit"))
            {
                assetBundle = AssetBundle.LoadFromStream(assetStream);
            }

            // Defers the skin build until the game has filled its body catalog; BodyCatalogInit
            // then looks up Bandit2Body there.
            BodyCatalog.availability.CallWhenAvailable(BodyCatalogInit);

            // MonoMod passes the original LoadStrings as the first argument, so
            // LanguageLoadStrings can run it and then add its own token.
            HookEndpointManager.Add(typeof(Language).GetMethod("LoadStrings"), (Action<Action<Language>, Language>)LanguageLoadStrings);

            // Must follow the bundle load, because the materials come from assetBundle.
            ReplaceShaders();

            // AfterStart builds Modifications that take assetBundle as an argument, so it also has
            // to follow the load.
            AfterStart();

            Options.Init();
        }

        /// <summary>
        /// Carries the label given to TryCatchThrow as its Message and the real failure as
        /// InnerException, so the catch in the skin builder can report which field broke.
        /// </summary>
        private class FieldException : Exception
        {
            public FieldException(string message, Exception innerException) : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Attaches the extension's BeforeStart and runs it at once; the extension instance is a
        /// static field and already exists when Start runs.
        /// </summary>
        private void BeforeStart()
        {
            BeforeStartDelegate += _DynamicSkinExtension.BeforeStart;

            BeforeStartDelegate?.Invoke();
        }

        private void AfterStart()
        {
            AfterStartDelegate += _DynamicSkinExtension.AfterStart;

            AfterStartDelegate?.Invoke();
        }

        /// <summary>
        /// Static because it is reached from the BodyCatalog callback rather than from the plugin
        /// instance.
        /// </summary>
        private static void BeforeBodyCatalogInit()
        {
            BeforeBodyCatalogDelegate += _DynamicSkinExtension.BeforeBodyCatalogInit;

            BeforeBodyCatalogDelegate?.Invoke();
        }

        private static void AfterBodyCatalogInit()
        {
            AfterBodyCatalogDelegate += _DynamicSkinExtension.AfterBodyCatalogInit;

            AfterBodyCatalogDelegate?.Invoke();
        }

        private static void ReplaceShaders()
        {
            // The four bundle materials that get the game's HGStandard shader are the same ones
            // the renderer infos in AddBandit2BodyDefHoshinoBanditSkin use.
            LoadMaterialsWithReplacedShader("RoR2/Base/Shaders/HGStandard.shader", "Assets/Skins/HoshinoBandit/Skin/matBody.mat", "Assets/Skins/HoshinoBandit/Skin/matShotgun.mat", "Assets/Skins/HoshinoBandit/Skin/matSkirt.mat", "Assets/Skins/HoshinoBandit/Skin/matHalo.mat");
        }

        private static void LoadMaterialsWithReplacedShader(string shaderPath, params string[] materialPaths)
        {
            // WaitForCompletion blocks until the Addressables load finishes, so the shader is
            // ready before the loop starts.
            Shader shader = Addressables.LoadAssetAsync<Shader>(shaderPath).WaitForCompletion();
            foreach (string materialPath in materialPaths)
            {
                // A path that is not in the bundle gives null here, and setting the shader on the
                // next line then throws; nothing catches that inside this method.
                Material mat = assetBundle.LoadAsset<Material>(materialPath);
                mat.shader = shader;
                materialsWithRoRShader.Add(mat);
            }
        }

        /// <summary>
        /// Sets up the dynamic-bone side of the skin. BeforeStart installs the apply hook,
        /// AfterStart builds and registers the Modifications, and BeforeBodyCatalogInit subscribes
        /// the handler that hands the finished SkinDef to the manager.
        /// </summary>
        public class DynamicSkinExtension
        {
            private Modification DefHoshinoBandithalobaseModification;
            private Modification DefHoshinoBanditbackhair_01Modification;

            internal void BeforeStart()
            {
                // Gives the shared manager the plugin's logger before the hook that calls into it
                // is installed.
                _DynamicSkinManager.InstanceLogger = Instance.Logger;

                // Replaces SkinDef.ApplyAsync with the manager's SkinDefApply. That method
                // receives the original method as its first argument, followed by the instance and
                // the four ApplyAsync parameters.
                Hook SkinDefApplyHook = new Hook(typeof(SkinDef).GetMethod(nameof(SkinDef.ApplyAsync)),
                                                 (Func<Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, System.Collections.IEnumerator>, SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, System.Collections.IEnumerator>)_DynamicSkinManager.SkinDefApply);
                SkinDefApplyHook.Apply();

            }

            internal void AfterStart()
            {
                // Order matters: the dynamic-bone data is assigned onto the Modification objects
                // created here, and only then are the objects registered.
                InitializeModifications();

                InitializeDynamicBones();

                AddModificationsToList();
            }

            internal void BeforeBodyCatalogInit()
            {
                // Subscribed before AddBandit2BodyDefHoshinoBanditSkin raises the event, so the
                // new skin reaches the manager.
                Bandit2BodyDefHoshinoBanditSkinAddedEvent += onSkinAdded;
            }

            internal void AfterBodyCatalogInit()
            {
            }

            private void InitializeModifications()
            {
                // The skin token and number given here are passed again with the same object in
                // AddModificationsToList.
                DefHoshinoBandithalobaseModification = new Modification("halobase.prefab", "head", "Bandit2Body", "JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", 24, true, assetBundle);

                DefHoshinoBanditbackhair_01Modification = new Modification("backhair_01.prefab", "head", "Bandit2Body", "JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", 27, true, assetBundle);
            }

            private void InitializeDynamicBones()
            {
                // The data is passed positionally. Its colliders are placed on the head, chest and
                // stomach bones of the body.
                DefHoshinoBandithalobaseModification.dynamicBoneData = new DynamicBoneData(
                    "halobase",
                    0.55f,
                    null,
                    0.5f,
                    null,
                    0.2f,
                    null,
                    0.0f,
                    null,
                    0.0f,
                    null,
                    0.0f,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    new Vector3(0.0f, 0.0f, 0.0f),
                    new Vector3(0.0f, 0.0f, 0.0f),
                    new List<DynamicBoneColliderData>
                    {
                        new DynamicBoneColliderData("head", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.0f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.21f, 0.0f),
                        new DynamicBoneColliderData("chest", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.0f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.17f, 1.02f),
                        new DynamicBoneColliderData("stomach", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, -0.08f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.18f, 0.31f),
                    },
                    new List<string> { },
                    DynamicBone.FreezeAxis.None,
                    120.0f);

                // Uses the same colliders as the halo, listed in a different order, plus two on
                // the upper arms; the final argument is 45 here against 120 for the halo.
                DefHoshinoBanditbackhair_01Modification.dynamicBoneData = new DynamicBoneData(
                    "backhair_01",
                    0.421f,
                    null,
                    0.12f,
                    null,
                    0.71f,
                    null,
                    0.0f,
                    null,
                    0.03f,
                    null,
                    0.0f,
                    new Vector3(0.0f, 0.0f, 0.0f),
                    new Vector3(0.0f, -0.01f, 0.0f),
                    new Vector3(0.0f, 0.0f, 0.0f),
                    new List<DynamicBoneColliderData>
                    {
                        new DynamicBoneColliderData("stomach", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, -0.08f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.18f, 0.31f),
                        new DynamicBoneColliderData("chest", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.0f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.17f, 1.02f),
                        new DynamicBoneColliderData("head", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.0f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.21f, 0.0f),
                        new DynamicBoneColliderData("upper_arm.l", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.13f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.12f, 0.0f),
                        new DynamicBoneColliderData("upper_arm.r", DynamicBoneCollider.Direction.Y, new Vector3(0.0f, 0.13f, 0.0f), DynamicBoneCollider.Bound.Outside, 0.12f, 0.0f)
                    },
                    new List<string> { },
                    DynamicBone.FreezeAxis.None,
                    45.0f);
            }

            private void AddModificationsToList()
            {
                // Registers each Modification under the skin's name token with the same number
                // given to its constructor, 24 for the halo and 27 for the back hair.
                _DynamicSkinManager.AddModification("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", 24, DefHoshinoBandithalobaseModification);
                _DynamicSkinManager.AddModification("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", 27, DefHoshinoBanditbackhair_01Modification);
            }

            private static void onSkinAdded(object sender, SkinAddedArgs e)
            {
                // Passes the newly built SkinDef to the manager so its registered Modifications
                // can be matched to it.
                _DynamicSkinManager.AddSkinDef(e.skinDef);
            }
        }

        /// <summary>
        /// Built by a static initializer, so it exists before Awake and Start call into it.
        /// </summary>
        private static DynamicSkinExtension _DynamicSkinExtension = new DynamicSkinExtension();

        /// <summary>
        /// Raised once per successful skin build, by Bandit2BodyDefHoshinoBanditSkinAdded.
        /// </summary>
        private static event EventHandler<SkinAddedArgs> Bandit2BodyDefHoshinoBanditSkinAddedEvent;

        public class SkinAddedArgs : EventArgs
        {
            /// <summary>
            /// Get-only properties, assigned once in the constructor.
            /// </summary>
            public SkinDef skinDef { get; }
            public GameObject bodyPrefab { get; }

            public SkinAddedArgs(SkinDef newSkinDef, GameObject newGameObject)
            {
                skinDef = newSkinDef;
                bodyPrefab = newGameObject;
            }
        }

        private static void LanguageLoadStrings(Action<Language> orig, Language self)
        {
            // The original loader runs first, and the token is then set on the same Language
            // object.
            orig(self);
            // This is the name token assigned to skin.nameToken and used as the Modification key.
            self.SetStringByToken("JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME", "Hoshino");
        }

        /// <summary>
        /// The order is fixed: subscribe to the event, build and append the skin (which raises the
        /// event), then run the empty after-hook.
        /// </summary>
        private static void BodyCatalogInit()
        {
            BeforeBodyCatalogInit();
            AddBandit2BodyDefHoshinoBanditSkin();
            AfterBodyCatalogInit();
        }

        private static void Bandit2BodyDefHoshinoBanditSkinAdded(SkinDef skinDef, GameObject bodyPrefab)
        {
            // Invoked without a null check; BeforeBodyCatalogInit has already added a subscriber
            // by the time this is reached.
            Bandit2BodyDefHoshinoBanditSkinAddedEvent(Instance, new SkinAddedArgs(skinDef, bodyPrefab));
        }


        /// <summary>
        /// Shared by the extension's hook, its Modification registration and the skin-added
        /// handler.
        /// </summary>
        private static DynamicSkinManager _DynamicSkinManager = new DynamicSkinManager();

        private static void AddBandit2BodyDefHoshinoBanditSkin()
        {
            string validBodyName = "Bandit2Body";
            string skinName = "DefHoshinoBandit";

            try
            {
                // Before anything else, make sure that the body exists (i.e. the game version has not changed to something not support) to avoid all issues
                GameObject bodyPrefab = BodyCatalog.FindBodyPrefab(validBodyName);
                // Each missing piece of the body logs a warning and returns before a SkinDef is
                // created.
                if (!bodyPrefab)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + skinName + "\" skin because \"" + validBodyName + "\" doesn't exist");
                    return;
                }

                ModelLocator modelLocator = bodyPrefab.GetComponent<ModelLocator>();
                if (!modelLocator)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + skinName + "\" skin to \"" + validBodyName + "\" because it doesn't have \"ModelLocator\" component");
                    return;
                }

                // Reading modelTransform.gameObject throws if modelTransform is null; the general
                // catch at the end logs that.
                var model = modelLocator.modelTransform.gameObject;
                var skinController = model ? model.GetComponent<ModelSkinController>() : null;
                if (!skinController)
                {
                    InstanceLogger.LogWarning("Failed to add \"" + skinName + "\" skin to \"" + validBodyName + "\" because it doesn't have \"ModelSkinController\" component");
                    return;
                }

                // Passing true includes inactive children, so meshes that are disabled at this
                // point can still be found by name.
                var renderers = model.GetComponentsInChildren<Renderer>(true);
                var lights = model.GetComponentsInChildren<Light>(true);

                // The parameters object is linked to the skin at once; the lambdas below fill it
                // in place.
                SkinDef skin = ScriptableObject.CreateInstance<SkinDef>();
                SkinDefParams skinParams = ScriptableObject.CreateInstance<SkinDefParams>();
                skin.skinDefParams = skinParams;

                TryCatchThrow("Icon", () =>
                {
                    skin.icon = assetBundle.LoadAsset<Sprite>("Assets\\SkinMods\\HoshinoBandit\\Icons\\DefHoshinoBanditIcon.png");
                });
                skin.name = skinName;
                skin.nameToken = "JALLANOR_SKIN_DEFHOSHINOBANDIT_NAME";
                skin.rootObject = model;
                TryCatchThrow("Base Skins", () =>
                {
                    // Takes the body's first existing skin as the base. An empty skins array
                    // throws here, and the failure is reported under "Base Skins".
                    skin.baseSkins = new[] {
                    skinController.skins[0]
                };
                });
                TryCatchThrow("Unlockable Name", () =>
                {
                    skin.unlockableDef = null;
                });
                TryCatchThrow("Game Object Activations", () =>
                {
                    // Hides the hat and arms meshes and keeps the accessories mesh active, because
                    // that renderer receives the skirt mesh and material below.
                    skinParams.gameObjectActivations = new[] {
                    new SkinDefParams.GameObjectActivation { gameObject = renderers.First(r => r.name == "Bandit2HatMesh").gameObject, shouldActivate = false },
                    new SkinDefParams.GameObjectActivation { gameObject = renderers.First(r => r.name == "Bandit2ArmsMesh").gameObject, shouldActivate = false },
                    new SkinDefParams.GameObjectActivation { gameObject = renderers.First(r => r.name == "Bandit2AccessoriesMesh").gameObject, shouldActivate = true }
                };
                });
                TryCatchThrow("Renderer Infos", () =>
                {
                    // First throws when a renderer name is missing, which becomes a FieldException
                    // labelled "Renderer Infos". matBody serves both the body and the pistol, and
                    // the halo material goes on the coat renderer with overlays ignored.
                    skinParams.rendererInfos = new[] {
                    new CharacterModel.RendererInfo { defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/matBody.mat"), defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On, ignoreOverlays = false, renderer = renderers.First(r => r.name == "Bandit2BodyMesh") },
                    new CharacterModel.RendererInfo { defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/matShotgun.mat"), defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On, ignoreOverlays = false, renderer = renderers.First(r => r.name == "BanditShotgunMesh") },
                    new CharacterModel.RendererInfo { defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/matBody.mat"), defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On, ignoreOverlays = false, renderer = renderers.First(r => r.name == "BanditPistolMesh") },
                    new CharacterModel.RendererInfo { defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/matSkirt.mat"), defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On, ignoreOverlays = false, renderer = renderers.First(r => r.name == "Bandit2AccessoriesMesh") },
                    new CharacterModel.RendererInfo { defaultMaterial = assetBundle.LoadAsset<Material>("Assets/Skins/HoshinoBandit/Skin/matHalo.mat"), defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On, ignoreOverlays = true, renderer = renderers.First(r => r.name == "Bandit2CoatMesh") },
                };
                });

                TryCatchThrow("Mesh Replacements", () =>
                {
                    // Each mesh goes to the same renderer as its material above: the halo to the
                    // coat renderer and the skirt to the accessories renderer.
                    skinParams.meshReplacements = new[] {
                    new SkinDefParams.MeshReplacement { mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\HoshinoBandit\\Meshes\\HoshinoMesh.mesh"), renderer = renderers.First(r => r.name == "Bandit2BodyMesh") },
                     new SkinDefParams.MeshReplacement { mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\HoshinoBandit\\Meshes\\Hosino_Origninal_Weapon.mesh"), renderer = renderers.First(r => r.name == "BanditShotgunMesh") },
                     new SkinDefParams.MeshReplacement { mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\HoshinoBandit\\Meshes\\HoshinoPistolMesh.mesh"), renderer = renderers.First(r => r.name == "BanditPistolMesh") },
                     new SkinDefParams.MeshReplacement { mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\HoshinoBandit\\Meshes\\HoshinoMeshSkirt.mesh"), renderer = renderers.First(r => r.name == "Bandit2AccessoriesMesh") },
                     new SkinDefParams.MeshReplacement { mesh = assetBundle.LoadAsset<Mesh>("Assets\\SkinMods\\HoshinoBandit\\Meshes\\HoshinoMeshHalo.mesh"), renderer = renderers.First(r => r.name == "Bandit2CoatMesh") },
                };
                });

                TryCatchThrow("Light Infos", () =>
                {
                    // The light, minion and projectile lists are set to empty arrays rather than
                    // left null.
                    skinParams.lightReplacements = new CharacterModel.LightInfo[] { };
                });
                TryCatchThrow("Minion Skin Replacements", () =>
                {
                    skinParams.minionSkinReplacements = Array.Empty<SkinDefParams.MinionSkinReplacement>();
                });
                TryCatchThrow("Projectile Ghost Replacements", () =>
                {
                    skinParams.projectileGhostReplacements = Array.Empty<SkinDefParams.ProjectileGhostReplacement>();
                });

                // Appends only after every field has succeeded, so a failed build leaves the
                // body's skins untouched. For example, with 3 existing skins the array grows to 4
                // and the new skin takes index 3.
                Array.Resize(ref skinController.skins, skinController.skins.Length + 1);
                skinController.skins[skinController.skins.Length - 1] = skin;

                // Runs after the append, once the skin has its place in the controller's array.
                MwSkinEvents.Init(skin);
                        
                // Raising the event here is what reaches onSkinAdded and registers the skin with
                // the dynamic-skin manager.
                Bandit2BodyDefHoshinoBanditSkinAdded(skin, bodyPrefab);
            }
            catch (FieldException ex)
            {
                // Message holds the field label passed to TryCatchThrow, and the inner exception
                // holds the original error.
                InstanceLogger.LogWarning("Failed to add \"" + skinName + "\" skin to \"" + validBodyName + "\"");
                InstanceLogger.LogWarning("Field causing issue: " + ex.Message);
                InstanceLogger.LogError(ex.InnerException);
            }
            catch (Exception ex)
            {
                // Catches failures outside any labelled field, such as a null modelTransform.
                InstanceLogger.LogWarning("Failed to add \"" + skinName + "\" skin to \"" + validBodyName + "\"");
                InstanceLogger.LogError(ex);
            }
        }

        private static void TryCatchThrow(string message, Action action)
        {
            try
            {
                // A null action does nothing; any exception thrown by the action is rethrown
                // wrapped with the label.
                action?.Invoke();
            }
            catch (Exception ex)
            {
                throw new FieldException(message, ex);
            }
        }

        /// <summary>
        /// Adds T only when obj has none, so repeated calls still leave at most the one component
        /// they add.
        /// </summary>
        private static void TryAddComponent<T>(GameObject obj) where T : Component
        {
            if (!obj.GetComponent<T>())
                obj.AddComponent<T>();
        }
    }

    /// <summary>
    /// A component holding a single public counter that starts at zero.
    /// </summary>
    public class HoshinoController : MonoBehaviour
    {
        public int consecutiveShrineFails = 0;
    }
}
