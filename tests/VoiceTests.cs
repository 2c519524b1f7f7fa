/*
 * Raises game events on test bodies through Host.Raise and checks which voice event names play, if
 * any. Wearer bodies have the outfit selected, and a plain BuildBody body serves as the control.
 * The constructor advances the static Time.time by 1000 before every test, because xUnit builds a
 * new instance for each test. This lets cooldowns and delays left by earlier tests expire.
 */
using System.Linq;
using HoshinoBandit;
using MwSkinAdditions;
using RoR2;
using UnityEngine;
using Xunit;

[Collection("Plugin")]
public class VoiceTests
{
    private readonly PluginFixture fixture;

    public VoiceTests(PluginFixture fixture)
    {
        this.fixture = fixture;
        Time.time += 1000f;
    }

    private static string[] Lines(VoiceArray voiceArray)
    {
        // Only event names are compared, so the tests accept any line from a group without
        // depending on which one is picked.
        return voiceArray.voiceLines.Select(line => line.eventName).ToArray();
    }

    [Fact]
    public void DeathAndTeleporterEventsSpeakAndSetTheFaceOnlyOnTheOutfit()
    {
        GameObject body = fixture.Wearer();
        Assert.Contains(Assert.Single(Host.Raise(body, "Death")), Lines(MwSkinEvents.death));
        Host.Raise(body, "TakeDamage", new DamageReport());
        // The damage report sets expression layers 0, 2 and 3 to these blend shapes.
        Assert.Equal(new[] { "f-confused", "m-angry", "h-hide" }, new[] { 0, 2, 3 }.Select(layer => body.GetComponent<ExpressionController>().layers[layer].blendShape));

        Assert.Contains(Assert.Single(Host.Raise(body, "TeleporterStart")), Lines(MwSkinEvents.startTP));
        // A boss defeat right after the teleporter line is silent. The same event 12.2 seconds
        // later speaks.
        Assert.Empty(Host.Raise(body, "DefeatBossGroup"));
        Time.time += 2.2f + 10f;
        Assert.Contains(Assert.Single(Host.Raise(body, "DefeatBossGroup")), Lines(MwSkinEvents.defeatTPBoss));

        // A fresh body without the outfit selected neither speaks nor gains an
        // ExpressionController.
        GameObject other = Host.BuildBody(Host.RendererNames);
        Assert.Empty(Host.Raise(other, "Death"));
        Assert.Null(other.GetComponent<ExpressionController>());
    }

    [Fact]
    public void OnlyAHealOfHalfTheFullHealthSpeaks()
    {
        GameObject body = fixture.Wearer();
        // 299 is silent and 300 speaks, so for the host's body the threshold lies at 300.
        Assert.Empty(Host.Raise(body, "Heal", 299f));
        Assert.Equal(new[] { "Play_Hoshino_HeavyHeal_1" }, Host.Raise(body, "Heal", 300f));
    }

    [Fact]
    public void EveryFifthShrineFailureInARowSpeaks()
    {
        GameObject body = fixture.Wearer();
        // Raises the failure the given number of times and concatenates any lines spoken.
        string[] Fail(int times) => Enumerable.Range(0, times).SelectMany(i => Host.Raise(body, "ShrineFailure")).ToArray();
        // Four failures are silent and the fifth speaks.
        Assert.Empty(Fail(4));
        Assert.Equal(new[] { "Play_Hoshino_LetsGoGambling_1" }, Fail(1));

        // The time skip clears the cooldown. Two failures and then a success must reset the
        // streak: four more failures stay silent and only the fifth speaks. Without the reset, the
        // streak of 2 + 4 = 6 would already have passed 5.
        Time.time += 100f;
        Fail(2);
        Host.Raise(body, "ShrineSuccess");
        Assert.Empty(Fail(4));
        Assert.Single(Fail(1));
    }

    [Fact]
    public void ALobbyLineWaitsForTheLastOneToEnd()
    {
        GameObject body = fixture.Wearer();
        string line = Assert.Single(Host.Raise(body, "SkinAppliedLobby"));
        // After the line's approxDuration plus 0.4 seconds the lobby event is still silent, and
        // after another 0.2 seconds it speaks. The wait therefore ends between duration + 0.4 and
        // duration + 0.6.
        Time.time += MwSkinEvents.skinSelect.voiceLines.Single(l => l.eventName == line).approxDuration + 0.4f;
        Assert.Empty(Host.Raise(body, "SkinAppliedLobby"));
        Time.time += 0.2f;
        Assert.Contains(Assert.Single(Host.Raise(body, "SkinAppliedLobby")), Lines(MwSkinEvents.skinSelect));
    }
}
