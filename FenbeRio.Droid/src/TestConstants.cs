using System;

namespace FenbeRio.Droid
{
    /// <summary>
    /// The settings of a test build (package name ending in "test"): its own servers and main
    /// folder, read from the Test* elements of Config/config.xml.
    /// </summary>
    public class TestConstants : Constants
    {
        public override Uri BackendUri => new Uri(Get("TestBackendUri"));
        public override Uri IdentityApiUri => new Uri(Get("TestIdentityApiUri"));
        public override string MainFolder => Get("TestMainFolder");
    }
}
