// Stand-in for the Philips Hue bridge: dotnet run --project stubs/HueBridge -- PORT [--link] [--data FILE]
using System;
using HueBridge;

int port = int.Parse(args[0]);
int data = Array.IndexOf(args, "--data");
HueBridgeServer bridge = await HueBridgeServer.StartAsync(port, Array.IndexOf(args, "--link") >= 0, data >= 0 ? args[data + 1] : null);
Console.WriteLine("Hue bridge stand-in on https://127.0.0.1:{0}, link button {1}", bridge.Port, bridge.LinkPressed ? "pressed" : "not pressed");
await bridge.WaitForShutdownAsync();
