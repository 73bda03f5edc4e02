using System;
using UnityEngine;

namespace Example
{
    /// <summary>The scenes in build order, each made by a builder as the scripts look its objects
    /// up, and the prefabs that they load.</summary>
    public static partial class Scenes
    {
        public static readonly string[] Names = { "load", "map", "galgame", "shoot", "tooth", "screenplay" };

        public static int Index(string scene)
        {
            int i = Array.IndexOf(Names, scene);
            return i >= 0 ? i : int.Parse(scene);
        }

        public static void Register()
        {
            Engine.RegisterScene(0, Load);
        }

        /// <summary>A new object under the parent, with the components given.</summary>
        static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var g = new GameObject(name, components);
            if (parent != null)
                g.transform.parent = parent.transform;
            return g;
        }

        /// <summary>Scene 0: the loading bar.</summary>
        static void Load()
        {
            GameObject root = Node("StartLoadScene", null);
            Node("LoadMapSece", root, typeof(UISlider));
            root.AddComponent<StartLoadScene>();
        }
    }
}
