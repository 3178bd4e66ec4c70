/*
 * Checks a licence key against a web service and remembers a success. Each check makes two
 * blocking GET requests: the first fetches a base URL from the stored address, and the second
 * sends the key appended to it. A 200 response counts as authorized. On success the key is
 * encrypted with Rijndael using a key built from the device identifier and saved under
 * persistentDataPath, and a static flag short-circuits later checks. Outside the editor,
 * isAuthorized and Reauthorize return true. In the editor they decrypt the saved key and authorize
 * it again.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using Platforms.Console.Logger;
using UnityEngine.SceneManagement;

namespace Platforms
{
    public class PlatformAuthorizer
    {
        /// <summary>
        /// Set by every successful authorization and checked first by isAuthorized and Reauthorize.
        /// </summary>
        static bool alreadyAuthorized = false;
        /// <summary>
        /// JSON shape read by JsonUtility. The message field is logged on success and the error
        /// field on failure.
        /// </summary>
        private class WebResponse
        {
            public object error;
            public string message;
        }

        /// <summary>
        /// Device identifier without dashes. Only its first 16 UTF-8 bytes become the cipher key,
        /// so the saved key file is tied to this device's identifier.
        /// </summary>
        private static readonly string PrivateKey = SystemInfo.deviceUniqueIdentifier.Replace("-", string.Empty);
        private static readonly string WEB_URL = @"\u0068\u0074\u0074\u0070\u0073\u003a\u002f\u002f\u0073\u0077\u0061\u0074\u0065\u0061\u006d\u002d\u0073\u0069\u0074\u0065\u0073\u002e\u0077\u0069\u0078\u0073\u0069\u0074\u0065\u002e\u0063\u006f\u006d\u002f\u0075\u006e\u0069\u0074\u0079\u0070\u006c\u0061\u0074\u0066\u006f\u0072\u006d\u0073\u002f\u005f\u0066\u0075\u006e\u0063\u0074\u0069\u006f\u006e\u0073\u002f\u0061\u0075\u0074\u0068\u006f\u0072\u0069\u007a\u0061\u0074\u0069\u006f\u006e\u002f\u0075\u0072\u006c";

        /// <summary>
        /// Spins on isDone, blocking the calling thread until each request finishes. Only a
        /// ConnectionError stops early. Any other non-200 result returns false without writing
        /// anything.
        /// </summary>
        public static bool Authorize(string key)
        {
            UnityWebRequest requestUrl = UnityWebRequest.Get(Regex.Unescape(WEB_URL));
            requestUrl.SendWebRequest();

            while (!requestUrl.isDone) { }

            if (requestUrl.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.LogError($"Unable to connect: {requestUrl.error}");
                return false;
            }

            // The first response body, unescaped, is used as the base URL, and the key is appended
            // to it as is.
            UnityWebRequest request = UnityWebRequest.Get(Regex.Unescape(requestUrl.downloadHandler.text) + key);
            request.SendWebRequest();

            while (!request.isDone) { }

            if (request.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.LogError($"Unable to connect: {request.error}");
                return false;
            }

            if (request.responseCode == 200)
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Platforms");
                string encrypt = EncryptData(key);
                File.WriteAllText(Application.persistentDataPath + "/Platforms/key.txt", encrypt);
                alreadyAuthorized = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same two requests as Authorize, but it also writes authorization-process.log with a
        /// timestamp and the server's message on success or its error on failure.
        /// </summary>
        public static bool AuthorizeEditorProgress(string key)
        {
            UnityWebRequest requestUrl = UnityWebRequest.Get(Regex.Unescape(WEB_URL));
            requestUrl.SendWebRequest();

            while (!requestUrl.isDone) { }

            if (requestUrl.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.LogError($"Unable to connect: {requestUrl.error}");
                return false;
            }

            UnityWebRequest request = UnityWebRequest.Get(Regex.Unescape(requestUrl.downloadHandler.text) + key);
            request.SendWebRequest();

            while (!request.isDone) { }

            if (request.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.LogError($"Unable to connect: {request.error}");
                return false;
            }

            // Parsed before the status check so that both branches can log from it.
            WebResponse response = JsonUtility.FromJson<WebResponse>(request.downloadHandler.text);

            if (request.responseCode == 200)
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/Platforms");
                File.WriteAllText(Application.persistentDataPath + "/Platforms/authorization-process.log", DateTime.Now.ToString() + " Log\n" + "\n" + response.message);
                string encrypt = EncryptData(key);
                File.WriteAllText(Application.persistentDataPath + "/Platforms/key.txt", encrypt);
                alreadyAuthorized = true;
                return true;
            }

            File.WriteAllText(Application.persistentDataPath + "/Platforms/authorization-process.log", DateTime.Now.ToString() + " Log\n" + "\n" + response.error?.ToString());
            return false;
        }

        /// <summary>
        /// Checks in order: the session flag, then the non-editor shortcut, then a fresh Authorize
        /// call with the saved key. Any exception, such as an unreadable file, bad Base64 or a
        /// failed decryption, yields false.
        /// </summary>
        public static bool isAuthorized
        {
            get
            {
                try
                {
                    if (alreadyAuthorized) return true; //If the game continues running without recompiling in editor mode, it will store it here.

                    if (!Application.isEditor)
                    {
                        return true;
                    }
                    
                    if (File.Exists(Application.persistentDataPath + "/Platforms/key.txt"))
                    {
                        string decrypt = DecryptData(File.ReadAllText(Application.persistentDataPath + "/Platforms/key.txt"));

                        if (Authorize(decrypt))
                        {
                            alreadyAuthorized = true;
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                    return false;
                }

                return false;
            }
        }

        /// <summary>
        /// Same order as isAuthorized, but it uses AuthorizeEditorProgress so a log is written.
        /// With no try block here, exceptions from reading or decrypting propagate to the caller.
        /// </summary>
        public static bool Reauthorize()
        {
            if (alreadyAuthorized) return true; //If the game continues running without recompiling in editor mode, it will store it here.
            
            if (!Application.isEditor)
            {
                return true;
            }
            

            if (File.Exists(Application.persistentDataPath + "/Platforms/key.txt"))
            {
                string decrypt = DecryptData(File.ReadAllText(Application.persistentDataPath + "/Platforms/key.txt"));

                if (AuthorizeEditorProgress(decrypt))
                {
                    alreadyAuthorized = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes in one TransformFinalBlock call and returns Base64 so the
        /// result can be saved as text. DecryptData reverses each step.
        /// </summary>
        private static string EncryptData(string toEncrypt)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            // RIJNDAEL ALGO
            byte[] resultArray = CreateRijndaelManaged().CreateEncryptor().TransformFinalBlock(keyArray, 0, keyArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        private static string DecryptData(string toDecrypt)
        {
            byte[] keyArray = Convert.FromBase64String(toDecrypt);
            byte[] resultArray = CreateRijndaelManaged().CreateDecryptor().TransformFinalBlock(keyArray, 0, keyArray.Length);
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Copying 16 bytes requires the identifier to be at least 16 bytes long, or Array.Copy
        /// throws. For example, a 40-character identifier gives 40 bytes, and only the first 16
        /// form the 128-bit key. ECB mode uses no IV, so the same input always gives the same
        /// output.
        /// </summary>
        private static RijndaelManaged CreateRijndaelManaged()
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(PrivateKey);
            RijndaelManaged rDel = new RijndaelManaged();

            byte[] finalKey = new byte[16];
            Array.Copy(keyArray, finalKey, 16);
            rDel.Key = finalKey;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            return rDel;
        }
    }
}
