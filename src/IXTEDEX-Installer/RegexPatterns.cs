using System;
using System.Text.RegularExpressions;

public static class RegexPatterns
{
    private static readonly Regex versionPattern = new Regex("cqr[0-9.]{3,20}_\\d+_\\d+_\\d+", RegexOptions.Compiled);
    private static readonly Regex dottedVersionPattern = new Regex("\\d+(\\.\\d+){1,3}", RegexOptions.Compiled);

    // Whether the candidate version is newer than the current one; a missing version counts as 0.0
    public static bool IsNewerVersion(string candidate, string current)
    {
        return ParseVersion(candidate) > ParseVersion(current);
    }

    // Whether the version has this program's major version; current when there is no version to read
    public static bool MatchesVersion(string version, bool current)
    {
        Match match = dottedVersionPattern.Match(version ?? string.Empty);
        return match.Success ? new Version(match.Value).Major == typeof(RegexPatterns).Assembly.GetName().Version.Major : current;
    }

    // The version in a package's file name ("..._cqr2020_1_2_3.zip" is 1.2.3), or null
    public static string? PackageVersion(string fileName)
    {
        Match match = versionPattern.Match(fileName);
        return match.Success ? string.Join(".", match.Value.Split('_')[1..]) : null;
    }

    private static Version ParseVersion(string version)
    {
        Match match = dottedVersionPattern.Match(version ?? string.Empty);
        return match.Success ? new Version(match.Value) : new Version(0, 0);
    }
}
