/*
 * Validates typed text with regular expressions: an email shape, an account of letters or digits
 * only, and a 6 to 16 character alphanumeric password. Any exception yields false, including the
 * one Regex.IsMatch throws on null input.
 */
using System;
using System.Text.RegularExpressions;
using LitJson;

public class CheckOption : LGClass
{
    public static bool IsEmailAddress(string data)
    {
        try
        {
            string strReg = @"(\w+)[-.]*\w+@\w+([-.]\w+)*\.\w+([-.]\w+)*$";
            Regex regex = new Regex(strReg, RegexOptions.None);
            if (regex.IsMatch(data))
            {
                return true;
            }
            return false;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    //仅字母或数字
    public static bool IsAccountType(string data)
    {
        try
        {
            // The * also accepts an empty string, so an empty account returns true.
            string strReg = @"^[a-zA-Z0-9]*$";
            Regex regex = new Regex(strReg, RegexOptions.None);
            if (regex.IsMatch(data))
            {
                return true;
            }
            return false;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    public static bool IsPassword(string data)
    {
        try
        {
            // Accepts exactly 6 to 16 ASCII letters or digits, with no symbols or spaces.
            string strReg = @"^[0-9a-zA-Z]{6,16}$";
            Regex regex = new Regex(strReg, RegexOptions.None);
            if (regex.IsMatch(data))
            {
                return true;
            }
            return false;
        }
        catch (Exception e)
        {
            return false;
        }
    }
}
