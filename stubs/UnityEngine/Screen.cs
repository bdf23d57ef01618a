// Stands in for UnityEngine.Screen and SystemInfo: a fixed phone-sized portrait screen on this machine.
using System;

namespace UnityEngine
{
    public static partial class Screen
    {
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;

        public static float dpi
        {
            // A fixed 420 here, where Unity reports the device's dpi, or 0 when it cannot tell.
            get { return 420f; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static bool fullScreen { get; set; } = true;

        public static int sleepTimeout { get; set; }

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; }

        public static bool autorotateToLandscapeRight { get; set; }

        public static Rect safeArea
        {
            // Always the whole screen in this stub; on devices Unity leaves out notches and
            // rounded corners.
            get { return new Rect(0f, 0f, width, height); }
        }

        public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
        {
            width = newWidth;
            height = newHeight;
            fullScreen = fullscreen;
        }
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static partial class SystemInfo
    {
        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceModel
        {
            get { return "PC"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceUniqueIdentifier
        {
            get { return "unity-player-" + Environment.MachineName; }
        }

        public static int systemMemorySize
        {
            // A fixed 4096 MB, where Unity reports the machine's memory.
            get { return 4096; }
        }

        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }
}
