// Stands in for the TimeNet backend server: answers the calls of the app's BackendService on 127.0.0.1.
// Usage: dotnet run --project stubs/Backend -- [port] [data file]   (defaults: 5080, backend-data.json)
using TimeNet.Backend;

int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
string dataPath = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "backend-data.json");
var server = BackendServer.Start(port, dataPath);
Console.WriteLine($"TimeNet backend on {server.Url}");
await server.Application.WaitForShutdownAsync();
