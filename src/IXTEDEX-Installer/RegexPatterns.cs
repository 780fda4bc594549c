using System.Text.RegularExpressions;

public static class RegexPatterns
{
    private static readonly Regex versionPattern = new Regex("cqr[0-9.]{3,20}_\\d+_\\d+_\\d+", RegexOptions.Compiled);
}
