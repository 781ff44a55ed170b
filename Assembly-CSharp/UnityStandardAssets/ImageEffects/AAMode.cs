/*
 * Obsolete anti-aliasing modes; the false flag makes any use a warning, not an error.
 */
using System;

namespace UnityStandardAssets.ImageEffects
{
    [Obsolete("AntiAliasing is now deprecated and will be removed in upcoming releases", false)]
    public enum AAMode { FXAA2, FXAA3Console, FXAA1PresetA, FXAA1PresetB, NFAA, SSAA, DLAA }
}
