/*
 * Builds a test rig: a HueBridgeServer on a free port, a SimplProgram with the modules placed by
 * ExampleProgram.Place, and queues that record each output change and each request the server
 * logs. Every rig shares one console capture and one temporary program directory, which holds
 * hue.cache. Parallel test runs are turned off because this state is shared.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Threading;
using Crestron.Logos.SplusObjects;
using Crestron.SimplSharp;
using HueBridge;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhilipsHue.Tests
{
	/// <summary>A stand-in bridge on a free port of its own and the modules placed as the example places them.</summary>
	internal sealed class Rig
	{
		/// <summary>
		/// Shared by all rigs; tests take a Mark and read only what was written after it.
		/// </summary>
		public static readonly Capture Log = new Capture();
		public readonly SimplProgram Program = new SimplProgram();
		public readonly ConcurrentQueue<string> Changes = new ConcurrentQueue<string>();
		public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
		public HueBridgeServer Bridge;
		public string Address;

		static Rig()
		{
			// A fresh temporary directory for each test process; each rig's server has its own
			// port, so their hue.cache entries do not collide.
			InitialParametersClass.ProgramDirectory = Directory.CreateTempSubdirectory("hue-tests").FullName;
			Console.SetOut(Log);
			Console.SetError(Log);
		}

		/// <summary>Places the modules and, with a key, pushes INITIALISE.</summary>
		public static Rig Start(string key, bool link, bool debug, params string[] modules)
		{
			Rig rig = new Rig();
			// Port 0 lets the server pick a free port, which is read back from Port.
			rig.Bridge = HueBridgeServer.StartAsync(0, link, null).Result;
			rig.Bridge.Log = rig.Requests.Enqueue;
			rig.Address = "127.0.0.1:" + rig.Bridge.Port;
			rig.Program.OutputChanged += (instance, signal, value) => rig.Changes.Enqueue(instance + " " + signal + "=" + value);
			ExampleProgram.Place(rig.Program, rig.Address, key, debug, modules);
			if (key != null)
			{
				// Without a key the rig stays uninitialised, for tests of behaviour before
				// pairing.
				rig.Set("bridge", "INITIALISE", "1");
			}
			return rig;
		}

		public static Rig Start(params string[] modules)
		{
			return Start("WRONG-KEY", true, false, modules);
		}

		public void Set(string instance, string signal, string value)
		{
			this.Program.Set(instance, signal, value);
		}

		public string Get(string instance, string signal)
		{
			return this.Program.Get(instance, signal);
		}

		public void WaitFor(string instance, string signal, string value)
		{
			// The value after "not" is read once, when the message is built, before polling
			// starts.
			Eventually(() => this.Get(instance, signal) == value, instance + " " + signal + " = " + value + ", not " + this.Get(instance, signal));
		}

		public JToken State(string type, string id, string path)
		{
			return this.Bridge.Resource(type, id).SelectToken(path);
		}

		public void Put(string type, string id, string body)
		{
			// Fails the test if the server's Put returns anything other than null.
			Assert.Null(this.Bridge.Put(type, id, JObject.Parse(body)));
		}

		public static void Eventually(Func<bool> condition, string what)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(10);
			// Polls every 20 ms for up to ten seconds; the assertion checks once more, so a
			// success that comes at the deadline still passes.
			while (!condition() && DateTime.UtcNow < end)
			{
				Thread.Sleep(20);
			}
			Assert.True(condition(), what);
		}

		/// <summary>Standard output and error (the processor's console and error log, where DiagnosticLog writes), kept for the tests to read.</summary>
		internal sealed class Capture : TextWriter
		{
			private readonly StringBuilder text = new StringBuilder();

			public override Encoding Encoding { get { return Encoding.UTF8; } }

			/// <summary>
			/// The length so far; Since(Mark) returns only text written after it, and each access
			/// locks because several threads may write.
			/// </summary>
			public int Mark { get { lock (this.text) { return this.text.Length; } } }

			public override void Write(char value) { lock (this.text) { this.text.Append(value); } }

			public override void Write(string value) { lock (this.text) { this.text.Append(value); } }

			public string Since(int mark) { lock (this.text) { return this.text.ToString(mark, this.text.Length - mark); } }

			public void WaitFor(int mark, string part)
			{
				Eventually(() => this.Since(mark).Contains(part), "log: " + part);
			}
		}
	}
}
