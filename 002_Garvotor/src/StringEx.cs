/*
 * Extension helpers for joining, padding and truncating strings, plus an endless repeat sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class StringEx   {

    public static string Lines(this IEnumerable<string> strings)
    {
        // The lines are joined with "\n" and no trailing newline is added.
        return string.Join("\n", strings.ToArray());
    }

    public static string Complete(this string str, int chars)
    {
        // Pads on the right with spaces, so "ab".Complete(5) gives "ab   ". A longer string comes
        // back unchanged.
        int spaces = System.Math.Max(0, chars - str.Length);
        return str + string.Join(string.Empty, Repeat(" ").Take(spaces).ToArray());
    }

    public static string Limit(this string str, int chars)
    {
        string ellipsis = "...";
        // Truncates and appends "...", so "abcdefgh".Limit(6) gives "abc...".
        return str.Length > chars ? str.Substring(0, chars - ellipsis.Length) + ellipsis : str;
    }

    public static IEnumerable<T> Repeat<T>(T elem)
    {
        // The sequence never ends, so callers must bound it, as Complete does with Take.
        while (true)
            yield return elem;
    }
}
