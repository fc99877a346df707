/*
 * Forwards the app's lifecycle messages for finished launching, entering the foreground and
 * entering the background to callbacks set through the setters, while subscribed.
 */
using System;
using QuasaDex.MvvmCross.Core;

namespace Solrevel.Core
{
    public interface IApplicationLifecycleMessageHandler
    {
        void SubscribeToApplicationLifecycleMessages();
        void UnsubscribeFromApplicationLifecycleMessages();

        void SetFinishedLaunchingAction(Action<NMAppFinishedLaunchingMessage> action);
        void SetWillEnterForegroundAction(Action<NMAppWillEnterForegroundMessage> action);
        void SetDidEnterBackgroundAction(Action<NMAppDidEnterBackgroundMessage> action);

    }
}
