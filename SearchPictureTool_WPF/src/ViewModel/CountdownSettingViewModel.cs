/*
 * Owns the list of countdown entries shown in settings and the DAO that entries save through. Init
 * reloads the list from the database. The add command opens the dialog with an empty
 * CountdownItemViewModel, whose Save adds it to CountdownItemList. GetInstance hands out a single
 * shared instance.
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
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;using DesktopWidget_WPF.Dao.DataBaseDao;using DesktopWidget_WPF.Model.DataBaseModel;using DesktopWidget_WPF.View;using DesktopWidget_WPF.ViewModel;
using MessageBox = System.Windows.MessageBox;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SearchPictureTool_WPF.ViewModel
{
    public class CountdownSettingViewModel : BaseViewModel
    {
        private ICommand countdownAddCommand;

        public ICommand CountdownAddCommand
        {
            get
            {
                return countdownAddCommand ?? (countdownAddCommand = new CommandHandler(() => { CountdownAdd(); }));
            }
        }

        /// <summary>
        /// Public so item view models can reach it for saves and deletes.
        /// </summary>
        public DBCountDownDao dBCountDownDao = new DBCountDownDao();

        private void CountdownAdd()
        {
            new CountdownAddDialog
            {
                DataContext = new CountdownItemViewModel()
            }.ShowDialog();
        }

        public ObservableCollection<CountdownItemViewModel> CountdownItemList { get; set; } = new ObservableCollection<CountdownItemViewModel>();

        public async void Init()
        {
            // Cleared first, so calling Init again rebuilds the list rather than appending to it.
            this.CountdownItemList.Clear();
            List<DBCountDownModel> usdReconrds = await this.dBCountDownDao.GetModelListDBAsync();
            foreach (var item in usdReconrds)
            {
                // Inserting each record at index 0 reverses the DAO's order, so the last record
                // returned appears first.
                this.CountdownItemList.Insert(0, new CountdownItemViewModel(item));
            }
        }

        #region 基础单链模板
        private static CountdownSettingViewModel uniqueInstance = null;

        /// <summary>
        /// Created on the first call and reused afterwards.
        /// </summary>
        public static CountdownSettingViewModel GetInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new CountdownSettingViewModel();
            }
            return uniqueInstance;
        }

        #endregion
    }
}
