using UnityEngine;

namespace Platforms
{
	public class GetAxisScript : MonoBehaviour {

	#if (UNITY_WIIU_SUPPORT || UNITY_PSXBCR_SUPPORT || UNITY_3DS_SUPPORT || UNITY_PSVITA_SUPPORT || UNITY_XBOXONE_SUPPORT || UNITY_PS4_SUPPORT || UNITY_WINRT10_SUPPORT || UNITY_METRO_SUPPORT || UNITY_WSA_SUPPORT || UNITY_PSM_SUPPORT || UNITY_ANDROID_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_BLACKBERRY_SUPPORT || UNITY_IPHONE_SUPPORT || UNITY_TIZEN_SUPPORT || UNITY_WEBGL_SUPPORT)
		static PlatformAxisInput input;

		void Awake() {
			input = GetComponent<PlatformAxisInput>();
		}

		/// <summary>
		/// Finds the axis.
		/// </summary>
		/// <returns>The axis.</returns>
		/// <param name="name">Name.</param>
		public static PlatformAxises FindAxis(string name) {
			return System.Linq.Enumerable.FirstOrDefault(input.FindAxisName (name));
		}
	#endif

	}
}
