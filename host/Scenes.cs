// The scenes the host builds in place of the Unity editor's: the first scene, whose FpsInitializer sets the frame rate
// and whose InitialSceneLoader loads the splash, whose SplashUIHelper loads the preloader, whose AssetPreloader loads
// main_menu, whose UIAssembler adds the in-game scene; the prefabs the code loads are registered under their Resources paths.
using UnityEngine;

public static class Scenes
{
	public const string First = "initial";

	public static void Register()
	{
		Engine.RegisterScene(First, () =>
		{
			Build.Add<InitialSceneLoader>(Build.Obj("InitialSceneLoader"), new { sceneToLoad = "splash" });
			var fps = Build.Obj("FpsInitializer");
			Build.Add<FpsInitializer>(fps, new { fps = 60, hudGuiText = Build.Add<GUIText>(fps), hudFPS = Build.Add<HUDFPS>(fps) });
		});
		Engine.RegisterScene("splash", () =>
		{
			var splash = Build.Obj("Splash");
			Build.Add<SplashUIHelper>(splash, new { uiWhiteout = Build.Add<UITexture>(Build.Obj("Whiteout", splash)), splashObjects = new[] { Build.Obj("Logo", splash) },
				nextScene = "preloader", delayPerSplash = 0.4f, whiteInOutDelay = 0.2f, delayBeforeDisplaySplash = 0.2f });
		});
		Engine.RegisterScene("preloader", () => Build.Add<AssetPreloader>(Build.Obj("AssetPreloader")));
		var gameplay = GamePrefabs.Register();
		Engine.RegisterScene("main_menu", () => MenuScene.Build(gameplay));
		Engine.RegisterScene(UIAssembler.SCENE_IN_GAME, MenuScene.BuildInGame);
	}
}
