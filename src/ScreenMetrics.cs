/*
 * Static design-resolution settings read by KeepScreenAspect: resize mode, real-time flag and a
 * 1280x720 game size, with sizes in meters at 100 pixels per meter.
 */
using UnityEngine;



public class ScreenMetrics
{
    public const int RESIZE_LETTERBOX = 0;
    public const int RESIZE_ZOOM = 1;
    private ScreenMetrics () {}
    public static bool resizeToScreen = true;
    public static int resizeMode = RESIZE_LETTERBOX;
    public static bool updateInRealTime = true;
    public static float pixelsPerMeter = 100;
    public static float gameWidth = 1280;
    public static float gameHeight = 720;

    /// <summary>
    /// Computed once at class initialization; later changes to gameWidth don't update them.
    /// </summary>
    public static float gameWidthInMeters = gameWidth/pixelsPerMeter;
    public static float gameHeightInMeters = gameHeight/pixelsPerMeter;
	public static float gameHalfWidth = gameWidth/2;
	public static float gameHalfHeight = gameHeight/2;
	public static float gameHalfWidthInMeters = gameHalfWidth/pixelsPerMeter;
	public static float gameHalfHeightInMeters = gameHalfHeight/pixelsPerMeter;
	
	public static float GetHalfWidthMetersByOrtSize(float ort)
	{
		// Scales by ort relative to 2.85; ort 2.85 returns 6.4.
		float mediaOrt = 2.85f;
		return gameHalfWidthInMeters * ort / mediaOrt;
	}
}
