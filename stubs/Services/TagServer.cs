// Stand-in for the tag service: a small HTTP server on 127.0.0.1 (free port) answering
// POST /GetOrSetTagNumber_ios.php (form fields playerID, version) with the player's tag number as
// plain text: the one already given to that player, else the next free one; "0" when none is
// free. Not the service itself.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class TagServer
{
	private readonly int capacity;
	private readonly Dictionary<string, int> tags = new Dictionary<string, int>();
	private HttpListener listener;

	/// <summary>"http://127.0.0.1:port" once started.</summary>
	public string Url { get; private set; }

	public TagServer(int capacity = 1000)
	{
		this.capacity = capacity;
	}

	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		listener = new HttpListener();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	private async Task Serve()
	{
		while (true)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = await listener.GetContextAsync();
			}
			catch (System.Exception)
			{
				return; // closed by Stop
			}
			Answer(ctx);
		}
	}

	private void Answer(HttpListenerContext ctx)
	{
		string reply = null;
		if (ctx.Request.HttpMethod == "POST" && ctx.Request.Url.AbsolutePath == "/GetOrSetTagNumber_ios.php")
		{
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&'))
			{
				string[] kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			if (form.TryGetValue("playerID", out string id))
				reply = TagFor(id).ToString();
		}
		ctx.Response.StatusCode = reply == null ? 404 : 200;
		ctx.Response.ContentType = "text/plain";
		byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	private int TagFor(string playerID)
	{
		lock (tags)
		{
			if (tags.TryGetValue(playerID, out int tag))
				return tag;
			if (tags.Count >= capacity)
				return 0;
			tags[playerID] = tags.Count + 1;
			return tags.Count;
		}
	}
}
