/*
 * Keeps one viewpoint's position, orientation and projection, and turns them into view, projection
 * and combined view-projection matrices for shaders. Three modes decide where the view comes from.
 * Spectator builds it from its own position plus yaw and pitch. ThirdPerson orbits a target, or a
 * reference object's origin, at a given distance. Projector looks along a caller-supplied forward
 * vector. The input handlers and setters change yaw, pitch, distance or origin and then call
 * Refresh, and the Bind methods upload the results computed by the last Refresh.
 */
using System;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Resources;

namespace Nostalgia.Objects.SceneObjects
{
	public class Camera
	{
		// Units
		private readonly float KeyboardSensitivity = 0.01f;
		private readonly float MouseSensitivity = 5f;
		private readonly float MouseWheelSensitivity = 1.5f;
		private readonly float SpectatorMouseSensitivity = 3f;
		private readonly float SpectatorMouseWheelSensitivity = 0.5f;

		/// <summary>
		/// Selects which branch of Refresh builds the view matrix; ToggleFirstPerson switches
		/// between Spectator and ThirdPerson.
		/// </summary>
		private CameraType cameraType = CameraType.ThirdPerson;
		private CameraProjectionType cameraProjectionType;
		private Cube skybox;
		private DrawableObject referenceObject;
		private float distance = 5f;
		/// <summary>
		/// Values set through the Distance, Target and TargetOffset setters are also stored in
		/// these saved fields, so Reset returns to them; the input handlers change only the live
		/// fields.
		/// </summary>
		private float distanceSaved = 5f;
		private float farPlane = 1000f;
		private float fieldOfView = (float)Math.PI / 4;
		private float fogDensity;
		private float fogLimit = 1f;
		private float pitch;
		private float yaw;
		private float nearPlane = 0.1f;
		private float orthoZoomFactor = 5f;
		private int height;
		private int width;
		private Matrix4 inverseViewMatrix = Matrix4.Identity;
		private Matrix4 projectionMatrix = Matrix4.Identity;
		private Matrix4 viewMatrix = Matrix4.Identity;
		private string name = string.Empty;
		private Vector3 forwardVector = Vector3.Zero;
		private Vector3 target = Vector3.Zero;
		private Vector3 targetSaved = Vector3.Zero;
		private Vector3 targetOffset = Vector3.Zero;
		private Vector3 targetOffsetSaved = Vector3.Zero;
		private Vector3 up = new Vector3(0f, 1f, 0f);
		private Vector4 fogColor = new Vector4(0f, 0f, 0f, 1f);
		/// <summary>
		/// Camera position in world space with w fixed at 1. ThirdPerson recomputes it on every
		/// Refresh, while Spectator and Projector keep whatever the caller or the movement methods
		/// last wrote.
		/// </summary>
		private Vector4 origin = new Vector4(0f, 0f, 0f, 1f);

		public Matrix4 ViewProjectionMatrix = Matrix4.Identity;

		public float AspectRatio
		{
			get 
			{
				// A zero size falls back to a square aspect, which avoids dividing by zero before
				// the viewport is known; 800 by 600 gives about 1.333.
				if (this.Width == 0 || this.Height == 0) 
				{
					return 1f;
				}
				else 
				{
					return Convert.ToSingle(this.Width) / Convert.ToSingle(this.Height);
				}
			}
		}

		public CameraType CameraType
		{
			get { return this.cameraType; }
			set { this.cameraType = value; }
		}

		public CameraProjectionType CameraProjectionType
		{
			get { return this.cameraProjectionType; }
			set { this.cameraProjectionType = value; }
		}

		public float Distance
		{
			get { return this.distance; }
			set
			{
				// Rejects zero and negatives and also updates the value Reset restores; the input
				// handlers bypass this check and clamp to the near plane instead.
				if (value <= 0) { throw new ApplicationException("The Distance of a Camera must be a positive value."); }
				this.distance = value;
				this.distanceSaved = value;
			}
		}

		public float FarPlane
		{
			get { return this.farPlane; }
			set { this.farPlane = value; }
		}

		public float FieldOfView
		{
			get { return this.fieldOfView; }
			set { this.fieldOfView = value; }
		}
		
		public float FieldOfViewAngle
		{
			// Degrees view of the radian field of view; the default π/4 reads as 45.
			get { return this.fieldOfView/Convert.ToSingle(Math.PI)*180f; }
			set { this.fieldOfView = value*Convert.ToSingle(Math.PI)/180f; }
		}

		public Vector4 FogColor
		{
			get { return this.fogColor; }
			set { this.fogColor = value; }
		}

