// Starts the plain stand-in for the game's servers (GameServer.cs) on 127.0.0.1 until it is stopped:
//   dotnet run --project stubs/GameServer -- [port, default 7700] [server version, default 1.0.0.0]
// The client reaches it through the setting GAME_SERVER=127.0.0.1:<port>.
using System;
using System.Threading;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 7700;
        using (GameServer server = args.Length > 1 ? new GameServer(port, args[1]) : new GameServer(port))
        {
            Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port + " (version " + server.Version + "); start the client with GAME_SERVER=127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
