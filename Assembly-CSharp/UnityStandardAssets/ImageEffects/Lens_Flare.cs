/*
 * Three lens flare styles and a basic-or-complex tweak mode.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum LensflareStyle34 { Ghosting, Anamorphic, Combined }
    public enum TweakMode34 { Basic, Complex }

}
