// Stand-in for Java.Lang and Android.Runtime of Mono.Android (the Android SDK is not on this machine):
// the Java object base, class names, a string builder and the runtime whose Exit restarts the app on the device.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class Class : Object
    {
        readonly Type type;
        Class(Type type) { this.type = type; }
        public static Class FromType(Type type) => new Class(type);
        public string Name => type.FullName;
        internal Type Type => type;
    }

    public class StringBuilder : Object
    {
        readonly System.Text.StringBuilder sb = new System.Text.StringBuilder();
        public StringBuilder Append(string s) { sb.Append(s); return this; }
        public int Length() => sb.Length;
        public void SetLength(int length) => sb.Length = length;
        public override string ToString() => sb.ToString();
    }

    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();
        public static Runtime GetRuntime() => runtime;
        // The app's process ends: on the device the app is started again, as Android does for a restart task.
        public void Exit(int status) => Android.App.DeviceHost.Restart();
    }

    public interface ICharSequence { }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
        internal static bool Raise(Exception e)
        {
            var handler = UnhandledExceptionRaiser;
            if (handler == null) return false;
            var args = new RaiseThrowableEventArgs(e);
            handler(null, args);
            return args.Handled;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute { public RegisterAttribute(string name) { } }

    // Wraps a .NET object where Java wants an object (list adapters hand their items out this way).
    public class JavaObject : Java.Lang.Object
    {
        public JavaObject(object inst) { Instance = inst; }
        public object Instance { get; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}
