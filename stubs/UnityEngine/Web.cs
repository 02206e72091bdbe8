// Stand-in for the Unity engine's web requests (real HTTP through .NET's client, which honours
// http_proxy and https_proxy; the phone trusts the game server stand-in's certificate, kept in the
// file GAME_SERVER_CERT names) and for the phone: AndroidJavaObject keeps a record of each call
// made to the device and the game's Android plugin, which answers GetAccounts with the account
// ANDROID_ACCOUNT names.
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		readonly Task task;
		public string url { get; private set; }
		public string text { get; private set; } = string.Empty;
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					using (HttpClient client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = Trusted }))
					{
						client.Timeout = System.TimeSpan.FromSeconds(10);
						HttpResponseMessage resp = form == null
							? await client.GetAsync(url)
							: await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
						text = await resp.Content.ReadAsStringAsync();
						if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				catch (System.Exception e) { error = e.Message; }
			});
		}

		// What the phone trusts: a certificate the system trusts, or the game server stand-in's own.
		static bool Trusted(HttpRequestMessage request, X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors)
		{
			string file = System.Environment.GetEnvironmentVariable("GAME_SERVER_CERT");
			return errors == SslPolicyErrors.None || errors == SslPolicyErrors.RemoteCertificateChainErrors
				&& file != null && System.IO.File.Exists(file) && cert.RawData.SequenceEqual(System.IO.File.ReadAllBytes(file));
		}
	}

	public class AndroidJavaObject : System.IDisposable
	{
		public struct Record
		{
			public string Class;
			public string Method;
			public object[] Args;
		}

		// Every call made to the device, in order.
		public static readonly List<Record> Calls = new List<Record>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		public void Call(string methodName, params object[] args)
		{
			Calls.Add(new Record { Class = className, Method = methodName, Args = args });
			Debug.Log("[device] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			string account = System.Environment.GetEnvironmentVariable("ANDROID_ACCOUNT");
			if (methodName == "GetAccounts" && account != null)
				Engine.deviceMessages.Add(() => GameObject.Find((string)args[0])?.SendMessage((string)args[1], account));
		}
		public void Dispose() { }
	}
}
