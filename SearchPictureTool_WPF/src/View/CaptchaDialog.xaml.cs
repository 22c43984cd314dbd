/*
 * Creates its own CaptchaVerificationViewModel when the dialog is built and, once the XAML
 * components exist, makes it the window's DataContext so the markup's bindings resolve against
 * that instance.
 */
using SearchPictureTool_WPF.Resource;
using SearchPictureTool_WPF.ViewModel;
using System.Windows.Controls;

namespace SearchPictureTool_WPF.View
{
    /// <summary>
    /// CaptchaDialog.xaml 的交互逻辑
    /// </summary>
    public partial class CaptchaDialog : BaseWindow
    {

        /// <summary>
        /// 验证码对话框视图模型
        /// </summary>
        private CaptchaVerificationViewModel captchaVerificationViewModel = new CaptchaVerificationViewModel();

        /// <summary>
        /// 构造函数
        /// </summary>
        public CaptchaDialog()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Called only after InitializeComponent, so the elements from XAML already exist when the
        /// context is set.
        /// </summary>
        private void Init()
        {
            this.DataContext = captchaVerificationViewModel;
        }
    }
}
