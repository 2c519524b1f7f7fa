// Stand-in for the game: its skin, body, catalog, language and loading types, the DynamicBone asset's data and the Wwise sound engine calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace RoR2
{
    public class SkinDef : ScriptableObject
    {
        public Sprite icon;
        public string nameToken;
        public GameObject rootObject;
        public SkinDef[] baseSkins = new SkinDef[0];
        public UnlockableDef unlockableDef;
        public SkinDefParams skinDefParams;

        /// <summary>Applies the base skins, then this skin's activations, materials and meshes.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator ApplyAsync(GameObject model, List<AssetReferenceT<Material>> loadedMaterials, List<AssetReferenceT<Mesh>> loadedMeshes, int asyncLoadPriority)
        {
            // Everything is applied at once and nothing is yielded, whereas the game's ApplyAsync
            // loads materials and meshes asynchronously and yields while it waits.
            Apply(model);
            yield break;
        }

        private void Apply(GameObject model)
        {
            foreach (SkinDef baseSkin in baseSkins)
                baseSkin.Apply(model);
            foreach (SkinDefParams.GameObjectActivation activation in skinDefParams.gameObjectActivations)
                activation.gameObject.SetActive(activation.shouldActivate);
            foreach (CharacterModel.RendererInfo rendererInfo in skinDefParams.rendererInfos)
                rendererInfo.renderer.sharedMaterial = rendererInfo.defaultMaterial;
            foreach (SkinDefParams.MeshReplacement meshReplacement in skinDefParams.meshReplacements)
                meshReplacement.renderer.sharedMesh = meshReplacement.mesh;
        }
    }

    public class SkinDefParams : ScriptableObject
    {
        public GameObjectActivation[] gameObjectActivations = new GameObjectActivation[0];
        public CharacterModel.RendererInfo[] rendererInfos = new CharacterModel.RendererInfo[0];
        public MeshReplacement[] meshReplacements = new MeshReplacement[0];
        public CharacterModel.LightInfo[] lightReplacements;
        public MinionSkinReplacement[] minionSkinReplacements;
        public ProjectileGhostReplacement[] projectileGhostReplacements;

        public struct GameObjectActivation
        {
            public GameObject gameObject;
            public bool shouldActivate;
        }

        public struct MeshReplacement
        {
            public Renderer renderer;
            public Mesh mesh;
        }

        public struct MinionSkinReplacement { }

        public struct ProjectileGhostReplacement { }
    }

    public class CharacterModel : MonoBehaviour
    {
        public struct RendererInfo
        {
            public Renderer renderer;
            public Material defaultMaterial;
            public UnityEngine.Rendering.ShadowCastingMode defaultShadowCastingMode;
            public bool ignoreOverlays;
        }

        public struct LightInfo { }
    }

    public class ModelSkinController : MonoBehaviour
    {
        public SkinDef[] skins = new SkinDef[0];
        public int currentSkinIndex;

        public void ApplySkin(int skinIndex)
        {
            currentSkinIndex = skinIndex;
            IEnumerator applying = skins[skinIndex].ApplyAsync(gameObject, new List<AssetReferenceT<Material>>(), new List<AssetReferenceT<Mesh>>(), 0);
            while (applying.MoveNext()) { }
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelTransform;
    }

    public class CharacterBody : MonoBehaviour
    {
        public HealthComponent healthComponent;
    }

    public class HealthComponent : MonoBehaviour
    {
        public float fullCombinedHealth;
    }

    public class DamageReport { }

    public class UnlockableDef : ScriptableObject { }

    public class ResourceAvailability
    {
        private Action onAvailable;
        private bool available;

        public void CallWhenAvailable(Action callback)
        {
            if (available)
                callback();
            else
                onAvailable += callback;
        }

        public void MakeAvailable()
        {
            if (available)
                return;
            available = true;
            onAvailable?.Invoke();
            onAvailable = null;
        }
    }

    public static class BodyCatalog
    {
        private static GameObject[] bodyPrefabs = new GameObject[0];

        public static readonly ResourceAvailability availability = new ResourceAvailability();

        public static GameObject FindBodyPrefab(string bodyName)
        {
            return bodyPrefabs.FirstOrDefault(prefab => prefab.name == bodyName);
        }

        /// <summary>The host's catalog load: the first call makes the catalog available.</summary>
        public static void SetBodyPrefabs(GameObject[] newBodyPrefabs)
        {
            bodyPrefabs = newBodyPrefabs;
            availability.MakeAvailable();
        }
    }

    public class Language
    {
        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        /// <summary>The game's loader: the string table starts afresh.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadStrings()
        {
            strings.Clear();
        }

        public void SetStringByToken(string token, string localizedString)
        {
            strings[token] = localizedString;
        }

        public string GetLocalizedStringByToken(string token)
        {
            return strings.TryGetValue(token, out string localized) ? localized : token;
        }
    }

    public static class RoR2Application
    {
        public static Action onLoadFinished;
    }
}

public class DynamicBone : MonoBehaviour
{
    public enum FreezeAxis { None, X, Y, Z }

    public Transform m_Root;
    public float m_UpdateRate;
    public float m_Damping;
    public AnimationCurve m_DampingDistrib;
    public float m_Elasticity;
    public AnimationCurve m_ElasticityDistrib;
    public float m_Stiffness;
    public AnimationCurve m_StiffnessDistrib;
    public float m_Inert;
    public AnimationCurve m_InertDistrib;
    public float m_Radius;
    public AnimationCurve m_RadiusDistrib;
    public float m_EndLength;
    public Vector3 m_EndOffset;
    public Vector3 m_Gravity;
    public Vector3 m_Force;
    public List<DynamicBoneCollider> m_Colliders;
    public List<Transform> m_Exclusions;
    public FreezeAxis m_FreezeAxis;
}

public class DynamicBoneCollider : MonoBehaviour
{
    public enum Direction { X, Y, Z }

    public enum Bound { Outside, Inside }

    public Direction m_Direction;
    public Vector3 m_Center;
    public Bound m_Bound;
    public float m_Radius;
    public float m_Height;
}

/// <summary>Records what is sent to Wwise.</summary>
public static class AkSoundEngine
{
    public static readonly Dictionary<string, float> rtpcValues = new Dictionary<string, float>();
    public static readonly List<KeyValuePair<string, GameObject>> postedEvents = new List<KeyValuePair<string, GameObject>>();

    /// <summary>
    /// Only records the value, unlike Wwise, where the call sets the parameter in the sound engine
    /// and returns an AKRESULT.
    /// </summary>
    public static void SetRTPCValue(string name, float value)
    {
        rtpcValues[name] = value;
    }

    /// <summary>
    /// Only records the event and returns nothing, unlike Wwise, whose PostEvent starts playback on
    /// the game object and returns a playing ID.
    /// </summary>
    public static void PostEvent(string eventName, GameObject gameObject)
    {
        postedEvents.Add(new KeyValuePair<string, GameObject>(eventName, gameObject));
    }
}
