// Stand-in for the game's own web server that WebData posts to. It is reached as an HTTP proxy,
// so the URL the game names needs no change; any other GET answers a small page (the game is
// online). It keeps each player's save in memory.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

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

		// Starts on 127.0.0.1 (port 0 picks a free one) and gives back the address it listens on.
		public static async Task<WebApplication> Start(int port)
		{
			var builder = WebApplication.CreateBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			var app = builder.Build();
			app.Run(Handle);
			await app.StartAsync();
			return app;
		}

		public static void Forget() { players.Clear(); }

		static async Task Handle(HttpContext ctx)
		{
			if (ctx.Request.Method != "POST" || !ctx.Request.Path.Value.EndsWith("/Poopbomb/PoopBomb.php"))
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
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + " (use it as http_proxy)");
			await app.WaitForShutdownAsync();
		}
	}
}
