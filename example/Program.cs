// The SIMPL program's part: dotnet run --project example -- ADDRESS KEY [NAME=KIND:HUE NAME]... [--debug]
// KIND is light, groupedlight or sensor (a device module, DEVICETYPE 0, 1, 2) or group (a group module).
// Commands on standard input: INSTANCE SIGNAL VALUE, or wait SECONDS. Every output change is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Crestron.Logos.SplusObjects;
using UserModule_PHILIPS_HUE_BRIDGE__ZENVATIX__V4_02;
using UserModule_PHILIPS_HUE_DEVICE__ZENVATIX__V4_02;
using UserModule_PHILIPS_HUE_GROUP__ZENVATIX__V4_02;

SimplProgram program = new SimplProgram();
program.OutputChanged += (instance, signal, value) => Console.WriteLine("{0} {1} = {2}", instance, signal, value);
ExampleProgram.Place(program, args[0], args[1], args.Contains("--debug"), args.Skip(2).Where(a => a.Contains('=')));
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 3);
	if (words[0] == "wait")
	{
		Thread.Sleep((int)(double.Parse(words[1]) * 1000));
	}
	else if (words.Length == 3)
	{
		Console.WriteLine("> {0}", line.Trim());
		program.Set(words[0], words[1], words[2]);
	}
}

/// <summary>Places the modules as the SIMPL program does: the bridge, then each device and group joined to its BRIDGEID$.</summary>
public static class ExampleProgram
{
	public static void Place(SimplProgram program, string address, string key, bool debug, IEnumerable<string> modules)
	{
		Dictionary<string, string> startInputs = new Dictionary<string, string>();
		if (debug)
		{
			startInputs["DEBUG"] = "1";
		}
		program.Start(typeof(UserModuleClass_PHILIPS_HUE_BRIDGE__ZENVATIX__V4_02), "bridge", new Dictionary<string, string> { ["BRIDGEADDRESS"] = address, ["OFFLINEKEY"] = key }, startInputs);
		foreach (string module in modules)
		{
			string name = module.Substring(0, module.IndexOf('='));
			string kind = module.Substring(name.Length + 1, module.IndexOf(':') - name.Length - 1);
			string hueName = module.Substring(module.IndexOf(':') + 1);
			if (kind == "group")
			{
				program.Start(typeof(UserModuleClass_PHILIPS_HUE_GROUP__ZENVATIX__V4_02), name, new Dictionary<string, string> { ["GROUPNAME"] = hueName });
			}
			else
			{
				string type = Array.IndexOf(new[] { "light", "groupedlight", "sensor" }, kind).ToString();
				program.Start(typeof(UserModuleClass_PHILIPS_HUE_DEVICE__ZENVATIX__V4_02), name, new Dictionary<string, string> { ["DEVICENAME"] = hueName, ["DEVICETYPE"] = type });
			}
			program.Join("bridge", "BRIDGEID$", name, "BRIDGEID$");
		}
	}
}
