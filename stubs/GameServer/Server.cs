// Stand-in for the game's own web server that WebData posts to. It is reached as an HTTP proxy,
// so the URL the game names needs no change; any other GET answers a small page (the game is
// online). The game's https requests come as CONNECT and are passed to its TLS side, whose
// certificate is written to the file GAME_SERVER_CERT names (the phone stand-in trusts it);
// saves are taken over TLS only. It keeps each player's save in memory.
using System.Buffers;
using System.Collections.Concurrent;
using System.IO.Pipelines;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.AspNetCore.Connections;

namespace GameServer
{
	public static class Server
	{
		internal class Player
		{
			public string Mail = string.Empty;
			public string[] Save;
		}

		internal static readonly ConcurrentDictionary<string, Player> players = new ConcurrentDictionary<string, Player>();
		static int tlsPort;

		// Starts on 127.0.0.1 (port 0 picks a free one) and gives back the addresses it listens on,
		// the proxy first.
		public static async Task<WebApplication> Start(int port)
		{
			X509Certificate2 cert = Certificate();
			var builder = WebApplication.CreateBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.ConfigureKestrel(k =>
			{
				k.Listen(IPAddress.Loopback, port, lo => lo.Use(next => ctx => Proxy(ctx, next)));
				k.Listen(IPAddress.Loopback, 0, lo => lo.UseHttps(cert));
			});
			var app = builder.Build();
			app.Run(Handle);
			await app.StartAsync();
			tlsPort = new Uri(app.Urls.First(u => u.StartsWith("https:"))).Port;
			return app;
		}

		// A certificate of its own for the host WebData names.
		static X509Certificate2 Certificate()
		{
			var request = new CertificateRequest("CN=game-server.example", ECDsa.Create(), HashAlgorithmName.SHA256);
			var names = new SubjectAlternativeNameBuilder();
			names.AddDnsName("game-server.example");
			request.CertificateExtensions.Add(names.Build());
			X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
			string file = Environment.GetEnvironmentVariable("GAME_SERVER_CERT");
			if (file != null) File.WriteAllBytes(file, cert.RawData);
			return cert;
		}

		// A CONNECT is answered and its bytes are passed to the TLS side; any other request is
		// served here.
		static async Task Proxy(ConnectionContext ctx, ConnectionDelegate next)
		{
			PipeReader input = ctx.Transport.Input;
			ReadResult read = await input.ReadAsync();
			string head = Encoding.ASCII.GetString(read.Buffer.ToArray());
			if (!head.StartsWith("CONNECT "))
			{
				input.AdvanceTo(read.Buffer.Start);
				await next(ctx);
				return;
			}
			while (!head.Contains("\r\n\r\n") && !read.IsCompleted)
			{
				input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
				read = await input.ReadAsync();
				head = Encoding.ASCII.GetString(read.Buffer.ToArray());
			}
			input.AdvanceTo(read.Buffer.End);
			await ctx.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
			using TcpClient tls = new TcpClient();
			await tls.ConnectAsync(IPAddress.Loopback, tlsPort);
			NetworkStream stream = tls.GetStream();
			await Task.WhenAny(input.CopyToAsync(stream), stream.CopyToAsync(ctx.Transport.Output));
		}

		public static void Forget() { players.Clear(); }

		static async Task Handle(HttpContext ctx)
		{
			if (ctx.Request.Method != "POST" || !ctx.Request.IsHttps || !ctx.Request.Path.Value.EndsWith("/Poopbomb/PoopBomb.php"))
			{
				await ctx.Response.WriteAsync("<html><body>Game server stand-in</body></html>");
				return;
			}
			var form = await ctx.Request.ReadFormAsync();
			await ctx.Response.WriteAsync(Answer(k => form[k].ToString()));
		}

		static string Md5(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.ASCII.GetBytes(text))).ToLower();
		}

		static string Answer(Func<string, string> field)
		{
			string usid = field("usid"), state = field("state");
			if (usid == string.Empty || !int.TryParse(state, out int s) || field("NameCode") != Md5(usid + state))
				return "FALSE";
			Player player = players.GetOrAdd(usid, _ => new Player());
			switch (s)
			{
				case 0:
					if (player.Save == null)
					{
						player.Mail = field("UserMail");
						return "TRUE";
					}
					// The order WebData.GetFieldData reads: six flags, characters, powers, times,
					// user time, coins, level.
					return "1,1,1,0,1,1," + string.Join(",", player.Save);
				case 7:
					string[] save = { field("Characters"), field("BombPowers"), field("BombTimes"), field("UserTime"), field("Coins"), field("Levels") };
					if (save.Any(v => v == string.Empty)) return "FALSE";
					player.Save = save;
					return "TRUE";
				case 1: case 2: case 3: case 4: case 5: case 6:
					string purchaseState = field("PurchaseState");
					if (purchaseState == string.Empty || field("ProductId") == string.Empty || field("PurchaseToken") == string.Empty)
						return "FALSE";
					return "TRUE," + purchaseState + "," + (s >= 4 ? "1" : "0");
				default:
					return "FALSE";
			}
		}
	}

	public static class Program
	{
		public static async Task Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			var app = await Server.Start(port);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + " (use it as http_proxy and https_proxy)");
			await app.WaitForShutdownAsync();
		}
	}
}
