/*
 * Loads the game's sound effects and throttles the frequent ones so they cannot restart every
 * frame. Each throttled sound has a counter that drops to its first value when the sound plays and
 * rises by one per Update until it reaches Yes again. Calls made in the meantime are dropped, not
 * queued. Update must run regularly, or a throttled sound plays once and then stays silent. The
 * public effects and PlayDead bypass the counters.
 */
namespace TorteRa
{
	//==============================================================================================
	internal static class Sounds
	{
		static Microsoft.Xna.Framework.Audio.SoundEffect GoodBonus;
		static Microsoft.Xna.Framework.Audio.SoundEffect BadBonus;
		static Microsoft.Xna.Framework.Audio.SoundEffect EndBonus;
		static Microsoft.Xna.Framework.Audio.SoundEffect Sticky;
		static Microsoft.Xna.Framework.Audio.SoundEffect Dead;
		static Microsoft.Xna.Framework.Audio.SoundEffect BallHitsPaddle;
		static Microsoft.Xna.Framework.Audio.SoundEffect BallHitsBreakableBrick;
		static Microsoft.Xna.Framework.Audio.SoundEffect BallHitsUnbreakableBrick;
		public static Microsoft.Xna.Framework.Audio.SoundEffect Laser;
		public static Microsoft.Xna.Framework.Audio.SoundEffect Transition;
		public static Microsoft.Xna.Framework.Audio.SoundEffect MenuSelect;
		public static Microsoft.Xna.Framework.Audio.SoundEffect MenuMove;
		public static Microsoft.Xna.Framework.Audio.SoundEffect Congratulations;

		/// <summary>
		/// Yes is the third value, so after a sound plays, two Update calls must pass before it is
		/// allowed again.
		/// </summary>
		enum EShortCounter
		{
			No,
			No2,
			Yes,
		}

		/// <summary>
		/// Yes is the fifth value, which gives a four-update wait, twice the short one.
		/// </summary>
		enum ELongCounter
		{
			No,
			No2,
			No3,
			No4,
			Yes,
		}

		static EShortCounter CanPlayGoodBonus = EShortCounter.Yes;
		static EShortCounter CanPlayBadBonus = EShortCounter.Yes;
		static EShortCounter CanPlayEndBonus = EShortCounter.Yes;
		static EShortCounter CanPlaySticky = EShortCounter.Yes;
		/// <summary>
		/// Paddle hits and unbreakable-brick hits share this counter, so either sound blocks the
		/// other until the counter runs out.
		/// </summary>
		static EShortCounter CanPlayHitUnbreakableBrickOrPaddle = EShortCounter.Yes;
		static ELongCounter CanPlayHitsBreakableBrick = ELongCounter.Yes;

		//==========================================================================================
		public static void LoadContent(Microsoft.Xna.Framework.Content.ContentManager contentManager)
		{
			MenuMove = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("AZS_MenuMove");
			MenuSelect = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("AZS_MenuSelect");
			Congratulations = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]big applause 2");
			Laser = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]inferno__hvylas");
			Transition = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]Transition");

			// The private effects loaded here can be reached only through the throttled Play
			// methods below and PlayDead.
			Sounds.Dead = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("AZS_Dead2");
			Sounds.Sticky = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Sticky");
			Sounds.GoodBonus = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]space_fx_pickup_9");
			Sounds.BadBonus = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]space_fx_pickup_1");
			Sounds.EndBonus = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]pickup_18");
			Sounds.BallHitsBreakableBrick = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M]space_fx_pickup_6");
			Sounds.BallHitsUnbreakableBrick = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M][Ceiling]buzzbox__hit_gloop2");
			Sounds.BallHitsPaddle = contentManager.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("[M][Floor]buzzbox__hit_gloop2");
		}

		//==========================================================================================
		public static void PlayDead()
		{
			// Deaths are never throttled and always pair the sound with a vibration.
			Sounds.Dead.Play();
			Vibration.CreateKillVibration();
		}

		//==========================================================================================
		public static void PlayGoodBonus()
		{
			// Example: playing sets the counter to No (0); the next Update makes it No2 (1), the
			// one after makes it Yes (2), and only then can this sound play again.
			if(CanPlayGoodBonus == EShortCounter.Yes)
			{
				Sounds.GoodBonus.Play();
				CanPlayGoodBonus = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlayBadBonus()
		{
			if(CanPlayBadBonus == EShortCounter.Yes)
			{
				Sounds.BadBonus.Play();
				CanPlayBadBonus = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlayEndBonus()
		{
			if(CanPlayEndBonus == EShortCounter.Yes)
			{
				Sounds.EndBonus.Play();
				CanPlayEndBonus = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlaySticky()
		{
			if(CanPlaySticky == EShortCounter.Yes)
			{
				// The vibration is throttled along with the sound, so a blocked call neither plays
				// nor vibrates.
				Vibration.CreatePaddleHitVibration();
				Sounds.Sticky.Play();
				CanPlaySticky = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlayBallHitsPaddle()
		{
			if(CanPlayHitUnbreakableBrickOrPaddle == EShortCounter.Yes)
			{
				Vibration.CreatePaddleHitVibration();
				Sounds.BallHitsPaddle.Play();
				CanPlayHitUnbreakableBrickOrPaddle = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlayBallHitsUnbreakableBrick()
		{
			if(CanPlayHitUnbreakableBrickOrPaddle == EShortCounter.Yes)
			{
				// Unlike a paddle hit, this plays without a vibration.
				Sounds.BallHitsUnbreakableBrick.Play();
				CanPlayHitUnbreakableBrickOrPaddle = EShortCounter.No;
			}
		}

		//==========================================================================================
		public static void PlayBallHitsBreakableBrick()
		{
			// Uses the longer counter, so a breakable-brick hit can sound at most once every four
			// updates, half as often as the short-counter sounds.
			if(CanPlayHitsBreakableBrick == ELongCounter.Yes)
			{
				Sounds.BallHitsBreakableBrick.Play();
				CanPlayHitsBreakableBrick = ELongCounter.No;
			}
		}

		//==========================================================================================
		public static void Update()
		{
			// Enum values can be incremented like integers. Each counter stops at Yes, its highest
			// value, so it never runs past the end of the enum.
			if(CanPlayGoodBonus != EShortCounter.Yes)
			{
				CanPlayGoodBonus++;
			}

			if(CanPlayBadBonus != EShortCounter.Yes)
			{
				CanPlayBadBonus++;
			}

			if(CanPlayEndBonus != EShortCounter.Yes)
			{
				CanPlayEndBonus++;
			}

			if(CanPlaySticky != EShortCounter.Yes)
			{
				CanPlaySticky++;
			}

			if(CanPlayHitUnbreakableBrickOrPaddle != EShortCounter.Yes)
			{
				CanPlayHitUnbreakableBrickOrPaddle++;
			}

			if(CanPlayHitsBreakableBrick != ELongCounter.Yes)
			{
				CanPlayHitsBreakableBrick++;
			}
		}
	}
}
