using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.UI;

namespace Solrevel.Core
{
	/// <summary>
	/// One day cell of the date list. It subscribes to outbox changes on construction, so call
	/// RemoveOnOutboxChangedHandler when discarding it.
	/// </summary>
	public class HorizontalDateListViewItem : MvxNotifyPropertyChanged
	{
		MvxColor _dayOfWeekColor;
		MvxColor _dayOfWeekSelectedColor;
		
		MvxColor _dayOfMonthColor;
		MvxColor _dayOfMonthSelectedColor;
		MvxColor _dayOfMonthSelectedBackgroundColor;
		
		bool _isSelected;
		
		public Day Day { get; set; }
		
		public string DayOfWeek {
			get {
				// Abbreviated weekday name in the current culture.
				return Day.Date.ToString("ddd",CultureInfo.CurrentCulture);
			}
		}
		
		public MvxColor DayOfWeekColor {
			get {
				if(IsSelected)
					return _dayOfWeekSelectedColor;
				else
					return _dayOfWeekColor;
			}
		}
		
		public string DayOfMonth {
			get {
				return Day.Date.ToString("dd",CultureInfo.CurrentCulture);
			}
		}
		
		public MvxColor DayOfMonthColor {
			get {
				if(IsSelected)
					return _dayOfMonthSelectedColor;
				else
					return _dayOfMonthColor;
			}
		}
		
		public MvxColor DayOfMonthSelectedBackgroundColor {
			get{
				return _dayOfMonthSelectedBackgroundColor;
			}
		}

		/// <summary>
		/// Rebuilt on every read and never raised as changed. Yields one color per order with a
		/// work duration above zero, duplicates kept. Durations 2, null, 0 and 1.5 give two colors.
		/// </summary>
		public IList<OrderColor> ColorsForWorkTimeIndicator {
			get {
				return this.CreateColorsForWorkTimeIndicator ();
			}
		}

		public IList<MvxColor> ColorsForAbsenceTimeIndiciator {
			get {
				return this.CreateColorsForAbsenceTimeIndicator ();
			}
		}

		bool _isToday;

		/// <summary>
		/// Raises for every dependent property, even when the value is unchanged.
		/// </summary>
		public bool IsSelected {
			get {
				return _isSelected;
			} set {
				_isSelected = value;
				RaisePropertyChanged(() => IsSelected);
				RaisePropertyChanged(() => BackgroundState);
				RaisePropertyChanged(() => DayOfWeekColor);
				RaisePropertyChanged(() => DayOfMonthColor);
				RaisePropertyChanged(() => DayOfMonthSelectedBackgroundColor);
			}
		}

		/// <summary>
		/// Only BackgroundState depends on IsToday. The colors come from the date at construction.
		/// </summary>
		public bool IsToday {
			get {
				return _isToday;
			} set {
				_isToday = value;
				RaisePropertyChanged(() => IsToday);
				RaisePropertyChanged(() => BackgroundState);
			}
		}

		bool _hasItemInOutbox;

		public bool HasItemInOutbox {
			get {
				return _hasItemInOutbox;
			} set {
				_hasItemInOutbox = value;
				RaisePropertyChanged(() => HasItemInOutbox);
			}
		}

		/// <summary>
		/// Get Date from Day
		/// </summary>
		/// <value>The date.</value>
		public int Date {
			get {
				// Day of the month, 1 to 31.
				return Day.Date.Day; 
			}
		}

		/// <summary>
		/// Gets or sets the today.
		/// </summary>
		/// <value>The today.</value>
		public DateTime Today { get; set; }

		/// <summary>
		/// Gets or sets the working days.
		/// </summary>
		/// <value>The working days.</value>
		public IList<DateTime> WorkingDays { get; set; }

		/// <summary>
		/// Gets or sets a value indifying if this item is locked for the other company.
		/// </summary>
		/// <value><c>true</c> if this instance is item locked for other company; otherwise, <c>false</c>.</value>
		public bool IsItemLockedForOtherCompany { get; set; }

		/// <summary>
		/// Gets or sets the contractSet color for companie one.
		/// </summary>
		/// <value>The color of the contract for companie one.</value>
		public MvxColor ContractColorForCompanieOne { get; set; }

		/// <summary>
		/// Gets or sets the color of the contract for companie two.
		/// </summary>
		/// <value>The color of the contract.</value>
		public MvxColor ContractColorForCompanieTwo { get; set; }


		/// <summary>
		/// DateColor and ContractColor setters raise no PropertyChanged, so bindings see a new
		/// value only when they read again.
		/// </summary>
		MvxColor _dateColor;
		/// <summary>
		/// Gets or sets the date color.
		/// </summary>
		/// <value>The color of the date.</value>
		public MvxColor DateColor {
			get{ return _dateColor; }
			set{ _dateColor = value; }
		}

