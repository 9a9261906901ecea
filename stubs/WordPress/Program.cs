// Stand-in for the vendor's WordPress site (JWT sign-in and the REST posts API) that WpApi calls.
// Usage: WordPress [port]   (default 8088). Serves http://127.0.0.1:PORT/ ; the hub's WpApi.siteUrl is that
// URL and WpApi.hostUrl is that URL + "wp-json/". Data comes from data/users.json and data/posts.json beside it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

public static class Program
{
    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonDocumentOptions WithComments = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip };
    static readonly string DataDir = Path.Combine(AppContext.BaseDirectory, "data");

    // A 1x1 blank PNG, the featured image of every post.
    static readonly byte[] Placeholder = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8088;
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Console.WriteLine($"WordPress stand-in listening on http://127.0.0.1:{port}/");
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            try { Handle(ctx.Request, ctx.Response); }
            catch (Exception e) { Console.WriteLine(e); ctx.Response.StatusCode = 500; }
            Console.WriteLine($"{ctx.Request.HttpMethod} {ctx.Request.RawUrl} -> {ctx.Response.StatusCode}");
            ctx.Response.Close();
        }
    }

    static void Handle(HttpListenerRequest req, HttpListenerResponse res)
    {
        string site = req.Url.GetLeftPart(UriPartial.Authority) + "/";
        string path = req.Url.AbsolutePath.TrimEnd('/');
        if (req.HttpMethod == "POST" && path == "/wp-json/jwt-auth/v1/token")
            Token(req, res);
        else if (req.HttpMethod == "GET" && path == "/wp-json/wp/v2/posts")
            Posts(req, res, site);
        else if (req.HttpMethod == "GET" && path == "/wp-content/uploads/placeholder.png")
            Send(res, 200, "image/png", Placeholder);
        else if (path.StartsWith("/wp-json"))
            Json(res, 404, Error("rest_no_route", "No route was found matching the URL and request method.", 404));
        else
            Send(res, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
    }

    // POST wp-json/jwt-auth/v1/token {"username","password"}: the password arrives as the lower-case hex SHA-512
    // that WpApi.Hash makes; users.json stores it so. A listed user (by username or email) gets the account
    // (PlayerInfo's fields) with a token; the account is never paid. The listed users and their plain
    // passwords are in users.json's header; anyone else gets the "invalid" error.
    static void Token(HttpListenerRequest req, HttpListenerResponse res)
    {
        string username = null, password = null;
        try
        {
            JsonNode body = JsonNode.Parse(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
            username = (string)body?["username"];
            password = (string)body?["password"];
        }
        catch (JsonException) { }
        JsonNode user = JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "users.json")), null, WithComments).AsArray().FirstOrDefault(u =>
            username != null && password != null &&
            (string.Equals((string)u["username"], username, StringComparison.OrdinalIgnoreCase) ||
             string.Equals((string)u["email"], username, StringComparison.OrdinalIgnoreCase)) &&
            string.Equals((string)u["password"], password, StringComparison.OrdinalIgnoreCase));
        if (user == null)
        {
            Json(res, 403, Error("[jwt_auth] invalid_credentials", "Error: Invalid username or password.", 403));
            return;
        }
        Json(res, 200, new JsonObject
        {
            ["token"] = Guid.NewGuid().ToString("N"),
            ["email"] = (string)user["email"],
            ["purchasedControlRoom"] = false,
            ["productsString"] = (string)user["productsString"] ?? "",
        });
    }

    // GET wp-json/wp/v2/posts: the posts of posts.json with "{site}" made this site's URL, filtered by status
    // and cut to per_page (default 10).
    static void Posts(HttpListenerRequest req, HttpListenerResponse res, string site)
    {
        var query = Uri.UnescapeDataString(req.Url.Query.TrimStart('?')).Split('&')
            .Select(p => p.Split('=', 2)).Where(p => p.Length == 2)
            .ToDictionary(p => p[0], p => p[1]);
        // Any per_page is taken here, and a non-numeric one gives a 500; WordPress accepts only 1
        // to 100 and answers others with a 400. The page argument is ignored, so only the first
        // page is ever served.
        int perPage = query.TryGetValue("per_page", out string n) ? int.Parse(n) : 10;
        string status = query.TryGetValue("status", out string s) ? s : "publish";
        JsonArray all = JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, "posts.json")).Replace("{site}", site), null, WithComments).AsArray();
        var posts = new JsonArray(all.Where(p => (string)p["status"] == status).Take(perPage)
            .Select(p => p.DeepClone()).ToArray());
        Json(res, 200, posts);
    }

    static JsonObject Error(string code, string message, int status) =>
        new JsonObject { ["code"] = code, ["message"] = message, ["data"] = new JsonObject { ["status"] = status } };

    static void Json(HttpListenerResponse res, int status, JsonNode body) =>
        Send(res, status, "application/json; charset=UTF-8", Encoding.UTF8.GetBytes(body.ToJsonString(Plain)));

    static void Send(HttpListenerResponse res, int status, string type, byte[] body)
    {
        res.StatusCode = status;
        res.ContentType = type;
        res.ContentLength64 = body.Length;
        res.OutputStream.Write(body, 0, body.Length);
    }
}
