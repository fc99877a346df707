using System;

namespace QuasaDex.Misc.Core.Version
{
	public abstract class AbstractNMVersionService : INMVersionService
	{
		/// <summary>
		/// Gets the app version name, e.g. "2.6.0"
		/// </summary>
		public abstract string CurrentVersionName { get; } // e.g. "1.0.0"

		/// <summary>
		/// Gets the app version code, e.g. "371". Can be null or empty string.
		/// </summary>
		public abstract string CurrentVersionCode { get; } // e.g. "0"

		/// <summary>
		/// Gets the app version string usually combining name, code, etc. Example: "1.0.1 (385)"
		/// </summary>
		public string CurrentVersionString { // e.g. "1.0.0 (449)"
			get {
				// Appends the code only when it parses to a non-zero number, e.g. "1.0.0" with
				// "449" gives "1.0.0 (449)"; "0" or a non-numeric code gives "1.0.0".
				if (!string.IsNullOrEmpty(CurrentVersionCode))
				{
					try
					{
						// Parsing normalizes the code, so "0449" prints as 449.
						var versionCodeInt = Int32.Parse(CurrentVersionCode);
						if ( versionCodeInt != 0 )
						{
							return $"{CurrentVersionName} ({versionCodeInt})"; 
						}
					}
					catch (FormatException)
					{
						// Nothing to do. We just don't print something like "1.2.3 (0)" but simply "1.2.3".
					}
				}
				// Else return just the version name
				return CurrentVersionName;
			}
		}

		/// <summary>
		/// Checks whether a given version number of the form "X.Y.Z.W etc." (with a subset of X,Y,Z,W, etc.) is "newer" than a current version expected to be found in the same format
		/// </summary>
		/// <param name="versionToCompare">version to compare with current version (i.e. "1.2.3" or "1.4.1.2")</param>
		public bool IsVersionNewerComparedToCurrentVersion(string versionToCompare)
		{
			// Only the version name is compared; the version code plays no part.
			var currentVersion = CurrentVersionName;
			return VersionUtils.IsVersionNewerComparedToCurrentVersion(currentVersion, versionToCompare);
		}


	}
}
