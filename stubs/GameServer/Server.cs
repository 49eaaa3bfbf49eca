// Stand-in for the game server (TCP, MSNetwork's framing) and the resource web server (HTTP, as the
// target of http_proxy). Replies are shaped in Replies.cs from the request and the player record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace GameServer
{
	public partial class Server
	{
		class Session
		{
			public TcpClient Client;
			public NetworkStream Stream;
			public string Udid;
		}

		TcpListener tcp, tcp6, http;
		readonly List<string> received = new List<string>();
		readonly List<Session> sessions = new List<Session>();
		byte[] pack;
		static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

		/// <summary>Every request received so far, in order: URL requests as decrypted
		/// ("CardSam/en/Login.asp?TM=..."), the other frames as "EnterRoom ...", "TalkAll ...",
		/// "TalkTo ...", HTTP requests as "GET &lt;target&gt;".</summary>
		public List<string> Received
		{
			get { lock (received) return new List<string>(received); }
		}

		/// <summary>When set, the resource pack is sent cut off: its whole length announced, half of it sent.</summary>
		public bool CutPack;

		public void Start(int tcpPort = 17469, int httpPort = 17480)
		{
			loadSeed(Path.Combine(AppContext.BaseDirectory, "data"));
			NoticeURL = D("Notice.txt", 102).L.FirstOrDefault();
			pack = makePack(8);
			tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			// MSNetwork.Connect tries an IPv6 socket first, which on .NET reaches only an IPv6 address (::1).
			tcp6 = new TcpListener(IPAddress.IPv6Loopback, tcpPort);
			http = new TcpListener(IPAddress.Loopback, httpPort);
			tcp.Start();
			tcp6.Start();
			http.Start();
			new Thread(() => accept(tcp, serveGame)) { IsBackground = true }.Start();
			new Thread(() => accept(tcp6, serveGame)) { IsBackground = true }.Start();
			new Thread(() => accept(http, serveHttp)) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			tcp.Stop();
			tcp6.Stop();
			http.Stop();
			lock (sessions) {
				foreach (Session s in sessions)
					s.Client.Close();
				sessions.Clear();
			}
		}

		/// <summary>Sends CMD_TALK (56) to every connected client: type 1 is the "you were attacked" notice.</summary>
		public void PushTalk(int sendRID, int type, string text)
		{
			byte[] t = Encoding.UTF8.GetBytes(text);
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write((byte)56); w.Write((byte)0); w.Write((ushort)t.Length);
			w.Write(sendRID); w.Write(type); w.Write(t);
			push(m.ToArray());
		}

		/// <summary>Sends CMD_REQ_TALKALL (7) to every connected client: a news line, fields separated by '\n'.</summary>
		public void PushTalkAll(int nMember, string text)
		{
			byte[] t = Encoding.UTF8.GetBytes(text);
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write((byte)7); w.Write((byte)0); w.Write((ushort)(4 + t.Length));
			w.Write(nMember); w.Write(t);
			push(m.ToArray());
		}

		/// <summary>Sends CMD_TALKTO (50) with the server-down notice to every connected client.</summary>
		public void PushServerDown(int secondsUntil, int totalSeconds)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write((byte)50); w.Write((byte)0); w.Write((ushort)8);
			w.Write(0x00099999); w.Write(secondsUntil); w.Write(totalSeconds);
			push(m.ToArray());
		}

		/// <summary>Sends a reply frame (6) with the given text to every connected client, as the answer to a request.</summary>
		public void PushReply(string text)
		{
			push(replyFrame(text));
		}

		// A reply frame: cmd 6, the body's length, then the text encrypted.
		static byte[] replyFrame(string text)
		{
			byte[] body = Encoding.UTF8.GetBytes(text);
			def.encryptBuffer(body, 0, body.Length);
			byte[] frame = new byte[4 + body.Length];
			frame[0] = 6;
			BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 2);
			body.CopyTo(frame, 4);
			return frame;
		}

		void push(byte[] frame)
		{
			List<Session> all;
			lock (sessions) all = new List<Session>(sessions);
			foreach (Session s in all)
				send(s, frame);
		}

		static void send(Session s, byte[] frame)
		{
			try {
				lock (s) s.Stream.Write(frame, 0, frame.Length);
			} catch (Exception) {
			}
		}

		// Kept for Received and printed to standard error, one line each.
		void log(string s)
		{
			lock (received) received.Add(s);
			Console.Error.WriteLine(s.Replace("\n", "\\n"));
		}

		static void accept(TcpListener l, Action<TcpClient> serve)
		{
			try {
				while (true) {
					TcpClient c = l.AcceptTcpClient();
					new Thread(() => serve(c)) { IsBackground = true }.Start();
				}
			} catch (Exception) {
			}
		}

		static bool readFull(Stream s, byte[] b)
		{
			int n = 0;
			while (n < b.Length) {
				int r = s.Read(b, n, b.Length - n);
				if (r <= 0)
					return false;
				n += r;
			}
			return true;
		}

		// Client frame (MSNetwork.SendMsg): cmd, key, 12-byte encrypted tag, int16 size, data.
		void serveGame(TcpClient c)
		{
			Session s = new Session { Client = c, Stream = c.GetStream() };
			lock (sessions) sessions.Add(s);
			try {
				byte[] head = new byte[16];
				while (readFull(s.Stream, head)) {
					byte[] data = new byte[BitConverter.ToUInt16(head, 14)];
					if (!readFull(s.Stream, data))
						break;
					switch (head[0] & 127) {
					case 6:
					case 57:
						def.decryptBuffer(data, 0, data.Length);
						string url = Encoding.UTF8.GetString(data);
						log(url);
						if ((head[0] & 127) == 6)
							reply(s, url);
						break;
					case 40:
						log("EnterRoom " + BitConverter.ToInt32(data, 0) + " " + BitConverter.ToInt32(data, 4));
						break;
					case 48:
						log("TalkAll " + BitConverter.ToInt32(data, 0) + " " + BitConverter.ToInt32(data, 4) + " " +
							BitConverter.ToInt32(data, 8) + " " + Encoding.UTF8.GetString(data, 12, data.Length - 12));
						break;
					case 50:
						log("TalkTo " + BitConverter.ToInt32(data, 0) + " " + BitConverter.ToInt32(data, 8) + " " +
							BitConverter.ToInt32(data, 12) + " " + Encoding.UTF8.GetString(data, 16, data.Length - 16));
						break;
					}
				}
			} catch (Exception) {
			} finally {
				lock (sessions) sessions.Remove(s);
				c.Close();
			}
		}

		// Server frame (MSNetwork.commThread): cmd 6, key, uint16 size, body encrypted with def.encryptBuffer.
		void reply(Session s, string url)
		{
			string text;
			lock (players) {
				try {
					text = handle(s, url);
				} catch (Exception e) {
					Console.WriteLine("game server stand-in: " + url + ": " + e.Message);
					text = "<0+0\n";
				}
			}
			if (text == null)
				return;
			send(s, replyFrame(text));
		}

		// The resource pack (MSR.initialize): int32 count, count+1 int32 offsets, then the bundles.
		static byte[] makePack(int count)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			byte[][] b = new byte[count][];
			int off = 4 + 4 * (count + 1);
			w.Write(count);
			for (int i = 0; i < count; i++) {
				b[i] = Encoding.ASCII.GetBytes("placeholder bundle " + i);
				w.Write(off);
				off += b[i].Length;
			}
			w.Write(off);
			foreach (byte[] x in b)
				w.Write(x);
			return m.ToArray();
		}

		// Reads an HTTP head; the words of its first line ("GET url HTTP/1.1").
		static string[] requestLine(Stream n)
		{
			StringBuilder head = new StringBuilder();
			int ch;
			while (!head.ToString().EndsWith("\r\n\r\n") && (ch = n.ReadByte()) >= 0)
				head.Append((char)ch);
			return head.ToString().Split("\r\n")[0].Split(' ');
		}

		// The stand-in's own certificate for the https tunnels (WWW's stand-in takes it).
		static readonly Lazy<X509Certificate2> cert = new Lazy<X509Certificate2>(() => {
			using (RSA k = RSA.Create(2048))
				return new CertificateRequest("CN=resources.example", k, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
					.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
		});

		// A proxy request names the whole URL: "GET http://host/path HTTP/1.1". An https URL comes as
		// "CONNECT host:443": the tunnel is answered with TLS and the request inside served the same way.
		void serveHttp(TcpClient c)
		{
			try {
				Stream n = c.GetStream();
				string[] line = requestLine(n);
				if (line.Length < 2)
					return;
				if (line[0] == "CONNECT") {
					string host = line[1].Split(':')[0];
					byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
					n.Write(ok, 0, ok.Length);
					SslStream tls = new SslStream(n);
					tls.AuthenticateAsServer(cert.Value);
					n = tls;
					line = requestLine(n);
					if (line.Length < 2)
						return;
					line[1] = "https://" + host + line[1];
				}
				log(line[0] + " " + line[1]);
				string path = line[1].StartsWith("http") ? new Uri(line[1]).AbsolutePath : line[1].Split('?')[0];
				byte[] body = png;
				string type = "image/png";
				if (path == "/3rd/v1/profile") {	// Band's profile lookup
					body = Encoding.ASCII.GetBytes("{\"result_code\":1,\"result_data\":{\"profile_image_url\":\"http://pic.example/band_profile.png\"}}");
					type = "application/json";
				} else if (path.StartsWith("/plus/v1/people/")) {	// Google+'s profile lookup
					body = Encoding.ASCII.GetBytes("{\"image\":{\"url\":\"http://pic.example/ggp_profile.png?sz=50\"}}");
					type = "application/json";
				} else if (path.EndsWith(".txt")) {
					body = Encoding.ASCII.GetBytes("1\r\n" + pack.Length + "\r\n");
					type = "text/plain";
				} else if (path.EndsWith(".msr")) {
					body = pack;
					type = "application/octet-stream";
				} else if (path.EndsWith(".asp")) {
					body = new byte[0];
					type = "text/plain";
				}
				byte[] h = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " +
					body.Length + "\r\nConnection: close\r\n\r\n");
				n.Write(h, 0, h.Length);
				n.Write(body, 0, CutPack && body == pack ? body.Length / 2 : body.Length);
			} catch (Exception) {
			} finally {
				c.Close();
			}
		}
	}
}
