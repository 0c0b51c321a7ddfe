// Stand-in for Crestron's SDK (Crestron.Logos.SplusObjects, Crestron.Logos.SplusLibrary, Amib.Threading.Internal):
// the SIMPL+ runtime members the compiled modules call. Setting an input calls its handlers; outputs keep
// their value and report each change to the module's runtime (SimplProgram).
using System;
using System.Collections.Generic;
using Crestron.SimplSharp;

namespace Amib.Threading.Internal
{
	public delegate object SmartThreadSPLUSGLobalEventHandler(object eventInfo);
}

namespace Crestron.Logos.SplusLibrary
{
	using Crestron.Logos.SplusObjects;

	public static class Functions
	{
		public static bool TestForTrue(int value) { return value != 0; }

		public static int BoolToInt(bool value) { return value ? 1 : 0; }

		/// <summary>The place (from 1) in its InOutArray of the input that raised the event.</summary>
		public static int GetLastModifiedArrayIndex(SignalEventArgs args) { return (int)args.ArrayIndex; }
	}
}

namespace Crestron.Logos.SplusObjects
{
	using Amib.Threading.Internal;

	public enum CrestronStringEncoding { eEncodingASCII }

	public class SplusExecutionContext
	{
		public int SourceCodeLine;
	}

	public class SignalEventArgs : EventArgs
	{
		public SignalEventArgs(uint arrayIndex) { this.ArrayIndex = arrayIndex; }

		public uint ArrayIndex { get; private set; }
	}

	public class InputChangeHandlerWrapper
	{
		internal readonly SmartThreadSPLUSGLobalEventHandler Handler;

