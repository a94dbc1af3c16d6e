// Stand-in for the web that the game reaches: a small HTTP server on loopback. It answers a search
// engine's front page (a blank placeholder of over 8,000 bytes), the geolocation of the caller's
// address (/json, from a table file), the payout servers (kept, printed, answered Success) and the
// older register page (Register.php).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public class WebServer
{
    public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "Web");

    public readonly string Address;
    public readonly List<NameValueCollection> payouts = new List<NameValueCollection>();
    readonly Dictionary<string, string[]> countries;
    readonly HashSet<string> gmails = new HashSet<string>();
    readonly HttpListener listener = new HttpListener();

    // The table: a line for each address, "address<TAB>country<TAB>country code".
    public WebServer(string geoTable)
    {
        countries = File.ReadLines(geoTable).Select(l => l.Split('\t')).Where(f => f.Length == 3).ToDictionary(f => f[0], f => f);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        listener.Close();
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            lock (this)
            {
                Answer(context);
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        NameValueCollection fields = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
        string answer = null;
        if (request.HttpMethod == "GET" && path == "/")
        {
            answer = File.ReadAllText(Path.Combine(Folder, "page.html"));
        }
        else if (request.HttpMethod == "GET" && path == "/json")
        {
            answer = countries.TryGetValue(request.RemoteEndPoint.Address.ToString(), out string[] row)
                ? JsonSerializer.Serialize(new { country = row[1], countryCode = row[2] })
                : "{\"status\": \"fail\"}";
        }
        else if (request.HttpMethod == "POST" && (path.EndsWith("/PaypalPayout.php") || path.EndsWith("/PaytmPayout.php")))
        {
            payouts.Add(fields);
            Console.WriteLine("Payout request to " + path + ": " + string.Join(", ", fields.AllKeys.Select(k => k + "=" + fields[k])));
            answer = "Success";
        }
        else if (request.HttpMethod == "POST" && path == "/DiceRoll/Register.php")
        {
            answer = fields["GmailFieldValue"] != null && gmails.Add(fields["GmailFieldValue"]) ? "Success" : "Already registered";
        }
        byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not found");
        context.Response.StatusCode = answer == null ? 404 : 200;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }
}