		public float FogDensity
		{
			get { return this.fogDensity; }
			set { this.fogDensity = value; }
		}

		public float FogLimit
		{
			get { return this.fogLimit; }
			set { this.fogLimit = value; }
		}

		public Vector3 ForwardVector
		{
			get { return this.forwardVector; }
			set 
			{ 
				this.forwardVector = value;
				// Stored normalized so Projector's look-at point lies one unit ahead of the
				// origin.
				this.forwardVector.Normalize();
			}
		}

		public int Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
		
		public string Name
		{
			get { return this.name; }
			set { if (value == null) { this.name = string.Empty; } else { this.name = value; } }
		}

		public float NearPlane
		{
			get { return this.nearPlane; }
			set { this.nearPlane = value; }
		}

		public Vector4 Origin
		{
			get { return this.origin; }
			set { this.origin = value; }
		}

		public float OrthoZoomFactor
		{
			get { return this.orthoZoomFactor; }
			set { this.orthoZoomFactor = value; }
		}

		public float Pitch
		{
			get { return this.pitch; }
			set { this.pitch = value; }
		}

		public Matrix4 ProjectionMatrix
		{
			get { return this.projectionMatrix; }
		}

		public DrawableObject ReferenceObject
		{
			get { return this.referenceObject; }
			set { this.referenceObject = value; }
		}

		public Cube Skybox
		{
			get { return this.skybox; }
			set 
			{ 
				this.skybox = value;
				// The factor is taken from the far plane at assignment time and is not reapplied
				// if FarPlane changes later. √3 is the ratio of a cube's corner distance to its
				// half-width, so with a far plane of 1000 the factor is about 519.6.
				float scaleFactor = Convert.ToSingle(this.farPlane*0.9f/Math.Sqrt(3));
				this.skybox.Scale(new Vector3(scaleFactor, scaleFactor, scaleFactor));
			}
		}

		public Vector3 Target
		{
			get { return this.target; }
			set 
			{ 
				this.target = value; 
				this.targetSaved = value;
			}
		}

		public Vector3 TargetOffset
		{
			get { return this.targetOffset; }
			set
			{
				this.targetOffset = value;
				this.targetOffsetSaved = value;
			}
		}

		public Vector3 Up
		{
			get { return this.up; }
			set 
			{ 
				this.up = value;
				this.up.Normalize();
			}
		}

		public Matrix4 ViewMatrix
		{
			get { return this.viewMatrix; }
		}

		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		
		public float Yaw
		{
			get { return this.yaw; }
			set { this.yaw = value; }
		}
		
		/// <summary>
		/// Uploads fog settings, viewport size and camera position as fragment-shader uniforms, so
		/// the position reflects the origin left by the last Refresh.
		/// </summary>
		public void BindCamera(Shader shader)
		{
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.fogColor", ref this.fogColor, true);
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.fogDensity", this.fogDensity, true);
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.height", this.height, true);
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.width", this.width, true);
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.fogLimit", this.fogLimit, true);
			shader.Set(ShaderType.FragmentShader, "uniforms.camera.position", ref this.origin, true);
		}
		
		/// <summary>
		/// Uploads the combined matrix cached by Refresh, so calling this before Refresh sends the
		/// identity or stale values.
		/// </summary>
		public void BindViewProjectionMatrix(ShaderType shaderType, Shader shader, string parameterName = "viewProjectionMatrix")
		{
			shader.SetMatrix(shaderType, parameterName, ref this.ViewProjectionMatrix, false);
		}
		
