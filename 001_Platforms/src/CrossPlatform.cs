using UnityEngine;

namespace Platforms
{
	/// <summary>
	/// Allows fast and cross platform setup.
	/// </summary>
	public class CrossPlatform : MonoBehaviour
	{
		/// <summary>
		/// Renames a game object.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="name">Name.</param>
		public static void RenameGameObject(GameObject gameObject, string name) {
#if (UNITY_WIIU_SUPPORT || UNITY_PSXBCR_SUPPORT || UNITY_3DS_SUPPORT || UNITY_PSVITA_SUPPORT || UNITY_XBOXONE_SUPPORT || UNITY_PS4_SUPPORT || UNITY_WINRT10_SUPPORT || UNITY_METRO_SUPPORT || UNITY_WSA_SUPPORT || UNITY_PSM_SUPPORT || UNITY_ANDROID_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_BLACKBERRY_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_TIZEN_SUPPORT || UNITY_WEBGL_SUPPORT)
			gameObject.name = name;
			gameObject.SetActive (gameObject.activeSelf);
#else
			Debug.LogError("Unsupported platform. Please use a supported platform.");
#endif
		}

		public static GameObject FindGameObject(string gameObject) {
			#if (UNITY_WIIU_SUPPORT || UNITY_PSXBCR_SUPPORT || UNITY_3DS_SUPPORT || UNITY_PSVITA_SUPPORT || UNITY_XBOXONE_SUPPORT || UNITY_PS4_SUPPORT || UNITY_WINRT10_SUPPORT || UNITY_METRO_SUPPORT || UNITY_WSA_SUPPORT || UNITY_PSM_SUPPORT || UNITY_ANDROID_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_BLACKBERRY_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_TIZEN_SUPPORT || UNITY_WEBGL_SUPPORT)
				return GameObject.Find(gameObject);
			#else
			Debug.LogError("Unsupported platform. Please use a supported platform.");
			return null;
			#endif
		}
	}
}
