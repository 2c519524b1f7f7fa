/*
 * Attaches extra prefabs, optionally driven by DynamicBone physics, to a character model after a
 * registered skin is applied, and destroys them when an unregistered skin is applied to the same
 * model. AddModification stores modifications per skin name token, ordered by index, and
 * AddSkinDef marks which SkinDef objects count as registered. SkinDefApply wraps the game's
 * ApplyAsync as a hook and steps the original to completion. It then either calls AddParts, which
 * finds bones with the depth-first FindBone and records every created object in the model's
 * appliedParts entry, or tears that entry down. Registrations must be in place before a skin is
 * applied; later ones only reach models without an entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using RoR2;


namespace RuneFoxMods.DynamicSkins
{
    /// <summary>
    /// Attaches the prefabs registered for a skin whenever that skin is applied to a model, and
    /// removes them again when another skin is applied.
    /// </summary>
    public class DynamicSkinManager
    {
        /// <summary>
        /// Must be assigned before any skin application fails, since the catch in SkinDefApply logs
        /// through it.
        /// </summary>
        public BepInEx.Logging.ManualLogSource InstanceLogger;

        /// <summary>
        /// The inner SortedDictionary keeps each skin's modifications in ascending index order,
        /// which is the order AddParts instantiates them; an index added twice keeps the later
        /// modification.
        /// </summary>
        private readonly Dictionary<string, SortedDictionary<int, Modification>> modifications = new Dictionary<string, SortedDictionary<int, Modification>>();
        /// <summary>
        /// Membership here decides whether an applied skin gains parts or loses them; adding the
        /// same SkinDef twice changes nothing, since only Contains reads the list.
        /// </summary>
        private readonly List<SkinDef> skinDefs = new List<SkinDef>();

        // The parts and colliders added to each model, so another skin can remove them.
        private readonly Dictionary<GameObject, List<UnityEngine.Object>> appliedParts = new Dictionary<GameObject, List<UnityEngine.Object>>();

        public void AddModification(string skinNameToken, int index, Modification modification)
        {
            if (!modifications.TryGetValue(skinNameToken, out SortedDictionary<int, Modification> skinModifications))
            {
                skinModifications = new SortedDictionary<int, Modification>();
                modifications[skinNameToken] = skinModifications;
            }
            skinModifications[index] = modification;
        }

        public void AddSkinDef(SkinDef skinDef)
        {
            skinDefs.Add(skinDef);
        }

        /// <summary>
        /// Runs the game's ApplyAsync to its end first, so the parts go on a model that already
        /// wears the skin; a failure here is logged and leaves the skin applied.
        /// </summary>
        public IEnumerator SkinDefApply(Func<SkinDef, GameObject, List<AssetReferenceT<Material>>, List<AssetReferenceT<Mesh>>, int, IEnumerator> orig, SkinDef self, GameObject model, List<AssetReferenceT<Material>> loadedMaterials, List<AssetReferenceT<Mesh>> loadedMeshes, int asyncLoadPriority)
        {
            // Every value the original yields is passed on, so whatever steps this enumerator sees
            // the same sequence before any parts are touched.
            IEnumerator applying = orig(self, model, loadedMaterials, loadedMeshes, asyncLoadPriority);
            while (applying.MoveNext())
                yield return applying.Current;

            try
            {
                bool hasParts = appliedParts.TryGetValue(model, out List<UnityEngine.Object> parts);
                if (skinDefs.Contains(self))
                {
                    // A model that already has an entry keeps its parts, so applying the same
                    // registered skin twice does not duplicate them.
                    if (!hasParts)
                    {
                        parts = new List<UnityEngine.Object>();
                        // The entry is stored before AddParts runs, so if AddParts throws midway,
                        // the objects already made stay listed and the next unregistered skin
                        // destroys them.
                        appliedParts[model] = parts;
                        AddParts(self, model, parts);
                    }
                }
                else if (hasParts)
                {
                    // Removing the entry lets a later registered skin build a fresh set; Destroy
                    // on a listed collider removes only that component from its bone.
                    appliedParts.Remove(model);
                    foreach (UnityEngine.Object part in parts)
                        UnityEngine.Object.Destroy(part);
                }
            }
            catch (Exception ex)
            {
                InstanceLogger.LogError(ex);
            }
        }

        private void AddParts(SkinDef skinDef, GameObject model, List<UnityEngine.Object> parts)
        {
            if (!modifications.TryGetValue(skinDef.nameToken, out SortedDictionary<int, Modification> skinModifications))
                return;

            foreach (Modification modification in skinModifications.Values)
            {
                // With worldPositionStays false, the prefab keeps its local position and rotation
                // relative to the bone; if no bone matches, FindBone returns null and the part is
                // created without a parent.
                GameObject part = UnityEngine.Object.Instantiate(modification.prefab, FindBone(model.transform, modification.parentName), false);
                part.name = modification.prefab.name;
                parts.Add(part);

                DynamicBoneData data = modification.dynamicBoneData;
                if (data == null)
                    continue;

                DynamicBone dynamicBone = part.AddComponent<DynamicBone>();
                // The root and exclusions are searched inside the part only, while colliders below
                // are searched across the whole model, so they can sit on body bones.
                dynamicBone.m_Root = FindBone(part.transform, data.root);
                dynamicBone.m_Damping = data.damping;
                dynamicBone.m_DampingDistrib = data.dampingDistrib;
                dynamicBone.m_Elasticity = data.elasticity;
                dynamicBone.m_ElasticityDistrib = data.elasticityDistrib;
                dynamicBone.m_Stiffness = data.stiffness;
                dynamicBone.m_StiffnessDistrib = data.stiffnessDistrib;
                dynamicBone.m_Inert = data.inert;
                dynamicBone.m_InertDistrib = data.inertDistrib;
                dynamicBone.m_Radius = data.radius;
                dynamicBone.m_RadiusDistrib = data.radiusDistrib;
                dynamicBone.m_EndLength = data.endLength;
                dynamicBone.m_EndOffset = data.endOffset;
                dynamicBone.m_Gravity = data.gravity;
                dynamicBone.m_Force = data.force;
                dynamicBone.m_Exclusions = data.exclusions.Select(exclusion => FindBone(part.transform, exclusion)).ToList();
                dynamicBone.m_FreezeAxis = data.freezeAxis;
                dynamicBone.m_UpdateRate = data.updateRate;

                dynamicBone.m_Colliders = new List<DynamicBoneCollider>();
                foreach (DynamicBoneColliderData colliderData in data.colliders)
                {
                    // A missing collider bone makes FindBone return null and .gameObject throw;
                    // SkinDefApply's catch logs it, and the parts made earlier stay in place.
                    DynamicBoneCollider collider = FindBone(model.transform, colliderData.bone).gameObject.AddComponent<DynamicBoneCollider>();
                    collider.m_Direction = colliderData.direction;
                    collider.m_Center = colliderData.center;
                    collider.m_Bound = colliderData.bound;
                    collider.m_Radius = colliderData.radius;
                    collider.m_Height = colliderData.height;
                    dynamicBone.m_Colliders.Add(collider);
                    // Colliders live on model bones outside the part, so destroying the part would
                    // not remove them; listing them here lets teardown reach them.
                    parts.Add(collider);
                }
            }
        }

        /// <summary>
        /// Searches depth-first, testing the node before its children, and the first match wins;
        /// from mdlBandit2, "head" is reached through stomach and then chest, and a name used twice
        /// resolves to the first one met in child order.
        /// </summary>
        private static Transform FindBone(Transform root, string boneName)
        {
            if (root.name == boneName)
                return root;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform found = FindBone(root.GetChild(i), boneName);
                if (found)
                    return found;
            }
            return null;
        }
    }

    public class Modification
    {
        public readonly GameObject prefab;
        public readonly string parentName;
        /// <summary>
        /// Set after construction; left null, AddParts attaches the prefab without a DynamicBone.
        /// </summary>
        public DynamicBoneData dynamicBoneData;

        public Modification(string prefabName, string parentName, string bodyName, string skinNameToken, int index, bool affectsBaseModel, AssetBundle assetBundle)
        {
            // LoadAsset returns null for a name not in the bundle, and Instantiate on a null
            // prefab then throws inside SkinDefApply's try.
            prefab = assetBundle.LoadAsset<GameObject>(prefabName);
            this.parentName = parentName;
        }
    }

    /// <summary>
    /// Each field is copied one to one onto the matching m_ field of the DynamicBone that AddParts
    /// adds; root and exclusions are bone names looked up inside the part.
    /// </summary>
    public class DynamicBoneData
    {
        public readonly string root;
        public readonly float damping;
        public readonly AnimationCurve dampingDistrib;
        public readonly float elasticity;
        public readonly AnimationCurve elasticityDistrib;
        public readonly float stiffness;
        public readonly AnimationCurve stiffnessDistrib;
        public readonly float inert;
        public readonly AnimationCurve inertDistrib;
        public readonly float radius;
        public readonly AnimationCurve radiusDistrib;
        public readonly float endLength;
        public readonly Vector3 endOffset;
        public readonly Vector3 gravity;
        public readonly Vector3 force;
        public readonly List<DynamicBoneColliderData> colliders;
        public readonly List<string> exclusions;
        public readonly DynamicBone.FreezeAxis freezeAxis;
        public readonly float updateRate;

        public DynamicBoneData(string root, float damping, AnimationCurve dampingDistrib, float elasticity, AnimationCurve elasticityDistrib,
            float stiffness, AnimationCurve stiffnessDistrib, float inert, AnimationCurve inertDistrib, float radius, AnimationCurve radiusDistrib,
            float endLength, Vector3 endOffset, Vector3 gravity, Vector3 force, List<DynamicBoneColliderData> colliders, List<string> exclusions,
            DynamicBone.FreezeAxis freezeAxis, float updateRate)
        {
            this.root = root;
            this.damping = damping;
            this.dampingDistrib = dampingDistrib;
            this.elasticity = elasticity;
            this.elasticityDistrib = elasticityDistrib;
            this.stiffness = stiffness;
            this.stiffnessDistrib = stiffnessDistrib;
            this.inert = inert;
            this.inertDistrib = inertDistrib;
            this.radius = radius;
            this.radiusDistrib = radiusDistrib;
            this.endLength = endLength;
            this.endOffset = endOffset;
            this.gravity = gravity;
            this.force = force;
            this.colliders = colliders;
            this.exclusions = exclusions;
            this.freezeAxis = freezeAxis;
            this.updateRate = updateRate;
        }
    }

    public class DynamicBoneColliderData
    {
        public readonly string bone;
        public readonly DynamicBoneCollider.Direction direction;
        public readonly Vector3 center;
        public readonly DynamicBoneCollider.Bound bound;
        public readonly float radius;
        public readonly float height;

        public DynamicBoneColliderData(string bone, DynamicBoneCollider.Direction direction, Vector3 center, DynamicBoneCollider.Bound bound, float radius, float height)
        {
            this.bone = bone;
            this.direction = direction;
            this.center = center;
            this.bound = bound;
            this.radius = radius;
            this.height = height;
        }
    }
}
