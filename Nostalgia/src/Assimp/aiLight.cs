/*
 * Wraps a native light through a handle and, in the constructor, reads its name, type, position,
 * direction, attenuation factors, three colors and cone angles across the interop layer once into
 * readonly fields. Native vectors and colors become OpenTK Vector3 copies, and the native-side
 * wrapper objects are kept beside them. Because every field is readonly and set only here, later
 * changes to the native light are not seen. Dispose and the finalizer share one guarded path that
 * frees the native light only when this object owns it.
 */
using System;
using OpenTK;

namespace Assimp
{

public class aiLight : global::System.IDisposable {
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides whether Dispose deletes the native light. The HandleRef ties cPtr to this
  /// object so it stays alive during each native call made with it; it is set first because every
  /// getter below reads through it.
  /// </summary>
  internal aiLight(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    namePointer = AssimpPINVOKE.aiLight_mName_get(swigCPtr);
    originalName = namePointer == global::System.IntPtr.Zero ? null : new aiString(namePointer, false);
    // Name is the managed string copied out of the aiString wrapper, which is itself kept in
    // originalName.
    Name = originalName.Data;
    Type = AssimpPINVOKE.aiLight_mType_get(swigCPtr);
    positionPointer = AssimpPINVOKE.aiLight_mPosition_get(swigCPtr);
    // The sub-object wrappers are created with false, so, by the same convention as this
    // constructor's cMemoryOwn flag, they are not marked as owners of the memory they point into.
    UnconvertedPosition = positionPointer == global::System.IntPtr.Zero ? null : new aiVector3D(positionPointer, false);
    // The Vector3 copies the components at this moment, so it keeps its values after Dispose.
    Position = new Vector3(UnconvertedPosition.X, UnconvertedPosition.Y, UnconvertedPosition.Z);
    directionPointer = AssimpPINVOKE.aiLight_mDirection_get(swigCPtr);
    UnconvertedDirection = directionPointer == global::System.IntPtr.Zero ? null : new aiVector3D(directionPointer, false);
    Direction = new Vector3(UnconvertedDirection.X, UnconvertedDirection.Y, UnconvertedDirection.Z);
    AttenuationConstant = AssimpPINVOKE.aiLight_mAttenuationConstant_get(swigCPtr);
    AttenuationLinear = AssimpPINVOKE.aiLight_mAttenuationLinear_get(swigCPtr);
    AttenuationQuadratic = AssimpPINVOKE.aiLight_mAttenuationQuadratic_get(swigCPtr);
    colorDiffusePointer = AssimpPINVOKE.aiLight_mColorDiffuse_get(swigCPtr);
    UnconvertedColorDiffuse = colorDiffusePointer == global::System.IntPtr.Zero ? null : new aiColor3D(colorDiffusePointer, false);
    ColorDiffuse = new Vector3(UnconvertedColorDiffuse.R, UnconvertedColorDiffuse.G, UnconvertedColorDiffuse.B);
    colorSpecularPointer = AssimpPINVOKE.aiLight_mColorSpecular_get(swigCPtr);
    UnconvertedColorSpecular = colorSpecularPointer == global::System.IntPtr.Zero ? null : new aiColor3D(colorSpecularPointer, false);
    ColorSpecular = new Vector3(UnconvertedColorSpecular.R, UnconvertedColorSpecular.G, UnconvertedColorSpecular.B);
    colorAmbientPointer = AssimpPINVOKE.aiLight_mColorAmbient_get(swigCPtr);
    UnconvertedColorAmbient = colorAmbientPointer == global::System.IntPtr.Zero ? null : new aiColor3D(colorAmbientPointer, false);
    ColorAmbient = new Vector3(UnconvertedColorAmbient.R, UnconvertedColorAmbient.G, UnconvertedColorAmbient.B);
    AngleInnerCone = AssimpPINVOKE.aiLight_mAngleInnerCone_get(swigCPtr);
    AngleOuterCone = AssimpPINVOKE.aiLight_mAngleOuterCone_get(swigCPtr);
  }

  ~aiLight() {
    Dispose();
  }

  /// <summary>
  /// The lock makes concurrent calls run one at a time. Clearing swigCMemOwn before the delete and
  /// zeroing the handle make any later call, including the finalizer's, skip the delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          AssimpPINVOKE.delete_aiLight(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // This runs even when the handle was already zero, so the finalizer is cancelled after any
      // call.
      global::System.GC.SuppressFinalize(this);
    }
  }

  public readonly string Name;
  private readonly aiString originalName;
  private readonly global::System.IntPtr namePointer;
  public readonly int Type;
  public readonly Vector3 Position;
  public readonly aiVector3D UnconvertedPosition;
  private readonly global::System.IntPtr positionPointer;
  public readonly Vector3 Direction;
  public readonly aiVector3D UnconvertedDirection;
  private readonly global::System.IntPtr directionPointer;
  public readonly float AttenuationConstant;
  public readonly float AttenuationLinear;
  public readonly float AttenuationQuadratic;
  public readonly Vector3 ColorDiffuse;
  public readonly aiColor3D UnconvertedColorDiffuse;
  private readonly global::System.IntPtr colorDiffusePointer;
  public readonly Vector3 ColorSpecular;
  public readonly aiColor3D UnconvertedColorSpecular;
  private readonly global::System.IntPtr colorSpecularPointer;
  public readonly Vector3 ColorAmbient;
  public readonly aiColor3D UnconvertedColorAmbient;
  private readonly global::System.IntPtr colorAmbientPointer;
  public readonly float AngleInnerCone;
  public readonly float AngleOuterCone;
}

}
