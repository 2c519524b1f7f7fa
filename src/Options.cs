/*
 * Provides a voice-volume setting. Init binds a float config entry and, when the Risk of Options
 * plugin is loaded, adds a slider for it. The value is sent to the Wwise sound engine as an RTPC
 * after loading finishes and on every change.
 */
using BepInEx.Configuration;
using UnityEngine;
using RiskOfOptions;
using RiskOfOptions.Options;
using RiskOfOptions.OptionConfigs;

using BepInEx;
using BepInEx.Logging;

using MonoMod.RuntimeDetour;
using RoR2;
using Unity;
using UnityEngine.Events;
using BepInEx.Bootstrap;

namespace HoshinoBandit
{
	public class Options
	{
		private static bool? _rooEnabled;
		/// <summary>
		/// Checks the loaded plugin list once and caches the result in _rooEnabled, so later reads
		/// skip the lookup.
		/// </summary>
		public static bool rooEnabled
		{
			get
			{
				if (_rooEnabled == null)
				{
					_rooEnabled = BepInEx.Bootstrap.Chainloader.PluginInfos.ContainsKey("com.rune580.riskofoptions");
				}
				return (bool)_rooEnabled;
			}
		}

		public static void Init()
		{
			hoshinoVoiceVolume = HoshinoBanditPlugin.config.Bind<float>("Sound", "Hoshino Voice Volume", 1f, "How loud Hoshino's voice is relative to other sound effects.");
			hoshinoVoiceVolume.SettingChanged += (obj, args) => HoshinoVoiceVolumeSettingChanged();

			if (rooEnabled)
			{
				RoOInit();
			}
		}

		public static ConfigEntry<float> hoshinoVoiceVolume { get; set; }
		
		public static void OnLoadFinished()
		{
			HoshinoVoiceVolumeSettingChanged();
		}

		private static void HoshinoVoiceVolumeSettingChanged()
		{
			// Sends the config value multiplied by 50. The slider's 0 to 2 range becomes 0 to 100,
			// and the default of 1 becomes 50.
			AkSoundEngine.SetRTPCValue("HoshinoVoiceVolume", hoshinoVoiceVolume.Value * 50f);
		}

		private static void RoOInit()
		{
			ModSettingsManager.AddOption(new StepSliderOption(hoshinoVoiceVolume, new StepSliderConfig
			{
				min = 0f,
				max = 2f,
				increment = 0.01f
			}));
			ModSettingsManager.SetModDescription("Config options relating to the Hoshino Bandit skin mod.");
			ModSettingsManager.SetModIcon(HoshinoBanditPlugin.assetBundle.LoadAsset<Sprite>("Assets\\SkinMods\\HoshinoBandit\\Icons\\DefHoshinoBanditIcon.png"));
		}
	}
}