		/// <summary>
		/// Gets or sets the color of the today background.
		/// </summary>
		/// <value>The color of the today background.</value>
		public MvxColor TodayBackgroundColor { get; set; }

		MvxColor _contractColor;
		/// <summary>
		/// Gets or sets the color of the contract.
		/// </summary>
		/// <value>The color of the contract.</value>
		public MvxColor ContractColor {
			get { return _contractColor; }
			set{ _contractColor = value; }
		}

		/// <summary>
		/// A new tuple on each read: Item1 is IsSelected, Item2 is IsToday.
		/// </summary>
		public Tuple<bool,bool> BackgroundState {
			get { 
				return new Tuple<bool, bool> (IsSelected, IsToday);
			}
		}

		public HorizontalDateListViewItem (Day day)
		{
			Day = day;

			this.Configure ();
		}
		
		/// <summary>
		/// Pairs with the subscription made in Configure. Without it, the outbox service keeps a
		/// reference to this item and keeps updating it.
		/// </summary>
		public void RemoveOnOutboxChangedHandler() {
			IOutboxService outboxService = Mvx.Resolve<IOutboxService>();
			outboxService.OutboxChanged -= OnOutboxChanged;
		}

		#region Helper Methods
		void Configure() {
			var outboxService = Mvx.Resolve<IOutboxService>();
			var currentTimeService = Mvx.Resolve<ICurrentTimeService>();
			
			// Subscribing before the first update means a change arriving in between is still
			// picked up.
			outboxService.OutboxChanged += OnOutboxChanged;
			this.UpdateHasRelatedItemInOutbox ();

			// The tier is chosen once, at construction. Equality is exact, so a time part on
			// either side moves today into the past or future tier.
			if (Day.Date < currentTimeService.Today) {
				this.ConfigureColorsForPastDate ();
			} else if (Day.Date == currentTimeService.Today) {
				this.ConfigureColorsForToday ();
			} else {
				this.ConfigureColorsForFutureDate ();
			}
		}

		void UpdateHasRelatedItemInOutbox() {
			// True when at least one order of the day has a related outbox item.
			this.HasItemInOutbox = Day.Orders.Where (arg => arg.HasRelatedItemInOutbox).Count() > 0;
		}

		void ConfigureColorsForPastDate() {
			var colorService = Mvx.Resolve<IColorAppearanceService>();		

			_dayOfWeekColor = colorService.GrayColor;
			_dayOfWeekSelectedColor = colorService.GrayColor;

			_dayOfMonthColor = colorService.GrayColor;
			// The selected day number is white on a background of the tier color.
			_dayOfMonthSelectedColor = colorService.WhiteColor;
			_dayOfMonthSelectedBackgroundColor = colorService.GrayColor;

			this._dateColor = colorService.GrayColor;

			// Only today gets a background color. Past and future dates leave it null.
			this.TodayBackgroundColor = null;
		}

		void ConfigureColorsForToday() {
			var colorService = Mvx.Resolve<IColorAppearanceService>();	

			_dayOfWeekColor = colorService.RedColor;
			_dayOfWeekSelectedColor = colorService.RedColor;
			
			_dayOfMonthColor = colorService.RedColor;
			_dayOfMonthSelectedColor = colorService.WhiteColor;
			_dayOfMonthSelectedBackgroundColor = colorService.RedColor;

			this._dateColor = colorService.WhiteColor;

			this.TodayBackgroundColor = colorService.RedColor;
		}

		void ConfigureColorsForFutureDate() {
			var colorService = Mvx.Resolve<IColorAppearanceService>();	

			_dayOfWeekColor = colorService.LightGrayColor;
			_dayOfWeekSelectedColor = colorService.LightGrayColor;
			
			_dayOfMonthColor = colorService.LightGrayColor;
			_dayOfMonthSelectedColor = colorService.WhiteColor;
			_dayOfMonthSelectedBackgroundColor = colorService.LightGrayColor;
			
			this._dateColor = colorService.LightGrayColor;

			this.TodayBackgroundColor = null;
		}

		IList<OrderColor> CreateColorsForWorkTimeIndicator( ) {
			var orderColorService = Mvx.Resolve<ICompanyColorService> ();
			
			return this.Day.Orders.Where (arg => arg.WorkDuration.GetValueOrDefault() > 0)
				.Select (arg => arg.OrderColor)
				.ToList ();
		}

		IList<MvxColor> CreateColorsForAbsenceTimeIndicator( ) {
			var colorService = Mvx.Resolve<IColorAppearanceService> ();

			return this.Day.Orders.Where (arg => arg.AbsenceDuration.GetValueOrDefault() > 0)
				.Select (arg => arg.AbsenceColor)
				.ToList ();
		}
		#endregion

		#region Event Handlers
		void OnOutboxChanged(object sender, EventArgs args) {
			this.UpdateHasRelatedItemInOutbox ();
		}
		#endregion
	}
}
