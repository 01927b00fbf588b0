// Stand-in for UnityEngine (Unity is not here): AndroidJavaObject/AndroidJavaClass, the bridge to Java on an
// Android device. There is none here: they answer as a device with no other apps installed, so a launch
// intent asked for any package is null.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // A static field holding an object (e.g. the current activity) is a Java object of that name.
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName);

        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName);

        T Answer<T>(string member)
        {
            if (typeof(T) != typeof(AndroidJavaObject) || member == "getLaunchIntentForPackage") return default;
            return (T)(object)new AndroidJavaObject(className + "." + member);
        }

        // Releases the Java reference; there is none here.
        public void Dispose() { }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
