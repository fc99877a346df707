/*
 * Application class with the JNI handle constructor that Xamarin.Android needs in order to create
 * it.
 */
using System;
using Android.App;
using Android.Runtime;

namespace QuasaDex.MvvmCross.Droid
{
	public class NMApplication : Application
	{
		public NMApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}
	}
}
