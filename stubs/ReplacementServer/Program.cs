// Stand-in for the application server (see README.md): listens on 127.0.0.1 at the port given on
// the command line and answers POST /SessionData/SessionRunCommand, the one address the client
// posts its {SessionId, Method, Data} calls to.
using System;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace ReplacementServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: ReplacementServer <port>");
                return 2;
            }

            // appsettings.json and database.json are read from beside the program, wherever it is
            // started from.
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port));

            ApplicationServer server = new ApplicationServer(builder.Configuration.Get<ServerSettings>() ?? new ServerSettings(),
                DatabaseFile.Load(Path.Combine(AppContext.BaseDirectory, "database.json")));

            WebApplication app = builder.Build();
            app.MapPost("/SessionData/SessionRunCommand", async (HttpRequest request) =>
            {
                using StreamReader reader = new StreamReader(request.Body, Encoding.UTF8);
                string reply = server.RunCommand(await reader.ReadToEndAsync());
                return Results.Text(reply, "text/plain", Encoding.UTF8);
            });
            app.Run();
            return 0;
        }
    }
}
