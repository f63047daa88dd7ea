// Stand-in for Microsoft SQL Server: starts the listener on 127.0.0.1 with the project's database script.
using System;
using System.Threading;

namespace SqlServer
{
	/// <summary>
	/// dotnet run --project stubs/SqlServer -- db/shop.sql [port]; the port is 1433 when none is given.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 1 ? int.Parse(args[1]) : 1433;
			SqlServerStandIn server = new SqlServerStandIn(port, args[0]);
			server.Start();
			Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
