// Stand-in for UnityEngine.Networking's UnityWebRequest: there is no network here, so every
// request ends at once with a connection error and an empty body.
using System;

namespace UnityEngine.Networking
{
    public class DownloadHandler { public string text => ""; public byte[] data => new byte[0]; }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        public string url { get; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode => 0;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => result != Result.InProgress;
        private UnityWebRequest(string url) { this.url = url; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            result = Result.ConnectionError;
            error = "Cannot connect to destination host";
            return new UnityWebRequestAsyncOperation();
        }
        /// <summary>
        /// Dispose does nothing here, whereas Unity's releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