		/// <summary>
		/// Recomputes the view matrix and its inverse for the current mode, then the projection,
		/// then their product, which is cached in ViewProjectionMatrix. Call it after changing any
		/// field directly.
		/// </summary>
		public void Refresh()
		{
			if (this.cameraType == CameraType.Spectator)
			{
				Matrix4 pitchMatrix = Matrix4.CreateRotationX(this.pitch);
				Matrix4 yawMatrix = Matrix4.CreateRotationY(this.yaw);
				Matrix4 translationMatrix = Matrix4.CreateTranslation(-this.origin.Xyz);
				// Translation is applied first, then yaw and then pitch, so the camera turns
				// around its own position rather than the world origin.
				Matrix4.Mult(ref yawMatrix, ref pitchMatrix, out this.viewMatrix);
				Matrix4.Mult(ref translationMatrix, ref this.viewMatrix, out this.viewMatrix);
				this.inverseViewMatrix = this.viewMatrix;
				this.inverseViewMatrix.Invert();
				// (0,0,-1) is forward in view space, so carrying it through the inverse view as a
				// direction (without the camera's translation) gives the world-space look direction.
				this.forwardVector = Vector3.TransformVector(new Vector3(0f, 0f, -1f), this.inverseViewMatrix);
				this.forwardVector.Normalize();
			} 
			else if (this.cameraType == CameraType.ThirdPerson) 
			{
				// A reference object overrides Target on each refresh, so the orbit follows it;
				// targetSaved is untouched.
				if (this.ReferenceObject != null) { this.target = this.ReferenceObject.Origin.Xyz; }
				// Spherical placement around target plus offset. At pitch 0, yaw 0 and distance 5
				// with the target at the origin, this gives (0, 0, 5), looking down negative Z.
				this.origin = new Vector4(
					this.target.X + this.targetOffset.X + this.distance*Convert.ToSingle(Math.Cos(this.pitch))*Convert.ToSingle(Math.Sin(-this.yaw)),
					this.target.Y + this.targetOffset.Y + this.distance*Convert.ToSingle(Math.Sin(this.pitch)),
					this.target.Z + this.targetOffset.Z + this.distance*Convert.ToSingle(Math.Cos(this.pitch))*Convert.ToSingle(Math.Cos(-this.yaw)),
					1f
				);
				this.viewMatrix = Matrix4.LookAt(this.origin.Xyz, this.target + this.targetOffset, this.up);
				this.inverseViewMatrix = this.viewMatrix;
				this.inverseViewMatrix.Invert();
				this.forwardVector = Vector3.TransformVector(new Vector3(0f, 0f, -1f), this.inverseViewMatrix);
				this.forwardVector.Normalize();
			} 
			else if (this.cameraType == CameraType.Projector)
			{
				// Uses forwardVector as given and never recomputes it here, unlike the other two
				// modes.
				this.viewMatrix = Matrix4.LookAt(this.origin.Xyz, this.origin.Xyz + this.forwardVector, this.up);
				this.inverseViewMatrix = this.viewMatrix;
				this.inverseViewMatrix.Invert();
			}

			// Re-centres the skybox on the camera every refresh so the viewer stays inside it.
			if (this.skybox != null) { this.skybox.Origin = this.origin; }

			switch (this.cameraProjectionType)
			{
				case CameraProjectionType.Perspective:
					Matrix4.CreatePerspectiveFieldOfView(this.fieldOfView, this.AspectRatio, this.nearPlane, this.farPlane, out this.projectionMatrix);
					break;
				case CameraProjectionType.Orthographic:
					// Width equals the zoom factor and height is derived from the aspect; zoom 5
					// at aspect 1.333 gives a view volume 5 units wide and 3.75 tall.
					Matrix4.CreateOrthographic(this.orthoZoomFactor, this.orthoZoomFactor/this.AspectRatio, this.nearPlane, this.farPlane, out this.projectionMatrix);
					break;
				default:
					Matrix4.CreatePerspectiveFieldOfView(this.fieldOfView, this.AspectRatio, this.nearPlane, this.farPlane, out this.projectionMatrix);
					break;
			}

			// Row-vector order, so vertices pass through the view matrix before the projection.
			Matrix4.Mult(ref this.viewMatrix, ref this.projectionMatrix, out this.ViewProjectionMatrix);
		}

		public void Reset()
		{
			this.distance = this.distanceSaved;
			this.target = this.targetSaved;
			this.targetOffset = this.targetOffsetSaved;
			// Fixed starting angles; with distance 5 the origin sits about 1.91 above and 4.62
			// behind the target.
			this.pitch = (float)Math.PI/8f;
			this.yaw = 0f;
			// Refresh recomputes this in ThirdPerson mode, but in Spectator and Projector modes
			// this placement is the position that is kept.
			this.origin = new Vector4(
				this.target.X + this.targetOffset.X + this.distance*Convert.ToSingle(Math.Cos(this.pitch))*Convert.ToSingle(Math.Sin(-this.yaw)),
				this.target.Y + this.targetOffset.Y + this.distance*Convert.ToSingle(Math.Sin(this.pitch)),
				this.target.Z + this.targetOffset.Z + this.distance*Convert.ToSingle(Math.Cos(this.pitch))*Convert.ToSingle(Math.Cos(-this.yaw)),
				1f
			);
			this.Refresh();
		}
		
		public void SetAngles(float yaw, float pitch)
		{
			this.yaw = yaw;
			this.pitch = pitch;
			this.Refresh();
		}
		
