// Stand-in for the Android JNI bridge: the ad service is not rebuilt; it records what is called: class lookups, static method ids, calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A JNI call argument; the ad calls pass none.
    public struct jvalue { }

    public static class AndroidJNI
    {
        // Host: every call made, in order: "FindClass C", "GetStaticMethodID C.m sig", "CallStaticVoidMethod C.m".
        public static readonly List<string> calls = new List<string>();
        // The names behind the handles given out; handle 0 is the null handle.
        static readonly List<string> handles = new List<string> { null };

        internal static void Reset() { calls.Clear(); handles.RemoveRange(1, handles.Count - 1); }

        static IntPtr Handle(string name) { handles.Add(name); return (IntPtr)(handles.Count - 1); }

        public static IntPtr FindClass(string name)
        {
            calls.Add("FindClass " + name);
            return Handle(name);
        }

        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
        {
            calls.Add("GetStaticMethodID " + handles[(int)clazz] + "." + name + " " + sig);
            return Handle(handles[(int)clazz] + "." + name);
        }

        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr methodID, jvalue[] args) => calls.Add("CallStaticVoidMethod " + handles[(int)methodID]);
    }
}
