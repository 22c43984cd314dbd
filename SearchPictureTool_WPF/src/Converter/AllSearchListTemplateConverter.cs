/*
 * Shows or hides a layout template by comparing the number of search results with the binding
 * parameter, returning Visibility names as strings.
 */
using SearchPictureTool_WPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace SearchPictureTool_WPF.Converter
{
    public class AllSearchListTemplateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                // With no collection, every template stays hidden.
                return "Collapsed";
            }

            ObservableCollection<SearchResultListViewModel> sList = value as ObservableCollection<SearchResultListViewModel>;

            int count = sList.Count;

            // The parameter is the exact result count this template serves; "3" shows it only when
            // there are three results.
            if (int.Parse(parameter.ToString()) == count)
            {
                return "Visible";
            }
            else
            {
                return "Collapsed";
            }
        }
        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
