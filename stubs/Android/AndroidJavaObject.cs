// Stand-in for the Android device's Java bridge (UnityEngine.AndroidJavaObject). There is no Android
// device here: a Java object has no native peer and its calls reach nothing.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)Activator.CreateInstance(typeof(FieldType), true);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("Android call without a device: " + methodName);
        }

        public void Dispose()
        {
        }
    }
}
