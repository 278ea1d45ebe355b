using UnityEngine;

/// <summary>The scene builders, one for each scene name that the scripts load.</summary>
public static class Scenes
{
    public static void RegisterAll()
    {
        Host.Register("MenuScene", MenuScene.Build);
    }
}
