/*
 * Four lifecycle message types for the MvvmCross messenger, each carrying only its sender. NMApp
 * subscribes to each by type, so the class itself identifies which event occurred.
 */
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.MvvmCross.Core
{
    public class NMAppDidEnterBackgroundMessage
        : MvxMessage
    {
        public NMAppDidEnterBackgroundMessage (object sender)
            : base(sender)
        {
            
        }
    }

    public class NMAppFinishedLaunchingMessage
        : MvxMessage
    {
        public NMAppFinishedLaunchingMessage (object sender)
            : base(sender)
        {
            
        }
    }

    public class NMAppWillEnterForegroundMessage
        : MvxMessage
    {
        public NMAppWillEnterForegroundMessage (object sender)
            : base(sender)
        {

        }
    }

    public class NMAppWillFinishLaunchingMessage
        : MvxMessage
    {
        public NMAppWillFinishLaunchingMessage (object sender)
            : base(sender)
        {
            
        }
    }
}
