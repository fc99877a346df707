/*
 * Application class for the Android process. It passes startup to its base class and exposes a
 * flag telling the views whether their screens hold sensitive content.
 */
using Android.App;
using Core = Solrevel.Core;
using QuasaDex.MvvmCross.Droid;
using Android.Content;
using Android.Widget;
using MvvmCross.Platform;
using System;

namespace Solrevel.Droid
{
	[Application(Label = "TimeNet", Debuggable = false)]
	public class SolrevelApplication : NMApplication
	{
		/// <summary>
		/// Xamarin calls this handle-and-ownership constructor when Android creates the application
		/// object from the Java side.
		/// </summary>
		public SolrevelApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public override void OnCreate()
		{
			base.OnCreate();
		}

		/// <summary>
		/// Always false. The views return it from their ContainsSensitiveContent property.
		/// </summary>
		public static bool ContainsSensitiveContent
		{
			get { return false; }
		}
	}
}
