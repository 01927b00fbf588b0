// Stand-in for UnityEngine (Unity is not here): AndroidJavaObject/AndroidJavaClass, the bridge to Java on an
// Android device. There is none here: they answer as a device with no other apps installed, so a launch
// intent asked for any package is null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Packages installed on the stand-in device besides this app: none.
        static readonly HashSet<string> installedPackages = new HashSet<string>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        // A static field holding an object (e.g. the current activity) is a Java object of that name.
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);

        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);

        T Answer<T>(string member, object[] args)
        {
            if (typeof(T) != typeof(AndroidJavaObject)) return default;
            if (member == "getLaunchIntentForPackage")
            {
                string package = args != null && args.Length > 0 ? args[0] as string : null;
                if (package == null || !installedPackages.Contains(package)) return default;
                return (T)(object)new AndroidJavaObject("android.content.Intent");
            }
            return (T)(object)new AndroidJavaObject(className + "." + member);
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
