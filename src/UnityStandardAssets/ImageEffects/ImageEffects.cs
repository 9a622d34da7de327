using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	/// <summary>
	/// Mode names used by the image effect components; keep the order, as stored settings may hold
	/// the index.
	/// </summary>
	public enum AAMode
	{
		FXAA2,
		FXAA3Console,
		FXAA1PresetA,
		FXAA1PresetB,
		NFAA,
		SSAA,
		DLAA,
	}

	public enum HDRBloomMode 
	{
		Auto,
		On,
		Off,
	}

	/// <summary>
	/// Explicit values keep saved settings stable if members are reordered.
	/// </summary>
	public enum BloomScreenBlendMode 
	{
		Screen = 0,
		Add = 1,
	}

	public enum LensflareStyle34 
	{
		Ghosting = 0,
		Anamorphic = 1,
		Combined = 2,
	}

	public enum TweakMode34 
	{
		Basic = 0,
		Complex = 1,
	}
}
