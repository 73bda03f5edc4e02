/*
 * Drives the map scene, argument "1", through a Player in this process. The tests check how
 * clicks, drags, swipes, pinches, keys and the wheel move the camera, MapBack and other objects,
 * and which native calls and scene changes follow. The constructor clears ScreenControl's static
 * border flags, builds a Player on a new temporary data directory, runs two frames and keeps the
 * MainCamera transform, so each test starts from the same view. The first test instead runs the
 * example as its own process and reads the native calls it printed. Engine state can outlive a
 * test, so the story test waits before it ends.
 */
using System.IO;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests
    {
        readonly Player player;
        readonly Transform camera;

        /// <summary>The border flags are static: each test starts, as a new run does, clear of the borders.</summary>
        public MapTests()
        {
            ScreenControl.isHitLeftBorder = ScreenControl.isHitRightBorder = ScreenControl.isHitUpBorder = ScreenControl.isHitDownBorder = false;
            // A new temporary directory for each test keeps whatever one run writes apart from the
            // other tests.
            player = new Player("1", 1, Directory.CreateTempSubdirectory().FullName);
            // The two frames run before the camera is looked up, as the process test does with
            // "frames 2" before its first send.
            player.Frames(2);
            camera = player.Find("MainCamera").transform;
        }

        [Fact]
        public void ButtonsOpenTheAppsPagesWithRouteAndLabelOrId()
        {
            // Each line on standard input is one command. Each send clicks one button: the first
            // two print a route and a label, the next three print an id, and AnyMap prints
            // changeButtonState.
            string output = Run.Example("1", "frames 2\nsend BtnClick Baojian_btn\nsend BtnClick Nvxing_btn\nsend BtnClick xiaolian\nsend BtnClick lingling\nsend BtnClick feiyue\nsend BtnClick AnyMap\n");
            Assert.Contains("native toNativeView dratetra://com.obvetor.lalala/department_1.0?uuid=10f8433e-5f80-11e6-b42a-d0a637eac7d7&name=保健室 保健室\n", output);
            Assert.Contains("native toNativeView dratetra://com.obvetor.lalala/empty 恋爱讲座\n", output);
            Assert.Contains("native toPersonalFromUnity 497dcccf-d9fd-473c-b8eb-6381ea4a3e5e\n", output);
            Assert.Contains("native toBagFromUnity bbb41f19-2f86-4f2e-9bad-236a71f5d992\n", output);
            Assert.Contains("native toBagFromUnity c0dc38b7-669d-4a8c-a80d-74c26df5ae95\n", output);
            Assert.Contains("native changeButtonState\n", output);
        }

        [Fact]
        public void GameButtonsOpenTheirScenes()
        {
            // The yaoshouzhi button leads to scene 4. A second Player on "1" then presses niunai
            // from the map again, which leads to scene 3.
            player.Send("BtnClick", "yaoshouzhi");
            player.Frames(1);
            Assert.Equal(4, Engine.CurrentScene);
            var again = new Player("1");
            again.Frames(1);
            again.Send("BtnClick", "niunai");
            again.Frames(1);
            Assert.Equal(3, Engine.CurrentScene);
        }

        [Fact]
        public void IconIsPlacedAtItsPlaceEmptyArgumentsDoNothingAndAnUnknownPlaceThrows()
        {
            Transform mapBack = player.Find("MapBack").transform;
            // After the button, the arguments are the icon and the place. GoToGalgame at classroom
            // appears as a clone under MapBack at (-0.92, 6.28, 0).
            player.Send("BtnClick", "MapOrGalag", "GoToGalgame", "classroom");
            Assert.Equal(new Vector3(-0.92f, 6.28f, 0), mapBack.Find("GoToGalgame(Clone)").localPosition);
            // An empty icon name adds nothing, so MapBack still holds only the first clone.
            player.Send("BtnClick", "MapOrGalag", "", "canteen");
            Assert.Equal(1, mapBack.childCount);
            // Output captures the console while it is open. The unknown place gym does not throw
            // out of Send; a KeyNotFoundException shows up in what was printed within one frame.
            using (var output = new Output())
            {
                player.Send("BtnClick", "MapOrGalag", "Activity", "gym");
                player.Frames(1);
                Assert.Contains("KeyNotFoundException", output.Text);
            }
        }

        [Fact]
        public void MouseDragOrOneFingerMovesMapBackInsideItsBoxAndPullsItBackAtTheEdgeAndPinchSetsZoomDirection()
        {
            Transform mapBack = player.Find("MapBack").transform;
            // A mouse drag of (+100, -100) pixels moves MapBack by (10, -10), one tenth of the
            // move, in the same directions.
            player.Drag(500, 500, 600, 400, 0.2);
            Assert.Equal(new Vector3(10, -10, 0), mapBack.localPosition);
            // At x = 4980, a 100-pixel drag that would reach 4990 ends at 4983, so the move is
            // pulled back at the edge.
            mapBack.localPosition = new Vector3(4980, 0, 0);
            player.Drag(500, 500, 600, 500, 0.2);
            Assert.Equal(new Vector3(4983, 0, 0), mapBack.localPosition);
            mapBack.localPosition = new Vector3(0, 0, 0);
            // A touch swipe of (40, 20) moves it by (4, 2), again a tenth. A 200-pixel swipe ends
            // at 15, not the 20 a tenth would give, so one finger is held inside the box as well.
            player.Swipe(540, 960, 580, 980, 0.5);
            Assert.Equal(4, mapBack.localPosition.x, 3);
            Assert.Equal(2, mapBack.localPosition.y, 3);
            player.Swipe(540, 960, 740, 960, 0.5);
            Assert.Equal(15, mapBack.localPosition.x);
            var zoom = player.Find("ButtonController").GetComponent<ButtonController>();
            // Pinching out sets ButtonController.moveSpeed to 1 and pinching in sets it to -1. The
            // sign records the direction of the zoom.
            player.Pinch(540, 960, 100, 0.2);
            Assert.Equal(1f, zoom.moveSpeed);
            player.Pinch(540, 960, -100, 0.2);
            Assert.Equal(-1f, zoom.moveSpeed);

            // Where its object stands at x and y past 5, z = 0 stays 0 and each later pinch still scales MapBack.
            zoom.transform.position = new Vector3(8, 8, 0);
            // Starting from (8, 8, 0), a pinch out puts the object at (2, 8, 0). Only x changes,
            // and MapBack grows or shrinks with each pinch as before.
            float scale = mapBack.localScale.x;
            player.Pinch(540, 960, 100, 0.2);
            Assert.Equal(new Vector3(2, 8, 0), zoom.transform.position);
            Assert.True(mapBack.localScale.x > scale);
            scale = mapBack.localScale.x;
            player.Pinch(540, 960, -100, 0.2);
            Assert.True(mapBack.localScale.x < scale);
        }

        [Fact]
        public void KeysAndAFingerMoveTheCameraUntilABorderAndTheWheelAndZoomChangeTheView()
        {
            // W with 1 lifts the camera by about one unit. S with 1 brings y back, and A with 1
            // puts x at about -1.
            player.Key(KeyCode.W, 1);
            Assert.Equal(1, camera.position.y, 1);
            player.Key(KeyCode.S, 1);
            player.Key(KeyCode.A, 1);
            Assert.Equal(-1, camera.position.x, 1);
            using (var output = new Output())
            {
                // D with 6 would carry the camera past the right border. The message is printed
                // and x stops between 3.7 and 3.9, and one more D leaves x unchanged.
                player.Key(KeyCode.D, 6);
                Assert.Contains("Hit right border.. stop moving right", output.Text);
            }
            float x = camera.position.x;
            Assert.InRange(x, 3.7f, 3.9f);
            player.Key(KeyCode.D, 1);
            Assert.Equal(x, camera.position.x);
            // A one-finger swipe to the right moves the camera more than one unit to the left,
            // against the finger. Two reads taken 0.2 apart then agree, so the move has stopped.
            player.Swipe(300, 900, 700, 900, 0.3);
            Assert.True(camera.position.x < x - 1);
            player.Wait(0.2);
            float stopped = camera.position.x;
            player.Wait(0.2);
            Assert.Equal(stopped, camera.position.x);

            // One wheel step down sets the field of view to 62.
            player.Scroll(-1);
            Assert.Equal(62, Camera.main.fieldOfView);
            Transform cube = player.Find("MainCamera/ScreenSizeCube").transform;
            Vector3 scale = cube.localScale;
            // ScreenSizeCube's scale follows the camera's z as a ratio to -10. Z with 1 puts z at
            // -10.6 and the cube at 10.6 / 10 = 1.06 of its size; a later pinch out puts z at
            // -10.3 and the cube at 1.03.
            player.Key(KeyCode.Z, 1);
            Assert.Equal(-10.6f, camera.position.z, 2);
            Assert.InRange(cube.localScale.x / scale.x, 1.059f, 1.061f);
            player.Pinch(540, 960, 200, 0.5);
            Assert.Equal(-10.3f, camera.position.z, 2);
            Assert.InRange(cube.localScale.x / scale.x, 1.029f, 1.031f);
        }

        [Fact]
        public void TapOnTheGalgameIconOpensTheStory()
        {
            // A tap at screen point (1015, 1673) hits the galgame icon and opens scene 2.
            player.Tap(1015, 1673);
            Assert.Equal(2, Engine.CurrentScene);
            // GalgameSampleController's static SendShow subscription outlives its scene: the story
            // must finish loading here, or its stale handler throws in a later test's scene 2.
            player.Wait(1);
        }

        [Fact]
        public void WeatherAdsBubblesShakeShadersAndTags()
        {
            // Snow shows SnowParticle and ClearWeather hides it again. NPC1 shows its bubble, and
            // NPC2 and Building carry their tags.
            player.Click("Snow");
            Assert.True(player.Find("SnowParticle").activeInHierarchy);
            player.Click("ClearWeather");
            Assert.False(player.Find("SnowParticle", false).activeInHierarchy);
            Assert.True(player.Find("NPC1/bubble").activeInHierarchy);
            Assert.Equal("NPC", player.Find("NPC2").tag);
            Assert.Equal("Architecture", player.Find("Building").tag);
            // At this point of the run, Background's x equals cos(0.3) × 0.08 to four places.
            Assert.Equal(Mathf.Cos(0.3f) * 0.08f, player.Find("Background").transform.position.x, 4);
            Material[] materials = player.Find("Building/mesh").GetComponent<MeshRenderer>().materials;
            // The building's second material uses the same shader instance that Shader.Find
            // returns for Unlit/Texture.
            Assert.Same(Shader.Find("Unlit/Texture"), materials[1].shader);
            // After 5.1 seconds the ad shows the sprite named ad1.
            player.Wait(5.1);
            Assert.Equal("ad1", player.Find("Ad").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void PhotoFollowsTheFingerWithItsOffsetAndAPinchThatWouldUncoverTheScreenIsUndone()
        {
            player.Key(KeyCode.A, 4);
            Transform photo = player.Find("Photo").transform;
            // The photo's offset is measured from the world point under the finger at depth 5.
            // After a (60, 30) swipe the offset stays within 0.05, so the photo keeps its offset
            // while it follows.
            Vector3 offset = photo.position - Camera.main.ScreenToWorldPoint(new Vector3(500, 900, 5));
            player.Swipe(500, 900, 560, 930, 0.3);
            Assert.True((offset - (photo.position - Camera.main.ScreenToWorldPoint(new Vector3(560, 930, 5)))).magnitude < 0.05f);

            // A pinch out grows the photo past scale 10. A large pinch in would shrink it until
            // the screen showed past its edges; that step is undone, so the scale stays between
            // 0.1 and 5 and TopLeft still lies left of and above the screen.
            player.Pinch(540, 960, 100, 0.3);
            Assert.True(photo.localScale.x > 10);
            player.Pinch(540, 960, -400, 0.5);
            Assert.InRange(photo.localScale.x, 0.1f, 5f);
            Vector3 topLeft = Camera.main.WorldToScreenPoint(photo.Find("TopLeft").position);
            Assert.True(topLeft.x < 0 && topLeft.y > Screen.height);

            // The undone pinch leaves the photo free to grow, and it follows the finger again once shown again.
            float scale = photo.localScale.x;
            player.Pinch(540, 960, 100, 0.3);
            Assert.True(photo.localScale.x > scale);
            photo.gameObject.SetActive(false);
            photo.gameObject.SetActive(true);
            Vector3 position = photo.position;
            player.Swipe(500, 900, 560, 930, 0.3);
            Assert.NotEqual(position, photo.position);
        }

        [Fact]
        public void SuofangMovesWithOneFingerAndEachPinchScalesFromItsOwnGap()
        {
            Transform suofang = player.Find("Suofang").transform;
            // A 300-pixel one-finger swipe moves Suofang to x of about 5.
            player.Swipe(500, 900, 800, 900, 0.5);
            Assert.Equal(5, suofang.position.x, 1);
            // Each pinch scales from the finger gap at its own start, so two equal pinches add
            // equal steps. For example, if the first adds 0.03 to a scale of 1, the second ends at
            // 1.06.
            player.Pinch(540, 960, 200, 0.5);
            float first = suofang.localScale.x - 1;
            player.Pinch(540, 960, 200, 0.5);
            Assert.Equal(first * 2, suofang.localScale.x - 1, 3);
            Assert.True(first > 0.02f);
        }
    }
}
