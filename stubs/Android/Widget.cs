// Stands in for Android.Widget and Android.Webkit: the widgets the app's layouts and code use, with their
// texts, hints, clicks, text changes and editor actions, and adapter views (ListView, Spinner) that show
// one child view per item of their adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = "";
        IInputFilter[] _filters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _text = Phone.Package.Resolve(attrs?.GetAttributeValue(null, "text")) ?? "";
            Hint = Phone.Package.Resolve(attrs?.GetAttributeValue(null, "hint"));
            string inputType = attrs?.GetAttributeValue(null, "inputType") ?? "";
            // Any inputType that names a password variation becomes a hidden text password here,
            // numberPassword and textVisiblePassword included; Android keeps numberPassword in the
            // number class and shows the characters of textVisiblePassword.
            if (inputType.Contains("Password")) InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            else if (inputType.Contains("number")) InputType = InputTypes.ClassNumber;
            if (attrs?.GetAttributeValue(null, "imeOptions") == "actionDone") ImeOptions = ImeAction.Done;
        }

        public enum BufferType
        {
            Normal,
            Spannable,
            Editable
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId)
            {
                Handled = handled;
                ActionId = actionId;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
        }

        public virtual string Text
        {
            get => _text;
            set
            {
                string text = value ?? "";
                foreach (var filter in _filters) text = filter.Filter(text);
                // Setting the same text again raises no TextChanged here; Android's setText
                // notifies its text watchers even when the text is unchanged.
                if (text == _text) return;
                string before = _text;
                _text = text;
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public string Hint { get; set; }
        public InputTypes InputType { get; set; }
        public ImeAction ImeOptions { get; set; }
        /// <summary>
        /// Starts black whatever the theme; on Android the starting color comes from the theme's
        /// text appearance.
        /// </summary>
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        internal bool IsPassword => (InputType & InputTypes.TextVariationPassword) == InputTypes.TextVariationPassword;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        /// <summary>
        /// Keeps only the list's default color, so state colors such as pressed or disabled never
        /// show here; on Android the current color follows the view's state.
        /// </summary>
        public void SetTextColor(ColorStateList colors) => CurrentTextColor = colors.DefaultColor;

        public void SetRawInputType(InputTypes type) => InputType = type;

        public void SetFilters(IInputFilter[] filters) => _filters = filters ?? new IInputFilter[0];

        public void SetCursorVisible(bool visible)
        {
        }

        /// <summary>The keyboard's action key (e.g. "done") pressed in this field.</summary>
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode));
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CompoundButton : Button
    {
        bool _checked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            string source = attrs?.GetAttributeValue(null, "src");
            if (source != null) Drawable = new GradientDrawable { Name = source.Substring(source.IndexOf('/') + 1) };
        }

        public Drawable Drawable { get; private set; }

        public void SetImageResource(int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable(resId);

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Any number is kept here with no clamping; Android keeps progress within 0..Max.
        /// </summary>
        public int Progress { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class ProgressChangedEventArgs : EventArgs
        {
        }

        /// <summary>
        /// Never raised here, not even when Progress changes; Android reports each progress change
        /// to its listener, and its event arguments carry the progress and whether the user made
        /// the change.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
    }

    public class LinearLayout : ViewGroup
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Hour { get; set; }
        public int Minute { get; set; }
    }

    public class NumberPicker : LinearLayout
    {
        int _value;

        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(int oldVal, int newVal)
            {
                OldVal = oldVal;
                NewVal = newVal;
            }

            public int OldVal { get; }
            public int NewVal { get; }
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool WrapSelectorWheel { get; set; }

        public int Value
        {
            get => _value;
            set
            {
                // Out-of-range values are clamped here even when WrapSelectorWheel is set; Android
                // wraps them round the range then. Setting MinValue or MaxValue here leaves the
                // current value as it is, while Android pulls it into the new range.
                int newValue = Math.Max(MinValue, Math.Min(MaxValue, value));
                if (newValue == _value) return;
                int old = _value;
                _value = newValue;
                // Raised here on every change made from code; Android's setValue does not call the
                // value-change listener, which only hears changes the user makes.
                ValueChanged?.Invoke(this, new ValueChangeEventArgs(old, newValue));
            }
        }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<Android.Database.DataSetObserver> _observers = new List<Android.Database.DataSetObserver>();

        public virtual void RegisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Add(observer);

        public virtual void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) => _observers.Remove(observer);

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public void NotifyDataSetChanged()
        {
            foreach (var observer in _observers.ToList()) observer.OnChanged();
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        sealed class ItemsObserver : Android.Database.DataSetObserver
        {
            readonly AdapterView _view;

            public ItemsObserver(AdapterView view) { _view = view; }

            public override void OnChanged() => _view.ShowItems();
        }

        readonly ItemsObserver _observer;
        IAdapter _adapter;
        int _selectedItemPosition = -1;

        protected AdapterView(Context context) : base(context) { _observer = new ItemsObserver(this); }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { _observer = new ItemsObserver(this); }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        protected IAdapter RawAdapter
        {
            get => _adapter;
            set
            {
                if (_adapter is BaseAdapter oldAdapter) oldAdapter.UnregisterDataSetObserver(_observer);
                _adapter = value;
                if (_adapter is BaseAdapter newAdapter) newAdapter.RegisterDataSetObserver(_observer);
                _selectedItemPosition = _adapter != null && _adapter.Count > 0 ? 0 : -1;
                ShowItems();
            }
        }

        public int SelectedItemPosition => _selectedItemPosition;

        public int Count => _adapter?.Count ?? 0;

        /// <summary>Shows one child view per item (this device's screen has room for all of them).</summary>
        protected virtual void ShowItems()
        {
            RemoveAllViews();
            // Passes no convertView, so adapters build a new view for each item on every refresh
            // rather than reusing one, as a ListView does on Android.
            for (int i = 0; i < Count; i++) AddView(_adapter.GetView(i, null, this));
        }

        public virtual bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count) return false;
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, GetChildAt(position), position, _adapter.GetItemId(position)));
            // Gives true for any position in range even when no ItemClick handler is attached;
            // Android's performItemClick returns true only when a listener is set.
            return true;
        }

        public virtual void SetSelection(int position)
        {
            if (position < 0 || position >= Count || position == _selectedItemPosition) return;
            _selectedItemPosition = position;
            ShowItems();
            OnSelectionChanged();
        }

        protected virtual void OnSelectionChanged()
            => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), _selectedItemPosition, _adapter.GetItemId(_selectedItemPosition)));
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual T Adapter
        {
            get => (T)RawAdapter;
            set => RawAdapter = value;
        }
    }

    public class ListView : AdapterView<IListAdapter>
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    /// <summary>Shows its selected item; the other items are the choices of its drop-down. As on Android, the layout
    /// pass after a change reports a selection not reported yet (the first item, once it has items).</summary>
    public class Spinner : AdapterView<ISpinnerAdapter>
    {
        int _reportedPosition = -1;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected override void ShowItems()
        {
            RemoveAllViews();
            if (SelectedItemPosition >= 0 && SelectedItemPosition < Count) AddView(Adapter.GetView(SelectedItemPosition, null, this));
            new Android.OS.Handler(Phone.MainLooper).Post(ReportSelection);
        }

        protected override void OnSelectionChanged()
        {
        }

        void ReportSelection()
        {
            if (SelectedItemPosition < 0 || SelectedItemPosition == _reportedPosition) return;
            _reportedPosition = SelectedItemPosition;
            base.OnSelectionChanged();
        }

        internal IEnumerable<View> DropDownViews => Enumerable.Range(0, Count).Select(i => Adapter.GetDropDownView(i, null, this));
    }

}

namespace Android.Database
{
    public abstract class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
    }
}

namespace Android.Webkit
{
    /// <summary>A web view that notes the page it is asked to load; this device renders no web pages.</summary>
    public class WebView : Android.Widget.FrameLayout
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Url { get; private set; }

        public void LoadUrl(string url) => Url = url;
    }
}
