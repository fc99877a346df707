// Stands in for Android.Views and Android.Util: views and view groups, the layout inflater that builds views
// from the app's XML layouts (element name -> view class, android:id="@+id/x" -> Resource.Id.x), windows,
// menu items, input methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.StandIn;
using Android.Util;

namespace Android.Util
{
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        /// <summary>The value of an attribute by its local name (any namespace when namespace is null).</summary>
        string GetAttributeValue(string namespaceUri, string name);
    }

    sealed class XmlAttributeSet : IAttributeSet
    {
        readonly List<XAttribute> _attributes;

        public XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public int AttributeCount => _attributes.Count;
        public string GetAttributeName(int index) => _attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => _attributes[index].Value;

        public string GetAttributeValue(string namespaceUri, string name)
            => _attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 0x2000
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerFlags Flags { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
    }

    public interface IMenuItem
    {
        int ItemId { get; }
    }

    public class MotionEvent : Java.Lang.Object
    {
    }

    public class View : Java.Lang.Object
    {
        ViewStates _visibility;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
            // Only id, visibility and enabled are read from the layout attributes here. Android's
            // View constructor also applies background, padding, click and focus attributes and
            // many more, and it gets an id already resolved when the app was built, where this
            // stub looks "@+id/name" up by name at run time.
            if (attrs == null) return;
            string id = attrs.GetAttributeValue(null, "id");
            if (id != null && id.Contains("/")) Id = Phone.Package.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id");
            switch (attrs.GetAttributeValue(null, "visibility"))
            {
                case "gone": _visibility = ViewStates.Gone; break;
                case "invisible": _visibility = ViewStates.Invisible; break;
            }
            if (attrs.GetAttributeValue(null, "enabled") == "false") Enabled = false;
        }

        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Resources Resources => Context.Resources;
        public bool Enabled { get; set; } = true;
        public Drawable Background { get; set; }
        public string ContentDescription { get; set; }
        public Java.Lang.Object Tag { get; set; }
        /// <summary>
        /// Always null in this stub. Android gives the window's token once the view is attached to
        /// a window.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;

        /// <summary>A view that the layout shows outside the screen (another page of a pager).</summary>
        internal bool Offscreen { get; set; }

        public virtual ViewStates Visibility
        {
            get => _visibility;
            set => _visibility = value;
        }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            // A disabled view returns false here without raising Click. Android's performClick
            // calls a set click listener whether or not the view is enabled, and then returns
            // true.
            if (!Enabled || Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        public void SetBackgroundColor(Graphics.Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;

        public virtual View FindViewById(int id) => id != 0 && Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public virtual void AddView(View child)
        {
            // A child that already has a parent is moved here without complaint. Android's addView
            // throws IllegalStateException for such a child until it has been removed from its
            // parent.
            child.Parent?.RemoveView(child);
            _children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child)) child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children) child.Parent = null;
            _children.Clear();
        }

        public override View FindViewById(int id)
        {
            var self = base.FindViewById(id);
            if (self != null) return self;
            foreach (var child in _children)
            {
                var found = child.FindViewById(id);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>Builds views from the app's XML layouts in Resources/layout.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        /// <summary>Namespaces searched for a layout element's plain name (views of libraries add theirs).</summary>
        public static readonly List<string> ViewNamespaces = new List<string> { "Android.Widget", "Android.Views", "Android.Webkit" };

        readonly Context _context;

        protected LayoutInflater(Context context)
        {
            _context = context;
        }

        public Context Context => _context;

        public IFactory2 Factory2 { get; set; }

        public interface IFactory2
        {
            View OnCreateView(View parent, string name, Context context, IAttributeSet attrs);
        }

        /// <summary>
        /// Each call makes a new inflater without a Factory2. On Android, From returns the
        /// context's layout-inflater service, so a factory set on an activity's inflater is kept
        /// for later calls.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => From(context);

        public LayoutInflater CloneInContext(Context newContext) => new LayoutInflater(newContext) { Factory2 = Factory2 };

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = CreateFromElement(XDocument.Load(Phone.Package.LayoutFile(resource)).Root, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View CreateFromElement(XElement element, View parent)
        {
            if (element.Name.LocalName == "include")
            {
                string layout = element.Attributes().First(a => a.Name.LocalName == "layout").Value;
                return CreateFromElement(XDocument.Load(Phone.Package.LayoutFile(Phone.Package.GetIdentifier(layout.Substring(layout.IndexOf('/') + 1), "layout"))).Root, parent);
            }
            var attrs = new XmlAttributeSet(element);
            var view = Factory2?.OnCreateView(parent, element.Name.LocalName, _context, attrs) ?? CreateView(element.Name.LocalName, null, attrs);
            if (view is ViewGroup group)
            {
                foreach (var childElement in element.Elements())
                    group.AddView(CreateFromElement(childElement, group));
            }
            return view;
        }

        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var type = FindViewType((prefix ?? "") + name) ?? throw new InvalidOperationException("Unknown view class in layout: " + name);
            var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            // Falls back to a constructor that takes only a Context. Android's createView requires
            // the (Context, AttributeSet) constructor and fails to inflate the layout without it.
            return withAttributes != null
                ? (View)withAttributes.Invoke(new object[] { _context, attrs })
                : (View)Activator.CreateInstance(type, _context);
        }

        static readonly Dictionary<string, Type> ViewTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        static Type FindViewType(string name)
        {
            lock (ViewTypes)
            {
                if (ViewTypes.TryGetValue(name, out var known)) return known;
                var views = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                    .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                    .Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract).ToList();
                var type = views.FirstOrDefault(t => string.Equals(t.GetCustomAttribute<Android.Runtime.RegisterAttribute>()?.Name, name, StringComparison.OrdinalIgnoreCase))
                           ?? views.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
                           ?? ViewNamespaces.Select(ns => views.FirstOrDefault(t => t.FullName == ns + "." + name)).FirstOrDefault(t => t != null);
                ViewTypes[name] = type;
                return type;
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0
    }

    /// <summary>This phone has no soft keyboard to hide.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
    }
}
