// Stand-in for the Unity engine's Android bridge: a plain stand-in of the Android Java side that only logs the Java calls made.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_className;

        public AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + m_className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
        }

        // Static fields of the Java class; an object-typed field comes back as a logging stand-in of that object.
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("[Android] " + m_className + "." + fieldName);
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_className + "." + fieldName);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
