/// <summary>
/// Forward-only string parsing helpers: each Next method reads one token starting at index and
/// moves index past what it read through ref, so callers can chain calls over one shared cursor.
/// All Next methods except NextLine skip leading whitespace first. Readers stop at the first
/// character that doesn't fit the token, leaving index on it for the next call. Prefix checks with
/// Contains, so "abc".Prefix("b") returns "abc" unchanged.
/// </summary>
public static class UExtensions
{
    public static string Prefix(this string str, string prefix)
    {
        return (str.Contains(prefix) ? str : (prefix + str));
    }
    
    public static string NextIdentifier(this string source, ref int index)
    {
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break;
            ++index;
        }
        int start = index;
        while (index < source.Length)
        {
            char c = source[index];
            // A digit in first place ends the read, so "9abc" returns an empty string with index
            // left on the 9.
            if (!(char.IsLetterOrDigit(c) || c == '_') || start == index && char.IsDigit(c))
                break;
            ++index;
        }
        
        return source.Substring(start, index - start);
    }

    public static bool NextDelimeter(this string source, ref int index, char delimeter)
    {
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break ;
            ++index;
        }
        // One non-space character is read even when it isn't the delimiter, so index moves on
        // whether or not true is returned.
        return index < source.Length && source[index++] == delimeter;
    }

    public static int NextNumber(this string source, ref int index)
    {
        // Skip leading whitespaces.
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break;
            ++index;
        }
        // Read sign.
        int number = 0;
        int sign = 1;
        // A non-space character must remain here; at the end of the string this indexing throws.
        if (source[index] == '-')
        {
            sign = -1;
            ++index;
        }
        // Read number part.
        while (index < source.Length)
        {
            char c = source[index];
            if (!char.IsDigit(c))
                return number * sign;
            // For "-42" the sign is read, then 4, then 42, and -42 is returned. A leading '+'
            // returns 0 without moving index.
            number = number * 10 + c - '0';
            ++index;
        }
        return number * sign;
    }

    public static ulong NextHexNumber(this string source, ref int index)
    {
        // Skip leading whitespaces.
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break;
            ++index;
        }
        // Read number part.
        ulong number = 0;
        while (index < source.Length)
        {
            char c = source[index];
            // Each hex digit shifts the result left four bits: "1F" gives 1 then 31. A "0x" prefix
            // stops at 'x' and returns 0.
            if (c >= '0' && c <= '9') number = (number << 4) + (ulong)(c - '0');
                else if (c >= 'A' && c <= 'F') number = (number << 4) + (ulong)(c - 'A' + 10);
                    else if (c >= 'a' && c <= 'f') number = (number << 4) + (ulong)(c - 'a' + 10);
                        else return number;
            ++index;
        }
        return number;
    }

    public static float NextSingle(this string source, ref int index)
    {
        // Skip leading whitespaces.
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break;
            ++index;
        }
        // Read sign.
        float number = 0.0f;
        float sign = 1.0f;
        if (source[index] == '-')
        {
            sign = -1.0f;
            ++index;
        }
        // Read number part.
        while (index < source.Length)
        {
            char c = source[index];
            if (c == '.')
                break;
            if (!char.IsDigit(c))
                return number * sign;
            number = number * 10.0f + c - '0';
            ++index;
        }
        // Read fractional part.
        float fraction = 1.0f;
        // This step moves past the '.' that ended the integer loop.
        ++index;
        while (index < source.Length)
        {
            char c = source[index];
            if (!char.IsDigit(c))
                return number * sign;
            // For "3.25" the integer part is 3, then 0.2 and 0.05 are added, giving 3.25 with
            // float rounding.
            fraction /= 10.0f;
            number += (c - '0') * fraction;
            ++index;
        }
        return number * sign;
    }

    public static string NextString(this string source, ref int index)
    {
        // Skip leading whitespaces.
        while (index < source.Length)
        {
            if (!char.IsWhiteSpace(source, index))
                break;
            ++index;
        }
        // Read an identifier.
        if (source[index] != '\"')
            return source.NextIdentifier(ref index);
        // Read a string in quotes.
        var result = string.Empty;
        // A quoted string ends at the first following quote, and no escapes are handled; an
        // unclosed quote returns the rest of the text.
        ++index;
        while (index < source.Length)
        {
            char c = source[index];
            if (c == '\"')
            {
                ++index;
                return result;
            }
            result += c;
            ++index;
        }
        return result;
    }

    public static string NextLine(this string source, ref int index)
    {
        string result = string.Empty;
        while (index < source.Length)
        {
            char c = source[index];
            // "\r\n", a lone '\r' and '\n' each end a line; the line break is read but left out of
            // the result.
            if (c == '\r')
            {
                if (source[++index] == '\n')
                    ++index;
                return result;
            }
            if (c == '\n')
            {
                ++index;
                return result;
            }
            result += c;
            ++index;
        }
        return result;
    }
}
