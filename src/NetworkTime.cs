using System;
using System.Net.Sockets;

/// <summary>
/// Asks an NTP server for the time. The server's host and port are settings (NTP_HOST, NTP_PORT).
/// </summary>
public class NetworkTime {

	public static string _host = Environment.GetEnvironmentVariable("NTP_HOST") ?? "pool.ntp.org";
	public static int _port = int.Parse(Environment.GetEnvironmentVariable("NTP_PORT") ?? "123");
	public static int _timeout = 3000;

	public static DateTime GetNetworkTime(){
		byte[] ntpData = new byte[48];
		// Leap indicator 0, version 3, mode 3: a client's request.
		ntpData[0] = 0x1B;
		using(Socket socket = new Socket(SocketType.Dgram, ProtocolType.Udp)){
			socket.ReceiveTimeout = _timeout;
			socket.Connect(_host, _port);
			socket.Send(ntpData);
			socket.Receive(ntpData);
		}
		// The server's transmit time: seconds and a fraction since 1900, big-endian, from byte 40.
		ulong seconds = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | ntpData[43];
		ulong fraction = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | ntpData[47];
		ulong milliseconds = seconds * 1000 + fraction * 1000 / 0x100000000UL;
		return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds).ToLocalTime();
	}
}
