// Stand-in for cn.bmob.io.BmobInput of the Bmob SDK, which no registry serves: the fields of one row
// as a model's readFields reads them. A missing (or null) field gives null (default for Get<T>).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace cn.bmob.io
{
    public class BmobInput
    {
        private readonly JObject row;

        internal BmobInput(JObject row)
        {
            this.row = row;
        }

        public string getString(string name)
        {
            var token = Field(name);
            if (token == null)
            {
                return null;
            }
            return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        }

        public int? getInt(string name)
        {
            return Field(name)?.ToObject<int>();
        }

        public bool? getBoolean(string name)
        {
            return Field(name)?.ToObject<bool>();
        }

        public BmobLong getLong(string name)
        {
            var token = Field(name);
            return token == null ? null : new BmobLong(token.ToObject<long>());
        }

        public T Get<T>(string name)
        {
            var token = Field(name);
            return token == null ? default(T) : token.ToObject<T>();
        }

        private JToken Field(string name)
        {
            var token = row[name];
            return token == null || token.Type == JTokenType.Null ? null : token;
        }
    }
}
