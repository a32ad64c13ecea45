// Stand-in for the servers the game talks to: the game server that keeps each player's profile
// (/api/user_game_data/...), the diploma request server (/certificates.php) and the error report server
// (/report_bug, /report_bug_staging). It listens on 127.0.0.1, as a server and as the http proxy that the
// code's fixed addresses go through: it serves a request by its path, whatever its host. A POST's body is
// stored by path and answered back; a GET answers the body stored last there, "{}" when there is none.
// Other paths get 404, so nothing leaves this machine. An https request comes as a tunnel: it is answered
// here, with a certificate for its host signed by an authority of this server's own, which it writes to
// AuthorityFile(port) for the game's WWW to trust (SSL_CERT_FILE).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

public class StandInServer
{
	public const int DEFAULT_PORT = 8642;

	static readonly string[] SERVED = { "/api/user_game_data/", "/certificates.php", "/report_bug" };

	TcpListener m_Listener;
	ConcurrentDictionary<string, string> m_Stored = new ConcurrentDictionary<string, string>();
	X509Certificate2 m_Authority;

	/// <summary>The port it listens on; 0 asks for a free one.</summary>
	public int m_Port;

	public StandInServer(int _Port)
	{
		m_Port = _Port;
	}

	public static void Main(string[] _Args)
	{
		int aPort = _Args.Length == 2 && _Args[0] == "--port" ? int.Parse(_Args[1]) : DEFAULT_PORT;
		StandInServer aServer = new StandInServer(aPort);
		aServer.Start();
		Console.WriteLine("Stand-in servers listening on 127.0.0.1:" + aServer.m_Port);
		Task.Delay(-1).Wait();
	}

	public void Start()
	{
		m_Listener = new TcpListener(IPAddress.Loopback, m_Port);
		m_Listener.Start();
		m_Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		CertificateRequest aRequest = new CertificateRequest("CN=Stand-in servers", ECDsa.Create(), HashAlgorithmName.SHA256);
		aRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
		m_Authority = aRequest.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
		File.WriteAllText(AuthorityFile(m_Port), m_Authority.ExportCertificatePem());
		Task.Run(Accept);
	}

	/// <summary>The file that holds the authority of the server on _Port.</summary>
	public static string AuthorityFile(int _Port)
	{
		return Path.Combine(Path.GetTempPath(), "StandInServers-" + _Port + ".pem");
	}

	/// <summary>A certificate for _Host, signed by the authority.</summary>
	X509Certificate2 HostCertificate(string _Host)
	{
		ECDsa aKey = ECDsa.Create();
		CertificateRequest aRequest = new CertificateRequest("CN=" + _Host, aKey, HashAlgorithmName.SHA256);
		SubjectAlternativeNameBuilder aNames = new SubjectAlternativeNameBuilder();
		aNames.AddDnsName(_Host);
		aRequest.CertificateExtensions.Add(aNames.Build());
		return aRequest.Create(m_Authority, DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1), RandomNumberGenerator.GetBytes(8)).CopyWithPrivateKey(aKey);
	}

	/// <summary>The body stored last at _Path, null when none.</summary>
	public string Stored(string _Path)
	{
		string aBody;
		return m_Stored.TryGetValue(_Path, out aBody) ? aBody : null;
	}

	async Task Accept()
	{
		while (true)
		{
			TcpClient aClient = await m_Listener.AcceptTcpClientAsync();
			_ = Task.Run(() => Serve(aClient));
		}
	}

	void Serve(TcpClient _Client)
	{
		using (_Client)
		using (NetworkStream aStream = _Client.GetStream())
		{
			Serve(aStream);
		}
	}

	void Serve(Stream _Stream)
	{
		string[] aHead = ReadHead(_Stream).Split("\r\n");
		string[] aRequest = aHead[0].Split(' ');
		int aLength = 0;
		foreach (string aHeader in aHead)
		{
			if (aHeader.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
			{
				aLength = int.Parse(aHeader.Substring("Content-Length:".Length).Trim());
			}
		}
		byte[] aBody = new byte[aLength];
		for (int aRead = 0; aRead < aLength;)
		{
			aRead += _Stream.Read(aBody, aRead, aLength - aRead);
		}
		string aPath = aRequest[1].StartsWith("http") ? new Uri(aRequest[1]).AbsolutePath : aRequest[1].Split('?')[0];
		if (aRequest[0] == "CONNECT")
		{
			byte[] aOpen = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
			_Stream.Write(aOpen, 0, aOpen.Length);
			using (SslStream aTunnel = new SslStream(_Stream))
			{
				aTunnel.AuthenticateAsServer(HostCertificate(aRequest[1].Split(':')[0]));
				Serve(aTunnel);
			}
		}
		else if (!Array.Exists(SERVED, p => aPath.StartsWith(p)))
		{
			Answer(_Stream, "404 Not Found", "not served: " + aPath);
		}
		else if (aRequest[0] == "POST")
		{
			m_Stored[aPath] = Encoding.UTF8.GetString(aBody);
			Answer(_Stream, "200 OK", m_Stored[aPath]);
		}
		else
		{
			Answer(_Stream, "200 OK", Stored(aPath) ?? "{}");
		}
	}

	static string ReadHead(Stream _Stream)
	{
		StringBuilder aHead = new StringBuilder();
		while (!aHead.ToString().EndsWith("\r\n\r\n"))
		{
			int aByte = _Stream.ReadByte();
			if (aByte < 0)
			{
				break;
			}
			aHead.Append((char)aByte);
		}
		return aHead.ToString();
	}

	static void Answer(Stream _Stream, string _Status, string _Body)
	{
		byte[] aBody = Encoding.UTF8.GetBytes(_Body);
		byte[] aHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + _Status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + aBody.Length + "\r\nConnection: close\r\n\r\n");
		_Stream.Write(aHead, 0, aHead.Length);
		_Stream.Write(aBody, 0, aBody.Length);
	}
}
