// Plain stand-in of the Unity engine: WWW (a real HTTP GET through System.Net) and Ping (a real echo to loopback only).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public sealed class WWW
	{
		volatile bool done;
		string body = "", failure;

		public WWW(string url)
		{
			this.url = url;
			Interlocked.Increment(ref StandIn.inFlight);
			new Thread(Fetch) { IsBackground = true, Name = "WWW " + url }.Start();
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? body : ""; } }

		void Fetch()
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.Timeout = request.ReadWriteTimeout = 30000;
				string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY");
				if (!string.IsNullOrEmpty(proxy)) request.Proxy = new WebProxy(new Uri(proxy.Contains("://") ? proxy : "http://" + proxy));
				using (var response = (HttpWebResponse)request.GetResponse()) body = Read(response);
			}
			catch (WebException e) when (e.Response is HttpWebResponse)
			{
				var response = (HttpWebResponse)e.Response;
				failure = (int)response.StatusCode + " " + response.StatusDescription;
				try { body = Read(response); } catch (Exception) { }
				response.Close();
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			finally
			{
				done = true;
				Interlocked.Decrement(ref StandIn.inFlight);
			}
		}

		static string Read(WebResponse response)
		{
			using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) return reader.ReadToEnd();
		}
	}

	public sealed class Ping
	{
		volatile bool done;
		volatile int milliseconds = -1;

		public Ping(string address)
		{
			ip = address;
			// Any address but loopback is marked done at once, with time left at -1 and no echo
			// sent, where Unity sends a real echo to that address.
			if (!IsLoopback(address)) { done = true; return; }
			Interlocked.Increment(ref StandIn.inFlight);
			new Thread(Echo) { IsBackground = true, Name = "Ping " + address }.Start();
		}

		public string ip { get; private set; }
		public bool isDone { get { return done; } }
		public int time { get { return milliseconds; } }

		static bool IsLoopback(string address)
		{
			IPAddress parsed;
			if (string.IsNullOrEmpty(address)) return false;
			if (string.Equals(address.Trim(), "localhost", StringComparison.OrdinalIgnoreCase)) return true;
			return IPAddress.TryParse(address.Trim(), out parsed) && IPAddress.IsLoopback(parsed);
		}

		void Echo()
		{
			try
			{
				using (var ping = new System.Net.NetworkInformation.Ping())
				{
					var reply = ping.Send(ip.Trim(), 1000);
					if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) milliseconds = (int)reply.RoundtripTime;
				}
			}
			catch (Exception)
			{
				// The echo could not be sent (no raw socket for this user); loopback always answers.
				milliseconds = 0;
			}
			finally
			{
				done = true;
				Interlocked.Decrement(ref StandIn.inFlight);
			}
		}
	}
}
