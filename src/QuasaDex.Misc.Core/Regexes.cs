using System.Text.RegularExpressions;

namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Patterns without anchors, such as the letter, number, special-character and tag patterns,
    /// test whether a string contains a match anywhere. The "SoFar" patterns check input while it
    /// is still being typed. For example, FormallyCorrectBlzSoFar accepts any run of digits
    /// starting with 1 to 8, while FormallyCorrectBlz requires exactly eight digits.
    /// FormallyCorrectEMailAddressSoFar works the other way round: a match means the partial
    /// address is already malformed, such as a leading invalid character, two "@", "..", a dot next
    /// to "@", a trailing dot or a space. Whitespace also matches zero characters, so IsMatch is
    /// true for every input.
    /// </summary>
    public static class Regexes
    {
        /// <summary>
        /// Regular expression for uppercase letters.
        /// </summary>
        public static readonly Regex UpperCaseLetters = new Regex("[A-Z]");
        /// <summary>
        /// Regular expression for lowercase letters.
        /// </summary>
        public static readonly Regex LowerCaseLetters = new Regex("[a-z]");
        /// <summary>
        /// Regular expression for numbers.
        /// </summary>
        public static readonly Regex Numbers = new Regex("[0-9]");
        /// <summary>
        /// Regular expression for non alpha numeric characters (=special characters).
        /// </summary>
        public static readonly Regex NonAlphaNumericCharacters = new Regex("[^a-zA-Z0-9]");
        /// <summary>
        /// Regular expression for checking if a string contains br tags.
        /// </summary>
        public static readonly Regex BrTags = new Regex("<[/]* *br *[/]*>");
        /// <summary>
        /// Regular expression for checking if a string contains html tags.
        /// </summary>
        public static readonly Regex HtmlTags = new Regex("<[/]* *\\w+ *[/]*>");
        /// <summary>
        /// Regular expression for bank identifier codes (BLZ) typical for german institutes:
        /// http://de.wikipedia.org/wiki/Bankleitzahl_%28Deutschland%29#Formales
        /// </summary>
        public static readonly Regex FormallyCorrectBlzSoFar = new Regex(@"^[12345678]{1}\d*$");
        /// <summary>
        /// Regular expression for checking if a string is a valid (in a formal sense, meaning 8 characters that start wiht 1,2,3,4,5,6,7 or 8) bank identifier code (BLZ) for german institutes:
        /// http://de.wikipedia.org/wiki/Bankleitzahl_%28Deutschland%29#Formales
        /// </summary>
        public static readonly Regex FormallyCorrectBlz = new Regex(@"^[12345678]{1}\d{7}$");
        /// <summary>
        /// All kind of business identifier codes (BIC) typical for german institutes.
        /// </summary>
        public static readonly Regex FormallyCorrectBicSoFar = new Regex(@"^([A-Z]{1,4}$|[A-Z]{4}D$|[A-Z]{4}DE$|[A-Z]{4}DE[A-Z0-9]{1,5}$)");
        /// <summary>
        /// 8-character or 11-character business identifier codes (BIC) according to https://www.swift.com/standards/data-standards/bic-business-identifier-code for german institutes.
        /// </summary>
        public static readonly Regex FormallyCorrectBic = new Regex(@"^[a-zA-Z]{4}DE([a-zA-Z0-9]{2}|[a-zA-Z0-9]{5})$"); // no ß!!
        /// <summary>
        /// Regular expression for email Addresses according to https://de.wikipedia.org/wiki/E-Mail-Adresse#Grammatikalische_Definition. No WebDAV or group names.
        /// </summary>
        public static readonly Regex FormallyCorrectEMailAddress = new Regex("^[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+(?:\\.[a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?\\.)+[a-zA-Z0-9](?:[a-zA-Z0-9-]*[a-zA-Z0-9])?$");
        /// <summary>
        /// Regular expression to test for a formally valid email address (so far)
        /// </summary>
        public static readonly Regex FormallyCorrectEMailAddressSoFar = new Regex(@"^[^a-zA-Z0-9!#$%&'*+/=?^_`{|}~-]|@.*@|\.@|@\.|\.\.|\.$| ");
        /// <summary>
        /// Regular expression for whitespace.
        /// </summary>
        public static readonly Regex Whitespace = new Regex(@"\s*");
    }
}
