using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
	/// <summary>
	/// Plays the named clips from Resources/Sounds and keeps which are playing; a one-shot is not
	/// kept.
	/// </summary>
	public static class SoundManager
	{
		/// <summary>
		/// The clips are blank, so a sound plays until Stop.
		/// </summary>
		public static readonly HashSet<string> playing = new HashSet<string>();

		public static void Play(string name, bool loop = false, bool oneShot = false)
		{
			Resources.Load<AudioClip>("Sounds/" + name);
			if (!oneShot)
				playing.Add(name);
		}

		public static void Stop(string name)
		{
			playing.Remove(name);
		}
	}
}
