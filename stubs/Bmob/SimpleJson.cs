// Stand-in for SimpleJson (shipped with the Bmob SDK), which no registry serves: a JSON array as the
// SDK hands it out, whose items turn back into JSON text through ToString, and DeserializeObject,
// both done with Newtonsoft.Json.
using Newtonsoft.Json;
using System.Collections.Generic;

namespace SimpleJson
{
    public class JsonArray : List<object>
    {
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
