/*
 * Keeps a stack of fragment tags for one container and turns push, pop, pop-to-root, replace and
 * clear into transactions on the given FragmentManager. Only the top fragment is visible. The one
 * below is hidden, and in AttachDetach mode also detached, and it is shown again when the top is
 * popped. Fragments are looked up by tag through the manager, with a local tag-to-fragment cache
 * as a fallback. Methods with an optional transaction commit only a transaction they began
 * themselves, so a caller who passes one must commit it. Push, pop, replace and clear raise
 * NavigationStackChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Java.Lang;
using MvvmCross.Platform;

namespace QuasaDex.MvvmCross.Droid
{
	/// <summary>
	/// AttachDetach also detaches covered fragments, which tears down their views but keeps them in
	/// the manager. ShowHide only hides them.
	/// </summary>
	public enum NMNavigationStackMode
	{
		AttachDetach,
		ShowHide,
	}

	public class NMNavigationStack
	{
		#region Constants

		const bool EnableFragmentTransitions = true;

		const string NavigationStackList = "NavigationStackList";

		#endregion

		// Reference to the Fragment Manager
		private readonly FragmentManager _fragmentManager;

		// Reference to the container for the child fragments
		private readonly int _containerResourceId;

		private readonly NMNavigationStackMode _mode;

		// Reference to the "stack" of MvxFragment or child classes MvxFragment must be placed
		private Stack<string> _fragmentTagsStack = new Stack<string>();

		// Shadow our own cache as Fragment Manager doesn't provide a method to obtain an attached fragment (3th party fragments wrongly have it public)
		private IDictionary<string, Fragment> _fragmentsCache = new Dictionary<string, Fragment>();

		/// <summary>
		/// Each instance serves one container, and the mode defaults to AttachDetach.
		/// </summary>
		public NMNavigationStack(
			FragmentManager fragmentManager,
			int containerResourceId,
			NMNavigationStackMode mode = NMNavigationStackMode.AttachDetach)
		{
			_fragmentManager = fragmentManager;
			_containerResourceId = containerResourceId;
			_mode = mode;
		}

		/// <summary>
		/// Putting the container id in the key keeps several stacks apart when they save into one
		/// bundle. For example, container 42 saves under NavigationStackList_42.
		/// </summary>
		private string SavedStateBundleKey => $"{NavigationStackList}_{_containerResourceId}";

		public Fragment RootFragment
		{
			get
			{
				if (Count == 1)
					return CurrentFragment;
				// A Stack enumerates from the top, so the last element is the root. Example: after
				// pushing A, B and C, Count is 3 and ElementAt(2) is A.
				if (Count > 1)
					return FindFragmentByTag(_fragmentTagsStack.ElementAt(Count - 1));
				// An empty stack logs an error and yields null, whereas CurrentFragment returns
				// null without logging.
				Mvx.Error("Fragment stack is empty");
				return null;
			}
		}

		public Fragment CurrentFragment
		{
			get
			{
				if (Count > 0)
					return FindFragmentByTag(_fragmentTagsStack.Peek());
				return null;
			}
		}

		public bool CanPopFragment => Count > 0;

		public bool CanPopFragmentKeepingRootFragment => Count > 1;

		public int Count => _fragmentTagsStack.Count;

		#region Events

		public event EventHandler NavigationStackChanged;

		#endregion

		#region Public methods

		/// <summary>
		/// When no tag is given, a new GUID string is used, so each push gets its own tag. A tag
		/// passed again overwrites its cache entry.
		/// </summary>
		public void PushFragment(Fragment fragment, FragmentTransaction tx = null, bool animated = true, string tag = null)
		{
			bool local = false;
			if (tx == null)
			{
				tx = _fragmentManager.BeginTransaction();
				local = true;
			}

			if (tag == null)
				tag = Guid.NewGuid().ToString();

			if (animated)
				tx.SetTransition(FragmentTransaction.TransitFragmentOpen); //enable transitions

			if (Count > 0)
			{
				Fragment currentFragment = FindFragmentByTag(_fragmentTagsStack.Peek());
				// Only a visible current fragment is hidden, so one already hidden by
				// HideAndDetachCurrentFragment is skipped.
				if (currentFragment != null && !currentFragment.IsHidden)
					HideAndDetachFragment(currentFragment, tx);
			}

			tx.Add(_containerResourceId, fragment, tag);

			// The tag and fragment are recorded before the commit, so FindFragmentByTag can
			// resolve the new fragment from the cache until the transaction has run.
			_fragmentTagsStack.Push(tag);
			_fragmentsCache[tag] = fragment;

			if (local)
				tx.Commit();

			NotifyOnNavigationStackChanged();
		}

		public void PopFragment(FragmentTransaction tx = null, bool animated = true)
		{
			// An empty stack logs an error and returns before any transaction is begun.
			if (Count == 0)
			{
				Mvx.Error("Cannot pop fragment from stack. Count={0}", Count);
				return;
			}

			bool local = false;
			if (tx == null)
			{
				tx = _fragmentManager.BeginTransaction();
				local = true;
			}

			if (animated)
				tx.SetTransition(FragmentTransaction.TransitFragmentClose); // enable transitions

			var fragmentTag = _fragmentTagsStack.Pop();
			RemoveFragmentByTag(tx, fragmentTag);

			// Reveals the new top fragment, attaching it first in AttachDetach mode.
			if (Count > 0)
			{
				Fragment fragment = FindFragmentByTag(_fragmentTagsStack.Peek());
				if (fragment != null)
					AttachAndShowFragment(fragment, tx);
			}

			if (local)
				tx.Commit();

			NotifyOnNavigationStackChanged();
		}

		public void PopToRootFragment(FragmentTransaction tx = null, bool animated = true)
		{
			bool local = false;
			if (tx == null)
			{
				tx = _fragmentManager.BeginTransaction();
				local = true;
			}

			if (animated)
				tx.SetTransition(FragmentTransaction.TransitFragmentClose); // enable transition

			// Removes every fragment above the bottom one. With one entry or none, nothing is
			// removed. Example: tags A, B and C leave only A, which is then shown.
			while (Count > 1)
			{
				var fragmentTag = _fragmentTagsStack.Pop();
				RemoveFragmentByTag(tx, fragmentTag);
			}

			if (Count > 0)
			{
				Fragment fragment = FindFragmentByTag(_fragmentTagsStack.Peek());
				if (fragment != null)
					AttachAndShowFragment(fragment, tx);
			}

			if (local)
				tx.Commit();

			NotifyOnNavigationStackChanged();
		}

		/// <summary>
		/// The transaction is required and is never committed here. Every stacked fragment is
		/// removed, then the new fragment is added as the only entry with no transition set.
		/// </summary>
		public void ReplaceWithRootFragment(FragmentTransaction tx, Fragment fragment)
		{
			//remove all the existing fragments
			foreach (var fragmentTag in _fragmentTagsStack)
			{
				RemoveFragmentByTag(tx, fragmentTag);
			}

			//reset the stack
			_fragmentTagsStack.Clear();

			//generate new tag
			string tag = Guid.NewGuid().ToString();

			//push a new fragment (no animation)
			tx.Add(_containerResourceId, fragment, tag);

			_fragmentTagsStack.Push(tag);
			_fragmentsCache[tag] = fragment;

			NotifyOnNavigationStackChanged();
		}

		/// <summary>
		/// Hides the top fragment without popping it and without raising NavigationStackChanged.
		/// </summary>
		public void HideAndDetachCurrentFragment(bool animated = true, FragmentTransaction tx = null)
		{
			bool local = false;
			if (tx == null)
			{
				tx = _fragmentManager.BeginTransaction();
				local = true;
			}

			if (animated)
				tx.SetTransition(FragmentTransaction.TransitFragmentOpen); //enable transitions

			if (Count > 0)
			{
				Fragment currentFragment = FindFragmentByTag(_fragmentTagsStack.Peek());
				if (currentFragment != null)
					HideAndDetachFragment(currentFragment, tx);
			}

			if (local)
				tx.Commit();
		}

		/// <summary>
		/// Unlike the pop methods, this also empties the whole cache. The caller commits tx.
		/// </summary>
		public void Clear(FragmentTransaction tx)
		{
			//remove all the existing fragments
			foreach (string fragmentTag in _fragmentTagsStack)
			{
				RemoveFragmentByTag(tx, fragmentTag);
			}
			_fragmentTagsStack.Clear();
			_fragmentsCache.Clear();
			NotifyOnNavigationStackChanged();
		}

		public void OnSaveInstanceState(Bundle outBundle)
		{
			// A Stack enumerates from top to bottom, so pushing A, B and C saves the list as C, B,
			// A.
			outBundle.PutStringArrayList(SavedStateBundleKey, new List<string>(_fragmentTagsStack));
		}

		public void OnRestoreSavedInstanceState(Bundle bundle)
		{
			IList<string> stack = bundle.GetStringArrayList(SavedStateBundleKey);
			// Reversing the list to A, B, C and pushing in that order rebuilds C on top. Only the
			// tags are restored, so lookups depend on the manager or on whatever is still cached.
			_fragmentTagsStack = new Stack<string>(stack.Reverse());

			FragmentTransaction tx = _fragmentManager.BeginTransaction();
			foreach (var tag in _fragmentTagsStack)
			{
				var fragment = FindFragmentByTag(tag);
				if (fragment != null)
				{
					// In both modes the top fragment is shown and every other fragment is hidden,
					// in a transaction committed here.
					if (fragment != CurrentFragment) tx.Hide(fragment);
					else tx.Show(fragment);
				}
			}
			tx.Commit();
		}

		#endregion

		#region Private methsods

		private Fragment FindFragmentByTag(string tag)
		{
			// The manager is tried first. The cache covers fragments it cannot return, such as one
			// added in a transaction that has not run yet.
			Fragment fragment = _fragmentManager.FindFragmentByTag(tag);
			if (fragment != null)
				return fragment;

			// Fallback
			if (_fragmentsCache.ContainsKey(tag))
				return _fragmentsCache[tag];

			Mvx.Error(
				"Fragment has can neither be obtained using SupportFragmentManager nor using the fragment cache");
			return null;
		}

		private void RemoveFragmentByTag(FragmentTransaction tx, string tag)
		{
			Fragment fragment = FindFragmentByTag(tag);
			// A tag that resolves to no fragment is skipped, and its cache entry stays.
			if (fragment != null)
			{
				_fragmentsCache.Remove(tag);
				tx.Remove(fragment);
			}
		}

		private void AttachAndShowFragment(Fragment fragment, FragmentTransaction tx)
		{
			if (_mode == NMNavigationStackMode.AttachDetach)
				tx.Attach(fragment);
			tx.Show(fragment);
		}

		private void HideAndDetachFragment(Fragment fragment, FragmentTransaction tx)
		{
			tx.Hide(fragment);
			if (_mode == NMNavigationStackMode.AttachDetach)
				tx.Detach(fragment);
		}

		private void NotifyOnNavigationStackChanged()
		{
			// Handlers receive this stack as the sender and empty event args.
			NavigationStackChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion
	}
}
