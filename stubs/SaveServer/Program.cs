// Stand-in for the game's save server (not rebuilt), which SaveLoadGameInternet posts to: it listens on
// 127.0.0.1 at the given port and answers form posts of method (save or load), id, password and data.
// An answer's first line is a status (0 ok, 1 unknown id, 2 wrong password, 3 bad request), the rest a
// message or, for a load, the saved "key,value" lines. Each id's password and data are kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public sealed class SaveServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, (string password, string data)> saves = new Dictionary<string, (string, string)>();

    public static SaveServer Start(int port) => new SaveServer(port);

    SaveServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await listener.GetContextAsync(); } catch (Exception) { return; }
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            var bytes = Encoding.UTF8.GetBytes(Answer(ParseForm(body)));
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (var pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split('=', 2);
            form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : string.Empty;
        }
        return form;
    }

    string Answer(Dictionary<string, string> form)
    {
        form.TryGetValue("method", out var method);
        form.TryGetValue("id", out var id);
        form.TryGetValue("password", out var password);
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(password) || (method != "save" && method != "load"))
            return "3\nIDとパスワードを入力してください。\nEnter your ID and password";
        lock (saves)
        {
            bool known = saves.TryGetValue(id, out var saved);
            if (known && saved.password != password) return "2\nパスワードが違います。\nWrong password";
            if (method == "load")
                return known ? "0\n" + saved.data : "1\nこのIDのデータはありません。\nNo data for this ID";
            saves[id] = (password, form.TryGetValue("data", out var data) ? data : string.Empty);
            return "0\nサーバにセーブしました。\nSaved to server";
        }
    }

    public void Dispose() => listener.Close();

    public static void Main(string[] args)
    {
        using (Start(int.Parse(args[0])))
        {
            Console.WriteLine("Save server on http://127.0.0.1:" + args[0] + "/ (Ctrl+C stops it)");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
