/*
 * Builds scene 1, the campus map, as a world-space scene with a Canvas of buttons. The camera
 * moves by its rigidbody and carries a child cube. Four trigger boxes mark the map's edges around
 * that cube. MapController receives the camera, the cube, two NPCs, an advert slot with three
 * placeholder sprites, and the weather buttons found under the Canvas. The GoToGalgame icon and
 * the photo are placed at depths that decide which collider a ray from the camera meets first.
 * Icon is also the builder for the two map prefabs registered in Scenes.Register.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A map icon: tagged Icon, with a box that a tap can hit.</summary>
        static GameObject Icon(string name)
        {
            // The BoxCollider gives a raycast from the camera something to hit. Without it the
            // icon could not be picked by a tap.
            GameObject icon = Node(name, null, typeof(SpriteRenderer), typeof(BoxCollider));
            // The tag value comes from MapGlobal.TAG_ICON, so the tag and any check against that
            // constant stay the same.
            icon.tag = MapGlobal.TAG_ICON;
            // The size is in local units around the object's origin. An icon at (2, 3) is
            // therefore hit anywhere in x 1 to 3 and y 2 to 4.
            icon.GetComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            return icon;
        }

        /// <summary>
        /// A one-pixel placeholder sprite pivoted at its centre. The name is set on its texture,
        /// not on the sprite.
        /// </summary>
        static Sprite Blank(string name)
        {
            return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        /// <summary>
        /// The position is applied to transform.position, so it is in world space even when a
        /// parent is given.
        /// </summary>
        static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger)
        {
            GameObject g = Node(name, parent, typeof(BoxCollider));
            g.transform.position = position;
            g.GetComponent<BoxCollider>().size = size;
            g.GetComponent<BoxCollider>().isTrigger = trigger;
            return g;
        }

        /// <summary>Scene 1, the campus map: the camera looks along +z at the map plane z = 0 and
        /// moves by its rigidbody; the screen cube, a child of it on the map plane, stops it at the
        /// border triggers. A tap reaches the GoToGalgame icon, which stands in front of the photo.</summary>
        static void Map()
        {
            GameObject camera = Node("MainCamera", null, typeof(Camera), typeof(Rigidbody), typeof(BoxCollider), typeof(UICamera));
            camera.tag = "MainCamera";
            // The camera stands 10 units behind the map plane z = 0.
            camera.transform.position = new Vector3(0, 0, -10);
            // World position zero under a camera at z = -10 puts the cube at local (0, 0, 10). It
            // lies on the map plane and moves with the camera.
            GameObject cube = Box("ScreenSizeCube", camera, Vector3.zero, Vector3.one, false);
            cube.AddComponent<ScreenControl>().mainCam = camera;
            // Each border is 1 thick, its inner face half a unit inside its centre: x = ±10.5 for
            // the sides and y = ±15.5 for the top and bottom. A depth of 10 spans z -5 to 5, so
            // each box crosses the plane where the cube moves. Each tag equals the box's name.
            Box("LeftBorder", null, new Vector3(-11, 0, 0), new Vector3(1, 100, 10), true).tag = "LeftBorder";
            Box("RightBorder", null, new Vector3(11, 0, 0), new Vector3(1, 100, 10), true).tag = "RightBorder";
            Box("UpBorder", null, new Vector3(0, 16, 0), new Vector3(100, 1, 10), true).tag = "UpBorder";
            Box("DownBorder", null, new Vector3(0, -16, 0), new Vector3(100, 1, 10), true).tag = "DownBorder";

            GameObject canvas = UI("Canvas", null);
            // Snow and ClearWeather are looked up again by name for MapController, so those two
            // names must match the lookups at its weather fields.
            foreach (string button in new[] { "Button1", "Button2", "Button3", "Snow", "ClearWeather" })
                UI(button, canvas, typeof(Image), typeof(Button));
            // MapBack gets a RectTransform through UI but is not under the Canvas, and it draws
            // with a SpriteRenderer.
            GameObject mapBack = UI("MapBack", null, typeof(SpriteRenderer));
            Node("ButtonController", null, typeof(ButtonController));
            var click = Node("BtnClick", null).AddComponent<BtnClick>();
            click.MapBack = mapBack.transform;

            var map = Node("MapController", null).AddComponent<MapController>();
            map.mainCam = camera.transform;
            map.refForCam = camera;
            map.screenSizeCube = cube;
            // Two NPCs, each with a child bubble sprite that is also handed to its PersonModel as
            // conversationBubble.
            map.NPCList = new GameObject[2];
            for (int i = 0; i < 2; i++)
            {
                map.NPCList[i] = Node("NPC" + (i + 1), null, typeof(SpriteRenderer), typeof(PersonModel));
                map.NPCList[i].GetComponent<PersonModel>().conversationBubble = Node("bubble", map.NPCList[i], typeof(SpriteRenderer));
            }
            map.AdPosition = Node("Ad", null, typeof(SpriteRenderer));
            // Three named placeholders; the advert slot starts out showing the first.
            map.AdList = new[] { Blank("ad0"), Blank("ad1"), Blank("ad2") };
            map.AdPosition.GetComponent<SpriteRenderer>().sprite = map.AdList[0];
            map.SnowParticle = Node("SnowParticle", null);
            map.snowBtn = canvas.transform.Find("Snow").gameObject;
            map.clearWeatherBtn = canvas.transform.Find("ClearWeather").gameObject;

            // The camera looks along +z from z = -10. The icon's box spans z -4 to -2, and the
            // photo's box spans z -2.1 to -1.9. A ray through (2, 3) therefore meets the icon
            // first, even though that point also lies on the photo.
            Icon("GoToGalgame").transform.position = new Vector3(2, 3, -3);
            // The photo box is 10 by 16 and not a trigger. Its half-extents are the corners set
            // below: TopLeft (-5, 8) and BottomRight (5, -8), local to the photo.
            GameObject photo = Box("Photo", null, new Vector3(0, 0, -2), new Vector3(10, 16, 0.2f), false);
            photo.AddComponent<SpriteRenderer>();
            // TopLeft and BottomRight are created here at the photo's origin and moved to the
            // corners by the next two lines through transform.Find.
            photo.AddComponent<PhotoMve>().ScopePos = new[] { Node("TopLeft", photo).transform, Node("BottomRight", photo).transform };
            photo.transform.Find("TopLeft").localPosition = new Vector3(-5, 8, 0);
            photo.transform.Find("BottomRight").localPosition = new Vector3(5, -8, 0);
            Node("EasyTouch", null).AddComponent<EasyTouch>();
            Node("Suofang", null, typeof(SpriteRenderer), typeof(SuofangTouch));
            Node("Background", null, typeof(SpriteRenderer), typeof(ShakeBG));
            GameObject building = Node("Building", null, typeof(FixShader), typeof(ArchitectureModel));
            // The mesh gets two shared materials, in the order Legacy Shaders/Diffuse then
            // Unlit/Texture, each with a shader created just to carry that name.
            Node("mesh", building, typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterials =
                new[] { new Material(new Shader { name = "Legacy Shaders/Diffuse" }), new Material(new Shader { name = "Unlit/Texture" }) };
        }
    }
}
