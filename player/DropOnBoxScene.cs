using UnityEngine;
using static GameScenes;
using static Kit;

/// <summary>
/// BlocoA_BootsAndShovels2, BlocoA_Flowers2 and BlocoA_Animals2: sort items into two boxes. Each
/// of the three levels holds a tutorial panel and two panels of items; level 1's hold Item1 items
/// only, as its Item2 box is hidden.
/// </summary>
public static class DropOnBoxScene
{
    public static void Build()
    {
        Basics();
        Sounds("tutorialAudios[2]", "finishTutorialAudioSource", "itens1IguaisAudioSource[2]", "itens2IguaisAudioSource[2]",
            "answerCorrectionItem1", "answerCorrectionItem2");
        Hud();
        var progress = Obj("ProgressBar");
        progress.Add<ProgressBar>("maxValue", 100, "fill", Obj("fill", progress).Add<UnityEngine.UI.Image>());

        var box1 = Box("Box1", -4, "Item1Target");
        var box2 = Box("Box2", 4, "Item2Target");
        var levels = new GameObject[3];
        for (int level = 0; level < 3; level++)
        {
            levels[level] = Obj($"levels[{level}]", null, false);
            for (int panel = 0; panel < 3; panel++)
            {
                var p = Obj("panel" + panel, levels[level]);
                // Level 1 (index 0): two Item1 and no Item2 per panel. Level 2: one of each. Level
                // 3: one of each on panel 0, two of each on panels 1 and 2, at x -3, -1 and 1, 3.
                int item1 = level == 0 ? 2 : panel == 0 || level == 1 ? 1 : 2, item2 = level == 0 ? 0 : item1;
                for (int i = 0; i < item1; i++) Item(p, "Item1_" + i, -3 + 2 * i, "Item1Target", box1, box2);
                for (int i = 0; i < item2; i++) Item(p, "Item2_" + i, 1 + 2 * i, "Item2Target", box2, box1);
            }
        }
        var hands = Obj("tutorialHands");
        // Box2 is the box that level 1 hides, matching its Item1-only panels.
        Obj("DropOnBoxLevel").Add<DropOnBoxLevel>("levels", levels, "boxHiddenAtLevel1", box2, "tutorialHands", hands,
            "tutorialAnim", hands.Add<Animator>(), "introAudio", Audio("introAudio", hands, 2f, true));
    }

    static GameObject Box(string name, float x, string acceptedTag)
    {
        var box = At(name, null, x, -3, "Box");
        box.Add<Box>("acceptedTag", acceptedTag);
        Obj("blocks[0]", box, false);
        return box;
    }

    static void Item(GameObject panel, string name, float x, string tag, GameObject box, GameObject otherBox)
    {
        var item = At(name, panel, x, 1, tag);
        Obj("Mao", item, false);
        item.Add<BoxCollider2D>();
        item.Add<Drag>();
        // Dragging an item shows the other box's blocks[0], which Box builds inactive.
        item.Add<PutItemOnBox>("correctPlace", box.transform, "blocks", new[] { otherBox.transform.Find("blocks[0]").gameObject });
    }
}
