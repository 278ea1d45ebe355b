using UnityEngine;
using static GameScenes;
using static Kit;

/// <summary>
/// BlocoA_Sheeps: pair sheep of one kind. Two tutorial sheep of the first kind stand in the scene;
/// the level's sheep come from a prefab, spawned in an area that holds 18 of them 1.75 apart.
/// </summary>
public static class SheepScene
{
    static readonly string[] Tags = { "Sheep1", "Sheep2", "Sheep3" };

    public static void Build()
    {
        Basics();
        Sounds("ovelhasIguais[2]", "ovelhasDiferentes", "destaqueOvelhas", "finishTutorialAudioSource");
        Hud();
        var sprites = new[] { Sprite(Tags[0]), Sprite(Tags[1]), Sprite(Tags[2]) };
        var prefab = Host.Prefab(Sheep("sheepPrefab", 0, 0, "Untagged", null));
        var hands = Obj("tutorialHands");
        Sheep("tutorialSheep[0]", -2, 0, Tags[0], sprites[0]).GetComponent<Sheep>().Set("tutorialMao", Obj("tutorialMao", hands));
        Sheep("tutorialSheep[1]", 2, 0, Tags[0], sprites[0]);
        Obj("SheepLevel").Add<SheepLevel>("sheepPrefab", prefab, "tutorialHands", hands, "sheepTags", Tags, "sheepSprites", sprites,
            "spawnXmin", -8f, "spawnXmax", 8f, "spawnYmin", -4f, "spawnYmax", 4f,
            "introAudio", Audio("introAudio", hands, 2f, true), "tutorialAudio", Audio("tutorialAudio", hands, 2f), "animTutorial", hands.Add<Animator>());
    }

    static GameObject Sheep(string name, float x, float y, string tag, Sprite sprite)
    {
        var sheep = At(name, null, x, y, tag);
        sheep.Add<SpriteRenderer>("sprite", sprite);
        sheep.Add<Animator>();
        sheep.Add<BoxCollider2D>();
        sheep.Add<Sheep>();
        return sheep;
    }
}
