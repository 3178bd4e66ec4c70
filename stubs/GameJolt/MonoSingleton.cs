// Stands in for the GameJolt API's MonoSingleton<T>: a component whose one instance is kept across scenes.
namespace GameJolt.API.Core
{
    public abstract class MonoSingleton<T> : UnityEngine.MonoBehaviour where T : MonoSingleton<T>
    {
        public static T Instance { get; private set; }

        // The first one is kept across scene loads; a later duplicate removes its own object.
        protected virtual void Awake()
        {
            if (Instance != null && !ReferenceEquals(Instance, this)) { Destroy(gameObject); return; }
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(Instance, this)) Instance = null;
        }
    }
}
