/*
 * Holds a user feedback record of four strings and copies them to and from a Bmob row under keys
 * identical to the property names.
 */
using cn.bmob.io;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class FeedbackModel : BmobTable
    {
        /// <summary>
        /// 反馈类型
        /// </summary>
        public string type
        {
            get; set;
        }

        /// <summary>
        /// 反馈者联系地址（如邮箱、qq号）
        /// </summary>
        public string contact
        {
            get; set;
        }

        /// <summary>
        /// 附带说明
        /// </summary>
        public string content
        {
            get; set;
        }

        /// <summary>
        /// 反馈地址（指反馈当前路线还是其他路线）
        /// </summary>
        public string appScheme
        {
            get; set;
        }

        /// <summary>
        /// Only string columns appear here, so no conversion or default is applied and each
        /// property takes whatever getString returns for its key.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.type = input.getString("type");
            this.contact = input.getString("contact");
            this.content = input.getString("content");
            this.appScheme = input.getString("appScheme");
        }
        /// <summary>
        /// Puts back the same four keys, after the base class has written its own part.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            output.Put("type", type);
            output.Put("contact", contact);
            output.Put("content", content);
            output.Put("appScheme", appScheme);
        }
    }
}
