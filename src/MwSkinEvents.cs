/*
 * Connects a skin's game events to facial blend-shape animations and voice lines.
 * CreateVoiceGroups builds the voice-group table from the static VoiceArray fields. Init copies
 * that table into the subscriber options, so CreateVoiceGroups has to run first or the options
 * receive null. Init then attaches handlers to each event. Expression handlers look up the body's
 * ExpressionController, and voice handlers look up its VoiceController and play from the matching
 * array. The shrine handlers keep a consecutive-failure count on a HoshinoController component,
 * and the lobby handler limits itself with one static timestamp.
 */
using System;

using BepInEx;
using BepInEx.Configuration;
using MonoMod.RuntimeDetour;
using RoR2;
using Unity;
using UnityEngine;
using UnityEngine.Events;

namespace HoshinoBandit
{
	public static class MwSkinEvents
    {
		// Init, set events to modded expressions + voice lines
		public static MwSkinAdditions.VoiceGroup[] voiceGroups;

		/// <summary>
		/// Builds and initializes one event subscriber for the given SkinDef. Animations are
		/// enabled and a single blink animation on the body mesh is registered, with its numeric
		/// arguments passed straight to the BlinkBlendShapeAnimation constructor.
		/// </summary>
		public static void Init(SkinDef skinDef)
        {
            //	Body Expressions Begin
            MwSkinAdditions.EventSubOptions eventSubOptions = new MwSkinAdditions.EventSubOptions();
            eventSubOptions.useAnimations = true;
            eventSubOptions.blinkAnimations = new MwSkinAdditions.BlendShapeAnimation[]
            {
                    new MwSkinAdditions.BlinkBlendShapeAnimation("Bandit2BodyMesh", "e-blink", -1, 0, 0.1f, 0.0f, 0.1f, false),
            };

			eventSubOptions.voiceGroups = MwSkinEvents.voiceGroups;
			MwSkinAdditions.EventSub eventSub = new MwSkinAdditions.EventSub(skinDef, eventSubOptions);
            // The expression handlers are added before the voice handlers below. A multicast
            // delegate calls handlers in the order they were added, so on a hit or death the face
            // changes before a line is attempted.
            eventSub.TakeDamage += ExpressionOnHit;
            eventSub.Death += ExpressionOnDeath;
            //	Body Expressions End

			// Fix hurt/jump lines
            eventSub.TakeDamage += (body, damageReport) =>
            {
                // Each voice handler null-checks both the body and its VoiceController, so a body
                // without the controller is skipped without error. The optional third argument is
                // passed through to the VoiceController call: 0.5 here, 0.05 for primary, 0.1 for
                // jump and 0.8 for equipment. Handlers use either the Unique or the plain play
                // method, and that choice is the only other difference between them.
                body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.hurt, body, 0.5f);
            };
            eventSub.Death += body => 
            { 
                body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomSoundServer(MwSkinEvents.death, body);
            };
			eventSub.TeleporterStart += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomSoundServer(MwSkinEvents.startTP, body);
			};
			eventSub.DefeatBossGroup += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.defeatTPBoss, body);
			};
			eventSub.TeleporterEnd += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomSoundServer(MwSkinEvents.endTP, body);
			};
			eventSub.LeavePod += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomSoundServer(MwSkinEvents.leavePod, body);
			};
			eventSub.Idle += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.idle, body);
			};
			eventSub.UseEquipment += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.useEquipment, body, 0.8f);
			};
			eventSub.UseSpecial += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.useSpecial, body, 0.5f);
			};
			eventSub.UseUtility += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.useUtility, body, 0.5f);
			};
			eventSub.UseSecondary += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.useSecondary, body, 0.5f);
			};
			eventSub.UsePrimary += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.usePrimary, body, 0.05f);
			};
			eventSub.LeaveStage += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.leaveStage, body);
			};
			eventSub.Jump += body =>
			{
				body?.GetComponent<MwSkinAdditions.VoiceController>()?.TryPlayRandomUniqueSoundServer(MwSkinEvents.jump, body, 0.1f);
			};
			// Heal and the two shrine events use named methods because they need extra checks or
			// per-body state before deciding whether to speak.
			eventSub.Heal += HeavyHealLine;
			eventSub.ShrineSuccess += ShrineSuccessTrack;
			eventSub.ShrineFailure += ShrineFailureTrack;

			eventSub.Init();

			// Unlike the handlers above, this subscription is added after eventSub.Init() has run.
			eventSub.SkinAppliedLobby += SkinAppliedLine;
        }

		/// <summary>
		/// Limits lobby lines with nextLobbyLineTime, one static timestamp shared by every body. A
		/// line plays only once Time.time has passed it, and the gate then moves to the chosen
		/// line's approxDuration plus 0.5 seconds. Example: at time 10, picking the 5.8 s line sets
		/// the gate to 16.3, so applying the skin again at 14 plays nothing.
		/// </summary>
		private static void SkinAppliedLine(GameObject body)
        {
			if (Time.time > nextLobbyLineTime)
			{
				// The VoiceController only gates the call: playback goes through the static
				// PlaySound, not the server-side methods used in game. When the controller is
				// missing, the timestamp is not advanced.
				if (body?.GetComponent<MwSkinAdditions.VoiceController>() != null)
				{
					MwSkinAdditions.VoiceInfo line = MwSkinAdditions.MwUtils.RandomChoice(MwSkinEvents.skinSelect.voiceLines);
					nextLobbyLineTime = Time.time + line.approxDuration + 0.5f;
					MwSkinAdditions.VoiceController.PlaySound(line, body);
				}
			}
		}

        /// <summary>
        /// Plays three blend-shape animations on the body mesh when the body is hit: the
        /// 'f-&gt;&lt;', 'b-hurt' and 'm-serious' shapes, with third arguments 0, 1 and 2.
        /// GetComponent is called directly on body, so this handler expects a non-null body. A body
        /// without an ExpressionController gets no animation.
        /// </summary>
        private static void ExpressionOnHit(GameObject body, DamageReport damageReport)
        {
			MwSkinAdditions.ExpressionController expressions = body.GetComponent<MwSkinAdditions.ExpressionController>();
            if (expressions != null)
            {
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "f-><", 0, 0, 0.1f, 0.1f, 0.1f, true));
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "b-hurt", 1, 0, 0.1f, 0.1f, 0.1f, false));
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "m-serious", 2, 0, 0.1f, 0.1f, 0.1f, false));
            }
        }

        /// <summary>
        /// Follows the pattern of ExpressionOnHit with different shapes and an added 'h-hide'
        /// entry. It passes 2 as the fourth argument and float.PositiveInfinity as the sixth, where
        /// the hit handler passes 0 and 0.1.
        /// </summary>
        private static void ExpressionOnDeath(GameObject body)
        {
			MwSkinAdditions.ExpressionController expressions = body.GetComponent<MwSkinAdditions.ExpressionController>();
            if (expressions != null)
            {
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "f-confused", 0, 2, 0.2f, float.PositiveInfinity, 0.2f, true));
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "m-angry", 2, 2, 0.2f, float.PositiveInfinity, 0.2f, false));
                expressions.TryPlayAnimation(new MwSkinAdditions.BlendShapeAnimation("Bandit2BodyMesh", "h-hide", 3, 2, 0.05f, float.PositiveInfinity, 0.2f, false));
            }
        }

		// these are defined in MwSkinEvents.cs because they rely on event hooks. HoshinoBandit.cs uses whatever I give it.
		private static void HeavyHealLine(GameObject body, float amount)
		{
			// Speaks only when the body has both a VoiceController and a CharacterBody with a
			// HealthComponent. If either is missing, the heal is ignored.
			MwSkinAdditions.VoiceController voiceController = body?.GetComponent<MwSkinAdditions.VoiceController>();
			if (voiceController != null)
			{
				HealthComponent healthComponent = body?.GetComponent<CharacterBody>()?.healthComponent;
				if (healthComponent != null)
				{
					// The threshold is half of fullCombinedHealth. Example: with 400 combined
					// health, a heal of 200 plays a line and a heal of 199 does not.
					if (amount >= 0.5f * healthComponent.fullCombinedHealth)
					{
						voiceController.TryPlayRandomSoundServer(heavyHeal, body);
					}
				}
			}
		}

		/// <summary>
		/// Resets the failure streak on success, so only failures with no success between them
		/// reach the fifth-failure line. A body seen for the first time gets a new
		/// HoshinoController left at the value it starts with. The `if (body)` test uses Unity's
		/// object truth check, so a destroyed body is skipped as well as a null one.
		/// </summary>
		private static void ShrineSuccessTrack(GameObject body)
		{
			HoshinoController controller = body?.GetComponent<HoshinoController>();
			if (controller != null)
			{
				controller.consecutiveShrineFails = 0;
			}
			else
			{
				if (body)
				{
					body.AddComponent<HoshinoController>();
				}
			}
		}

		/// <summary>
		/// Increments the body's failure count and plays hugeFailShrine whenever the count is a
		/// multiple of five. Counts 5, 10 and 15 pass the modulo test; 4 and 6 do not.
		/// </summary>
		private static void ShrineFailureTrack(GameObject body)
		{
			HoshinoController controller = body?.GetComponent<HoshinoController>();
			if (controller != null)
			{
				controller.consecutiveShrineFails++;
				if (controller.consecutiveShrineFails % 5 == 0)
				{
					MwSkinAdditions.VoiceController voiceController = body?.GetComponent<MwSkinAdditions.VoiceController>();
					if (voiceController != null)
					{
						voiceController.TryPlayRandomSoundServer(hugeFailShrine, body);
					}
				}
			}
			else
			{
				// On a body's first failure a controller is created and preset to 1, so that
				// failure counts toward the streak even though no line plays for it.
				if (body)
				{
					HoshinoController newController = body.AddComponent<HoshinoController>();
					newController.consecutiveShrineFails = 1;
				}
			}
		}

		/// <summary>
		/// Registers Options.OnLoadFinished with RoR2Application.onLoadFinished, so the stored
		/// voice volume is pushed once loading is done. It then builds the group table. The static
		/// field initializers below have all run before any static method of this class executes,
		/// so every array referenced here is already filled.
		/// </summary>
		public static void CreateVoiceGroups()
		{
			RoR2Application.onLoadFinished += Options.OnLoadFinished;
			voiceGroups = new MwSkinAdditions.VoiceGroup[]
			{
                // skin select, 10f, 10f
                // skin select played very often absorbs all other voiceLines possible, and also breaks the in-game lines for other characters, so I'm setting this super high
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{skinSelect}, 10f, 10f),
                // leave pod, 0.5f, 0.5f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{leavePod}, 0.5f, 0.5f),
                // idle, 10f, 20f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{idle}, 10f, 20f),
                // death, 5f, 5f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{death}, 5f, 5f),
				// every 5 consecutive shrine fails, 5f, 5f
				new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{hugeFailShrine}, 5f, 5f),
                // leave stage, 10f, 10f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{leaveStage}, 10f, 10f),
				// HEAVY heal, 30f, 50f
				new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{heavyHeal}, 30f, 50f),
				// get item, 15f, 60f
				new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{getItem}, 15f, 60f),
                // use equipment, 45f, 100f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{useEquipment}, 45f, 100f),
                // use skill, 0.5f, 8f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{usePrimary, useSecondary, useUtility, useSpecial, hurt, jump}, 0.5f, 8f),
                // big events, leaveStage is 10f, 10f
                new MwSkinAdditions.VoiceGroup(new MwSkinAdditions.VoiceArray[]{startTP, defeatTPBoss, endTP}, 5f, 10f)
            };
		}

		/// <summary>
		/// Used only by SkinAppliedLine. Each VoiceInfo pairs a sound event name with an
		/// approximate duration in seconds, which SkinAppliedLine adds to Time.time to set its next
		/// allowed time.
		/// </summary>
		public static MwSkinAdditions.VoiceArray skinSelect = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Select_1", 1.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Select_2", 5.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Select_3", 7.5f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Select_4", 2)
        );

		/// <summary>
		/// Holds the Time.time after which another lobby line may play. It starts at 0, so the
		/// first skin application plays as soon as any game time has passed.
		/// </summary>
		private static float nextLobbyLineTime;
        public static MwSkinAdditions.VoiceArray leavePod = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Pod_1", 1.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Pod_2", 2.3f)
        );

        public static MwSkinAdditions.VoiceArray idle = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_2", 2.5f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_3", 6),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_4", 2.9f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_5", 5.3f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_6", 3.6f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_7", 2.2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_8", 7.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_9", 1.5f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Idle_10", 1.4f)
        );

        public static MwSkinAdditions.VoiceArray death = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Death_1", 2.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Death_2", 2.3f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Death_3", 2.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Death_4", 2.6f)
        );

		/// <summary>
		/// Mixes one equipment-specific event with events that also appear in the skinSelect and
		/// startTP arrays.
		/// </summary>
		public static MwSkinAdditions.VoiceArray useEquipment = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Equipment_1", 1.9f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Select_1", 1.8f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_2", 1.3f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_5", 1.4f)
		);

		public static MwSkinAdditions.VoiceArray useSpecial = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_1", 0.9f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_3", 1.4f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_4", 1f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_5", 2f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_6", 0.8f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Special_7", 2f)
		);

		public static MwSkinAdditions.VoiceArray useUtility = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Utility_1", 1.3f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Utility_2", 1f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Utility_3", 1.3f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Utility_4", 1f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Utility_5", 2f)
		);

		public static MwSkinAdditions.VoiceArray useSecondary = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Secondary_1", 0.6f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Secondary_2", 0.8f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Secondary_3", 0.4f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Secondary_4", 0.5f)
		);

		/// <summary>
		/// All three primary lines are 0.4 s long, which matches the short jump lines below; both
		/// share the skill group.
		/// </summary>
		public static MwSkinAdditions.VoiceArray usePrimary = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Primary_1", 0.4f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Primary_2", 0.4f),
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_Primary_3", 0.4f)
        );
        public static MwSkinAdditions.VoiceArray jump = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Jump_1", 0.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Jump_2", 0.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Jump_3", 0.4f)
        );

        public static MwSkinAdditions.VoiceArray startTP = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_1", 1f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_3", 1.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_4", 2.2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_5", 1.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPStart_6", 1.4f)
        );

        public static MwSkinAdditions.VoiceArray defeatTPBoss = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPBossDefeat_1", 2.1f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPBossDefeat_2", 3.8f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPBossDefeat_3", 1.6f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPBossDefeat_4", 2.2f)
        );

        public static MwSkinAdditions.VoiceArray endTP = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPEnd_1", 7f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPEnd_2", 4.2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPEnd_3", 1.6f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPEnd_5", 1.5f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_TPEnd_6", 2f)
        );

        public static MwSkinAdditions.VoiceArray getItem = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Item_1", 1.6f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Item_2", 2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Item_3", 2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Item_4", 1.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Item_5", 1f)
        );

		public static MwSkinAdditions.VoiceArray hurt = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_1", 1.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_2", 0.5f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_3", 0.6f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_4", 0.9f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_5", 0.9f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_6", 0.7f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Hurt_7", 0.7f)
        );

		/// <summary>
		/// With a single entry, every qualifying heal plays this same event.
		/// </summary>
		public static MwSkinAdditions.VoiceArray heavyHeal = new MwSkinAdditions.VoiceArray(
			new MwSkinAdditions.VoiceInfo("Play_Hoshino_HeavyHeal_1", 1.2f)
		);

        public static MwSkinAdditions.VoiceArray leaveStage = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Teleport_1", 1.3f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Teleport_2", 0.9f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Teleport_3", 1.2f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Teleport_4", 1.4f),
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_Teleport_5", 2f)
        );

        /// <summary>
        /// Played only from ShrineFailureTrack, on every fifth consecutive failure.
        /// </summary>
        public static MwSkinAdditions.VoiceArray hugeFailShrine = new MwSkinAdditions.VoiceArray(
            new MwSkinAdditions.VoiceInfo("Play_Hoshino_LetsGoGambling_1", 2.3f)
        );
    }
}
