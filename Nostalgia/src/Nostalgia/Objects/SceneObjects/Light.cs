using System;
using OpenTK;
using Nostalgia.Enumerations;
using Nostalgia.Resources;

namespace Nostalgia.Objects.SceneObjects
{
	/// <summary>
	/// A light of the scene; ObjectCollection.BindLight hands it to the shaders. Cone angles are in
	/// degrees, Kc, Kl and Kq are the constant, linear and quadratic attenuation.
	/// </summary>
	public class Light
	{
		private Camera lightCamera;
		private float kc = 1f;
		private float kl;
		private float kq;
		private int shadowSamples = 1;
		private float spotlightInnerConeAngle;
		private float spotlightOuterConeAngle;
		private LightType type = LightType.Infinite;
		private Texture2D shadowMap;
		private Vector3 shadowOffset = Vector3.Zero;
		private Vector3 spotlightDirection = new Vector3(0f, 0f, 1f);
		private Vector4 color = new Vector4(1f, 1f, 1f, 1f);
		private Vector4 origin = new Vector4(0f, 0f, 0f, 1f);

		/// <summary>
		/// RGB colour; the fourth component is the intensity.
		/// </summary>
		public Vector4 Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		public float Kc
		{
			get { return this.kc; }
			set { this.kc = value; }
		}

		public float Kl
		{
			get { return this.kl; }
			set { this.kl = value; }
		}

		public float Kq
		{
			get { return this.kq; }
			set { this.kq = value; }
		}

		/// <summary>
		/// The camera the shadow map is rendered from.
		/// </summary>
		public Camera LightCamera
		{
			get { return this.lightCamera; }
			set { this.lightCamera = value; }
		}

		public Vector4 Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		public Texture2D ShadowMap
		{
			get { return this.shadowMap; }
			set { this.shadowMap = value; }
		}

		public Vector3 ShadowOffset
		{
			get { return this.shadowOffset; }
			set { this.shadowOffset = value; }
		}

		public int ShadowSamples
		{
			get { return this.shadowSamples; }
			set { this.shadowSamples = value; }
		}

		public Vector3 SpotlightDirection
		{
			get { return this.spotlightDirection; }
			set { this.spotlightDirection = value; }
		}

		public float SpotlightInnerConeAngle
		{
			get { return this.spotlightInnerConeAngle; }
			set { this.spotlightInnerConeAngle = value; }
		}

		public float SpotlightOuterConeAngle
		{
			get { return this.spotlightOuterConeAngle; }
			set { this.spotlightOuterConeAngle = value; }
		}

		public LightType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		/// <summary>
		/// Turns the spotlight direction by the angles in degrees, about X, then Y, then Z, as
		/// DrawableObject.Rotate turns an object; the origin stays.
		/// </summary>
		public void Rotate(Vector3 angles)
		{
			Matrix4 rotation = Matrix4.CreateRotationX(angles.X * Convert.ToSingle(Math.PI / 180))
				* Matrix4.CreateRotationY(angles.Y * Convert.ToSingle(Math.PI / 180))
				* Matrix4.CreateRotationZ(angles.Z * Convert.ToSingle(Math.PI / 180));
			this.spotlightDirection = Vector3.TransformVector(this.spotlightDirection, rotation);
		}
	}
}
