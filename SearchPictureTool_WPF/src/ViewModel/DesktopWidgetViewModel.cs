/*
 * Holds the position and lock state of one desktop widget, loaded from a DBDesktopWidgetModel and
 * written back with Save. IsLock drives several derived display values, so its setter raises
 * change notifications for each of them. WidgetType and ContentID say what the widget shows.
 * ActualWidth is not part of the saved record.
 */
using HandyControl.Controls;
using Newtonsoft.Json;
using SearchPictureTool_WPF.Dao.DataBaseDao;
using SearchPictureTool_WPF.Model;
using SearchPictureTool_WPF.Model.ApiModel;
using SearchPictureTool_WPF.Model.DataBaseModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using MessageBox = System.Windows.MessageBox;

namespace SearchPictureTool_WPF.ViewModel
{
    public class DesktopWidgetViewModel : BaseViewModel
    {
        /// <summary>
        /// -1 is the default until a stored position is loaded.
        /// </summary>
        public double x { get; set; } = -1;
        public double X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
                OnPropertyChanged("X");
            }
        }

        public double y { get; set; } = -1;
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
                OnPropertyChanged("Y");
            }
        }

        public double ActualWidth { get; set; } = 300;

        public bool isLock { get; set; } = true;
        public bool IsLock
        {
            get
            {
                return isLock;
            }
            set
            {
                isLock = value;
                OnPropertyChanged("IsLock");
                // The derived properties have no setters, so they refresh only when IsLock raises
                // their names here.
                OnPropertyChanged("LockPathData");
                OnPropertyChanged("HeaderOpacity");
                OnPropertyChanged("HeaderMoveOpacity");
                OnPropertyChanged("MoveVisibility");
            }
        }

        public string LockPathData
        {
            get
            {
                if (IsLock)
                {
                    // Locked shows the "no pin" icon and unlocked shows the pin. The path's
                    // geometry is returned as a string for binding.
                    var path = Application.Current.FindResource("ic_svg_path_no_pin") as Path;
                    return path.Data.ToString();
                }
                else
                {
                    var path = Application.Current.FindResource("ic_svg_path_pin") as Path;
                    return path.Data.ToString();
                }
            }
        }

        public double HeaderOpacity
        {
            get
            {
                if (IsLock)
                {
                    // The header is fainter when locked: 0.1 versus 0.4 opacity.
                    return 0.1;
                }
                else
                {
                    return 0.4;
                }

            }
        }

        public string MoveVisibility
        {
            get
            {
                if (IsLock)
                {
                    // Returned as a string that WPF converts to a Visibility value when bound, so
                    // the move handle is hidden while locked.
                    return "Collapsed";
                }
                else
                {
                    return "Visible";
                }

            }
        }

        public string widgetType { get; set; } = string.Empty;
        public string WidgetType
        {
            get
            {
                return widgetType;
            }
            set
            {
                widgetType = value;
                OnPropertyChanged("WidgetType");
            }
        }

        /// <summary>
        /// -1 until loaded. It is stored with the widget to identify its content.
        /// </summary>
        public int ContentID { get; set; } = -1;

        DBDesktopWidgetDao dBDesktopWidgetDao = new DBDesktopWidgetDao();

        public DesktopWidgetViewModel(DBDesktopWidgetModel dBDesktopWidgetModel)
        {
            // Assigned through the public properties, so each one raises a change notification.
            this.X = dBDesktopWidgetModel.X;
            this.Y = dBDesktopWidgetModel.Y;
            this.IsLock = dBDesktopWidgetModel.IsLock;
            this.WidgetType = dBDesktopWidgetModel.WidgetType;
            this.ContentID = dBDesktopWidgetModel.ContentID;

        }

        public void Save()
        {
            DBDesktopWidgetModel dBDesktopWidgetModel = new DBDesktopWidgetModel
            {
                X = this.X,
                Y = this.Y,
                IsLock = this.IsLock,
                WidgetType = this.WidgetType,
                ContentID = this.ContentID,
            };
            // Not awaited, so Save returns before the write finishes and reports no failure.
            this.dBDesktopWidgetDao.InsertOrUpdateWidgetAsync(dBDesktopWidgetModel);
        }



    }
}
