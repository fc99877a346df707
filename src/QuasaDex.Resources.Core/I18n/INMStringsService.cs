/*
 * Contracts for strings by key and for the current locale's language and country codes.
 */
namespace QuasaDex.Resources.Core.I18n
{
	public interface INMStringsService
	{
		string GetString(string key);
	}

	public interface INMLocaleService
	{
		string LanguageCode { get; }

		string CountryCode { get; }
	}
}
