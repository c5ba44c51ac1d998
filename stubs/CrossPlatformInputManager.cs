// A small working replacement for the standard assets' CrossPlatformInputManager, written from its caller in src/
// (MainUI): it answers the engine stand-in's input axes.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
    }
}
