/*
 * Loads the numbered songs into a playlist and resets the current index. Song1 lands at index 0,
 * so content names run from 1 to NumberOfSongs while indices run from 0. Calling LoadContent again
 * replaces the list.
 */
namespace TorteRa
{
	//==============================================================================================
	internal static class Songs
	{
		public static int CurrentSongIndex = 0;
		public static System.Collections.Generic.List<Microsoft.Xna.Framework.Media.Song> Playlist;

		//==========================================================================================
		public static void LoadContent(Microsoft.Xna.Framework.Content.ContentManager contentManager)
		{
			Songs.CurrentSongIndex = 0;
			Songs.Playlist = new System.Collections.Generic.List<Microsoft.Xna.Framework.Media.Song>();

			for(int i = 1; i <= Constants.NumberOfSongs; i++)
			{
				Songs.Playlist.Add(contentManager.Load<Microsoft.Xna.Framework.Media.Song>("Song" + i));
			}
		}
	}
}
