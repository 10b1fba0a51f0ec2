// Stand-in for the game's ad server (an ad service is not rebuilt): answers GET and POST with the file of data/
// named by the last part of the path, 404 for anything else. It takes requests in proxy form, so that with
// http_proxy=http://127.0.0.1:PORT the scripts' own ads.example URLs reach it unchanged.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class AdServer
{
	public static void Main(string[] args)
	{
		Console.WriteLine("ad server on port " + Serve(int.Parse(args[0])));
		Thread.Sleep(Timeout.Infinite);
	}

	// listens on the port (0: any free one) and returns it
	public static int Serve(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client = await listener.AcceptTcpClientAsync();
				_ = Task.Run(() => Answer(client));
			}
		});
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Answer(TcpClient client)
	{
		using (client)
		{
			NetworkStream stream = client.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.ASCII);
			string target = reader.ReadLine().Split(' ')[1];
			int length = 0;
			for (string line = reader.ReadLine(); line != ""; line = reader.ReadLine())
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
			reader.ReadBlock(new char[length], 0, length);
			string file = Path.Combine(AppContext.BaseDirectory, "data", target.Substring(target.LastIndexOf('/') + 1));
			byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
			string status = File.Exists(file) ? "200 OK" : "404 Not Found";
			stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
			stream.Write(body);
		}
	}
}
