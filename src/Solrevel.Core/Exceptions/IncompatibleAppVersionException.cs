/*
 * Exception that holds an IncompatibleAppVersionError together with the app's own version string.
 */
using System;

namespace Solrevel.Core
{
	public class IncompatibleAppVersionException : Exception
	{
        IncompatibleAppVersionError _error;
		string _appVersion;

        /// <summary>
        /// No message is passed to the base class. The details are available only through the
        /// properties below, which read from _error each time they are accessed.
        /// </summary>
        public IncompatibleAppVersionException(IncompatibleAppVersionError error, string appVersion)
		{
            _error = error;
			_appVersion = appVersion;
		}

		public string CurrentVersion
		{
            get { return _error.CurrentVersion; }
		}

		public string AppVersion
		{
			get { return _appVersion; }
		}

		public string ErrorMessage
		{
            get { return _error.Message; }
		}

		public string Status
		{
            get { return _error.Status; }
        }
    }
} // EndOf namespace
