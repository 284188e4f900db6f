/*
 * Static helpers for the device identifier, XOR masking of a user number and lenient digit-only
 * parsing. XorUserNo and XorUserNoToLong give the same value as text or as a long, and applying
 * the mask twice restores the input.
 */
using UnityEngine;
using System.Text.RegularExpressions;


public class Tools
{
    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string XorUserNo(long userNo)
    {
        return (userNo ^ 0xFEDCBA).ToString();
    }

    public static long XorUserNoToLong(long userNo)
    {
        return (userNo ^ 0xFEDCBA);
    }

    public static bool isNumberic(string message, out int result)
    {

        if (string.IsNullOrEmpty(message))
        {
            result = 1;
            return true;
        }

        Regex rex = new Regex(@"^\d+$");
        result = 1;
        if (rex.IsMatch(message))
        {
            result = int.Parse(message);
            // Empty input and "0" both become 1 and return true. Non-digit text returns false with
            // result 1. A digit string too large for int makes int.Parse throw.
            if (result <= 0)
                result = 1;
            return true;
        }
        else
        {
            return false;
        }
    }
}
