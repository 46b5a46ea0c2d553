// Stand-in for the engine's WWW and WWWForm: a real form-encoded HTTP POST whose answer a coroutine waits for.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone => task.IsCompleted;

        public WWW(string url, WWWForm form)
        {
            task = Task.Run(async () =>
            {
                try
                {
                    var response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    var body = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode) text = body; else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (System.Exception e) { error = e.Message; }
            });
        }

        // Escapes as the engine does: spaces become '+', printable ASCII stays but for the engine's forbidden
        // characters, which with control and non-ASCII bytes become %xx of their UTF-8 bytes.
        public static string EscapeURL(string s) => string.Concat(System.Text.Encoding.UTF8.GetBytes(s).Select(b =>
            b == ' ' ? "+" : b > 32 && b < 127 && !"@&;:<>=?\"'/\\!#%+$,{}|^[]`".Contains((char)b) ? ((char)b).ToString() : "%" + b.ToString("x2")));
    }
}
