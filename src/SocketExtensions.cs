/*
 * Treats a socket as disconnected when a 1-microsecond read poll reports ready but no bytes are
 * available, or when polling throws.
 */
using System.Net.Sockets;

static class SocketExtensions
{
    public static bool IsConnected(this Socket socket)
    {
        try
        {
            return !(socket.Poll(1, SelectMode.SelectRead) && socket.Available == 0);
        }
        catch (SocketException) { return false; }
    }

}
