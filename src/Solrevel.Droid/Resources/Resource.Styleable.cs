/*
 * Gives the generated Styleable resource class a static constructor that refreshes resource id
 * values on first use, and a private constructor that stops instances from being made.
 */
using Android.Runtime;

namespace Solrevel.Droid {
	public partial class Resource {
		public partial class Styleable
		{
			static Styleable ()
			{
				// Runs once, before any member of Styleable is first read, so the ids it exposes
				// reflect the updated values.
				Android.Runtime.ResourceIdManager.UpdateIdValues ();
			}
			
			private Styleable ()
			{
			}
		}
	}
}
