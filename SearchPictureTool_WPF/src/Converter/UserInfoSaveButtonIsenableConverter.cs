/*
 * Decides whether the user-info save button is enabled from three bound values: a list of required
 * field names, the username text and the account sign text. An empty list, a null username or a
 * blank required field gives false. Any exception, such as values[0] not being a List<string>,
 * also gives false.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;

using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class UserInfoSaveButtonIsenableConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                List<string> limit = (List<string>)values[0];
                if (limit.Count == 0)
                {
                    return false;
                }

                if (values[1] == null)
                {
                    return false;
                }
                if ((limit.IndexOf("username") != -1 && String.IsNullOrWhiteSpace(values[1].ToString())))
                {
                    return false;
                }
                // A null account sign passes; only a non-null blank value blocks saving.
                if (limit.IndexOf("accountSign") != -1 && values[2] != null && String.IsNullOrWhiteSpace(values[2].ToString()))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
