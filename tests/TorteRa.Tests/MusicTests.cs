/*
 * Checks that the playlist wraps: with the last song started, the game's own handling of a stopped
 * song must start song 0. The song starts inside Run, then the test polls from outside Run, one
 * frame per pass, until song 0 is playing.
 */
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
                // Starting at index Count - 1 checks the wrap back to 0.
                Songs.CurrentSongIndex = Songs.Playlist.Count - 1;
                MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
            });
            // MediaStateChanged comes on MonoGame's streaming thread: wait until its handler has played the next song.
            bool firstSongPlays = false;
            // Up to 100 passes of 100 ms each, about ten seconds; the loop ends on the first frame
            // that sees song 0 playing.
            for (int i = 0; i < 100 && !firstSongPlays; i++)
            {
                Thread.Sleep(100);
                Run(() =>
                {
                    Game.RunOneFrame();
                    firstSongPlays = Songs.CurrentSongIndex == 0 && MediaPlayer.State == MediaState.Playing && MediaPlayer.Queue.ActiveSong == Songs.Playlist[0];
                });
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
