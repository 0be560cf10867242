// Stand-in for Unity's engine (UnityEngine): AndroidJavaObject and AndroidJavaClass. There is no Java side:
// static fields answer blank objects; the smart banner's height answers 100 px (50 dp at the screen's dpi 320),
// other calls the type's default.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args)
        {
            return methodName == "getHeightInPixels" ? (T)(object)100 : default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
