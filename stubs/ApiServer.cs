// Stand-in for the game's web server (api.php): plain, on 127.0.0.1 behind the proxy setting; any other host or path is refused.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public class ApiServer {
	TcpListener listener;
	string resultsFile;
	int lastID;
	public int Port;

	// Port 0 takes a free one; Port tells which.
	public ApiServer(string resultsFile, int port = 0) {
		this.resultsFile = resultsFile;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Task.Run(Serve);
	}

	public void Stop() => listener.Stop();

	async Task Serve() {
		while (true) {
			using (var client = await listener.AcceptTcpClientAsync()) {
				var stream = client.GetStream();
				var reader = new StreamReader(stream);
				var target = reader.ReadLine().Split(' ')[1];
				int length = 0;
				for (var line = reader.ReadLine(); line != ""; line = reader.ReadLine())
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
				var body = new char[length];
				reader.ReadBlock(body, 0, length);
				// A proxied request names the whole address.
				string reply = target == "http://www.game-backend.example/api.php" ? SimpleCryptor.SimpleTripleDes(Answer(SimpleCryptor.SimpleTripleDesDecrypt(new string(body)))) : null;
				var writer = new StreamWriter(stream);
				writer.Write("HTTP/1.1 " + (reply == null ? "404 Not Found" : "200 OK") + "\r\nContent-Length: " + (reply?.Length ?? 0) + "\r\nConnection: close\r\n\r\n" + reply);
				writer.Flush();
			}
		}
	}

	string Answer(string request) {
		var parts = request.Split(';');
		switch (parts[0]) {
			case "AskForID": return "RetOK;" + ++lastID;
			case "ChangeID": return "RetOK";
			case "GetTopList":
				var rows = File.ReadAllLines(resultsFile).Where(r => r.Contains(','))
					.OrderBy(r => float.Parse(r.Split(',')[1], CultureInfo.InvariantCulture)).Take(int.Parse(parts[1]));
				return "RetOK;" + string.Join(";", rows);
			default: return "RetError";
		}
	}
}
