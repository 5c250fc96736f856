using System.Threading;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    public class MusicTests
    {
        [Fact]
        public void WhenASongStopsTheNextOneOfTheSevenPlays()
        {
            Run(() =>
            {
                Assert.Equal(Constants.NumberOfSongs, Songs.Playlist.Count);
                Songs.CurrentSongIndex = Songs.Playlist.Count - 1;
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            });
            int index = -1;
            for (int i = 0; i < 100 && index != 0; i++)
            {
                Thread.Sleep(100);
                Run(() => { Game.RunOneFrame(); index = Songs.CurrentSongIndex; });
            }
            Run(() =>
            {
                Assert.Equal(0, Songs.CurrentSongIndex);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(Songs.Playlist[0], MediaPlayer.Queue.ActiveSong);
            });
        }
    }
}
