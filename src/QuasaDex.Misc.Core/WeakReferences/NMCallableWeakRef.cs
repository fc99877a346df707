using System;

namespace QuasaDex.Misc.Core.WeakReferences
{
	/// <summary>
	/// Weak reference that allows for calling methods on the reference if the target has not been garbage collected.
	/// </summary>
	public class NMCallableWeakRef<TRefType> where TRefType : class
	{
		/// <summary>
		/// Null when the target was null, in which case the getter returns null.
		/// </summary>
		WeakReference<TRefType> _weakReference;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="target">target, may be null</param>
		public NMCallableWeakRef(TRefType target)
		{
			// Target is set only here, so the reference never changes after construction.
			Target = target;
		}

		/// <summary>
		/// Calls the given callback if the target is not null
		/// </summary>
		/// <param name="callback">callback to call if target is not null</param>
		public void CallWithNullSafeTarget(Action<TRefType> callback)
		{
			// Holding the target in a local keeps it alive for the whole callback.
			var target = Target;

			if (target != null)
			{
				callback(target);
			}
		}

		/// <summary>
		/// The target or null if the object has been garbage collected.
		/// </summary>
		public TRefType Target {
			get{
				TRefType target;
				if (_weakReference != null && _weakReference.TryGetTarget(out target))
				{
					return target;
				}

				return null;
			}
			private set{
				if (value == null)
				{
					_weakReference = null;
				}
				else
				{
					_weakReference = new WeakReference<TRefType>(value);
				}
			}
		}
	}
}
