/*
 * Bloom blend choices (Screen 0, Add 1) and a three-way HDR setting.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum BloomScreenBlendMode { Screen = 0, Add = 1, }
    public enum HDRBloomMode { Auto, On, Off, }
}
