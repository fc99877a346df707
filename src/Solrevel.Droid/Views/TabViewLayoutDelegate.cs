/*
 * Declares a delegate type that takes a context and a position and returns the TextView to use for
 * that position.
 */
using Android.Content.PM;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Solrevel.Core;
using QuasaDex.MvvmCross.Droid;

namespace Solrevel.Droid
{
    public delegate TextView TabViewLayoutDelegate(Android.Content.Context context, int position);
}
