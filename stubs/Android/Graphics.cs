// Stands in for Android.Graphics and Android.Text: colours, drawables (placeholders carrying their name:
// nothing is rendered), input types and filters, spannable text and its styles.
using System;
using System.Globalization;
using System.Text;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));

        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;

        public int ToArgb() => _argb;

        /// <summary>
        /// Only hex strings, six digits or eight with alpha, are read. Android also accepts colour
        /// names such as red and throws IllegalArgumentException on bad input, where this throws
        /// FormatException.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            string hex = colorString.TrimStart('#');
            if (hex.Length == 6) hex = "FF" + hex;
            return new Color(unchecked((int)uint.Parse(hex, NumberStyles.HexNumber)));
        }

        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>The resource name of the drawable, or its colour.</summary>
        public string Name { get; set; }

        public override string ToString() => Name;
    }

    public class GradientDrawable : Drawable
    {
        public void SetColor(int argb) => Name = new Color(argb).ToString();
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Name = color.ToString();
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        NumberFlagSigned = 0x1000,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80
    }

    public interface IInputFilter
    {
        string Filter(string text);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        readonly int _max;

        public InputFilterLengthFilter(int max)
        {
            _max = max;
        }

        public string Filter(string text) => text.Length > _max ? text.Substring(0, _max) : text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public string Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33
    }

    public class SpannableStringBuilder : Java.Lang.Object, Java.Lang.ICharSequence
    {
        readonly StringBuilder _text = new StringBuilder();

        public SpannableStringBuilder Append(string text)
        {
            _text.Append(text);
            return this;
        }

        public int Length() => _text.Length;

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
        }

        public override string ToString() => _text.ToString();
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }

    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style)
        {
            Style = style;
        }

        public Android.Graphics.TypefaceStyle Style { get; }
    }
}

namespace Android.Text.Method
{
    /// <summary>Shows a password field's text as dots.</summary>
    public class PasswordTransformationMethod : Java.Lang.Object
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();

        public string GetTransformation(string source) => new string('•', source?.Length ?? 0);
    }
}
