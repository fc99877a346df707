/*
 * Connects caller-supplied handlers to the three app lifecycle messages on the MvvmCross
 * messenger. Callers set the actions first and then subscribe, because a subscription takes
 * whichever action is stored at that moment. Setting an action afterwards does not change a
 * subscription that already exists. Unsubscribing removes the tokens and resets every action to a
 * default that does nothing.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using QuasaDex.MvvmCross.Core;

namespace Solrevel.Core
{
   public class ApplicationLifecycleMessageHandler : IApplicationLifecycleMessageHandler
	{
		IMvxMessenger _messenger;

		/// <summary>
		/// The tokens are kept so the same subscriptions can be removed later.
		/// </summary>
		MvxSubscriptionToken _finishedLaunchingToken;
		MvxSubscriptionToken _willEnterForegroundToken;
		MvxSubscriptionToken _didEnterBackgroundToken;

		Action<NMAppFinishedLaunchingMessage>   _finishedLaunchingAction;
		Action<NMAppWillEnterForegroundMessage> _willEnterForegroundAction;
		Action<NMAppDidEnterBackgroundMessage>  _didEnterBackgroundAction;

		Action<NMAppFinishedLaunchingMessage>   _finishedLaunchingDefaultAction;
		Action<NMAppWillEnterForegroundMessage> _willEnterForegroundDefaultAction;
		Action<NMAppDidEnterBackgroundMessage>  _didEnterBackgroundDefaultAction;

		/// <summary>
		/// The messenger is resolved on first use instead of in the constructor and is then cached
		/// in _messenger.
		/// </summary>
		protected IMvxMessenger Messenger
		{
			get
			{
                _messenger = _messenger ?? Mvx.Resolve<IMvxMessenger>();
                return _messenger;
			}
		}

		public ApplicationLifecycleMessageHandler()
		{
			// Because of these defaults, subscribing without setting an action passes a handler
			// that does nothing instead of null.
			_finishedLaunchingDefaultAction =   (message) => { };
			_willEnterForegroundDefaultAction = (message) => { };
			_didEnterBackgroundDefaultAction =  (message) => { };

			_finishedLaunchingAction = _finishedLaunchingDefaultAction;
			_willEnterForegroundAction = _willEnterForegroundDefaultAction;
			_didEnterBackgroundAction = _didEnterBackgroundDefaultAction;
		}

		/// <summary>
		/// Subscribing replaces the stored tokens each time it is called.
		/// </summary>
		public void SubscribeToApplicationLifecycleMessages()
		{
			_finishedLaunchingToken = Messenger.Subscribe<NMAppFinishedLaunchingMessage>(_finishedLaunchingAction);
			_willEnterForegroundToken = Messenger.Subscribe<NMAppWillEnterForegroundMessage>(_willEnterForegroundAction);
			_didEnterBackgroundToken = Messenger.Subscribe<NMAppDidEnterBackgroundMessage>(_didEnterBackgroundAction);
		}

		/// <summary>
		/// Because the actions are reset here, they must be set again before the next subscribe, or
		/// those messages will be handled by the defaults that do nothing.
		/// </summary>
		public void UnsubscribeFromApplicationLifecycleMessages()
		{
			Messenger.Unsubscribe<NMAppFinishedLaunchingMessage>(_finishedLaunchingToken);
			_finishedLaunchingToken = null;
			_finishedLaunchingAction = _finishedLaunchingDefaultAction;

			Messenger.Unsubscribe<NMAppWillEnterForegroundMessage>(_willEnterForegroundToken);
			_willEnterForegroundToken = null;
			_willEnterForegroundAction = _willEnterForegroundDefaultAction;

			Messenger.Unsubscribe<NMAppDidEnterBackgroundMessage>(_didEnterBackgroundToken);
			_didEnterBackgroundToken = null;
			_didEnterBackgroundAction = _didEnterBackgroundDefaultAction;
		}

		/// <summary>
		/// The new action only takes effect the next time SubscribeToApplicationLifecycleMessages
		/// is called.
		/// </summary>
		public void SetFinishedLaunchingAction(Action<NMAppFinishedLaunchingMessage> action)
		{
			_finishedLaunchingAction = action;
		}

		public void SetWillEnterForegroundAction(Action<NMAppWillEnterForegroundMessage> action)
		{
			_willEnterForegroundAction = action;
		}

		public void SetDidEnterBackgroundAction(Action<NMAppDidEnterBackgroundMessage> action)
		{
			_didEnterBackgroundAction = action;
		}
	}
} // EndOf namespace
