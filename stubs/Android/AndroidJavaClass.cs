// Stand-in for the Android device's Java bridge (UnityEngine.AndroidJavaClass): a Java class by name,
// with no device behind it.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
