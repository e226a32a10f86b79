// The Android host stand-in's start: `dotnet run --project stubs/AndroidHost -- <device folder> [language]`.
// Reads the user's actions from standard input, one a line, and prints what the screen shows.
using AndroidHost;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: AndroidHost <device folder> [phone language, en-US by default]");
    return 2;
}
var host = Host.Start(args[0], args.Length > 1 ? args[1] : "en-US");
Console.WriteLine(host.Screen());
string? line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    if (line == "quit") break;
    try
    {
        Console.WriteLine(host.Do(line));
    }
    catch (Exception ex)
    {
        Console.WriteLine($"error: {ex.Message}");
    }
}
return 0;
