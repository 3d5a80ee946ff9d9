using UnityEngine;

namespace Dordevel
{
	public static class DordevelLocator
	{
		static DordevelPlugin plugin;

		/// <summary>
		/// The one plugin, made and Init-ed on the first call, and again once its object was destroyed.
		/// </summary>
		public static IDordevel getPlugin()
		{
			if (plugin == null)
			{
				GameObject go = new GameObject("DordevelPlugin");
				Object.DontDestroyOnLoad(go);
				plugin = go.AddComponent<DordevelPlugin>();
				plugin.Init();
			}
			return plugin;
		}
	}
}
