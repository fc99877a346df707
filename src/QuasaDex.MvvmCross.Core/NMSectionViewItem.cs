/*
 * Models one section of a sectioned list: a header, a sequence of row items and a footer, each
 * raising a property-change notification when set. The generic subclasses hide Header, Items and
 * Footer with typed versions that read and write the same untyped base fields. Every layer
 * therefore sees the same values, and the static type of the reference decides which property is
 * used.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MvvmCross.Core.ViewModels;

namespace QuasaDex.MvvmCross.Core
{
    public class NMSectionViewItem
        : MvxNotifyPropertyChanged
    {
        Object _header;
        IEnumerable _items;
        Object _footer;

        public Object Header {
            get {
                return _header;
            }
            set {
                _header = value;
                // Raised on every set, even when the new value equals the old one.
                RaisePropertyChanged (nameof (Header));
            }
        }

        public IEnumerable Items {
            get {
                return _items;
            }
            set {
                _items = value;
                RaisePropertyChanged (nameof (Items));
            }
        }

        public Object Footer {
            get {
                return _footer;
            }
            set {
                _footer = value;
                RaisePropertyChanged (nameof (Footer));
            }
        }
    }

    public class NMSectionViewItem<TRowItemType>
        :   NMSectionViewItem
    {
        public new IEnumerable<TRowItemType> Items {
            get {
                // Casts on read, so a value stored through the untyped base property that isn't an
                // IEnumerable<TRowItemType> throws InvalidCastException. A null value reads back
                // as null.
                return (IEnumerable<TRowItemType>)base.Items;
            }
            set {
                base.Items = value;
            }
        }
    }

    public class NMSectionViewItem<TRowItemType, THeaderItemType>
        :   NMSectionViewItem<TRowItemType>
    {
        public new THeaderItemType Header {
            get {
                // A null header reads back as null for a reference type but throws when
                // THeaderItemType is a value type.
                return (THeaderItemType)base.Header;
            }
            set {
                base.Header = value;
            }
        }
    }

    public class NMSectionViewItem<TRowItemType, THeaderItemType, TFooterItemType>
        :   NMSectionViewItem<TRowItemType, THeaderItemType>
    {
        public new TFooterItemType Footer {
            get {
                return (TFooterItemType)base.Footer;
            }
            set {
                base.Footer = value;
            }
        }
    }

    public class NMListSectionViewItem<TRowItemType>
        :   NMSectionViewItem<TRowItemType>
    {
        /// <summary>
        /// Narrows Items to IList&lt;TRowItemType&gt; for indexed access. The sequence setter
        /// higher up could still have stored a plain IEnumerable&lt;TRowItemType&gt;, and then this
        /// cast throws.
        /// </summary>
        public new IList<TRowItemType> Items {
            get {
                return (IList<TRowItemType>)base.Items;
            }
            set {
                base.Items = value;
            }
        }
    }

    public class NMListSectionViewItem<TRowItemType, THeaderItemType>
        :   NMSectionViewItem<TRowItemType, THeaderItemType>
    {
        public new IList<TRowItemType> Items {
            get {
                return (IList<TRowItemType>)base.Items;
            }
            set {
                base.Items = value;
            }
        }
    }

    public class NMListSectionViewItem<TRowItemType, THeaderItemType, TFooterItemType>
        :   NMSectionViewItem<TRowItemType, THeaderItemType, TFooterItemType>
    {
        public new IList<TRowItemType> Items {
            get {
                return (IList<TRowItemType>)base.Items;
            }
            set {
                base.Items = value;
            }
        }
    }
}
