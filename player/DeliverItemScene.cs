using UnityEngine;
using UnityEngine.SceneManagement;
using static GameScenes;
using static Kit;

/// <summary>
/// BlocoA_FeedingAnimals and BlocoB_Tools: deliver the asked item to the animal (or the worker),
/// the level's object. One item a tag; the fourth shows from level 2 on, the fifth at level 3.
/// </summary>
public static class DeliverItemScene
{
    public static void Build()
    {
        bool tools = SceneManager.GetActiveScene().name == "BlocoB_Tools";
        var tags = tools ? new[] { "Wood", "Metal", "Saw", "Brush", "Key" } : new[] { "Vegetable", "Meat", "Fish", "Seed", "Milk" };
        Basics();
        Sounds("tutorialAudios[4]", "finishTutorialAudioSource", "correctAnswerAudio[2]", "wrongAnswerAudio[2]", "askedObjectAudio[4]");
        Hud();
        var level = At("DeliverItemLevel", null, 0, 3);
        var objects = Obj("objects");
        var items = new GameObject[tags.Length];
        for (int i = 0; i < tags.Length; i++)
        {
            items[i] = At(tags[i], objects, -6 + 3 * i, -4, tags[i]);
            items[i].Add<BoxCollider2D>();
            items[i].Add<Drag>();
        }
        var hands = Obj("tutorialHands");
        var deliver = level.Add<DeliverItemLevel>("tutorialMode", tools ? 2 : 1, "askWithAudio", tools, "tags", tags, "objects", objects,
            "tutorialHands", hands, "appearOnlyAtLevel2", new[] { items[3] }, "appearOnlyAtLevel3", new[] { items[4] },
            "tutorialAnim", hands.Add<Animator>(), "introAudio", Audio("introAudio", hands, 2f, true));
        foreach (var item in items) item.Add<DeliverItem>("target", deliver);
        level.Add<Animator>();
        if (!tools) level.Add<FeedingAnimalsAnimationManager>();
    }
}
