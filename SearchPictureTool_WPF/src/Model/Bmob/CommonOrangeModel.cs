/*
 * Stores a key/value string pair as a Bmob table row; readFields and write let the base class go
 * first, then read or put the two fields under the names "key" and "value".
 */
using cn.bmob.io;
using cn.bmob.tools;

namespace SearchPictureTool_WPF.Model.Bmob
{
    public class CommonOrangeModel : BmobTable
    {
        public string key
        {
            get;
            set;
        }

        public string value
        {
            get;
            set;
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);

            this.key = input.getString("key");

            this.value = input.getString("value");


        }

        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);

            // The all flag only reaches the base call; both fields are put whatever its value.
            output.Put("key", this.key);
            output.Put("value", this.value);


        }
    }
}
