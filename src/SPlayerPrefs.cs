using UnityEngine;

namespace Assets.Scripts.Encryption
{
	/// <summary>
	/// The game's save store; values pass through to PlayerPrefs as they are. A missing key gives
	/// the default.
	/// </summary>
	public static class SPlayerPrefs
	{
		public static int GetInt(string key, int def)
		{
			return PlayerPrefs.GetInt(key, def);
		}

		public static float GetFloat(string key, float def)
		{
			return PlayerPrefs.GetFloat(key, def);
		}

		public static string GetString(string key, string def)
		{
			return PlayerPrefs.GetString(key, def);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
