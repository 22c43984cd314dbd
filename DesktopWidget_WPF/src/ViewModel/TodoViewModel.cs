using DesktopWidget_WPF.Util;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DesktopWidget_WPF.ViewModel
{
    /// <summary>
    /// 待办小组件：列表保存在 DesktopWidgetSettingHelper.TodoList（JSON）
    /// </summary>
    public class TodoViewModel : BaseViewModel
    {
        public ObservableCollection<TodoItemViewModel> TodoList { get; }

        private string newTitle = string.Empty;
        public string NewTitle
        {
            get { return newTitle; }
            set
            {
                newTitle = value;
                OnPropertyChanged("NewTitle");
            }
        }

        private ICommand addCommand;
        public ICommand AddCommand => addCommand ?? (addCommand = new CommandHandler(Add));

        public TodoViewModel()
        {
            ObservableCollection<TodoItemViewModel> list = null;
            try
            {
                list = JsonConvert.DeserializeObject<ObservableCollection<TodoItemViewModel>>(DesktopWidgetSettingHelper.TodoList);
            }
            catch (JsonException)
            {
            }
            // An empty setting or malformed JSON leaves list null, and an empty collection is used
            // instead.
            TodoList = list ?? new ObservableCollection<TodoItemViewModel>();
            foreach (var item in TodoList)
            {
                // JSON does not restore owner, so it is set here; while deserialization sets
                // IsDone, owner is still null and no save is triggered.
                item.owner = this;
            }
        }

        private void Add()
        {
            if (string.IsNullOrWhiteSpace(NewTitle))
            {
                return;
            }
            // New items go to the top, and the title is trimmed, so " buy milk " is stored as "buy
            // milk".
            TodoList.Insert(0, new TodoItemViewModel { Title = NewTitle.Trim(), owner = this });
            NewTitle = string.Empty;
            Save();
        }

        public void Delete(TodoItemViewModel item)
        {
            TodoList.Remove(item);
            Save();
        }

        public void Save()
        {
            DesktopWidgetSettingHelper.TodoList = JsonConvert.SerializeObject(TodoList);
        }
    }

    public class TodoItemViewModel : BaseViewModel
    {
        [JsonIgnore]
        internal TodoViewModel owner;

        public string Title { get; set; }

        private bool isDone;
        public bool IsDone
        {
            get { return isDone; }
            set
            {
                isDone = value;
                OnPropertyChanged("IsDone");
                // Each toggle saves the whole list through the owner; an item without an owner
                // only updates its own view.
                owner?.Save();
            }
        }

        private ICommand deleteCommand;
        [JsonIgnore]
        public ICommand DeleteCommand => deleteCommand ?? (deleteCommand = new CommandHandler(() => owner?.Delete(this)));
    }
}
