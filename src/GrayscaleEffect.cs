/*
 * Renders each camera frame through the base class's shader material after setting the ramp
 * texture and an offset as _RampTex and _RampOffset.
 */
using UnityEngine;

[ExecuteInEditMode()]
[AddComponentMenu("Image Effects/Color Adjustments/Grayscale")]
public class GrayscaleEffect : ImageEffectBase
{
	public Texture textureRamp;
	public float rampOffset;

	/// <summary>
	///  Called by camera to apply image effect.
	/// </summary>
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
  		material.SetTexture ("_RampTex", textureRamp);
  		material.SetFloat ("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}
