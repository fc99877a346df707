// Stands in for MvvmCross 5's Android binding (MvvmCross.Binding.Droid): inflating layouts with bindings
// (local:MvxBind, local:MvxItemTemplate), the Android target bindings (Click, Text two-way on edit texts,
// Visibility, TextColor, DrawableId), and the list views that show their ItemsSource through an item template.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Platform;

namespace MvvmCross.Binding.Droid.Target
{
    public abstract class MvxAndroidTargetBinding : MvxTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }

        public override void SetValue(object value) => SetValueImpl(Target, value);

        protected abstract void SetValueImpl(object target, object value);
    }

    public class MvxViewClickBinding : MvxCommandTargetBinding
    {
        public MvxViewClickBinding(View view) : base(view)
        {
            view.Click += OnClick;
        }

        void OnClick(object sender, EventArgs e) => Execute(null);

        protected override void OnCanExecuteChanged(object sender, EventArgs e) => ((View)Target).Enabled = Command != null && Command.CanExecute(null);

        public override void Dispose()
        {
            base.Dispose();
            ((View)Target).Click -= OnClick;
        }
    }

    public class MvxTextViewTextTargetBinding : MvxAndroidTargetBinding
    {
        public MvxTextViewTextTargetBinding(TextView view) : base(view)
        {
            if (view is EditText) view.TextChanged += OnTextChanged;
        }

        public override Type TargetType => typeof(string);
        public override MvxBindingMode DefaultMode => Target is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value) => ((TextView)target).Text = value?.ToString() ?? "";

        void OnTextChanged(object sender, Android.Text.TextChangedEventArgs e) => FireValueChanged(((TextView)Target).Text);

        public override void Dispose() => ((TextView)Target).TextChanged -= OnTextChanged;
    }

    public class MvxViewVisibilityTargetBinding : MvxAndroidTargetBinding
    {
        public MvxViewVisibilityTargetBinding(View view) : base(view)
        {
        }

        public override Type TargetType => typeof(ViewStates);

        protected override void SetValueImpl(object target, object value)
            => ((View)target).Visibility = value is bool visible ? (visible ? ViewStates.Visible : ViewStates.Gone) : value is ViewStates states ? states : ViewStates.Gone;
    }

    public class MvxTextViewTextColorTargetBinding : MvxAndroidTargetBinding
    {
        public MvxTextViewTextColorTargetBinding(TextView view) : base(view)
        {
        }

        public override Type TargetType => typeof(Color);

        protected override void SetValueImpl(object target, object value)
        {
            if (value is Color color) ((TextView)target).SetTextColor(color);
        }
    }

    public class MvxImageViewDrawableIdTargetBinding : MvxAndroidTargetBinding
    {
        public MvxImageViewDrawableIdTargetBinding(ImageView view) : base(view)
        {
        }

        public override Type TargetType => typeof(int);

        protected override void SetValueImpl(object target, object value) => ((ImageView)target).SetImageResource(value is int id ? id : 0);
    }

    public static class MvxAndroidBindingBuilder
    {
        /// <summary>
        /// Only five targets are registered in this stub, while MvvmCross's own Android setup also
        /// registers others, such as LongClick and Checked.
        /// </summary>
        public static void RegisterDefaults(IMvxTargetBindingFactoryRegistry registry)
        {
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Click", view => new MvxViewClickBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<View>("Visibility", view => new MvxViewVisibilityTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("Text", view => new MvxTextViewTextTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<TextView>("TextColor", view => new MvxTextViewTextColorTargetBinding(view)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageView>("DrawableId", view => new MvxImageViewDrawableIdTargetBinding(view)));
        }
    }
}

namespace MvvmCross.Binding.Droid.BindingContext
{
    public class MvxAndroidBindingContext : MvxBindingContext
    {
        readonly Context _context;

        public MvxAndroidBindingContext(Context context, object dataContext = null) : base(dataContext)
        {
            _context = context;
        }

