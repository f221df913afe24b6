namespace SelvoLio.Resources.Styles
{
    public partial class ColorsDictionary
    {
        private sealed partial class BrushFactory
        {
            /// <summary>
            /// Gray900
            /// </summary>
            internal object CreateGray900Brush() => CreateBrush("Gray900");

            /// <summary>
            /// Gray950
            /// </summary>
            internal object CreateGray950Brush() => CreateBrush("Gray950");

            /// <summary>
            /// Violet400
            /// </summary>
            internal object CreateViolet400Brush() => CreateBrush("Violet400");

            /// <summary>
            /// Violet600
            /// </summary>
            internal object CreateViolet600Brush() => CreateBrush("Violet600");

            /// <summary>
            /// DeepViolet700
            /// </summary>
            internal object CreateDeepViolet700Brush() => CreateBrush("DeepViolet700");

            /// <summary>
            /// DeepViolet600
            /// </summary>
            internal object CreateDeepViolet600Brush() => CreateBrush("DeepViolet600");

            /// <summary>
            /// LightViolet700
            /// </summary>
            internal object CreateLightViolet700Brush() => CreateBrush("LightViolet700");

            /// <summary>
            /// LightViolet600
            /// </summary>
            internal object CreateLightViolet600Brush() => CreateBrush("LightViolet600");

            /// <summary>
            /// DeepBlue700
            /// </summary>
            internal object CreateDeepBlue700Brush() => CreateBrush("DeepBlue700");

            /// <summary>
            /// DeepBlue600
            /// </summary>
            internal object CreateDeepBlue600Brush() => CreateBrush("DeepBlue600");

            /// <summary>
            /// GlassLight
            /// </summary>
            internal object CreateGlassLightBrush() => CreateBrush("GlassLight");

        }
    }
}
