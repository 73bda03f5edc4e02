/*
 * Builds the visual-novel scenes (2 and 5), which share one UI tree and differ in which controller
 * drives it and how its sprites are made. GalgameUI creates a fresh Canvas holding a UI object,
 * whose controls are direct children. Each builder then finds the controls by their bare child
 * names and copies the references into the controller's public fields. The names therefore matter:
 * a renamed child makes the matching transform.Find return null, and the GetComponent call on it
 * then throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The visual novel's Canvas/UI: the conversation box and name plate with their
        /// texts, skip, two options, the talk-over mark and the CG touch area.</summary>
        static GameObject GalgameUI(out GameObject conversation, out GameObject name)
        {
            // Each call makes its own Canvas. Every control below is a direct child of UI, which
            // is what lets ui.transform.Find look them up by a name with no slash.
            GameObject ui = UI("UI", UI("Canvas", null));
            // The conversation box and the name plate each get a child named text. Both builders
            // reach it as transform.Find("text"), so these children must keep that name.
            conversation = UI("conversation1", ui, typeof(Image), typeof(Button));
            UI("text", conversation, typeof(Text));
            name = UI("name1", ui, typeof(Image), typeof(Button));
            UI("text", name, typeof(Text));
            UI("skip", ui, typeof(Image), typeof(Button));
            // The names Option1 and Option2 are the exact strings the builders pass to
            // ui.transform.Find, and each option's label is again a child named text.
            foreach (string option in new[] { "Option1", "Option2" })
                UI("text", UI(option, ui, typeof(Image), typeof(Button)), typeof(Text));
            UI("talkOver", ui, typeof(Image));
            UI("CGTouch", ui, typeof(Image), typeof(Button));
            return ui;
        }

        /// <summary>Scene 2: the story from the story server, played by GalgameSampleController.</summary>
        static void Galgame()
        {
            // The two out parameters give the builder the conversation box and name plate
            // directly, so it does not need to search for them.
            GameObject ui = GalgameUI(out GameObject conversation, out GameObject name);
            // These sprite nodes sit at the root and no reference is kept. Three of them
            // (background, item, men) are fetched again below with GameObject.Find, which matches
            // active objects by name. Node leaves them active, so the lookups succeed.
            foreach (string sprite in new[] { "men", "lian", "yan", "background", "cg", "item" })
                Node(sprite, null, typeof(SpriteRenderer));
            var controller = Node("GalgameSampleController", null).AddComponent<GalgameSampleController>();
            controller.chatText = conversation.transform.Find("text").GetComponent<Text>();
            controller.nameText = name.transform.Find("text").GetComponent<Text>();
            // An empty array rather than null: this scene has no CG objects.
            controller.CG_Objs = new GameObject[0];
            controller.UI_parent = ui;
            controller.UI_Option1 = ui.transform.Find("Option1").gameObject;
            controller.UI_Option2 = ui.transform.Find("Option2").gameObject;
            controller.option1Text = controller.UI_Option1.transform.Find("text").GetComponent<Text>();
            controller.option2Text = controller.UI_Option2.transform.Find("text").GetComponent<Text>();
            controller.convUI = conversation;
            controller.nameUI = name;
            controller.skipUI = ui.transform.Find("skip").gameObject;
            controller.talkOverUI = ui.transform.Find("talkOver").gameObject;
            controller.CGTouchUI = ui.transform.Find("CGTouch").gameObject;
            // GameObject.Find returns the first active object with the name. No other object this
            // scene creates is called background, item or men, so each lookup gets the node made
            // above.
            controller.BG = GameObject.Find("background");
            controller.propObj = GameObject.Find("item");
            controller.rightTachie = GameObject.Find("men");
            Node("ResolutionJson", null).AddComponent<ResolutionJson>();
        }

        /// <summary>Scene 5: src/StreamingAssets/Screenplay.xml played by GalgameController, the
        /// right portrait fading in and out.</summary>
        static void Screenplay()
        {
            GameObject ui = GalgameUI(out GameObject conversation, out GameObject name);
            // Unlike Galgame, this builder keeps the nodes it creates and assigns them straight to
            // the controller's fields, with no lookup by name.
            var controller = Node("GalgameController", null).AddComponent<GalgameController>();
            controller.chatText = conversation.transform.Find("text").GetComponent<Text>();
            controller.nameText = name.transform.Find("text").GetComponent<Text>();
            // Exactly one CG object, CG0, with a SpriteRenderer.
            controller.CG_Objs = new[] { Node("CG0", null, typeof(SpriteRenderer)) };
            controller.UI_parent = ui;
            controller.UI_Option1 = ui.transform.Find("Option1").gameObject;
            controller.UI_Option2 = ui.transform.Find("Option2").gameObject;
            controller.option1Text = controller.UI_Option1.transform.Find("text").GetComponent<Text>();
            controller.option2Text = controller.UI_Option2.transform.Find("text").GetComponent<Text>();
            controller.convUI = conversation;
            controller.nameUI = name;
            controller.skipUI = ui.transform.Find("skip").gameObject;
            controller.talkOverUI = ui.transform.Find("talkOver").gameObject;
            controller.BG = Node("background", null, typeof(SpriteRenderer));
            controller.propObj = Node("item", null, typeof(SpriteRenderer));
            // Only the right portrait carries a TachieModel; the left one has just a
            // SpriteRenderer.
            controller.rightTachie = Node("rightTachie", null, typeof(SpriteRenderer), typeof(TachieModel));
            controller.leftTachie = Node("leftTachie", null, typeof(SpriteRenderer));
        }
    }
}
