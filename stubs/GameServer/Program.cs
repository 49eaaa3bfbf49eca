// Stand-in for the game server and the resource web server: starts both and waits.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Server server = new Server();
			server.Start();
			Console.WriteLine("game server stand-in on 127.0.0.1:17469, resource server stand-in on 127.0.0.1:17480");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
