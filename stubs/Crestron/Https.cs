// Stand-in for Crestron's SDK (Crestron.SimplSharp.Net.Http/Https): only the members this project calls, over .NET's HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace Crestron.SimplSharp.Net.Http
{
	public class UrlParser
	{
		private readonly string url;

		public UrlParser(string url) { this.url = url; }

		public override string ToString() { return this.url; }
	}
}

namespace Crestron.SimplSharp.Net.Https
{
	public enum RequestType { Get, Post, Put }

	public class HttpsHeader
	{
		public HttpsHeader(string name, string value) { this.Name = name; this.Value = value; }

		public string Name { get; private set; }

		public string Value { get; private set; }
	}

	public class HttpsHeaders
	{
		internal readonly List<HttpsHeader> Items = new List<HttpsHeader>();

		public void AddHeader(HttpsHeader header) { this.Items.Add(header); }
	}

	public class HttpsClientRequest
	{
		public Crestron.SimplSharp.Net.Http.UrlParser Url;
		public RequestType RequestType;
		public string ContentString;
		public readonly HttpsHeaders Header = new HttpsHeaders();
	}

	public class HttpsClientResponse
	{
		public int Code;
		public string ContentString;
	}

	/// <summary>Sends each request over HTTPS and waits for its answer.</summary>
	public class HttpsClient : IDisposable
	{
		/// <summary>
		/// This stub never reads HostVerification; only PeerVerification changes certificate
		/// checks. That is unlike Crestron's client, where HostVerification alone controls the host
		/// name check.
		/// </summary>
		public bool HostVerification = true;
		public bool PeerVerification = true;
		public bool TimeoutEnabled = true;
		public int Timeout = 60;
		public string UserAgent;
		private HttpClient http;
		private CancellationTokenSource abort = new CancellationTokenSource();

		public HttpsClientResponse Dispatch(HttpsClientRequest request)
		{
			if (this.http == null)
			{
				HttpClientHandler handler = new HttpClientHandler();
				if (!this.PeerVerification)
				{
					handler.ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;
				}
				this.http = new HttpClient(handler);
				this.http.Timeout = this.TimeoutEnabled ? TimeSpan.FromSeconds(this.Timeout) : System.Threading.Timeout.InfiniteTimeSpan;
			}
			HttpMethod method = request.RequestType == RequestType.Post ? HttpMethod.Post : request.RequestType == RequestType.Put ? HttpMethod.Put : HttpMethod.Get;
			using (HttpRequestMessage message = new HttpRequestMessage(method, request.Url.ToString()))
			{
				foreach (HttpsHeader header in request.Header.Items)
				{
					message.Headers.TryAddWithoutValidation(header.Name, header.Value);
				}
				if (this.UserAgent != null)
				{
					message.Headers.TryAddWithoutValidation("User-Agent", this.UserAgent);
				}
				if (request.ContentString != null && method != HttpMethod.Get)
				{
					message.Content = new StringContent(request.ContentString, Encoding.UTF8, "application/json");
				}
				using (HttpResponseMessage answer = this.http.Send(message, this.abort.Token))
				{
					return new HttpsClientResponse
					{
						Code = (int)answer.StatusCode,
						ContentString = new System.IO.StreamReader(answer.Content.ReadAsStream()).ReadToEnd()
					};
				}
			}
		}

		/// <summary>Cancels the requests in flight; later requests go out as usual.</summary>
		public void Abort()
		{
			CancellationTokenSource old = Interlocked.Exchange(ref this.abort, new CancellationTokenSource());
			old.Cancel();
		}

		public void Dispose()
		{
			if (this.http != null)
			{
				this.http.Dispose();
			}
		}
	}
}
