namespace Seagull.Forms.Controls.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Seagull.Forms.Controls.ScaleInput.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }
        
        internal static global::System.Drawing.Bitmap ClearTare {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ClearTare", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap Tare {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Tare", resourceCulture)));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Africa Sunset.
        /// </summary>
        internal static string ScaleColorTheme_AfricaSunset {
            get {
                return ResourceManager.GetString("ScaleColorTheme_AfricaSunset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean White.
        /// </summary>
        internal static string ScaleColorTheme_CleanWhite {
            get {
                return ResourceManager.GetString("ScaleColorTheme_CleanWhite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dark Night.
        /// </summary>
        internal static string ScaleColorTheme_DarkNight {
            get {
                return ResourceManager.GetString("ScaleColorTheme_DarkNight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deep Fire.
        /// </summary>
        internal static string ScaleColorTheme_DeepFire {
            get {
                return ResourceManager.GetString("ScaleColorTheme_DeepFire", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gothic Mat.
        /// </summary>
        internal static string ScaleColorTheme_GothicMat {
            get {
                return ResourceManager.GetString("ScaleColorTheme_GothicMat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ice Cold Zone.
        /// </summary>
        internal static string ScaleColorTheme_IceColdZone {
            get {
                return ResourceManager.GetString("ScaleColorTheme_IceColdZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mechanical.
        /// </summary>
        internal static string ScaleColorTheme_Mechanical {
            get {
                return ResourceManager.GetString("ScaleColorTheme_Mechanical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pure Dark.
        /// </summary>
        internal static string ScaleColorTheme_PureDark {
            get {
                return ResourceManager.GetString("ScaleColorTheme_PureDark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shining Dark.
        /// </summary>
        internal static string ScaleColorTheme_ShiningDark {
            get {
                return ResourceManager.GetString("ScaleColorTheme_ShiningDark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Silver Blur.
        /// </summary>
        internal static string ScaleColorTheme_SilverBlur {
            get {
                return ResourceManager.GetString("ScaleColorTheme_SilverBlur", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data received from the scale..
        /// </summary>
        internal static string ScaleCommunication_NoDataReceived {
            get {
                return ResourceManager.GetString("ScaleCommunication_NoDataReceived", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (full).
        /// </summary>
        internal static string ScaleType_CircularFull {
            get {
                return ResourceManager.GetString("ScaleType_CircularFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (half).
        /// </summary>
        internal static string ScaleType_CircularHalf {
            get {
                return ResourceManager.GetString("ScaleType_CircularHalf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (quarter, left).
        /// </summary>
        internal static string ScaleType_CircularQuarterLeft {
            get {
                return ResourceManager.GetString("ScaleType_CircularQuarterLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (quarter, right).
        /// </summary>
        internal static string ScaleType_CircularQuarterRight {
            get {
                return ResourceManager.GetString("ScaleType_CircularQuarterRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (three-fourths).
        /// </summary>
        internal static string ScaleType_CircularThreeFourths {
            get {
                return ResourceManager.GetString("ScaleType_CircularThreeFourths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circular (wide).
        /// </summary>
        internal static string ScaleType_CircularWide {
            get {
                return ResourceManager.GetString("ScaleType_CircularWide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital (5x8 dot matrix).
        /// </summary>
        internal static string ScaleType_Digital_5x14Matrix {
            get {
                return ResourceManager.GetString("ScaleType_Digital_5x14Matrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital (8x14 dot matrix).
        /// </summary>
        internal static string ScaleType_Digital_8x14Matrix {
            get {
                return ResourceManager.GetString("ScaleType_Digital_8x14Matrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital (fourteen segment).
        /// </summary>
        internal static string ScaleType_Digital_FourteenSegment {
            get {
                return ResourceManager.GetString("ScaleType_Digital_FourteenSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital (seven segment).
        /// </summary>
        internal static string ScaleType_Digital_SevenSegment {
            get {
                return ResourceManager.GetString("ScaleType_Digital_SevenSegment", resourceCulture);
            }
        }
    }
}
