/*
 * Each method touches the events and properties that MvvmCross data binding reaches only by
 * reflection. This gives the Xamarin linker a static reference to each member, so the linker keeps
 * them in a linked build. The handler bodies only need to name the members; what they do at
 * runtime does not matter for that purpose.
 */
using System;

namespace Solrevel.Droid
{
	public class LinkerPleaseInclude
	{
		public void Include(Android.Widget.Button button)
		{
			// Refers to both the Click event and the Text property so both survive linking.
			button.Click += (s, e) => button.Text = button.Text ?? "";
		}

		public void Include(Android.Widget.CheckBox checkBox)
		{
			checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
		}

		public void Include(Android.Widget.Switch @switch)
		{
			@switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
		}

		public void Include(Android.Views.View view)
		{
			view.Click += (s, e) => view.ContentDescription = view.ContentDescription ?? "";
		}

		public void Include(Android.Widget.TextView text)
		{
			text.TextChanged += (sender, args) => text.Text = text.Text ?? "";
			// Hint is read and written here so its getter and setter are both kept, alongside
			// TextChanged and Text.
			text.Hint = text.Hint ?? "";
		}

		public void Include(Android.Widget.CheckedTextView text)
		{
			text.TextChanged += (sender, args) => text.Text = text.Text ?? "";
			text.Hint = text.Hint ?? "";
		}

		public void Include(Android.Widget.CompoundButton cb)
		{
			cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
		}

		public void Include(Android.Widget.SeekBar sb)
		{
			// Keeps ProgressChanged and both sides of Progress, the members a seek bar binding
			// uses.
			sb.ProgressChanged += (sender, args) => sb.Progress = sb.Progress + 1;
		}

		public void Include(MvvmCross.Droid.Views.MvxActivity act)
		{
			act.Title = act.Title ?? "";
		}

		public void Include(MvvmCross.Binding.Droid.Views.MvxRadioGroup grp)
		{
			// Reading and writing ItemTemplateId keeps the property the radio group uses to pick
			// its item layout.
			grp.ItemTemplateId = grp.ItemTemplateId + 1;
		}

		public void Include(System.Collections.Specialized.INotifyCollectionChanged changed)
		{
			// Reads every field of the collection change arguments so they are kept for collection
			// bindings.
			changed.CollectionChanged += (s, e) => {var test = string.Format("{0}{1}{2}{3}{4}", e.Action, e.NewItems, e.NewStartingIndex, e.OldItems, e.OldStartingIndex);};
		}

		public void Include(System.Windows.Input.ICommand command)
		{
			// Keeps CanExecuteChanged, CanExecute and Execute, which command bindings call through
			// the interface.
			command.CanExecuteChanged += (s, e) => {if (command.CanExecute(null)) command.Execute(null);};
		}

		public void Include(MvvmCross.Platform.IoC.MvxPropertyInjector injector)
		{
			// Constructing the injector keeps its constructor, which the container creates by
			// reflection.
			injector = new MvvmCross.Platform.IoC.MvxPropertyInjector();
		}

		public void Include(System.ComponentModel.INotifyPropertyChanged changed)
		{
			changed.PropertyChanged += (sender, e) => {var s = e.PropertyName;};
		}
	}
}
