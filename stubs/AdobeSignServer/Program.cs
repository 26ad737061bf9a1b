// Starts the signing service stand-in (see SignServer.cs) with the settings file named by the
// first argument, or settings.json beside the program, and serves until it is stopped.
using AdobeSignServer;
using System;
using System.IO;
using System.Threading;

var path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "settings.json");
var server = new SignServer(Settings.Load(path));
server.Start();
Console.WriteLine("Signing service stand-in listening on " + server.BaseUrl);
Thread.Sleep(Timeout.Infinite);
