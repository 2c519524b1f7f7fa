// Stand-in for the MwSkinAdditions mod: skin event subscriptions, voice lines gated by their voice groups, and face expressions by layer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RoR2;
using UnityEngine;

namespace MwSkinAdditions
{
    public class VoiceInfo
    {
        public string eventName;
        public float approxDuration;

        public VoiceInfo(string eventName, float approxDuration)
        {
            this.eventName = eventName;
            this.approxDuration = approxDuration;
        }
    }

    public class VoiceArray
    {
        public VoiceInfo[] voiceLines;

        public VoiceArray(params VoiceInfo[] voiceLines) { this.voiceLines = voiceLines; }
    }

    /// <summary>Arrays that share a wait: after one of their lines plays, none plays until the line's duration plus a random wait between the two numbers has passed.</summary>
    public class VoiceGroup
    {
        public VoiceArray[] voiceArrays;
        public float minWait;
        public float maxWait;

        public VoiceGroup(VoiceArray[] voiceArrays, float minWait, float maxWait)
        {
            this.voiceArrays = voiceArrays;
            this.minWait = minWait;
            this.maxWait = maxWait;
        }
    }

    public static class MwUtils
    {
        private static readonly System.Random random = new System.Random();

        public static T RandomChoice<T>(T[] choices) { return choices[random.Next(choices.Length)]; }

        internal static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public class EventSubOptions
    {
        public bool useAnimations;
        public BlendShapeAnimation[] blinkAnimations;
        public VoiceGroup[] voiceGroups;
    }

    public class BlendShapeAnimation
    {
        public string rendererName;
        public string blendShape;
        public int layer;
        public int priority;
        public float fadeIn;
        public float duration;
        public float fadeOut;
        public bool overrideBlink;

        public BlendShapeAnimation(string rendererName, string blendShape, int layer, int priority, float fadeIn, float duration, float fadeOut, bool overrideBlink)
        {
            this.rendererName = rendererName;
            this.blendShape = blendShape;
            this.layer = layer;
            this.priority = priority;
            this.fadeIn = fadeIn;
            this.duration = duration;
            this.fadeOut = fadeOut;
            this.overrideBlink = overrideBlink;
        }
    }

    public class BlinkBlendShapeAnimation : BlendShapeAnimation
    {
        public BlinkBlendShapeAnimation(string rendererName, string blendShape, int layer, int priority, float fadeIn, float duration, float fadeOut, bool overrideBlink)
            : base(rendererName, blendShape, layer, priority, fadeIn, duration, fadeOut, overrideBlink) { }
    }

    public class EventSub
    {
        private static readonly List<EventSub> registered = new List<EventSub>();

        private readonly SkinDef skinDef;
        private readonly EventSubOptions options;

        public EventSub(SkinDef skinDef, EventSubOptions options)
        {
            this.skinDef = skinDef;
            this.options = options;
        }

        // Raised by name from Raise.
#pragma warning disable CS0067
        public event Action<GameObject, DamageReport> TakeDamage;
        public event Action<GameObject, float> Heal;
        public event Action<GameObject> Death, TeleporterStart, DefeatBossGroup, TeleporterEnd, LeavePod, Idle, UseEquipment, UseSpecial, UseUtility,
            UseSecondary, UsePrimary, LeaveStage, Jump, ShrineSuccess, ShrineFailure, SkinAppliedLobby;
#pragma warning restore CS0067

        public void Init()
        {
            registered.Add(this);
        }

        /// <summary>The game's side: raises the named event for each registered skin the body wears.</summary>
        public static void Raise(GameObject body, string eventName, params object[] args)
        {
            ModelSkinController skinController = body.GetComponent<ModelLocator>()?.modelTransform.GetComponent<ModelSkinController>();
            foreach (EventSub eventSub in registered.Where(e => skinController && skinController.skins[skinController.currentSkinIndex] == e.skinDef))
            {
                if (!body.GetComponent<VoiceController>())
                    body.AddComponent<VoiceController>().voiceGroups = eventSub.options.voiceGroups;
                if (eventSub.options.useAnimations && !body.GetComponent<ExpressionController>())
                    body.AddComponent<ExpressionController>().blinkAnimations = eventSub.options.blinkAnimations;
                Delegate handlers = (Delegate)typeof(EventSub).GetField(eventName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(eventSub);
                handlers?.DynamicInvoke(new object[] { body }.Concat(args).ToArray());
            }
        }
    }

    public class VoiceController : MonoBehaviour
    {
        public VoiceGroup[] voiceGroups;

        private readonly Dictionary<VoiceGroup, float> readyTimes = new Dictionary<VoiceGroup, float>();
        private readonly Dictionary<VoiceArray, VoiceInfo> lastLines = new Dictionary<VoiceArray, VoiceInfo>();

        public void TryPlayRandomSoundServer(VoiceArray voiceArray, GameObject body)
        {
            TryPlay(voiceArray, MwUtils.RandomChoice(voiceArray.voiceLines), body);
        }

        /// <summary>Plays with probability chance, never the line this array played last.</summary>
        public void TryPlayRandomUniqueSoundServer(VoiceArray voiceArray, GameObject body, float chance = 1f)
        {
            if (MwUtils.Range(0f, 1f) >= chance)
                return;
            lastLines.TryGetValue(voiceArray, out VoiceInfo lastLine);
            TryPlay(voiceArray, MwUtils.RandomChoice(voiceArray.voiceLines.Where(line => line != lastLine || voiceArray.voiceLines.Length == 1).ToArray()), body);
        }

        private void TryPlay(VoiceArray voiceArray, VoiceInfo line, GameObject body)
        {
            VoiceGroup group = voiceGroups?.FirstOrDefault(g => g.voiceArrays.Contains(voiceArray));
            if (group != null)
            {
                if (readyTimes.TryGetValue(group, out float readyTime) && Time.time < readyTime)
                    return;
                readyTimes[group] = Time.time + line.approxDuration + MwUtils.Range(group.minWait, group.maxWait);
            }
            lastLines[voiceArray] = line;
            PlaySound(line, body);
        }

        public static void PlaySound(VoiceInfo line, GameObject body)
        {
            AkSoundEngine.PostEvent(line.eventName, body);
        }
    }

    public class ExpressionController : MonoBehaviour
    {
        public BlendShapeAnimation[] blinkAnimations;

        /// <summary>The animation each layer started last.</summary>
        public readonly Dictionary<int, BlendShapeAnimation> layers = new Dictionary<int, BlendShapeAnimation>();
        private readonly Dictionary<int, float> startTimes = new Dictionary<int, float>();

        /// <summary>Refused while the layer still plays an animation of higher priority.</summary>
        public void TryPlayAnimation(BlendShapeAnimation animation)
        {
            if (layers.TryGetValue(animation.layer, out BlendShapeAnimation playing) && playing.priority > animation.priority
                && Time.time < startTimes[animation.layer] + playing.fadeIn + playing.duration + playing.fadeOut)
                return;
            layers[animation.layer] = animation;
            startTimes[animation.layer] = Time.time;
        }
    }
}
