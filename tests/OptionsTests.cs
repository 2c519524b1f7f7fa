/*
 * Checks that the voice-volume config entry sets the HoshinoVoiceVolume RTPC on the sound engine
 * and is offered as a Risk of Options slider. The first test reads the state that the fixture's
 * plug-in load left behind. The second test removes Risk of Options from the chainloader and
 * clears a private static flag by reflection, then reruns Options.Init. Both tests put the volume
 * back to 1 and restore the removed state, because every class in the "Plugin" collection shares
 * the same loaded plug-in.
 */
using System.Reflection;
using BepInEx.Bootstrap;
using HoshinoBandit;
using RiskOfOptions;
using RiskOfOptions.Options;
using Xunit;

[Collection("Plugin")]
public class OptionsTests
{
    public OptionsTests(PluginFixture fixture) { }

    [Fact]
    public void TheVoiceVolumeSettingDrivesTheRtpcAndHasARiskOfOptionsSlider()
    {
        // The asserted points fit RTPC = value × 50: the default 1 gives 50, 1.5 gives 75, and 0.5
        // gives 25 in the next test.
        Assert.Equal(50f, AkSoundEngine.rtpcValues["HoshinoVoiceVolume"]);
        Options.hoshinoVoiceVolume.Value = 1.5f;
        Assert.Equal(75f, AkSoundEngine.rtpcValues["HoshinoVoiceVolume"]);
        // The volume is reset to 1 so that later tests in the shared collection start from the
        // default.
        Options.hoshinoVoiceVolume.Value = 1f;

        // Assert.Single also requires that the load registered exactly one option.
        StepSliderOption slider = Assert.IsType<StepSliderOption>(Assert.Single(ModSettingsManager.options));
        Assert.Same(Options.hoshinoVoiceVolume, slider.configEntry);
        Assert.Equal((0f, 2f, 0.01f), (slider.config.min, slider.config.max, slider.config.increment));
        Assert.Equal("Config options relating to the Hoshino Bandit skin mod.", ModSettingsManager.description);
        Assert.Equal("DefHoshinoBanditIcon", ModSettingsManager.icon.name);
    }

    [Fact]
    public void WithoutRiskOfOptionsTheSettingStillDrivesTheRtpc()
    {
        FieldInfo rooEnabled = typeof(Options).GetField("_rooEnabled", BindingFlags.NonPublic | BindingFlags.Static);
        Chainloader.PluginInfos.Remove("com.rune580.riskofoptions");
        // The flag is cleared here and set back to true in finally, so this test changes it only
        // for its own duration.
        rooEnabled.SetValue(null, null);
        try
        {
            Options.Init();
            Options.hoshinoVoiceVolume.Value = 0.5f;
            Assert.Equal(25f, AkSoundEngine.rtpcValues["HoshinoVoiceVolume"]);
            // There is still only the one option from the fixture load, so rerunning Init without
            // Risk of Options added no second slider.
            Assert.Single(ModSettingsManager.options);
        }
        finally
        {
            Options.hoshinoVoiceVolume.Value = 1f;
            Chainloader.PluginInfos["com.rune580.riskofoptions"] = new BepInEx.PluginInfo();
            rooEnabled.SetValue(null, true);
        }
    }
}
