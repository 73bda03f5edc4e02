using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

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
            Engine.RegisterScene(1, Map);
            Engine.RegisterPrefab("Prafeb/GoToGalgame", () => Icon("GoToGalgame"));
            Engine.RegisterPrefab("Prafeb/Activity", () => Icon("Activity"));
            Engine.RegisterScene(2, Galgame);
            Engine.RegisterScene(3, Shoot);
            Engine.RegisterScene(4, Tooth);
            Engine.RegisterScene(5, Screenplay);
            Engine.RegisterPrefab("shoot/self_rank", SelfRank);
        }

        /// <summary>A new object under the parent, with the components given.</summary>
        static GameObject Node(string name, GameObject parent, params Type[] components)
        {
            var g = new GameObject(name, components);
            if (parent != null)
                g.transform.parent = parent.transform;
            return g;
        }

        /// <summary>A UI object at a local position; hidden ones start inactive.</summary>
        static GameObject UI(string name, GameObject parent, float x, float y, bool hidden, params Type[] components)
        {
            GameObject g = Node(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
            g.transform.localPosition = new Vector3(x, y, 0);
            if (hidden)
                g.SetActive(false);
            return g;
        }

        static GameObject UI(string name, GameObject parent, params Type[] components)
        {
            return UI(name, parent, 0, 0, false, components);
        }

        /// <summary>The five backgrounds player01 to player05, hidden until one is picked.</summary>
        static void Backgrounds(GameObject parent)
        {
            for (int i = 1; i <= 5; i++)
                UI("player0" + i, parent, 0, 0, true, typeof(Image));
        }

        /// <summary>A ranking's TopType: the three boards type0 to type2, hidden, and left and right.</summary>
        static void Boards(GameObject ranking)
        {
            GameObject top = UI("TopType", ranking, 0, 700, false);
            for (int i = 0; i < 3; i++)
                UI("type" + i, top, 0, 0, true, typeof(Image));
            UI("left", top, -400, 0, false, typeof(Image), typeof(Button));
            UI("right", top, 400, 0, false, typeof(Image), typeof(Button));
        }

        /// <summary>The rank row prefab shoot/self_rank: three texts.</summary>
        static GameObject SelfRank()
        {
            GameObject row = UI("self_rank", null);
            foreach (string name in new[] { "rank", "name", "score" })
                UI(name, row, typeof(Text));
            return row;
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
