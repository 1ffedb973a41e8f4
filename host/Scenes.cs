// The scenes the host builds in place of the Unity editor's: the first scene, whose AssetPreloader loads main_menu,
// and main_menu itself; the prefabs the code loads are registered under their Resources paths.
using UnityEngine;

public static class Scenes
{
	public const string First = "preloader";

	public static void Register()
	{
		Engine.RegisterScene(First, () => Build.Add<AssetPreloader>(Build.Obj("AssetPreloader")));
		var gameplay = GamePrefabs.Register();
		Engine.RegisterScene("main_menu", () => MenuScene.Build(gameplay));
	}
}
