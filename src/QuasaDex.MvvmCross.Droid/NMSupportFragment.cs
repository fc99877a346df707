using Android.OS;
using QuasaDex.MvvmCross.Droid.Fragging;

namespace QuasaDex.MvvmCross.Droid
{
	/// <summary>
	/// A fragment owning its view model, told by its subclasses when it is shown and hidden.
	/// </summary>
	public class NMSupportFragment : MvxFragment
	{
		/// <summary>
		/// Does nothing by default. Override it to react when the fragment is shown.
		/// </summary>
		public virtual void OnShown()
		{
		}

		public virtual void OnHidden()
		{
		}
	}
}
