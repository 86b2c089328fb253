/*
 * String extensions that step a numeric string up or down by one, and map "10" and "12" to "9" and
 * "11".
 */
using UnityEngine;

public static class String_Expand
{
    public static string AddOne(this string str)
    {
        // int.Parse throws on text that is not an integer, so callers must pass numeric strings.
        return (int.Parse(str)+1).ToString();
    }
    public static string ReduceOne(this string str)
    {
        return (int.Parse(str) - 1).ToString();
    }

    public static string Combine(this string str)
    {
        if (str == "10")
        {
            return "9";
        }
        else if (str == "12")
        {
            return "11";
        }
        else
        {
            return str;
        }
    }
}
