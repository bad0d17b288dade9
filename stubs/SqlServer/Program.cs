// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): entry point and listener.
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static string PgConnectionString = Environment.GetEnvironmentVariable("ELRENO_PG") ?? "Host=127.0.0.1;Port=55432;Username=postgres";
        public static string PgBin = Environment.GetEnvironmentVariable("ELRENO_PGBIN") ?? "/usr/lib/postgresql/15/bin";
        static int spid = 51;

        public static int Main(string[] args)
        {
            int port = 14330;
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            // Binds the loopback address only (default port 14330), unlike SQL Server, whose TCP
            // listener by default covers all addresses on port 1433.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1," + port);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                client.NoDelay = true;
                int id = Interlocked.Increment(ref spid);
                var t = new Thread(() =>
                {
                    try { new Session(client, id).Run(); }
                    catch (Exception e) { Console.WriteLine("session " + id + ": " + e.Message); }
                    finally { client.Close(); }
                });
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
