// Stand-in for SlimDX.Result and SlimDX.Configuration: the result of the last device call, and the
// process-wide switches that decide whether a failure throws.
using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;

namespace SlimDX
{
	public struct Result : IEquatable<Result>
	{
		public int Code { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }
		public bool IsFailure { get { return Code < 0; } }

		public static Result Last { get; private set; }

		internal Result(int code, string name, string description)
			: this()
		{
			Code = code;
			Name = name;
			Description = description;
		}

		/// <summary>
		/// Makes result the last one; a failure throws when ThrowOnError is on and the result is not
		/// watched as AlwaysIgnore.
		/// </summary>
		internal static Result Record(Result result)
		{
			Last = result;
			if (result.IsFailure && Configuration.ThrowOnError && !Configuration.IsIgnored(result))
				throw new Direct3D9Exception(result);
			return result;
		}

		public static bool operator ==(Result left, Result right) { return left.Code == right.Code; }
		public static bool operator !=(Result left, Result right) { return left.Code != right.Code; }
		public bool Equals(Result other) { return Code == other.Code; }
		public override bool Equals(object obj) { return obj is Result && Equals((Result)obj); }
		public override int GetHashCode() { return Code; }
	}

	public enum ResultWatchFlags
	{
		AlwaysIgnore = 1
	}

	public static class Configuration
	{
		static readonly Dictionary<int, ResultWatchFlags> watches = new Dictionary<int, ResultWatchFlags>();

		static Configuration()
		{
			ThrowOnError = true;
		}

		public static bool ThrowOnError { get; set; }
		public static bool ThrowOnShaderCompileError { get; set; }
		public static bool EnableObjectTracking { get; set; }

		public static void AddResultWatch(Result result, ResultWatchFlags flags)
		{
			watches[result.Code] = flags;
		}

		internal static bool IsIgnored(Result result)
		{
			ResultWatchFlags flags;
			return watches.TryGetValue(result.Code, out flags) && (flags & ResultWatchFlags.AlwaysIgnore) != 0;
		}
	}
}
