// The start: runs the app on the Android stand-in and takes the user's actions from standard input, one a line.
// Usage: dotnet run --project stubs/AndroidDevice -- [data folder]   (default: ./device-data)
// The backend's address comes from the environment variable TIMENET_BACKEND_URL.
using TimeNet.Device;

string dataFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "device-data");
using var device = new AndroidDevice(dataFolder);
Console.WriteLine(device.Start());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (string.IsNullOrWhiteSpace(line)) continue;
    Console.WriteLine("> " + line);
    if (line.Trim() == "quit") break;
    Console.WriteLine(device.Do(line));
}
