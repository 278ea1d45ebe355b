using UnityEngine;
using static GameScenes;
using static Kit;

/// <summary>
/// BlocoB_MouseGame, BlocoB_ChickenGame and BlocoB_SnakeGame: tap the target when it shows. Three
/// enemies, the tutorial enemy and the two of the test tutorial (level 4); and a circle to drag
/// onto its target.
/// </summary>
public static class CatchScene
{
    public static void Build()
    {
        Basics();
        Sounds("tutorialB1Audio", "tutorialTestB1Audio", "finishTutorialB1Audio");
        // The same bar goes to HUDController as progressBar and to GameController as
        // l1ProgressBar, so both drive one bar.
        var bar = ProgressBar("l1ProgressBar", null);
        Obj("HUDController").Add<HUDController>("progressBar", bar);
        Obj("GameController").Add<GameController>("l1ProgressBar", bar);

        var enemies = new[] { Enemy("enemies[0]", -5, 0, "Enemy1", false), Enemy("enemies[1]", 0, 0, "Enemy2", false), Enemy("enemies[2]", 5, 0, "Enemy3", false) };
        // Only the tutorial enemy is built active; the three enemies and both test enemies start
        // inactive. TuturialTestEnemy2 alone keeps the Untagged tag.
        Obj("MouseSpawner").Add<MouseSpawner>("nextSpawnTime", 0f, "spawnTimeGap", 10f, "pauseTime", 0f, "spawnMax", 3, "enemies", enemies,
            "tutorialEnemy", Enemy("tutorialEnemy", 0, -3, "EnemyTutorial", true),
            "TuturialTestEnemy1", Enemy("TuturialTestEnemy1", -3, -3, "EnemyTutorial1", false),
            "TuturialTestEnemy2", Enemy("TuturialTestEnemy2", 3, -3, "Untagged", false));
        Obj("TapDetector").Add<TapDetector>();

        var ui = Obj("UIController").Add<UIController>("activeDeactiveButtonText", Text("activeDeactiveButtonText", null), "logButtons", new GameObject[0],
            "speechGameImage", Obj("speechGameImage", null, false), "panelPauseMenu", Obj("panelPauseMenu", null, false), "panelGame", Obj("panelGame"));
        var finish = Obj("finishGamePanel", null, false);
        ui.Set("finishGamePanel", finish).Set("textLevel", Text("textLevel", finish)).Set("endPanelCoinText", Text("endPanelCoinText", finish))
            .Set("objectsToHide", new[] { Obj("objectsToHide[0]", ui.panelGame) });

        // DropTrigger's box collider is not a trigger but CircleTarget's is, and Host sends
        // OnTriggerEnter2D only when at least one collider of a pair is a trigger.
        var circle = At("DropTrigger", null, -7, 4);
        circle.Add<BoxCollider2D>();
        circle.Add<Drag>();
        circle.Add<DropTrigger>();
        At("CircleTarget", null, 7, 4, "CircleTarget").Add<CircleCollider2D>("isTrigger", true);
    }

    static GameObject Enemy(string name, float x, float y, string tag, bool active)
    {
        var enemy = At(name, null, x, y, tag);
        enemy.SetActive(active);
        enemy.Add<BoxCollider2D>("size", new Vector2(2, 2));
        enemy.Add<Enemy>("spriteMouse", Obj("Mouse", enemy), "spriteCage", Obj("spriteCage", enemy, false), "animation", Obj("animation", enemy, false),
            "corretAudio", Audio("corretAudio", enemy), "correctionAudio", Audio("correctionAudio", enemy),
            "commandAudio", Audio("commandAudio", enemy, 1.5f, true), "wrongAnswer", Audio("wrongAnswer", enemy));
        // Switched off only after the Enemy component has taken them, so its fields still hold
        // both sources while they start inactive.
        enemy.transform.Find("commandAudio").gameObject.SetActive(false);
        enemy.transform.Find("wrongAnswer").gameObject.SetActive(false);
        return enemy;
    }
}
