/*
 * Holds shared string keys and two static helpers: one reads a comma- or space-separated list of
 * integers, the other shortens a count into a value with a thousand-based suffix.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Common
{
    public static readonly string Key_OffLineEarning = "Key_OffLineEarning";
    public static readonly string Key_OnLineAddSpeedTime = "Key_OnLineAddSpeedTime";
    public static readonly string Key_FiveMultipleEarningTime = "Key_FiveMultipleEarningTime";
    public static readonly string turnTableStr = "turnTableStr";
    public static readonly string Key_TurnTableNumber = "Key_TurnTableNumber";
    public static readonly string airDropBoxStr = "airDropBoxStr";

    /// <summary>
    /// Splitting on commas and spaces with empty entries removed means "1, 2,,3" yields 1, 2, 3 and
    /// an empty string yields an empty list; any piece that is not an integer makes int.Parse
    /// throw.
    /// </summary>
    public static List<int> ParseCommaString(string strComma)
    {
        string[] split = strComma.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        List<int> result = new List<int>();
        foreach (var s in split)
        {
            result.Add(int.Parse(s));
        }
        return result;
    }

    public static string ConvertIntToString(long number)
    {
        string numString = "0";
        // Each entry is a power of 1000 marking where a suffix band starts; a number in a band is
        // divided by that band's lower bound, so 2500000 becomes 2.5 and then "2.50m".
        long[] arrUnit = new long[] { 0, 1000, 1000000, 1000000000, 1000000000000, 1000000000000000, 1000000000000000000 };

        // Because the first bound is 0, negative input falls here and shows as "0".
        if (number < arrUnit[0])
        {
            numString = "0";
        }
        else if (number < arrUnit[1])
        {
            numString = "" + number;
        }
        else if (number < arrUnit[2])
        {
            float num = (float)number / arrUnit[1];
            // Quotients of 10 or more keep one decimal and smaller ones keep two, so 25000 gives
            // "25.0k" while 1500 gives "1.50k".
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "k";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "k";
            }
        }
        else if (number < arrUnit[3])
        {
            float num = (float)number / arrUnit[2];
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "m";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "m";
            }
        }
        else if (number < arrUnit[4])
        {
            float num = (float)number / arrUnit[3];
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "b";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "b";
            }
        }
        else if (number < arrUnit[5])
        {
            float num = (float)number / arrUnit[4];
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "t";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "t";
            }
        }
        else if (number < arrUnit[6])
        {
            float num = (float)number / arrUnit[5];
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "aa";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "aa";
            }
        }
        else
        {
            // Everything from 10^18 up lands here; N formatting follows the current culture's
            // decimal and group separators.
            float num = (float)number / arrUnit[6];
            if (num >= 10)
            {
                numString = string.Format("{0:N1}", num) + "ab";
            }
            else
            {
                numString = string.Format("{0:N2}", num) + "ab";
            }
        }
        return numString;
    }

}
