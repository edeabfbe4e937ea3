using System;

using SlimDX;
using SlimDX.Direct3D9;

namespace SlimEngine {
	public class ShaderParameter<Type> : Resource, IShaderParameter where Type:struct {
		public EffectShader Effect { get; private set; }
		protected EffectHandle Handle { get; private set; }
		/// <summary>
		/// Holds the last value sent by the single-value Set; starts empty, and empties on each
		/// Load, so the first Set to a (re)loaded effect is always sent.
		/// </summary>
		Type? previousValue;

		internal ShaderParameter(EffectShader effect, string paramName) : base(paramName) {
			Effect = effect;
			CheckEffectNotNull();
			// The handle is looked up by name on every Load, since Dispose releases it.
			Load(null);
		}

		internal override void Load(MyDevice device) {
		   Handle = Effect.effect.GetParameter(null, Name);
			previousValue = null;
			ParameterDescription pd = Effect.effect.GetParameterDescription(Handle);
			NumRows = pd.Rows;
			Elements = pd.Elements;

			base.Load(device);
		}

		/// <summary>The number of rows in this parameter. Use this for matrices.</summary>
		public int NumRows { get; set; }

		/// <summary>The number of elements in this parameter. Meant for arrays.</summary>
		public int Elements { get; set; }

		public override void Dispose() {
			if(Handle != null) Handle.Dispose();
			Handle = null;
		}
		private void CheckEffectNotNull() {
			if(Effect == null) throw new ArgumentNullException("ShaderParameter with null effect");
			if(Effect.effect == null) throw new ArgumentNullException("ShaderParameter with null effect.effect");
		}
		public void Set(Type[] value) {
			CheckEffectNotNull();
			// Arrays are always sent and do not update the cached single value.
			Effect.effect.SetValue<Type>(Handle, value);
		}
		public void Set(Type value) {
			CheckEffectNotNull();
			// Unchanged values are not resent to the effect.
			if(!value.Equals(previousValue)) {
				Effect.effect.SetValue<Type>(Handle, value);
				this.previousValue = value;
			}
		}
		public Type Get() {
			return Effect.effect.GetValue<Type>(Handle);
		}

	}

}