        /// <summary>Inflates a layout; each view's local:MvxBind becomes bindings to this context's data.</summary>
        public View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot = false)
        {
            var inflater = LayoutInflater.From(_context);
            inflater.Factory2 = new MvxBindingLayoutInflaterFactory(this, inflater);
            return inflater.Inflate(resourceId, viewGroup, attachToRoot);
        }
    }

    /// <summary>Names in layouts: full class names (any case) of the setup's view assemblies, "Mvx.X" for MvvmCross views, else Android's.</summary>
    public class MvxViewTypeResolver
    {
        readonly List<Assembly> _assemblies;

        public MvxViewTypeResolver(IEnumerable<Assembly> viewAssemblies)
        {
            _assemblies = viewAssemblies.Distinct().ToList();
        }

        public Type Resolve(string name)
        {
            if (name.StartsWith("Mvx.")) name = "MvvmCross.Binding.Droid.Views." + name.Substring(4);
            if (!name.Contains(".")) return null;
            return _assemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class MvxBindingLayoutInflaterFactory : LayoutInflater.IFactory2
    {
        readonly IMvxBindingContext _bindingContext;
        readonly LayoutInflater _inflater;

        public MvxBindingLayoutInflaterFactory(IMvxBindingContext bindingContext, LayoutInflater inflater)
        {
            _bindingContext = bindingContext;
            _inflater = inflater;
        }

        public View OnCreateView(View parent, string name, Context context, IAttributeSet attrs)
        {
            var type = Mvx.TryResolve(out MvxViewTypeResolver resolver) ? resolver.Resolve(name) : null;
            var view = type != null
                ? (View)Activator.CreateInstance(type, context, attrs)
                : _inflater.CreateView(name, null, attrs);
            string bind = attrs.GetAttributeValue(null, "MvxBind");
            if (bind != null)
            {
                foreach (var description in MvxBindingDescription.Parse(bind))
                    _bindingContext.AddBinding(new MvxFullBinding(_bindingContext.DataContext, view, description));
            }
            return view;
        }
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    using MvvmCross.Binding.Droid.BindingContext;

    /// <summary>Creates one view per item of its ItemsSource from the item template, bound to the item.</summary>
    public class MvxAdapter : BaseAdapter
    {
        readonly Context _context;
        readonly List<MvxAndroidBindingContext> _itemContexts = new List<MvxAndroidBindingContext>();
        IEnumerable _itemsSource;

        public MvxAdapter(Context context)
        {
            _context = context;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (_itemsSource is INotifyCollectionChanged newCollection) newCollection.CollectionChanged += OnCollectionChanged;
                Refresh();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        void Refresh()
        {
            foreach (var context in _itemContexts) context.ClearAllBindings();
            _itemContexts.Clear();
            NotifyDataSetChanged();
        }

        public override int Count => _itemsSource?.Cast<object>().Count() ?? 0;

        public object GetRawItem(int position) => _itemsSource?.Cast<object>().ElementAtOrDefault(position);

        /// <summary>
        /// Returns null in this stub, while MvvmCross's MvxAdapter wraps the item in a Java
        /// container; the item itself comes from GetRawItem.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        /// <summary>
        /// convertView is ignored in this stub, so a new view is inflated and bound on every call,
        /// while MvvmCross's MvxAdapter reuses convertView and rebinds it to the item.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var context = new MvxAndroidBindingContext(_context, GetRawItem(position));
            _itemContexts.Add(context);
            return context.BindingInflate(ItemTemplateId, parent, false);
        }

        internal static int TemplateId(Context context, IAttributeSet attrs)
        {
            string template = attrs?.GetAttributeValue(null, "MvxItemTemplate");
            return template == null ? 0 : context.Resources.GetIdentifier(template.Substring(template.IndexOf('/') + 1), "layout", context.PackageName);
        }
    }

    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Adapter = new MvxAdapter(context) { ItemTemplateId = MvxAdapter.TemplateId(context, attrs) };
        }

        MvxAdapter MvxAdapter => (MvxAdapter)Adapter;

        public IEnumerable ItemsSource
        {
            get => MvxAdapter.ItemsSource;
            set => MvxAdapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => MvxAdapter.ItemTemplateId;
            set => MvxAdapter.ItemTemplateId = value;
        }

        public new ICommand ItemClick { get; set; }

        public override bool PerformItemClick(int position)
        {
            if (!base.PerformItemClick(position)) return false;
            var item = MvxAdapter.GetRawItem(position);
            if (ItemClick != null && ItemClick.CanExecute(item)) ItemClick.Execute(item);
            return true;
        }
    }

    /// <summary>
    /// This stub is a LinearLayout that only keeps the template id and shows no items, while
    /// MvvmCross's MvxRadioGroup is a RadioGroup that also takes an ItemsSource.
    /// </summary>
    public class MvxRadioGroup : LinearLayout
    {
        public MvxRadioGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            ItemTemplateId = MvxAdapter.TemplateId(context, attrs);
        }

        public int ItemTemplateId { get; set; }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    using MvvmCross.Binding.Droid.Views;

    /// <summary>
    /// This stub sets no RecyclerView adapter and has no ItemTemplateId property: on each data
    /// change it removes all children and adds one newly inflated view per item, while MvvmCross's
    /// MvxRecyclerView shows items through its own recycler adapter with view holders.
    /// </summary>
    public class MvxRecyclerView : Android.Support.V7.Widget.RecyclerView
    {
        sealed class ItemsObserver : Android.Database.DataSetObserver
        {
            readonly MvxRecyclerView _view;

            public ItemsObserver(MvxRecyclerView view) { _view = view; }

            public override void OnChanged() => _view.ShowItems();
        }

        readonly MvxAdapter _adapter;

        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _adapter = new MvxAdapter(context) { ItemTemplateId = MvxAdapter.TemplateId(context, attrs) };
            _adapter.RegisterDataSetObserver(new ItemsObserver(this));
        }

        public IEnumerable ItemsSource
        {
            get => _adapter.ItemsSource;
            set => _adapter.ItemsSource = value;
        }

        public ICommand ItemClick { get; set; }

        public bool PerformItemClick(int position)
        {
            var item = _adapter.GetRawItem(position);
            if (item == null || ItemClick == null || !ItemClick.CanExecute(item)) return false;
            ItemClick.Execute(item);
            return true;
        }

        void ShowItems()
        {
            RemoveAllViews();
            for (int i = 0; i < _adapter.Count; i++) AddView(_adapter.GetView(i, null, this));
        }
    }
}
