using UnityEngine;
using UnityEngine.UI;
using static GameScenes;
using static Kit;

/// <summary>
/// BlocoA_BootsAndShovels, BlocoA_Flowers and BlocoA_Animals: the first sorting game (the L1
/// scripts). A tutorial panel for each difficulty, then the game panel with two boxes and the
/// items of the difficulty: six scoring targets each, and at levels 2 and 3 two distractors.
/// </summary>
public static class L1Scene
{
    static GameObject interaction, exit;
    static SoundController sounds;

    public static void Build()
    {
        Camera();
        Obj("ScoreManager").Add<ScoreManager>();
        Obj("HUDController").Add<HUDController>();
        // sounds and interaction must be set before Boxes and Item run, since DropOnBox takes both
        // from these static fields.
        sounds = Sounds("introAudioD1", "introAudioD2", "introAudioD3", "finishTutorialAudioSource", "answerCorrectionItem1", "answerCorrectionItem2",
            "itens1IguaisAudioSource[2]", "itens2IguaisAudioSource[2]", "item1DiffAudio1", "item1DiffAudio2", "item2DiffAudio1", "item2DiffAudio2",
            "finishLevel", "continueButton");
        Obj("L1GameController").Add<L1GameController>();
        interaction = Obj("InGameInteraction", null, false);
        exit = At("target", null, 12, 0);

        var game = Obj("panelGameUI", null, false);
        var boxes = Boxes(game, false);
        var itemsD1 = Obj("ItemsD1", game, false);
        // Level 1 has three rows: Item1 at y 4 and Item2 at y 2 and 0, so three Item1 and six
        // Item2; the Item2 names run 0 to 5 so none repeats.
        GameObject first = Obj("Itens2Moveis", itemsD1), type1 = Obj("Itens1Moveis", itemsD1), second = Obj("Itens2Moveis2", itemsD1);
        for (int i = 0; i < 3; i++)
        {
            Item(first, "Item2_" + i, -2 + 2 * i, 2, "Item2Target", boxes, false);
            Item(type1, "Item1_" + i, -2 + 2 * i, 4, "Item1Target", boxes, false);
            Item(second, "Item2_" + (3 + i), -2 + 2 * i, 0, "Item2Target", boxes, false);
        }
        var levels = new[] { itemsD1, Obj("ItemsD2", game, false), Obj("ItemsD3", game, false) };
        // Levels 2 and 3: three Item1 at x -5, -3, -1 and three Item2 at x 1, 3, 5, plus one
        // distractor of each kind above them, which GenericAnimation sends toward the target at x
        // 12.
        for (int level = 1; level < 3; level++)
        {
            for (int i = 0; i < 3; i++)
            {
                Item(levels[level], "Item1_" + i, -5 + 2 * i, 2, "Item1Target", boxes, false);
                Item(levels[level], "Item2_" + i, 1 + 2 * i, 2, "Item2Target", boxes, false);
            }
            Item(levels[level], "Item1Diff", -1, 4, "Item1Diff", boxes, false).Add<GenericAnimation>("target", exit.transform);
            Item(levels[level], "Item2Diff", 1, 4, "Item2Diff", boxes, false).Add<GenericAnimation>("target", exit.transform);
        }

        var tutorials = new GameObject[3];
        for (int level = 0; level < 3; level++)
        {
            tutorials[level] = Obj($"panelTutorialD{level + 1}", null, false);
            var tutorialBoxes = Boxes(tutorials[level], true);
            var item1 = Item(tutorials[level], "Item1", -2, 2, "Item1Target", tutorialBoxes, true);
            var item2 = Item(tutorials[level], "Item2", 2, 2, "Item2Target", tutorialBoxes, true);
            var fields = new object[] { "Item1", item1, "Item2", item2, "InGameInteraction", interaction, "PanelGameUI", game };
            // Only D2 and D3 receive the SoundController; the cast lets either branch take the
            // Set.
            if (level == 0) tutorials[level].Add<PanelTutorialD1>(fields);
            else (level == 1 ? (Component)tutorials[level].Add<PanelTutorialD2>(fields) : tutorials[level].Add<PanelTutorialD3>(fields)).Set("soundController", sounds);
        }

        var finish = Obj("panelFinishLevel", null, false);
        var stars = new[] { Obj("stars[0]", finish), Obj("stars[1]", finish), Obj("stars[2]", finish) };
        foreach (var star in stars) star.Add<Image>();
        finish.Add<L1StarsController>("stars", stars, "starEmpty", Sprite("starEmpty"), "starFull", Sprite("starFull"));
        // boxToHideAtLevel1 is BoxItem1 here, boxes[0] of the game panel.
        Obj("L1UIController").Add<L1UIController>("panelFinishLevel", finish, "panelGameUI", game, "panelPauseMenu", Obj("panelPauseMenu", null, false),
            "ItemsD1", itemsD1, "ItemsD2", levels[1], "ItemsD3", levels[2],
            "panelTutorialD1", tutorials[0], "panelTutorialD2", tutorials[1], "panelTutorialD3", tutorials[2],
            "txtFinishPanelScore", Text("txtFinishPanelScore", finish), "continueButtonAnimation", Obj("continueButton", finish).Add<Animator>(),
            "scoreDisplayers", new[] { Text("scoreDisplayers[0]", game) }, "boxToHideAtLevel1", boxes[0]);
    }

