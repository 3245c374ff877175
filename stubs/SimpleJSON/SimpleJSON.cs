// A replacement for the SimpleJSON library, which no registry serves: only what Playerstat calls.
// System.Text.Json does the parsing and the writing.
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public class JSONNode
    {
        protected readonly JsonNode node;

        public JSONNode(JsonNode node)
        {
            this.node = node;
        }

        public JSONNode this[string key] => new JSONNode(node[key]);

        public static explicit operator float(JSONNode value) => value.node.GetValue<float>();

        public override string ToString() => node.ToJsonString();
    }

    public class JSONObject : JSONNode
    {
        public JSONObject() : base(new JsonObject())
        {
        }

        public void Add(string key, float value)
        {
            node.AsObject().Add(key, value);
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonNode.Parse(text));
    }
}
