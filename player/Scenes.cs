/*
 * Registers with Host the builder for each scene name the scripts load, with several names sharing
 * one builder. It must run before Host.LoadScene, which builds an empty scene for any name that
 * has no builder.
 */
using UnityEngine;

/// <summary>The scene builders, one for each scene name that the scripts load.</summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Host.Register("MenuScene", MenuScene.Build);
        foreach (var name in new[] { "BlocoA_BootsAndShovels2", "BlocoA_Flowers2", "BlocoA_Animals2" }) Host.Register(name, DropOnBoxScene.Build);
        Host.Register("BlocoA_Sheeps", SheepScene.Build);
        Host.Register("BlocoA_FeedingAnimals", DeliverItemScene.Build);
        Host.Register("BlocoB_Tools", DeliverItemScene.Build);
        foreach (var name in new[] { "BlocoB_MouseGame", "BlocoB_ChickenGame", "BlocoB_SnakeGame" }) Host.Register(name, CatchScene.Build);
        foreach (var name in new[] { "BlocoA_BootsAndShovels", "BlocoA_Flowers", "BlocoA_Animals" }) Host.Register(name, L1Scene.Build);
    }
}
