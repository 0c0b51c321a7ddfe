// Stand-in for Crestron's SDK (Crestron.SimplSharp): only the members this project calls, over .NET.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Crestron.SimplSharp
{
	/// <summary>A real lock, re-entrant as Crestron's is.</summary>
	public class CCriticalSection : IDisposable
	{
		private readonly object gate = new object();

		public void Enter() { Monitor.Enter(this.gate); }

		public void Leave() { Monitor.Exit(this.gate); }

		public void Dispose() { }
	}

	public class CEvent
	{
		private readonly AutoResetEvent signal = new AutoResetEvent(false);

		public void Close() { this.signal.Close(); }

		public bool Reset() { return this.signal.Reset(); }

		public bool Set() { return this.signal.Set(); }

		public bool Wait(int timeOutInMs) { return this.signal.WaitOne(timeOutInMs); }
	}

	public class CMutex
	{
		private readonly Mutex mutex = new Mutex();

		public void Close() { this.mutex.Close(); }

		public void ReleaseMutex() { this.mutex.ReleaseMutex(); }

		public bool WaitForMutex() { return this.mutex.WaitOne(); }
	}

	/// <summary>The string type that passes between SIMPL+ and SIMPL#.</summary>
	public class SimplSharpString
	{
		private readonly string value;

		public SimplSharpString(string value) { this.value = value ?? string.Empty; }

		public static implicit operator SimplSharpString(string value) { return new SimplSharpString(value); }

		public override string ToString() { return this.value; }
	}

	/// <summary>The processor's console: standard output here.</summary>
	public static class CrestronConsole
	{
		public static void PrintLine(string message) { Console.Out.WriteLine(message); }
	}

	/// <summary>The processor's error log: standard error here.</summary>
	public static class ErrorLog
	{
		public static void Error(string message) { Console.Error.WriteLine("Error: " + message); }

		public static void Warn(string message) { Console.Error.WriteLine("Warning: " + message); }
	}

	public static class InitialParametersClass
	{
		/// <summary>Where the program's files live; the base directory unless set.</summary>
		public static string ProgramDirectory = AppContext.BaseDirectory;

		public static bool ResolveHostName;
	}

	public delegate void CrestronSharpHelperDelegate(object userObject);

	public static class CrestronInvoke
	{
		/// <summary>Runs the callback on a background thread of its own.</summary>
		public static void BeginInvoke(CrestronSharpHelperDelegate callback, object userObject)
		{
			Thread thread = new Thread(() => callback(userObject));
			thread.IsBackground = true;
			thread.Start();
		}
	}

	public static class CrestronEthernetHelper
	{
		public enum ETHERNET_PARAMETER_TO_GET { GET_MAC_ADDRESS }

		/// <summary>The MAC address of this machine's first network adapter that has one.</summary>
		public static string GetEthernetParameter(ETHERNET_PARAMETER_TO_GET parameter, short adapterId)
		{
			// Both arguments are ignored. The stub returns the first six-byte, non-zero address of
			// any adapter, or all zeros when there is none. Crestron's helper instead returns the
			// parameter asked for, for the adapter that adapterId names.
			byte[] mac = NetworkInterface.GetAllNetworkInterfaces()
				.Select(n => n.GetPhysicalAddress().GetAddressBytes())
				.FirstOrDefault(b => b.Length == 6 && b.Any(x => x != 0)) ?? new byte[6];
			return string.Join(":", mac.Select(b => b.ToString("x2")));
		}
	}
}

namespace Crestron.SimplSharp.Cryptography
{
	public sealed class MD5
	{
		public static MD5 Create() { return new MD5(); }

		public byte[] ComputeHash(byte[] buffer) { return System.Security.Cryptography.MD5.HashData(buffer); }
	}
}

namespace Crestron.SimplSharp.CrestronIO
{
	public enum FileMode { CreateNew = 1, Create, Open, OpenOrCreate, Truncate, Append }

	public enum FileAccess { Read = 1, Write, ReadWrite }

	public enum FileShare { None = 0, Read, Write, ReadWrite }

	public class FileStream : System.IO.FileStream
	{
		public FileStream(string path, FileMode mode, FileAccess access, FileShare share)
			: base(path, (System.IO.FileMode)mode, (System.IO.FileAccess)access, (System.IO.FileShare)share) { }
	}

	public class StreamReader : System.IO.StreamReader
	{
		public StreamReader(System.IO.Stream stream) : base(stream) { }
	}

	public class StreamWriter : System.IO.StreamWriter
	{
		public StreamWriter(System.IO.Stream stream) : base(stream) { }
	}

	public static class Directory
	{
		public static bool Exists(string path) { return System.IO.Directory.Exists(path); }

		public static void CreateDirectory(string path) { System.IO.Directory.CreateDirectory(path); }
	}

	public static class Path
	{
		public static string GetDirectoryName(string path) { return System.IO.Path.GetDirectoryName(path); }

		public static string Combine(string first, string second) { return System.IO.Path.Combine(first, second); }
	}
}
