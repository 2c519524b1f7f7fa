// Stand-in for the Risk of Options mod: records what its settings screen shows for this plug-in.
using System.Collections.Generic;
using BepInEx.Configuration;
using RiskOfOptions.OptionConfigs;
using RiskOfOptions.Options;
using UnityEngine;

namespace RiskOfOptions
{
    public static class ModSettingsManager
    {
        public static readonly List<BaseOption> options = new List<BaseOption>();
        public static string description;
        public static Sprite icon;

        public static void AddOption(BaseOption option) { options.Add(option); }

        public static void SetModDescription(string newDescription) { description = newDescription; }

        public static void SetModIcon(Sprite newIcon) { icon = newIcon; }
    }
}

namespace RiskOfOptions.Options
{
    public abstract class BaseOption { }

    public class StepSliderOption : BaseOption
    {
        public readonly ConfigEntry<float> configEntry;
        public readonly StepSliderConfig config;

        public StepSliderOption(ConfigEntry<float> configEntry, StepSliderConfig config)
        {
            this.configEntry = configEntry;
            this.config = config;
        }
    }
}

namespace RiskOfOptions.OptionConfigs
{
    public class StepSliderConfig
    {
        public float min;
        public float max;
        public float increment;
    }
}
