// Stands in for the Java bridge of Xamarin.Android (Java.Lang, Java.Util, Java.IO, Android.Runtime):
// plain .NET objects; there is no Java VM on this device.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public void Dispose()
        {
        }
    }

    public interface ICharSequence
    {
        int Length();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value)
        {
            _value = value ?? "";
        }

        public int Length() => _value.Length;

        public override string ToString() => _value;
    }
}

namespace Java.Util
{
    public sealed class Locale
    {
        Locale(string language, string country)
        {
            Language = language;
            Country = country;
        }

        /// <summary>The phone is set to German (Germany).</summary>
        public static Locale Default { get; } = new Locale("de", "DE");

        public string Language { get; }
        public string Country { get; }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }

    /// <summary>Gives a class its Java name, under which layouts name it.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>JNI is not present on this device; field handles are empty and writes do nothing.</summary>
    public static class JNIEnv
    {
        public static IntPtr FindClass(Type type) => IntPtr.Zero;
        public static IntPtr GetFieldID(IntPtr jclass, string name, string signature) => IntPtr.Zero;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, int value)
        {
        }
    }
}