    /// <summary>The box for Item1 targets and the box for Item2 targets, each the other's caixaErrada.</summary>
    static GameObject[] Boxes(GameObject parent, bool tutorial)
    {
        var boxes = new[] { At("BoxItem1", parent, -4, -3), At("BoxItem2", parent, 4, -3) };
        for (int i = 0; i < 2; i++)
        {
            Obj("Block", boxes[i]).Add<Animator>();
            // The 2D collider is the trigger, so a dragged item's non-trigger collider entering it
            // raises OnTriggerEnter2D.
            boxes[i].Add<BoxCollider2D>("size", new Vector2(2, 2), "isTrigger", true);
            boxes[i].Add<BoxCollider>("size", new Vector3(2, 2, 2));
        }
        for (int i = 0; i < 2; i++)
            boxes[i].Add<DropOnBox>("objetoEsperado", i == 0 ? "Item1Target" : "Item2Target", "caixaErrada", boxes[1 - i],
                "soundController", sounds, "InGameInteraction", interaction, "isTutorial", tutorial);
        return boxes;
    }

    /// <summary>
    /// An item for the box its tag names (a distractor for neither): type 1 with a capsule, type 2
    /// with a circle; the Block of a box it may not go into shows while it is dragged.
    /// </summary>
    static GameObject Item(GameObject parent, string name, float x, float y, string tag, GameObject[] boxes, bool tutorial)
    {
        var item = At(name, parent, x, y, tag);
        Obj("Mao", item, false).Add<Animator>();
        item.Add<Item>();
        item.Add<Animator>();
        // Tags starting with Item1, Item1Diff included, get a capsule; all others get a circle.
        if (tag.StartsWith("Item1")) item.Add<CapsuleCollider2D>();
        else item.Add<CircleCollider2D>();
        // A distractor shows the Block of both boxes while dragged; a scoring item shows only the
        // other box's.
        var blocks = tag.EndsWith("Diff") ? new[] { boxes[0], boxes[1] } : new[] { boxes[tag == "Item1Target" ? 1 : 0] };
        item.Add<ItemsDragAndDrop>("blockSymbol", System.Array.ConvertAll(blocks, b => b.transform.Find("Block").gameObject),
            "isTutorial", tutorial, "caixaDestino", tag == "Item2Target" ? "BoxItem2" : "BoxItem1");
        return item;
    }
}
