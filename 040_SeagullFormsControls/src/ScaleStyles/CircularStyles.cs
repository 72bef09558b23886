/*
 * Declares one empty gauge class for every pairing of the four circular styles with the ten colour
 * themes. All drawing behaviour comes from the base class. A class here differs from another only
 * in the attribute arguments, which the base constructor resolves to an arc start and sweep plus
 * one row of frame, band and needle colours. Because the base constructor does not read inherited
 * attributes, deriving from any of these classes without repeating the attribute gives the
 * three-quarter DeepFire dial.
 */
namespace Seagull.Forms.Controls.ScaleStyles
{
    // The circular gauges SelectScaleAppearance finds by their ScaleType attribute: one class per
    // listed style and theme. CircularScaleBaseControl reads the attribute to shape and colour the dial.

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.DarkNight)]
    public class CircularHalf_DarkNight : CircularScaleBaseControl { }

    /// <summary>
    /// The CircularHalf classes get a 180 degree sweep starting at nine o'clock, which is less than
    /// 270, so the face is a pie wedge. Their unit bounds run from -1 to 1 across and from -1 down
    /// to the hub's 0.12. This gives a GaugeSizeRatio of 1.12 / 2 = 0.56.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.DeepFire)]
    public class CircularHalf_DeepFire : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.IceColdZone)]
    public class CircularHalf_IceColdZone : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.GothicMat)]
    public class CircularHalf_GothicMat : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.ShiningDark)]
    public class CircularHalf_ShiningDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.AfricaSunset)]
    public class CircularHalf_AfricaSunset : CircularScaleBaseControl { }

    /// <summary>
    /// The theme only chooses colours. Two classes of the same style with different themes always
    /// share the same geometry, tick layout and size ratio.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.Mechanical)]
    public class CircularHalf_Mechanical : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.SilverBlur)]
    public class CircularHalf_SilverBlur : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.PureDark)]
    public class CircularHalf_PureDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularHalf, ScaleColorThemeEnum.CleanWhite)]
    public class CircularHalf_CleanWhite : CircularScaleBaseControl { }

    /// <summary>
    /// The CircularThreeFourths classes match the base constructor's fallback: start 135 and sweep
    /// 270. The face is therefore a full circle, and the bounds run from -1 down to about 0.707,
    /// for a ratio near 0.854.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.DarkNight)]
    public class CircularThreeFourths_DarkNight : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.DeepFire)]
    public class CircularThreeFourths_DeepFire : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.IceColdZone)]
    public class CircularThreeFourths_IceColdZone : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.GothicMat)]
    public class CircularThreeFourths_GothicMat : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.ShiningDark)]
    public class CircularThreeFourths_ShiningDark : CircularScaleBaseControl { }

    /// <summary>
    /// Each theme is looked up by its enum's integer value as a row of the base class's colour
    /// table. A theme added to the enum needs a matching row there before any class here can use
    /// it.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.AfricaSunset)]
    public class CircularThreeFourths_AfricaSunset : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.Mechanical)]
    public class CircularThreeFourths_Mechanical : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.SilverBlur)]
    public class CircularThreeFourths_SilverBlur : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.PureDark)]
    public class CircularThreeFourths_PureDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularThreeFourths, ScaleColorThemeEnum.CleanWhite)]
    public class CircularThreeFourths_CleanWhite : CircularScaleBaseControl { }

    /// <summary>
    /// The CircularFull classes start at 105 and sweep 330, leaving a gap centred on six o'clock.
    /// Their end points sit near 0.966 below the centre, so the ratio is about 1.966 / 2 ≈ 0.983,
    /// the closest of the four styles to square.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.DarkNight)]
    public class CircularFull_DarkNight : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.DeepFire)]
    public class CircularFull_DeepFire : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.IceColdZone)]
    public class CircularFull_IceColdZone : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.GothicMat)]
    public class CircularFull_GothicMat : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.ShiningDark)]
    public class CircularFull_ShiningDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.AfricaSunset)]
    public class CircularFull_AfricaSunset : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.Mechanical)]
    public class CircularFull_Mechanical : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.SilverBlur)]
    public class CircularFull_SilverBlur : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.PureDark)]
    public class CircularFull_PureDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularFull, ScaleColorThemeEnum.CleanWhite)]
    public class CircularFull_CleanWhite : CircularScaleBaseControl { }

    /// <summary>
    /// The CircularWide classes sweep only 120 degrees, from 210 to 330, across the top. Their
    /// bounds are narrower than the unit circle, about -0.866 to 0.866, and reach down to the hub's
    /// 0.12. This gives a ratio of about 1.12 / 1.732 ≈ 0.647, and a pie-shaped face.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.DarkNight)]
    public class CircularWide_DarkNight : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.DeepFire)]
    public class CircularWide_DeepFire : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.IceColdZone)]
    public class CircularWide_IceColdZone : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.GothicMat)]
    public class CircularWide_GothicMat : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.ShiningDark)]
    public class CircularWide_ShiningDark : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.AfricaSunset)]
    public class CircularWide_AfricaSunset : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.Mechanical)]
    public class CircularWide_Mechanical : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.SilverBlur)]
    public class CircularWide_SilverBlur : CircularScaleBaseControl { }

    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.PureDark)]
    public class CircularWide_PureDark : CircularScaleBaseControl { }

    /// <summary>
    /// The attribute is read per instance when the control is constructed, so a class's style and
    /// theme cannot change afterwards.
    /// </summary>
    [ScaleType(ScaleStyleEnum.CircularWide, ScaleColorThemeEnum.CleanWhite)]
    public class CircularWide_CleanWhite : CircularScaleBaseControl { }
}
