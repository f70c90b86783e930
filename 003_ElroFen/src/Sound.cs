using System;
using System.IO;
using System.Media;

namespace ElroFen
{
	/// <summary>
	/// A WAV sound read from a stream. Each Play call plays it once, without waiting for it to end.
	/// </summary>
	public class Sound
	{
		private SoundPlayer player;

		public Sound(Stream wav)
		{
			player = new SoundPlayer(wav);
		}

		public void Play()
		{
			player.Play();
		}
	}
}
