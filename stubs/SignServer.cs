// Stand-in for the daily sign-in server that XYUISignControler posts to. The real server is not rebuilt: this is a
// plain HTTP endpoint on 127.0.0.1 that reads the request and answers "true", the reply of a valid day. It decodes
// nothing.
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class SignServer
{
	static TcpListener listener;
	public static int Requests;

	/// <summary>Starts the endpoint once on a free port of this machine and returns its url.</summary>
	public static string Start()
	{
		if (listener == null)
		{
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			new Thread(serve) { IsBackground = true }.Start();
		}
		return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/xiyou/process";
	}

	static void serve()
	{
		while (true)
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				int length = 0;
				string line;
				while (!string.IsNullOrEmpty(line = reader.ReadLine()))
				{
					if (line.ToLower().StartsWith("content-length:")) length = int.Parse(line.Substring(15).Trim());
				}
				char[] body = new char[length];
				for (int read = 0; read < length; ) read += reader.Read(body, read, length - read);
				Interlocked.Increment(ref Requests);
				byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: 4\r\nConnection: close\r\n\r\ntrue");
				stream.Write(reply, 0, reply.Length);
			}
		}
	}
}
