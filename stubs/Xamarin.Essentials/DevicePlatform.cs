// Stand-in for Xamarin.Essentials on Android: the platforms that a file type names.
namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform
    {
        private readonly string devicePlatform;

        /// <summary>
        /// Private here, so only these four platforms exist; the library also offers
        /// DevicePlatform.Create.
        /// </summary>
        private DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform(nameof(Android));

        public static DevicePlatform iOS { get; } = new DevicePlatform(nameof(iOS));

        public static DevicePlatform macOS { get; } = new DevicePlatform(nameof(macOS));

        public static DevicePlatform UWP { get; } = new DevicePlatform(nameof(UWP));

        public override string ToString() => this.devicePlatform;
    }
}
