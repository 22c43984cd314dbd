// Stand-in for cn.bmob.io.BmobOutput of the Bmob SDK, which no registry serves: collects the fields a
// model's write puts, as they are stored in its row (a null value clears the field).
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace cn.bmob.io
{
    public class BmobOutput
    {
        internal JObject Fields { get; } = new JObject();

        public void Put(string name, string value)
        {
            Fields[name] = value;
        }

        public void Put(string name, int value)
        {
            Fields[name] = value;
        }

        public void Put(string name, bool value)
        {
            Fields[name] = value;
        }

        public void Put<T>(string name, BmobNumber<T> value)
            where T : struct
        {
            Fields[name] = value == null ? JValue.CreateNull() : JToken.FromObject(value.Value);
        }

        public void Put<T>(string name, List<T> list)
        {
            Fields[name] = list == null ? JValue.CreateNull() : JToken.FromObject(list);
        }
    }
}
