/*
 * Runs one timed rumble on the gamepad of the last used player and stops it after a set number of
 * Update calls. Starting a new rumble replaces any running one, and the static countdown uses -1
 * to mean idle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TorteRa
{
    static class Vibration
    {
        private static int FramesRemaining = -1;
        private static PlayerIndex UsedPlayerIndex;

        public static void CreateVibration(float LowFrequencyMotor, float HighFrequencyMotor, int FramesLength)
        {
            // With vibration turned off in the options, nothing starts, and a running rumble is
            // left alone.
            if (!Globals.Options.VibrationEnabled)
                return;
            Vibration.FramesRemaining = FramesLength;
            Vibration.UsedPlayerIndex = Input.LastUsedPlayerIndex;
            GamePad.SetVibration(Vibration.UsedPlayerIndex, LowFrequencyMotor, HighFrequencyMotor);
        }

        public static void Update()
        {
            // The motors stop on the Update that finds the count at 0; the count then falls to -1
            // and stays idle, so a length of 10 stops on the 11th Update.
            if (Vibration.FramesRemaining == 0)
                GamePad.SetVibration(Vibration.UsedPlayerIndex, 0.0f, 0.0f);
            if (Vibration.FramesRemaining < 0)
                return;
            --Vibration.FramesRemaining;
        }

        public static void CreateKillVibration()
        {
            // The presets pass low-motor strength, high-motor strength and length in frames.
            Vibration.CreateVibration(1f, 0.5f, 60);
        }

        public static void CreateDamageVibration()
        {
            Vibration.CreateVibration(1f, 0.0f, 15);
        }

        public static void CreatePaddleHitVibration()
        {
            Vibration.CreateVibration(1f, 0.0f, 10);
        }
    }
}
