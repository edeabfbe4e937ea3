using System.Runtime.CompilerServices;

// The tests reach DemoWindow, CameraPath and CameraSetting, which are internal.
[assembly: InternalsVisibleTo("Tests")]
