using System.Net;
using System.Net.Sockets;

/// <summary>
/// Makes the TCP socket for a resolved server address: an IPv6 address gets an IPv6 socket,
/// anything else IPv4. resultServerIp is the address to connect to.
/// </summary>
public class SocketClient
{
    public Socket socketClient;
    public string resultServerIp;

    public SocketClient(string ip, string port)
    {
        resultServerIp = ip;
        AddressFamily family = IPAddress.Parse(ip).AddressFamily;
        socketClient = new Socket(family, SocketType.Stream, ProtocolType.Tcp);
    }
}
