/*
 * Wraps one LoginSuccessfulModel instance from the login flow.
 */
namespace SearchPictureTool_WPF.Event
{
    public class LoginSuccessfulEvent
    {
        public SearchPictureTool_WPF.Model.JsbridgeModel.LoginSuccessfulModel loginSuccessfulModel { get; set; }
    }
}
