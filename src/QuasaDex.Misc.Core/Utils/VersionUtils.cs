namespace QuasaDex.Misc.Core
{
    /// <summary>
    /// Contains utilitiy methods to work with application versions
    /// </summary>
    public static class VersionUtils
	{
		/// <summary>
		/// Checks whether a given version number of the form "X.Y.Z.W etc." (with a subset of X,Y,Z,W, etc.) is "newer" than a current version expected to be found in the same format
		/// </summary>
		/// <param name="currentVersion">current version (i.e. "1.2.3")</param>
		/// <param name="versionToCompare">version to compare with the current version (i.e. "1.2.3" or "1.4.1.2")</param>
		public static bool IsVersionNewerComparedToCurrentVersion(string currentVersion, string versionToCompare)
		{
			if (string.IsNullOrEmpty(currentVersion) || string.IsNullOrEmpty(versionToCompare))
			{
				return false;
			}

			if (versionToCompare.Equals(currentVersion))
			{
				return false;
			}

			var runningVersionParts = currentVersion.Split('.');
			var toBeComparedVersionParts = versionToCompare.Split('.');
			// Parts are compared as numbers up to the shorter length, e.g. current "1.9" and
			// compare "1.10" gives true since 10 > 9.
			for (var i = 0; i < runningVersionParts.Length; i++)
			{
				if (i >= toBeComparedVersionParts.Length)
				{
					break;
				}

				var runningVersionValue = runningVersionParts[i];
				var toBeComparedVersionValue = toBeComparedVersionParts[i];

				// Throws FormatException on a non-numeric part such as "1.2-beta".
				var runningVersionNumber = int.Parse(runningVersionValue);
				var toBeComparedVersionNumber = int.Parse(toBeComparedVersionValue);

				if (toBeComparedVersionNumber != runningVersionNumber)
				{
					return (toBeComparedVersionNumber > runningVersionNumber);
				}
			}
			// All shared parts are equal, so only extra parts count: "1.2.0" is newer than "1.2",
			// but not the reverse.
			return (toBeComparedVersionParts.Length > runningVersionParts.Length);
		}
	}
}
