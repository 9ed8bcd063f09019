// Stand-in for the input framework's asset loading. No Unity asset bundle can be read here: a file at
// the path stands for a bundle and loads as a new GameObject named after the file.
using System;
using System.IO;
using UnityEngine;

namespace SRInputDeviceLib
{
    /// <summary>
    /// Supplied by the host: where the camera bundle is, and the cursor.
    /// </summary>
    public interface ISRInputAssetLoader
    {
        string CameraAssetPath { get; }
        string CameraAssetName { get; }
        void LoadCursorResource(Action<GameObject> callback);
    }

    public class SRAssetBoundleLoader
    {
        public static SRAssetBoundleLoader Instance { get; } = new SRAssetBoundleLoader();

        /// <summary>
        /// Calls back with the loaded object, or with null when no file is at the path.
        /// </summary>
        public void LoadAssetBundle<T>(string path, Action<T> callback) where T : class
        {
            callback(File.Exists(path) ? new GameObject(Path.GetFileNameWithoutExtension(path)) as T : null);
        }
    }
}
