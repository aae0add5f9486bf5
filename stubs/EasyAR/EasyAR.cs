// Stand-in for the EasyAR SDK: the key holder, image trackers and image targets. No camera and no
// key check: a target is loaded when its image file is there, and the host says, through See,
// which loaded target the camera finds.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace EasyAR
{
    public class EasyARBehaviour : MonoBehaviour
    {
        public string Key;
    }

    public enum StorageType
    {
        App,
        Assets,
        Absolute
    }

    public class Target
    {
        public string Name;
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        public int SimultaneousNum;
    }

    public class ImageTrackerBehaviour : ImageTrackerBaseBehaviour
    {
    }

    public class TargetAbstractBehaviour : MonoBehaviour
    {
        public Target Target { get; protected set; }

        public event Action<TargetAbstractBehaviour> TargetFound;
        public event Action<TargetAbstractBehaviour> TargetLost;

        protected virtual void Awake()
        {
        }

        /// <summary>Host call: the camera finds the loaded target of this name.</summary>
        public static void See(string name)
        {
            TargetAbstractBehaviour seen = FindObjectsOfType<TargetAbstractBehaviour>()
                .FirstOrDefault(t => t.Target != null && t.Target.Name == name);
            seen?.TargetFound?.Invoke(seen);
        }
    }

    public class ImageTargetBaseBehaviour : TargetAbstractBehaviour
    {
        public ImageTrackerBaseBehaviour Tracker { get; private set; }

        public string Path { get; private set; }

        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetUnload;

        public bool Bind(ImageTrackerBaseBehaviour tracker)
        {
            Tracker = tracker;
            return true;
        }

        public bool SetupWithImage(string path, StorageType storageType, string name, Vector2 size)
        {
            Path = path;
            bool loaded = Tracker && File.Exists(path);
            Target = loaded ? new Target { Name = name } : null;
            TargetLoad?.Invoke(this, Tracker, loaded);
            return loaded;
        }
    }

    public class ImageTargetBehaviour : ImageTargetBaseBehaviour
    {
    }
}
