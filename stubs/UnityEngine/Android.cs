// Stand-ins for Unity's AndroidJavaObject and AndroidJavaClass: every member throws, since there is no Android device here.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Throws for any class, where Unity on Android builds the named Java object.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new NotSupportedException("no Android device here");
        }

        public void Call(string methodName, params object[] args) => throw new NotSupportedException("no Android device here");
        public T Call<T>(string methodName, params object[] args) => throw new NotSupportedException("no Android device here");
        public T GetStatic<T>(string fieldName) => throw new NotSupportedException("no Android device here");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
