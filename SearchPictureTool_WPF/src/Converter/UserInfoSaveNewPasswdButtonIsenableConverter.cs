/*
 * Enables the save-new-password button only when all three password boxes hold 6 to 20 characters,
 * each of which is a letter, a digit or a non-word character.
 */
using HandyControl.Controls;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class UserInfoSaveNewPasswdButtonIsenableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null Password becomes an empty string, which then fails the length check.
            String OldValue = (values[0] as PasswordBox).Password == null ? String.Empty : (values[0] as PasswordBox).Password.ToString();
            String NewValue = (values[1] as PasswordBox).Password == null ? String.Empty : (values[1] as PasswordBox).Password.ToString();
            String CurrentValue = (values[2] as PasswordBox).Password == null ? String.Empty : (values[2] as PasswordBox).Password.ToString();

            // \W excludes the underscore, so "abc_123" fails because '_' is a word character but
            // neither a letter nor a digit, while "abc#123" passes.
            string RegexStr = @"^[a-zA-Z0-9\W]{6,20}$";
            if (OldValue.Length >= 6 && NewValue.Length >= 6 && CurrentValue.Length >= 6 && Regex.Matches(OldValue, RegexStr).Count > 0 && Regex.Matches(NewValue, RegexStr).Count > 0 && Regex.Matches(CurrentValue, RegexStr).Count > 0)
            {
                return true;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
