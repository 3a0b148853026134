// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass, AndroidJavaObject). There is no
// Java VM off an Android device: the game makes these only on one, and any call here throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { throw NoJava(); }

        public void Call(string methodName, params object[] args) { throw NoJava(); }

        public T Call<T>(string methodName, params object[] args) { throw NoJava(); }

        public T GetStatic<T>(string fieldName) { throw NoJava(); }

        internal static Exception NoJava() { return new NotSupportedException("no Java VM off an Android device"); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
