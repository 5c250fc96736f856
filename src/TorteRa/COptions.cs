/*
 * User settings saved to Options.dat, with each volume held as a bar count out of
 * Constants.TotalVolumeBars.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class COptions
    {
        public bool VibrationEnabled = true;
        public int SoundVolumeBars = Constants.TotalVolumeBars;
        public int MusicVolumeBars = Constants.TotalVolumeBars;

        /// <summary>
        /// Scales the base volume by the bar fraction: 15 of 30 bars gives 0.45 * 0.5 = 0.225.
        /// LoadOptions applies these values as the master volumes.
        /// </summary>
        public float SoundVolumeFactor { get { return Constants.SoundEffectBaseVolume * ((float)SoundVolumeBars / Constants.TotalVolumeBars); } }
        public float MusicVolumeFactor { get { return Constants.MediaPlayerBaseVolume * ((float)MusicVolumeBars / Constants.TotalVolumeBars); } }
    }
}
