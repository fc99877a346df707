using System.Collections;
using Android.OS;
using Android.Widget;
using Android.Support.V4.App;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Exceptions;
using QuasaDex.MvvmCross.Core;
using QuasaDex.MvvmCross.Droid;
using Xunit;

namespace Solrevel.Tests;

/// <summary>QuasaDex.MvvmCross: section items, IndexOf, the fragment navigation stack, fragment hosts, the fragment loader and the text binding of QuasaDex.Resources.</summary>
public class MvvmCrossLibraryTests
{
    class PageViewModel : NMViewModel { }

    class PageFragment : NMSupportFragment { }

    class CountingViewModel : NMViewModel
    {
        public int Appearances;
        public override void OnViewModelWillAppear() => Appearances++;
    }

    class Host : NMHostSupportFragment
    {
        public readonly List<Fragment> Shown = new();
        public override bool CanShowRequest(MvxViewModelRequest request) => request.ViewModelType == typeof(PageViewModel);
        public override void ShowRequestImmediately(MvxViewModelRequest request, Fragment fragment) => Shown.Add(fragment);
    }

    static (TestPhone, FragmentManager) PhoneWithPages()
    {
        var phone = new TestPhone();
        phone.Start();
        Mvx.Resolve<IMvxViewsContainer>().Add(typeof(PageViewModel), typeof(PageFragment));
        return (phone, ((FragmentActivity)Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity).SupportFragmentManager);
    }

    [Fact]
    public void SectionViewItemsAnnounceTheirChangesAndKeepTheirTypes()
    {
        Mvx.Reset();
        var section = new NMListSectionViewItem<string, string, int>();
        var changed = new List<string>();
        section.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
        section.Items = new List<string> { "A-1" };
        section.Header = "Heute";
        section.Footer = 2;

        Assert.Equal(new[] { "Items", "Header", "Footer" }, changed);
        Assert.Equal("A-1", section.Items[0]);
        Assert.Equal("Heute", ((NMSectionViewItem)section).Header);
        Assert.Equal(2, section.Footer);
    }

    [Fact]
    public void IndexOfFindsElementsInListsAndPlainEnumerables()
    {
        IEnumerable list = new List<string> { "a", "b" };
        IEnumerable plain = new[] { "a", null, "c" }.Select(s => s);
        Assert.Equal(1, list.IndexOf("b"));
        Assert.Equal(2, plain.IndexOf("c"));
        Assert.Equal(1, plain.IndexOf<string>(null));
        Assert.Equal(-1, plain.IndexOf("d"));
    }

    [Fact]
    public void NavigationStackPushesPopsAndPopsToRoot()
    {
        var (phone, fragments) = PhoneWithPages();
        using var _ = phone;
        var stack = new NMNavigationStack(fragments, 0);
        int changes = 0;
        stack.NavigationStackChanged += (s, e) => changes++;
        Fragment a = new(), b = new(), c = new();
        stack.PushFragment(a);
        stack.PushFragment(b);
        stack.PushFragment(c);
        phone.Do("wait 0");
        Assert.Same(c, stack.CurrentFragment);
        Assert.Same(a, stack.RootFragment);
        Assert.True(b.IsHidden && b.IsDetached && !c.IsHidden);

        stack.PopFragment();
        phone.Do("wait 0");
        Assert.Same(b, stack.CurrentFragment);
        Assert.False(c.IsAdded || b.IsHidden || b.IsDetached);

        stack.PopToRootFragment();
        phone.Do("wait 0");
        Assert.Equal(1, stack.Count);
        Assert.Same(a, stack.RootFragment);
        Assert.False(b.IsAdded || a.IsHidden || a.IsDetached);
        Assert.Equal(5, changes);
    }

    [Fact]
    public void NavigationStackReplacesItsRootAndRestoresItsSavedState()
    {
        var (phone, fragments) = PhoneWithPages();
        using var _ = phone;
        var stack = new NMNavigationStack(fragments, 0, NMNavigationStackMode.ShowHide);
        Fragment old = new(), root = new(), top = new();
        stack.PushFragment(old);
        var transaction = fragments.BeginTransaction();
        stack.ReplaceWithRootFragment(transaction, root);
        transaction.Commit();
        stack.PushFragment(top);
        phone.Do("wait 0");
        Assert.False(old.IsAdded);
        Assert.True(root.IsHidden && !root.IsDetached);

        var state = new Bundle();
        stack.OnSaveInstanceState(state);
        var restored = new NMNavigationStack(fragments, 0, NMNavigationStackMode.ShowHide);
        restored.OnRestoreSavedInstanceState(state);
        phone.Do("wait 0");
        Assert.Equal(2, restored.Count);
        Assert.Same(top, restored.CurrentFragment);
        Assert.Same(root, restored.RootFragment);
    }

    [Fact]
    public void AHostThatAcceptsARequestGetsItsFragmentAndAppearsOnlyWhileShown()
    {
        var (phone, fragments) = PhoneWithPages();
        using var _ = phone;
        var viewModel = new CountingViewModel();
        var host = new Host { ViewModel = viewModel };
        fragments.BeginTransaction().Add(host, "host").Commit();
        phone.Do("wait 0");

        Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(PageViewModel)));
        phone.Do("wait 0");

        Assert.IsType<PageFragment>(Assert.Single(host.Shown));
        fragments.BeginTransaction().Hide(host).Commit();
        phone.Do("home");
        phone.Do("resume");
        Assert.Equal(1, viewModel.Appearances);
    }

    [Fact]
    public void SpannableTextBindingShowsTheTextAndClearsItWhenTheTextIsGone()
    {
        var (phone, _) = PhoneWithPages();
        using var _phone = phone;
        var textView = new TextView(Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
        var binding = Mvx.Resolve<IMvxTargetBindingFactoryRegistry>().CreateBinding(textView, "SpannableText");
        binding.SetValue("Hallo");
        Assert.Equal("Hallo", textView.Text);
        binding.SetValue(null);
        Assert.Equal("", textView.Text);
    }

    [Fact]
    public void FragmentViewLoaderPutsTheRequestIntoTheFragmentsArguments()
    {
        var (phone, fragments) = PhoneWithPages();
        using var _ = phone;
        var loader = Mvx.Resolve<INMSupportFragmentViewLoader>();
        var fragment = (PageFragment)loader.LoadFragment(new MvxViewModelRequest(typeof(PageViewModel)));
        fragments.BeginTransaction().Add(fragment, "page").Commit();
        phone.Do("wait 0");

        Assert.IsType<PageViewModel>(fragment.ViewModel);
        Assert.Throws<MvxException>(() => loader.LoadFragment(new MvxViewModelRequest(typeof(Host))));
    }
}
