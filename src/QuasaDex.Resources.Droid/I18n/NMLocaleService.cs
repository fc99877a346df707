/*
 * Reports the language and country codes of the default Java locale, read fresh on each access so
 * locale changes show.
 */
using MvvmCross.Platform;
using QuasaDex.Resources.Core.I18n;
using System;

namespace QuasaDex.Resources.Droid.I18n
{
	public class NMLocaleService : INMLocaleService
	{
		public String LanguageCode 
		{
			get
			{
				return Java.Util.Locale.Default.Language;
			}
		}

		public String CountryCode
		{
			get
			{
				return Java.Util.Locale.Default.Country;	
			}
		}
	}
}
