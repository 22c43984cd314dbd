/*
 * Models one countdown entry, either a target date or a time of day, for the settings list, the
 * add/edit dialog and the desktop widget. Display getters compute text and remaining time from the
 * clock. The time getters also flag completion and, for repeating times, move the target forward
 * and save it. A DispatcherTimer from StartTimer re-raises these properties every 15 minutes in
 * date mode or every second otherwise. Save, Delete and SetUnset persist through the DAO on
 * Constants.countdownSettingViewModel and keep its CountdownItemList and the widget in step.
 */
using DesktopWidget_WPF.Dao.DataBaseDao;
using DesktopWidget_WPF.Model;
using DesktopWidget_WPF.Model.DataBaseModel;
using DesktopWidget_WPF.Resource;
using DesktopWidget_WPF.View;
using DesktopWidget_WPF.ViewModel;
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.Util;
using SearchPictureTool_WPF.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Constants = SearchPictureTool_WPF.Resource.Constants;

namespace SearchPictureTool_WPF.ViewModel
{
    public partial class CountdownItemViewModel : BaseViewModel
    {
        private int id { get; set; }

        public int _Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged("_Id");
            }
        }

        private string title { get; set; }
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private bool isEnable { get; set; } = false;
        public bool IsEnable
        {
            get { return isEnable; }
            set
            {
                isEnable = value;
                OnPropertyChanged("IsEnable");
            }
        }

        private CountdownMode type { get; set; } = CountdownMode.Date;

        public CountdownMode Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        private DateTime dateModeDateTime { get; set; }
        public DateTime DateModeDateTime
        {
            get { return dateModeDateTime; }
            set
            {
                // Only the calendar date is kept, so the target is midnight of that day.
                // Description is raised too because its text depends on this value.
                dateModeDateTime = value.Date;
                OnPropertyChanged("DateModeDateTime");
                OnPropertyChanged("Description");
            }
        }

        private CountdownRepeatMode timeModeRepeatMode { get; set; } = CountdownRepeatMode.Once;

        public CountdownRepeatMode TimeModeRepeatMode
        {
            get { return timeModeRepeatMode; }
            set
            {
                timeModeRepeatMode = value;
                OnPropertyChanged("TimeModeRepeatMode");
            }
        }

        private DateTime timeModeDateTime { get; set; }
        public DateTime TimeModeDateTime
        {
            get { return timeModeDateTime; }
            set
            {
                // Drops whole seconds but keeps any sub-second part, e.g. 08:30:45.250 becomes
                // 08:30:00.250.
                timeModeDateTime = value.AddSeconds(-value.Second);
                OnPropertyChanged("TimeModeDateTime");
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Percent view of BackgroundOpacity for editing: 0.9 reads as 90, and setting 45 stores
        /// 0.45. It also raises BackgroundOpacity's change, because that property has no notifying
        /// setter.
        /// </summary>
        public double BackgroundOpacityDisplay
        {
            get
            {
                return this.BackgroundOpacity * 100;
            }
            set
            {
                this.BackgroundOpacity = value / 100;
                OnPropertyChanged("BackgroundOpacityDisplay");
                OnPropertyChanged("BackgroundOpacity");
            }
        }

        public double BackgroundOpacity { get; set; } = 0.9;

        private double size { get; set; } 

        public double Size
        {
            get 
            {
                // A size of 0 means unset and reads as 300. BuildModel goes through this getter,
                // so it saves 300 instead of 0.
                if(size == 0)
                {
                    return 300;
                }
                return size;
            }
            set 
            {
                size = value;
                OnPropertyChanged("Size");
            }
        }

        private string fontColor { get; set; } = "#FF4E4E4E";
        public string FontColor
        {
            get { return fontColor; }
            set
            {
                fontColor = value;
                OnPropertyChanged("FontColor");
            }
        }

        private string backgroundColor { get; set; } = "#FFFFFFFF";

        public string BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                backgroundColor = value;
                OnPropertyChanged("BackgroundColor");
            }
        }

        public string Description
        {
            get
            {
                switch (Type)
                {
                    case CountdownMode.Date:
                        // Date mode shows only the date. Time mode adds the repeat mode's enum
                        // name in brackets, and any other mode gives empty text.
                        return Utils.GetResource("Public_Date")+"："+DateModeDateTime.ToString("yyyy年MM月dd日");
                    case CountdownMode.Time:
                        return Utils.GetResource("Public_Time") + "：" + TimeModeDateTime.ToString("HH点mm分") + " [" + TimeModeRepeatMode.ToString() + "]";
                    default:
                        return string.Empty;
                }
            }
        }

        public string FrameDistanceDescription
        {
            get
            {
                switch (Type)
                {
                    case CountdownMode.Date:
                        // The target day itself still counts as left, because the comparison is
                        // against today's date at midnight.
                        return Utils.GetResource("Countdown_Distance")
                            + DateModeDateTime.ToString("yyyy年MM月dd日") + (DateModeDateTime >= DateTime.Now.Date ? Utils.GetResource("Countdown_Left") : Utils.GetResource("Countdown_Passed"));
                    case CountdownMode.Time:
                        return Utils.GetResource("Countdown_Distance")
                            + TimeModeDateTime.ToString("HH点mm分") + (
                                TimeModeDateTime >= DateTime.Now.AddSeconds(-DateTime.Now.Second)
                                ? Utils.GetResource("Countdown_Left") : Utils.GetResource("Countdown_Passed")
                            );
                    default:
                        return string.Empty;
                }
            }
        }

        private bool isDone {get;set;}
        public bool IsDone 
        {
            get 
            {
                return isDone; 
            } 
            set
            {
                // The storyboard request fires only on a false-to-true change, so repeated reads
                // that keep setting true do not replay it. The change notification is raised every
                // time.
                if (isDone != value)
                {
                    if (value)
                    {
                        PlaySwingStoryboard();
                    }
                }
                isDone = value;
                OnPropertyChanged("IsDone");
            }
        }


        public double FrameDateTotalDays
        {
            get
            {
                if (this.Type == CountdownMode.Date)
                {
                    // Reading this getter can set IsDone. The target is midnight, so the entry
                    // counts as done from the start of the target day. The result is whole days
                    // from today either way: a target on the 10th gives 3 when read on the 7th,
                    // and 2 when read on the 12th.
                    if (DateModeDateTime < DateTime.Now)
                        this.IsDone = true;
                    return Math.Abs((DateModeDateTime - DateTime.Now.Date).TotalDays);
                }
                else
                {
                    return 0;
                }
            }
        }

        public TimeSpan FrameDateTotalTime
        {
            get
            {
                if (this.Type == CountdownMode.Time)
                {
                    // Once past the target, IsDone goes true, which fires the storyboard request
                    // if it was false. For Repeat it is reset, the target moves one day later and
                    // is saved without awaiting. If the target lags by several days, each read
                    // moves it one more day.
                    if (TimeModeDateTime<DateTime.Now)
                    {
                        IsDone = true;
                        if(this.TimeModeRepeatMode == CountdownRepeatMode.Repeat)
                        {
                            IsDone = false;
                            TimeModeDateTime = TimeModeDateTime.AddDays(1);
                            DBCountDownModel model = BuildModel();
                            Constants.countdownSettingViewModel.dBCountDownDao.UpdateOrInsertModelListDBAsync(model);
                        }
                    }

                        
                    // Absolute difference, so a passed once-only target shows the time since it
                    // instead of a negative span.
                    return TimeModeDateTime >= DateTime.Now ? TimeModeDateTime - DateTime.Now : DateTime.Now - TimeModeDateTime;
                }
                else
                {
                    return TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// Raised through PlaySwingStoryboard when IsDone turns true. StopTimer drops every
        /// subscriber.
        /// </summary>
        public event Action RequestSwingStoryboard;
        protected virtual void OnRequestSwingStoryboard()
        {
            RequestSwingStoryboard?.Invoke();
        }

        /// <summary>
        /// Both lists are shared from ThemeConstants, not owned per item.
        /// </summary>
        public ObservableCollection<ThemeViewModel> CountDownThemeList => ThemeConstants.saverClockThemeList;
        public ObservableCollection<ThemeViewModel> CountDownBackGroundList => ThemeConstants.saverClockBackGroundList;



        private ICommand saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                return saveCommand ?? (saveCommand = new CommandHandler(Save));
            }
        }

        public virtual async void Save(object parameter)
        {
            DBCountDownModel model = BuildModel();
            // The DAO returns the record id, which is stored back so a new entry gets its id. A
            // negative id is treated as failure and leaves the list and window untouched.
            this._Id = await Constants.countdownSettingViewModel.dBCountDownDao.UpdateOrInsertModelListDBAsync(model);
            if (this._Id >= 0)
            {
                // No list entry with this id means a new countdown, placed at the top. Otherwise
                // this instance replaces the old one at its position, and the desktop widget is
                // told to update.
                if (Constants.countdownSettingViewModel.CountdownItemList.Count(p => p._Id == this._Id) == 0)
                {
                    Constants.countdownSettingViewModel.CountdownItemList.Insert(0, this);
                }
                else
                {
                    CountdownItemViewModel oldModel = Constants.countdownSettingViewModel.CountdownItemList.First(p => p._Id == this._Id);
                    if (oldModel != null)
                    {
                        int index = Constants.countdownSettingViewModel.CountdownItemList.IndexOf(oldModel);
                        Constants.countdownSettingViewModel.CountdownItemList[index] = this;
                        DesktopWidgetUtils.SetDesktopWidgetUpdate("Countdown", true, this);
                    }
                }

                // The command parameter can be the dialog window, which is closed with a true
                // result only after a successful save.
                if (parameter is BaseWindow w)
                {
                    w.DialogResult = true;
                    w.Close();
                }
            }
        }


        private ICommand editCommand;
        public ICommand EditCommand
        {
            get
            {
                return editCommand ?? (editCommand = new CommandHandler(Edit));
            }
        }
        public void Edit(object parameter)
        {
            // The dialog works on a new CountdownItemViewModel built from this one. Its Save then
            // puts that instance into the list in place of the entry with the same _Id.
            new CountdownAddDialog
            {
                DataContext = new CountdownItemViewModel(this)
            }.ShowDialog();
        }
        private ICommand deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new CommandHandler(Delete));
            }
        }
        public async void Delete(object parameter)
        {
            // A negative id means the entry was never stored, so there is nothing to delete.
            if (this._Id < 0)
            {
                return;
            }
            // The widget is turned off before the record is deleted, and the item leaves the list
            // only if the delete returned true.
            DesktopWidgetUtils.SetDesktopWidgetOff("Countdown", true, this);
            if (await Constants.countdownSettingViewModel.dBCountDownDao.DeleteModelListDBAsync(this._Id))
            {
                Constants.countdownSettingViewModel.CountdownItemList.Remove(this);
            }
        }

        private ICommand setUnsetCommandCommand;

        public ICommand SetUnsetCommand
        {
            get
            {
                return setUnsetCommandCommand ?? (setUnsetCommandCommand = new CommandHandler(SetUnset));
            }
        }

        public async void SetUnset()
        {
            // IsEnable should already hold the wanted state. The widget gets a separate view model
            // built from this one, and the state is then saved with the returned id stored back.
            if (IsEnable)
            {
                DesktopWidgetUtils.SetDesktopWidgetOn("Countdown", true, string.Empty, new CountdownItemViewModel(this));
            }
            else
            {
                DesktopWidgetUtils.SetDesktopWidgetOff("Countdown", true, this);
            }

            DBCountDownModel model = BuildModel();
            this._Id = await Constants.countdownSettingViewModel.dBCountDownDao.UpdateOrInsertModelListDBAsync(model);
        }

        private void PlaySwingStoryboard()
        {
            // 在这里触发事件，告知视图播放 Swing Storyboard 动画
            OnRequestSwingStoryboard();
        }

        public DispatcherTimer timer;

        /// <summary>
        /// Tick intervals: once a second for time mode, and every 15 minutes for date mode, where
        /// the shown values change only by day.
        /// </summary>
        TimeSpan timeTimeSpan = TimeSpan.FromSeconds(1);
        TimeSpan dateTimeSpan = TimeSpan.FromMinutes(15);

        public void StartTimer()
        {
            // Each call makes a new timer. The interval is chosen from Type at start, so changing
            // Type later does not change it.
            timer = new DispatcherTimer();
            timer.Interval = Type == CountdownMode.Date ? dateTimeSpan : timeTimeSpan;
            timer.Tick += Timer_Tick;
            timer.Start();
        }

        public void StopTimer()
        {
            if (timer != null)
            {
                timer.Tick -= Timer_Tick;
                timer.Stop();
            }
            // Clearing the event drops every view subscription, so a stopped item no longer asks
            // for the animation.
            RequestSwingStoryboard = null;

        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Raising these makes bindings re-read the getters, and that read is what runs their
            // completion and repeat logic.
            OnPropertyChanged("FrameDistanceDescription");
            switch (Type)
            {
                case CountdownMode.Date:
                    OnPropertyChanged("FrameDateTotalDays");
                    break;

                default:
                    OnPropertyChanged("FrameDateTotalTime");
                    break;
            }
        }

        public DBCountDownModel BuildModel()
        {
            // Snapshot of every persisted field, written by Save, SetUnset and the repeat
            // roll-over. Size is read through its getter, so an unset 0 is written as 300.
            DBCountDownModel model = new DBCountDownModel
            {
                _Id = this._Id,
                Title = this.Title,
                IsEnable = this.IsEnable,
                Type = this.Type,
                DateModeDateTime = this.DateModeDateTime,
                TimeModeRepeatMode = this.TimeModeRepeatMode,
                TimeModeDateTime = this.TimeModeDateTime,
                BackgroundOpacity = this.BackgroundOpacity,
                FontColor = this.FontColor,
                BackgroundColor = this.BackgroundColor,
                Size = this.Size,
            };
            return model;
        }


    }
}
