/*
 * Animation kinds numbered 0 to 7; the slides cover the right, left and bottom.
 */
namespace Brimera.Objects 
{
    public enum EAnimationType
    {
        Fade = 0,
        SlideFromRight = 1,  
        Flip = 2,
        ZoomIn = 3,
        SlideFromLeft = 4,
        SlideFromBottom = 5,
        Rotate360 = 6,
        ZoomOutThenIn = 7,
    }
}
