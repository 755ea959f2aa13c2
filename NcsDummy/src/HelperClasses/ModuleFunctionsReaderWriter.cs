/*
 * Reads a module file record by record through BlockReader and builds a fresh ModuleFunctions
 * list. Groups and unoccupied records go in as they are. Functions and properties take their
 * keyword and translation from FunctionKeywords, and parameters take theirs from
 * ParameterKeywords, both found by hex code. Continuation records go in as they come. After
 * reading, it logs the counts and writes the list with a two-line header.
 */
using System.IO;
using System.Text;

namespace NcsDummy.HelperClasses
{
	/// <summary>
	/// Reads the functions of a module file (*.C??) with their parameters, resolved against
	/// FunctionKeywords and ParameterKeywords, which must be set before reading. Its
	/// ModuleFunctions are what a trace is read against.
	/// </summary>
	public class ModuleFunctionsReaderWriter : ValueListReaderWriter
	{
		public Keywords FunctionKeywords { get; set; }
		public Keywords ParameterKeywords { get; set; }

		/// <summary>
		/// Parameters and continuations belong to the function read last.
		/// </summary>
		protected override bool ReadCharacters(Stream stream)
		{
			BlockReader blockreader = new BlockReader();
			// Every read starts a new list, which replaces any earlier one.
			this._modulefunctions = new ModuleFunctions();
			int character;
			// Bytes after the last whole record never complete a block and are dropped.
			while ((character = stream.ReadByte()) > -1)
			{
				if (blockreader.Read((byte)character))
				{
					switch (blockreader.Type)
					{
					// Groups and unoccupied records take no keyword lookup.
					case Types.Group6:
					case Types.Group7:
					case Types.Group8:
					case Types.Unoccupied:
						this.ModuleFunctions.Add(new ModuleFunction(blockreader.Buffer));
						break;
					case Types.Property:
					case Types.Function:
					{
						ModuleFunction modulefunction = new ModuleFunction(blockreader.Buffer);
						if (this.FunctionKeywords.Contains(modulefunction.HexCode))
						{
							modulefunction.Keyword = this.FunctionKeywords[modulefunction.HexCode].Description;
							modulefunction.Translation = this.FunctionKeywords[modulefunction.HexCode].Translation;
							// Runs before Add, so the keyword search can only find an earlier
							// entry, not this one.
							this.CheckMultiWordModuleFunction(modulefunction);
						}
						else
						{
							modulefunction.Unresolved = true;
						}
						this.ModuleFunctions.Add(modulefunction);
						break;
					}
					case Types.Parameter:
					{
						// Values of unoccupied blocks have no hex code to resolve.
						ModuleParameter moduleparameter = new ModuleParameter(blockreader.Buffer);
						if (this.ParameterKeywords.Contains(moduleparameter.HexCode))
						{
							moduleparameter.Keyword = this.ParameterKeywords[moduleparameter.HexCode].Description;
							moduleparameter.Translation = this.ParameterKeywords[moduleparameter.HexCode].Translation;
						}
						else
						{
							// Only a parameter whose hex code is set counts as unresolved.
							moduleparameter.Unresolved = moduleparameter.HexCode.IsSet;
						}
						this.ModuleFunctions.Add(moduleparameter);
						break;
					}
					case Types.ParameterContinuation:
						this.ModuleFunctions.Add(new ModuleParameterContinuation(blockreader.Buffer));
						break;
					}
				}
			}
			// The advice goes into the log only when some keyword stays unresolved.
			this.LogCounts(". Make sure NCS Expert has up-to-date definitions");
			return true;
		}
		protected override void WriteSettings(StringBuilder stringbuilder)
		{
			base.WriteSettings(stringbuilder);
			// The label is left-aligned in 12 characters, matching the base's "Chassis" line.
			stringbuilder.AppendFormat("{0,-" + 12 + "} : \"{1}\"", "Module file", this.FileNameInput);
			stringbuilder.AppendLine();
		}
		protected override void WriteList(StringBuilder stringbuilder)
		{
			this.WriteListLine(stringbuilder, "HEX CODE", "ADDRESS", "MASK", string.Empty, string.Empty, "FUNCTION KEYWORD", "FUNCTION KEYWORD TRANSLATION", false);
			// The second header line is written with sub set, so its keyword title is indented 4
			// like a parameter.
			this.WriteListLine(stringbuilder, "HEX CODE", string.Empty, string.Empty, "DATA", "MASKED", "PARAMETER KEYWORD", "PARAMETER KEYWORD TRANSLATION", true);
			stringbuilder.AppendLine();
			base.WriteList(stringbuilder);
		}
	}
}