		public InputChangeHandlerWrapper(SmartThreadSPLUSGLobalEventHandler handler, bool unused) { this.Handler = handler; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class SplusStructAttribute : Attribute
	{
		public SplusStructAttribute(int size, bool isNvram, bool isGlobal) { }
	}

	public class SplusStructureBase
	{
		public SplusStructureBase(SplusObject caller) { }

		public void PopulateCustomAttributeList(bool value) { }
	}

	public class SocketInfo
	{
		public SocketInfo(int count, SplusObject owner) { }

		public bool ResolveHostName { get { return true; } }
	}

	/// <summary>A signal of a module: its name (as SIMPL shows it) is set when the runtime starts the module.</summary>
	public abstract class Signal
	{
		internal string Name;
		internal readonly SplusObject Owner;
		internal readonly uint ArrayIndex;

		protected Signal(uint index, uint arrayBase, SplusObject owner, bool inArray)
		{
			this.Owner = owner;
			this.ArrayIndex = inArray ? index - arrayBase + 1 : 0;
		}

		internal abstract void Set(string value);

		internal abstract string Get();

		protected void Raise(List<InputChangeHandlerWrapper> handlers)
		{
			foreach (InputChangeHandlerWrapper wrapper in handlers.ToArray())
			{
				wrapper.Handler(new SignalEventArgs(this.ArrayIndex));
			}
		}
	}

	public class DigitalInput : Signal
	{
		public readonly List<InputChangeHandlerWrapper> OnDigitalPush = new List<InputChangeHandlerWrapper>();
		public readonly List<InputChangeHandlerWrapper> OnDigitalRelease = new List<InputChangeHandlerWrapper>();

		public DigitalInput(uint index, SplusObject owner) : base(index, 0, owner, false) { }

		public DigitalInput(uint index, uint arrayBase, SplusObject owner) : base(index, arrayBase, owner, true) { }

		public ushort Value { get; internal set; }

		internal override void Set(string value)
		{
			ushort next = (ushort)(ushort.Parse(value) != 0 ? 1 : 0);
			if (next == this.Value)
			{
				return;
			}
			this.Value = next;
			this.Raise(next == 1 ? this.OnDigitalPush : this.OnDigitalRelease);
		}

		internal override string Get() { return this.Value.ToString(); }
	}

	public class AnalogInput : Signal
	{
		public readonly List<InputChangeHandlerWrapper> OnAnalogChange = new List<InputChangeHandlerWrapper>();

		public AnalogInput(uint index, SplusObject owner) : base(index, 0, owner, false) { }

		public ushort UshortValue { get; internal set; }

		internal override void Set(string value)
		{
			ushort next = ushort.Parse(value);
			if (next == this.UshortValue)
			{
				return;
			}
			this.UshortValue = next;
			this.Raise(this.OnAnalogChange);
		}

		internal override string Get() { return this.UshortValue.ToString(); }
	}

	/// <summary>A SIMPL+ string.</summary>
	public class CrestronString
	{
		internal string Value = string.Empty;

		/// <summary>
		/// The length is ignored, so a longer value is kept whole, unlike SIMPL+, which cuts a
		/// string to its declared length.
		/// </summary>
		public CrestronString(CrestronStringEncoding encoding, int length, SplusObject owner) { }

		public void UpdateValue(SimplSharpString value) { this.Value = value.ToString(); }

		public SimplSharpString ToSimplSharpString() { return this.Value; }

		public static implicit operator SimplSharpString(CrestronString value) { return value.Value; }
	}

	/// <summary>A serial input: each string sent to it raises its change handlers, as on the processor.</summary>
	public class StringInput : CrestronString
	{
		internal readonly Signal Signal;
		public readonly List<InputChangeHandlerWrapper> OnSerialChange = new List<InputChangeHandlerWrapper>();

		public StringInput(uint index, int length, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, length, owner)
		{
			this.Signal = new StringSignal(this, owner);
		}

		private sealed class StringSignal : Signal
		{
			private readonly StringInput input;

			public StringSignal(StringInput input, SplusObject owner) : base(0, 0, owner, false) { this.input = input; }

			internal override void Set(string value)
			{
				this.input.Value = value;
				this.Raise(this.input.OnSerialChange);
			}

			internal override string Get() { return this.input.Value; }
		}
	}

	public class StringParameter : CrestronString
	{
		public StringParameter(uint index, SplusObject owner) : base(CrestronStringEncoding.eEncodingASCII, 255, owner) { }
	}

	public class UShortParameter
	{
		public UShortParameter(uint index, SplusObject owner) { }

		public ushort Value { get; internal set; }
	}

	public abstract class Output : Signal
	{
		protected Output(uint index, SplusObject owner) : base(index, 0, owner, false) { }

		protected void Report(string value) { this.Owner.ReportOutput(this.Name, value); }
	}

	public class DigitalOutput : Output
	{
		private int value;

		public DigitalOutput(uint index, SplusObject owner) : base(index, owner) { }

		public int Value
		{
			get { return this.value; }
			set
			{
				int next = value != 0 ? 1 : 0;
				if (next != this.value)
				{
					this.value = next;
					this.Report(next.ToString());
				}
			}
		}

		internal override void Set(string value) { throw new InvalidOperationException(this.Name + " is an output"); }

		internal override string Get() { return this.value.ToString(); }
	}

	public class AnalogOutput : Output
	{
		private ushort value;

		public AnalogOutput(uint index, SplusObject owner) : base(index, owner) { }

		public ushort Value
		{
			get { return this.value; }
			set
			{
				if (value != this.value)
				{
					this.value = value;
					this.Report(value.ToString());
				}
			}
		}

		internal override void Set(string value) { throw new InvalidOperationException(this.Name + " is an output"); }

		internal override string Get() { return this.value.ToString(); }
	}

	public class StringOutput : Output
	{
		private string value = string.Empty;

		public StringOutput(uint index, SplusObject owner) : base(index, owner) { }

		public void UpdateValue(SimplSharpString value)
		{
			this.value = value.ToString();
			this.Report(this.value);
		}

		internal override void Set(string value) { throw new InvalidOperationException(this.Name + " is an output"); }

		internal override string Get() { return this.value; }
	}

	/// <summary>An array of signals, numbered from 1.</summary>
	public class InOutArray<T> where T : class
	{
		private readonly T[] items;

		public InOutArray(int count, SplusObject owner) { this.items = new T[count]; }

		public T this[uint index]
		{
			get { return this.items[index - 1]; }
			set { this.items[index - 1] = value; }
		}

		internal int Count { get { return this.items.Length; } }
	}

	/// <summary>The base of a compiled SIMPL+ module.</summary>
	public abstract class SplusObject
	{
		protected readonly Dictionary<uint, DigitalInput> m_DigitalInputList = new Dictionary<uint, DigitalInput>();
		protected readonly Dictionary<uint, DigitalOutput> m_DigitalOutputList = new Dictionary<uint, DigitalOutput>();
		protected readonly Dictionary<uint, AnalogInput> m_AnalogInputList = new Dictionary<uint, AnalogInput>();
		protected readonly Dictionary<uint, AnalogOutput> m_AnalogOutputList = new Dictionary<uint, AnalogOutput>();
		protected readonly Dictionary<uint, StringInput> m_StringInputList = new Dictionary<uint, StringInput>();
		protected readonly Dictionary<uint, StringOutput> m_StringOutputList = new Dictionary<uint, StringOutput>();
		protected readonly Dictionary<uint, object> m_ParameterList = new Dictionary<uint, object>();
		protected SplusStructureBase NVRAM;
		internal Action<string, string> OutputChanged;

		protected SplusObject(string instanceName, string referenceId, CrestronStringEncoding encoding)
		{
			this.InstanceName = instanceName;
		}

		public string InstanceName { get; private set; }

		public abstract void LogosSplusInitialize();

		public abstract void LogosSimplSharpInitialize();

		public abstract object FunctionMain(object obj);

		internal void ReportOutput(string name, string value)
		{
			Action<string, string> changed = this.OutputChanged;
			if (changed != null && name != null)
			{
				changed(name, value);
			}
		}

		protected SplusExecutionContext SplusThreadStartCode(SignalEventArgs args) { return new SplusExecutionContext(); }

		protected SplusExecutionContext SplusFunctionMainStartCode() { return new SplusExecutionContext(); }

		protected SplusExecutionContext SplusSimplSharpDelegateThreadStartCode() { return new SplusExecutionContext(); }

		/// <summary>
		/// Returns at once in this stub, unlike SIMPL+, where WaitForInitializationComplete waits
		/// until the program's initialization is done.
		/// </summary>
		protected void WaitForInitializationComplete() { }

		protected void ObjectCatchHandler(Exception e)
		{
			ErrorLog.Error(string.Format("{0}: {1}", this.InstanceName, e));
		}

		protected void ObjectFinallyHandler() { }

		protected void ObjectFinallyHandler(object eventInfo) { }
	}
}
