// Stand-in for the Unity engine's WWW: a real HTTP request (GET, or POST with headers) made on another
// thread, so a loop waiting on isDone ends; HttpClient honours the usual proxy variables (http_proxy, ...),
// and a server's certificate is trusted as the system trusts it, or when an authority in the file that
// SSL_CERT_FILE names signed it, as OpenSSL does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IYieldWait
	{
		/// <summary>
		/// A request still running after 20 seconds ends here with an error; Unity's WWW sets no
		/// time limit of its own.
		/// </summary>
		private static readonly HttpClient m_Client = new HttpClient(new SocketsHttpHandler { SslOptions = { RemoteCertificateValidationCallback = Trusted } }) { Timeout = TimeSpan.FromSeconds(20) };
		private volatile bool m_Done;
		private string m_Error;
		private string m_Text = "";

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage aRequest;
			try
			{
				aRequest = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			}
			catch (Exception e)
			{
				m_Error = e.Message;
				m_Done = true;
				return;
			}
			if (postData != null)
			{
				aRequest.Content = new ByteArrayContent(postData);
				aRequest.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> aHeader in headers)
				{
					if (!aRequest.Headers.TryAddWithoutValidation(aHeader.Key, aHeader.Value) && aRequest.Content != null)
					{
						aRequest.Content.Headers.Remove(aHeader.Key);
						aRequest.Content.Headers.TryAddWithoutValidation(aHeader.Key, aHeader.Value);
					}
				}
			}
			Task.Run(() => Send(aRequest));
		}

		private async Task Send(HttpRequestMessage _Request)
		{
			try
			{
				using (HttpResponseMessage aResponse = await m_Client.SendAsync(_Request))
				{
					m_Text = await aResponse.Content.ReadAsStringAsync();
					if (!aResponse.IsSuccessStatusCode)
					{
						m_Error = (int)aResponse.StatusCode + " " + aResponse.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			m_Done = true;
		}

		private static bool Trusted(object _Sender, X509Certificate _Certificate, X509Chain _Chain, SslPolicyErrors _Errors)
		{
			string aFile = Environment.GetEnvironmentVariable("SSL_CERT_FILE");
			if (_Errors != SslPolicyErrors.RemoteCertificateChainErrors || string.IsNullOrEmpty(aFile) || !File.Exists(aFile))
			{
				return _Errors == SslPolicyErrors.None;
			}
			X509Chain aChain = new X509Chain();
			aChain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
			aChain.ChainPolicy.CustomTrustStore.ImportFromPemFile(aFile);
			aChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
			return aChain.Build(new X509Certificate2(_Certificate));
		}

		public bool isDone { get { return m_Done; } }
		public string error { get { return m_Done ? m_Error : null; } }
		public string text { get { return m_Done ? m_Text : ""; } }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }


		bool IYieldWait.KeepWaiting { get { return !m_Done; } }
	}
}
