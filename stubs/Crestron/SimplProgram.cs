// Stand-in for the Crestron processor's part of a SIMPL program: it starts compiled SIMPL+ modules as the
// processor does, sets their parameters, joins their signals and sets and reads them by name
// (BRIGHTNESS# is the field BRIGHTNESS__POUND__, BRIDGEID$ is BRIDGEID__DOLLAR__, SELECTSCENE[2] an array member).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Crestron.Logos.SplusObjects
{
	public sealed class SimplProgram
	{
		private readonly Dictionary<string, Dictionary<string, Signal>> signals = new Dictionary<string, Dictionary<string, Signal>>();
		private readonly Dictionary<string, Dictionary<string, object>> parameters = new Dictionary<string, Dictionary<string, object>>();
		private readonly List<Action<string, string, string>> joins = new List<Action<string, string, string>>();

		/// <summary>Raised with (instance, signal, value) for every change of a module's output.</summary>
		public event Action<string, string, string> OutputChanged;

		/// <summary>
		/// Starts a module: LogosSimplSharpInitialize, LogosSplusInitialize, the parameter values, the inputs that are
		/// already high or set when the program starts (their handlers are not called), then FunctionMain.
		/// </summary>
		public SplusObject Start(Type module, string instance, IDictionary<string, string> parameterValues, IDictionary<string, string> startInputs = null)
		{
			SplusObject splus = (SplusObject)Activator.CreateInstance(module, instance, instance, CrestronStringEncoding.eEncodingASCII);
			splus.LogosSimplSharpInitialize();
			splus.LogosSplusInitialize();
			this.Name(splus, instance);
			foreach (KeyValuePair<string, string> value in parameterValues)
			{
				object parameter = this.parameters[instance][Field(value.Key)];
				if (parameter is UShortParameter)
				{
					((UShortParameter)parameter).Value = ushort.Parse(value.Value);
				}
				else
				{
					((StringParameter)parameter).Value = value.Value;
				}
			}
			if (startInputs != null)
			{
				foreach (KeyValuePair<string, string> value in startInputs)
				{
					Signal signal = this.Find(instance, value.Key);
					if (signal is DigitalInput)
					{
						((DigitalInput)signal).Value = ushort.Parse(value.Value);
					}
					else
					{
						((AnalogInput)signal).UshortValue = ushort.Parse(value.Value);
					}
				}
			}
			splus.OutputChanged = (name, value) => this.Changed(instance, name, value);
			splus.FunctionMain(null);
			return splus;
		}

		/// <summary>Sets an input, calling its handlers as the processor does.</summary>
		public void Set(string instance, string signal, string value)
		{
			this.Find(instance, signal).Set(value);
		}

		public string Get(string instance, string signal)
		{
			return this.Find(instance, signal).Get();
		}

		/// <summary>Joins an output of one module to an input of another, as a SIMPL program's signal does.</summary>
		public void Join(string fromInstance, string output, string toInstance, string input)
		{
			this.joins.Add((instance, signal, value) =>
			{
				if (instance == fromInstance && signal == output)
				{
					this.Set(toInstance, input, value);
				}
			});
		}

		private void Changed(string instance, string signal, string value)
		{
			Action<string, string, string> changed = this.OutputChanged;
			if (changed != null)
			{
				changed(instance, signal, value);
			}
			foreach (Action<string, string, string> join in this.joins.ToArray())
			{
				join(instance, signal, value);
			}
		}

		private Signal Find(string instance, string name)
		{
			Signal signal;
			if (!this.signals[instance].TryGetValue(name, out signal))
			{
				throw new ArgumentException(string.Format("{0} has no signal {1}", instance, name));
			}
			return signal;
		}

		private static string Field(string name)
		{
			return name.Replace("#", "__POUND__").Replace("$", "__DOLLAR__");
		}

		private void Name(SplusObject splus, string instance)
		{
			Dictionary<string, Signal> named = new Dictionary<string, Signal>();
			Dictionary<string, object> parameterFields = new Dictionary<string, object>();
			foreach (FieldInfo field in splus.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
			{
				object value = field.GetValue(splus);
				string name = field.Name.Replace("__POUND__", "#").Replace("__DOLLAR__", "$");
				if (value is StringParameter || value is UShortParameter)
				{
					parameterFields[field.Name] = value;
				}
				else if (value is Signal || value is StringInput)
				{
					named[name] = Named(value, name);
				}
				else if (value != null && field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(InOutArray<>))
				{
					int count = (int)field.FieldType.GetProperty("Count", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(value);
					PropertyInfo item = field.FieldType.GetProperty("Item");
					for (uint i = 1; i <= count; i++)
					{
						string member = string.Format("{0}[{1}]", name, i);
						named[member] = Named(item.GetValue(value, new object[] { i }), member);
					}
				}
			}
			this.signals[instance] = named;
			this.parameters[instance] = parameterFields;
		}

		private static Signal Named(object value, string name)
		{
			Signal signal = value is StringInput ? ((StringInput)value).Signal : (Signal)value;
			signal.Name = name;
			return signal;
		}
	}
}
