/*
 * Builds base URIs that end with a slash, optionally making sure a given path segment comes last.
 * The two-argument EnsureTrailingSlash appends the suffix through PathCombine only when the final
 * segment differs from it, then hands off to the one-argument overload, which trims and adds the
 * slash.
 */
namespace Brarelia.Client.Helpers;

internal static class UriNormalizer
{
    public static Uri EnsureTrailingSlash(string url)
    {
        ArgumentNullException.ThrowIfNull(url);

        var normalized = url.Trim();
        return new Uri(normalized.EndsWith('/') ? normalized : normalized + '/');
    }

    public static Uri EnsureTrailingSlash(string url, string suffix)
    {
        ArgumentNullException.ThrowIfNull(url);

        if (string.IsNullOrWhiteSpace(suffix))
        {
            return EnsureTrailingSlash(url);
        }

        var cleanSuffix = suffix.Trim('/');
        if (cleanSuffix.Length == 0)
        {
            return EnsureTrailingSlash(url);
        }

        // Check current ending
        var segments = url.Split(['/'], StringSplitOptions.RemoveEmptyEntries);
        var last = segments.Length == 0 ? string.Empty : segments.Last();

        if (!string.Equals(last, cleanSuffix, StringComparison.OrdinalIgnoreCase))
        {
            url = PathCombine(url, cleanSuffix);
        }

        return EnsureTrailingSlash(url);
    }

    public static string PathCombine(params string[] segments)
    {
        var cleaned = segments
            .Where(s => !string.IsNullOrEmpty(s))
            .Select(s => s.Trim())
            .ToArray();

        if (cleaned.Length == 0)
        {
            return string.Empty;
        }

        if (cleaned.Length == 1)
        {
            return cleaned[0];
        }

        // Later parts lose slashes at both ends, and parts made only of slashes are skipped.
        var result = cleaned[0].TrimEnd('/');
        for (int i = 1; i < cleaned.Length; i++)
        {
            var part = cleaned[i].Trim('/');
            if (part.Length > 0)
            {
                result += "/" + part;
            }
        }

        return result;
    }
}
