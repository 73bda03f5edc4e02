/*
 * Shared string constants for layer names, the three numbered button names and object tags;
 * MapController's selection compares a hit object's tag with the TAG_ values, and TAG_NPC matches
 * the literal that PersonModel assigns.
 */
using UnityEngine;

public class MapGlobal
{
    public const string LAYER_1 = "Terrain";
    public const string LAYER_2 = "Architecture";
    public const string LAYER_3 = "Decoration";
    public const string LAYER_4 = "NPC";
    public const string LAYER_5 = "NPC_Dialogue";
    public const string LAYER_6 = "Icon";
    public const string LAYER_7 = "CustomUI";

    public const string BUTTON_1 = "Button1";
    public const string BUTTON_2 = "Button2";
    public const string BUTTON_3 = "Button3";

    public const string TAG_TERRAIN = "Terrain";
    public const string TAG_ARCHITECTURE = "Architecture";
    public const string TAG_DECORATION = "Decoration";
    public const string TAG_NPC = "NPC";
    public const string TAG_DIALOGUE = "NPC_Dialogue";
    public const string TAG_ICON = "Icon";
}
