/*
 * MvvmCross target binding that puts a bound string into a TextView, styled through the registered
 * attributed-string service when the string is non-empty.
 */
using MvvmCross.Binding.Droid.Target;
using Android.Widget;
using MvvmCross.Platform;
using System;

namespace QuasaDex.Resources.Droid
{
	public class NMAttributedStringBinding : MvxAndroidTargetBinding
    {
        public NMAttributedStringBinding(object target)
            : base(target)
        {

        }

        public override Type TargetType
        {
            get
            {
                return typeof(String);
            }
        }

        protected override void SetValueImpl(object target, object value)
        {
            // A null value casts through to null, but a non-string value or a target that isn't a
            // TextView throws here.
            var text = (String)value;
            var textView = (TextView)target;

            if (textView != null && !String.IsNullOrEmpty(text))
            {
				var service = Mvx.Resolve<INMAttributedStringService>();
				textView.SetText(service.GetSpannableString(text), TextView.BufferType.Spannable);
            }
            else if (textView != null)
            {
                // Null or empty text skips the styling service and is assigned as plain text.
                textView.Text = text;
            }
        }
    }
}
