/*
 * Renders the camera image through four passes of the effect material on two reduced-size
 * temporary textures, giving the shader the original frame as _OrigTex plus lerp and darken
 * factors. StartEffect and StopEffect turn it on and off by enabling the component.
 */
using System;
using UnityStandardAssets.ImageEffects;
using UnityEngine;


  public class UIBlur : ImageEffectBase{

	  [Range(0, 1)]
    [SerializeField]
    private float m_lerpFactor;
    [SerializeField]
	[Range(0.005f,1f)]
    private float m_blurScaleRatio = (0.25f);
    [Range(0, 1)]
	[SerializeField]
	private float m_darkenFactor = 0.6f;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
      material.SetTexture("_OrigTex", source);
      material.SetFloat("_LerpFactor", m_lerpFactor);
      material.SetFloat("_DarkenFactor", m_darkenFactor);

      // At ratio 0.25 a 1920x1080 screen gives 480x270 textures; the cast truncates fractions.
      RenderTexture workingTexture =  RenderTexture.GetTemporary((int)(Screen.width * m_blurScaleRatio),
                                                                (int)(Screen.height * m_blurScaleRatio));
      RenderTexture workingTexture2 = RenderTexture.GetTemporary(workingTexture.width,
                                                                 workingTexture.height);

      Graphics.Blit(source, workingTexture, material, 0);

      Graphics.Blit(workingTexture, workingTexture2, material, 1);

      // Marks old contents as unneeded before the texture is reused as pass 2's target.
      workingTexture.DiscardContents();

      Graphics.Blit(workingTexture2, workingTexture, material, 2);

      Graphics.Blit(workingTexture, destination, material, 3);

      // Both temporaries go back to the pool every frame.
      RenderTexture.ReleaseTemporary(workingTexture);
      RenderTexture.ReleaseTemporary(workingTexture2);
    }

    public void StartEffect()
    {
      enabled = true;
    }

    public void StopEffect()
    {
      enabled = false;
    }

  }