		public void SpectatorMoveByKeyboard(bool w, bool a, bool s, bool d)
		{
			if (w)
			{
				// The third column of the view matrix's rotation part is the camera's backward
				// axis in world space, so subtracting it moves forward; the first column, used for
				// A and D, is the camera's right axis.
				this.origin = new Vector4(
					this.origin.X - this.distance*this.viewMatrix.M13*this.KeyboardSensitivity,
					this.origin.Y - this.distance*this.viewMatrix.M23*this.KeyboardSensitivity,
					this.origin.Z - this.distance*this.viewMatrix.M33*this.KeyboardSensitivity,
					1f
				);
			}
			
			if (s)
			{
				this.origin = new Vector4(
					this.origin.X + this.distance*this.viewMatrix.M13*this.KeyboardSensitivity,
					this.origin.Y + this.distance*this.viewMatrix.M23*this.KeyboardSensitivity, 
					this.origin.Z + this.distance*this.viewMatrix.M33*this.KeyboardSensitivity,
					1f
				);
			}
			
			if (a)
			{
				this.origin = new Vector4(
					this.origin.X - this.distance*this.viewMatrix.M11*this.KeyboardSensitivity,
					this.origin.Y - this.distance*this.viewMatrix.M21*this.KeyboardSensitivity,
					this.origin.Z - this.distance*this.viewMatrix.M31*this.KeyboardSensitivity,
					1f
				);
			}
			
			if (d)
			{
				this.origin = new Vector4(
					this.origin.X + this.distance*this.viewMatrix.M11*this.KeyboardSensitivity,
					this.origin.Y + this.distance*this.viewMatrix.M21*this.KeyboardSensitivity,
					this.origin.Z + this.distance*this.viewMatrix.M31*this.KeyboardSensitivity, 
					1f
				);
			}
			
			// Keys are applied one after another, so W and S pressed together cancel out.
			this.Refresh();
		}

		public void SpectatorMoveByMouse(float moveX, float moveY, float moveZ)
		{
			// Unlike the third-person mouse handler, pitch is not clamped here.
			this.yaw += moveX*this.SpectatorMouseSensitivity;
			this.pitch += moveY*this.SpectatorMouseSensitivity;
			
			if (moveZ != 0f)
			{
				// The wheel moves the origin along the view axis, scaled by distance, instead of
				// changing the distance itself.
				this.origin = new Vector4(
					this.origin.X - this.distance*this.viewMatrix.M13*moveZ*this.SpectatorMouseWheelSensitivity,
					this.origin.Y - this.distance*this.viewMatrix.M23*moveZ*this.SpectatorMouseWheelSensitivity, 
					this.origin.Z - this.distance*this.viewMatrix.M33*moveZ*this.SpectatorMouseWheelSensitivity,
					1f
				);
			}
			
			this.Refresh();
		}

		public void ThirdPersonMoveByKeyboard(float moveX, float moveZ)
		{
			this.yaw += moveX*this.KeyboardSensitivity;
			this.distance += moveZ*this.KeyboardSensitivity;
			// Zoom is clamped so the orbit radius never drops below the near plane.
			if (this.distance < this.nearPlane) { this.distance = this.nearPlane; }
			this.Refresh();
		}
		
		public void ThirdPersonMoveByMouse(float moveX, float moveY, float moveZ)
		{
			this.yaw += moveX*this.MouseSensitivity;
			this.pitch += moveY*this.MouseSensitivity;
			this.distance -= moveZ*this.MouseWheelSensitivity;
			
			// Pitch is held 0.01 rad short of straight up or down, where the view direction would
			// line up with Up and LookAt would have no defined orientation.
			if (this.pitch < -(float)Math.PI/2f + 0.01f) 
			{ 
				this.pitch = -(float)Math.PI/2f + 0.01f; 
			} else if (this.pitch > (float)Math.PI/2f - 0.01f) {
				this.pitch = (float)Math.PI/2f - 0.01f;
			}
			
			if (this.distance < this.nearPlane) { this.distance = this.nearPlane; }
			
			this.Refresh();
		}
		
		public void ToggleFirstPerson()
		{
			if (this.cameraType == CameraType.Spectator)
			{
				this.cameraType = CameraType.ThirdPerson;
				// Takes the orbit radius from the current spectator position, so the switch starts
				// at the same distance, although Refresh re-places the camera using the current
				// yaw and pitch.
				this.distance = (this.origin.Xyz - (this.target + this.targetOffset)).Length;
			}
			else
			{
				this.cameraType = CameraType.Spectator;
			}
			
			this.Refresh();
		}
		
		public void Unload()
		{
			// Releases only the skybox; the camera itself holds no other resources.
			if (this.skybox != null) { this.skybox.Unload(); }
		}
	}
}
