// Stands in for MvvmCross 5's MvvmCross.Platform.UI: the platform-neutral colour (ARGB packed in one int).
namespace MvvmCross.Platform.UI
{
    public class MvxColor
    {
        public MvxColor(int argb)
        {
            ARGB = argb;
        }

        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            ARGB = (int)(((uint)(alpha & 0xFF) << 24) | (uint)((red & 0xFF) << 16) | (uint)((green & 0xFF) << 8) | (uint)(blue & 0xFF));
        }

        public int ARGB { get; private set; }

        void SetChannel(int shift, int value)
        {
            ARGB = (int)(((uint)ARGB & ~(0xFFu << shift)) | ((uint)(value & 0xFF) << shift));
        }

        public int A
        {
            get { return (ARGB >> 24) & 0xFF; }
            set { SetChannel(24, value); }
        }

        public int R
        {
            get { return (ARGB >> 16) & 0xFF; }
            set { SetChannel(16, value); }
        }

        public int G
        {
            get { return (ARGB >> 8) & 0xFF; }
            set { SetChannel(8, value); }
        }

        public int B
        {
            get { return ARGB & 0xFF; }
            set { SetChannel(0, value); }
        }
    }

    public static class MvxColors
    {
        /// <summary>
        /// Only Black exists in this stub, while MvvmCross's MvxColors holds a full set of named
        /// colours.
        /// </summary>
        public static readonly MvxColor Black = new MvxColor(0, 0, 0);
    }

    public interface IMvxNativeColor
    {
        object ToNative(MvxColor mvxColor);
    }
}
