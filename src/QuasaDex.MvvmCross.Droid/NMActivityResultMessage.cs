/*
 * Carries the request code, result code and result intent of an Android activity result as an
 * MvvmCross messenger message. The values are set once in the constructor, along with the sender.
 */
using Android.App;
using Android.Content;
using MvvmCross.Plugins.Messenger;

namespace QuasaDex.MvvmCross.Droid
{
    public class NMActivityResultMessage : MvxMessage
    {
        public NMActivityResultMessage(object sender, int requestCode, Result resultCode, Intent data)
            : base(sender)
        {
            RequestCode = requestCode;
            ResultCode = resultCode;
            Data = data;
        }

        public int RequestCode { get; private set; }
        public Result ResultCode { get; private set; }
        public Intent Data { get; private set; }
    }
}
