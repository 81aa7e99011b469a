/*
 * Builds the GamePlay scene in three parts: a camera rig with the main camera as a child, a HUD
 * canvas holding the player UI and crosshair, and the player object with its colliders, sounds,
 * two skeleton visuals and weapon effects. Components are linked by passing field values to
 * Build.Add and Build.Set. Steps that read fields filled elsewhere, or that switch objects off,
 * are wrapped in Build.Then. Visual and Casing build the visuals and casing prefabs that the
 * player refers to.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "GamePlay" scene loaded with every map: the player, the game camera and the HUD.
/// </summary>
public static class GamePlayScene
{
    public static void Make()
    {
        var rig = Build.Obj("GameCamera");
        var gameCamera = Build.Share(Build.Add<GameCameraOld>(rig, "cameraAreaLayer", Build.Layers("CameraArea"), "state", GameCameraOld.State.Idle));
        var camObj = Build.Obj("MainCamera", rig.transform, tag: "MainCamera");
        // The camera sits 10 units back on z from the rig, so the scene at z 0 lies in front of
        // it.
        camObj.transform.localPosition = new Vector3(0, 0, -10);
        Build.Set(gameCamera, "cam", Build.Add<Camera>(camObj));
        Build.Share(Build.Add<ScreenEffect>(camObj));

        var hud = Build.UI("HUD");
        Build.Add<Canvas>(hud);
        var playerUI = Build.Share(Build.Add<PlayerUI>(Build.Obj("playerUI", hud.transform)));
        foreach (var level in new[] { "main", "secondary", "special" })
        {
            var mark = Build.Obj(level + "WeaponMark", playerUI.transform);
            var group = Build.Add<CanvasGroup>(mark);
            // The field names come from the level: main gives mainWeaponMark and mainWeaponGroup,
            // while secondary gives secondaryWeaponMark but secondWeaponGroup.
            Build.Set(playerUI, level + "WeaponMark", mark.transform, (level == "secondary" ? "second" : level) + "WeaponGroup", group);
        }
        Build.Then(() =>
        {
            // pickupDisplay and messageDisplay are read inside the Build.Then callback, not at the
            // moment Make runs.
            Build.Set(playerUI.pickupDisplay, "yOffset", 20f);
            Build.Set(playerUI.messageDisplay, "yOffset", 20f);
        });
        Build.Share(Build.Add<Crosshair>(Build.Obj("crosshair", hud.transform)));

        var go = Build.Obj("Player", layer: "Default", tag: "Player");
        // A size of 0.5 by 1.8 with a y offset of 0.9 puts the box from y 0 to 1.8, so the
        // object's position is at its bottom edge. The hit collider below uses the same box.
        Build.Add<BoxCollider2D>(go, "size", new Vector2(0.5f, 1.8f), "offset", new Vector2(0, 0.9f), "isTrigger", true);
        Build.Add<Rigidbody2D>(go, "bodyType", RigidbodyType2D.Kinematic);
        var setting = GameAssets.Get<PlayerSettingSO>("PlayerSetting");
        Build.Share(Build.Add<AudioLibrary>(go, "sounds", Build.Sounds(AudioType.NoOverlaps,
            "killed", "injured", "injection", "heartbeat", "roll", "noBullet", "combat", "switchWeapon", "flashlight",
            "pickup", "toilet", "eat", "changeCloth", "shower", "jumpUp", "jumpDown", "combatStep", "homeStep")));
        var player = Build.Share(Build.Add<Player>(go, "playerSetting", setting, "hitLayer", Build.Layers("Monster", "Terrain"),
            "bodyFluidMedicineSO", GameAssets.Get<MedicineSO>("Medicine0"), "worldWeaponTemplate", MapScenes.WeaponTemplate()));
        // PlayerController gets the same PlayerSettingSO as Player and the same BoxCollider2D that
        // CharacterCollision gets.
        var controller = Build.Share(Build.Add<PlayerController>(go, "setting", setting, "boxCollider", go.GetComponent<BoxCollider2D>(), "faceDir", 1));
        Build.Add<CharacterCollision>(go, "terrainLayer", Build.Layers("Terrain", "Platform"), "horizontalRayCount", 4, "verticalRayCount", 3,
            "boxCollider", go.GetComponent<BoxCollider2D>());

        var hitCollider = Build.Obj("hitCollider", go.transform, layer: "Player");
        // The hit area, 2.4 by 1.6 with offset 0.8, spans x from -1.2 to 1.2 and y from 0 to 1.6.
        // It is on the Effect layer, while the hit collider is on the Player layer.
        var hitArea = Build.Obj("hitArea", go.transform, layer: "Effect");
        Build.Set(player,
            "hitCollider", Build.Add<BoxCollider2D>(hitCollider, "size", new Vector2(0.5f, 1.8f), "offset", new Vector2(0, 0.9f), "isTrigger", true),
            "hitArea", Build.Add<BoxCollider2D>(hitArea, "size", new Vector2(2.4f, 1.6f), "offset", new Vector2(0, 0.8f), "isTrigger", true));

        // These strings are passed unchanged as the skeleton's boneNames.
        var combat = Visual(go, "combatVisual", "PlayerCombat",
            "body11@0,1.3", "target@1,1.3", "gun:body11@0.5,0>target", "gun2:body11@0.2,0",
            "gun3:body11@0.5,0>target", "gun4:body11@0.5,0>target", "gun5:body11@0.5,0>target",
            "gun6:body11@0.5,0>target", "gun7:body11@0.5,0>target", "gun8:body11@0.5,0>target");
        Build.Add<CombatAnimationEvents>(combat.gameObject);
        var home = Visual(go, "homeVisual", "PlayerHome");
        Build.Add<HomeAnimationEvents>(home.gameObject);
        // Player and PlayerController both receive the same two animators and the same two
        // skeletons.
        foreach (var c in new Component[] { player, controller })
        {
            Build.Set(c, "combatAnimator", combat.GetComponent<Animator>(), "homeAnimator", home.GetComponent<Animator>(),
                "combatSM", combat, "homeSM", home);
        }
        Build.Set(player, "combatVisualRnder", combat.GetComponent<MeshRenderer>(), "homeVisualRnder", home.GetComponent<MeshRenderer>());
        // Each casing prefab is built by its own Casing call, so the three bullet fields hold
        // distinct prefabs.
        var fx = Build.Share(Build.Add<PlayerWeaponFX>(Build.Obj("weaponFx", go.transform), "combatSM", combat,
            "stgBulletPrefab", Casing("stgBullet"), "sgBulletPrefab", Casing("sgBullet"), "pistolBulletPrefab", Casing("pistolBullet")));
        var flashlight = Build.Share(Build.Add<Flashlight>(Build.Obj("flashlight")));
        // The lights and muzzles start off, as the game's code holds them until it turns them on.
        Build.Then(() =>
        {
            foreach (var light in new[] { "light", "headLight" }) ((Light)Build.Get(flashlight, light)).gameObject.SetActive(false);
            foreach (var muzzle in new[] { "pistolMuzzle", "stgMuzzle", "sgMuzzle", "mgMuzzle" }) ((GameObject)Build.Get(fx, muzzle)).SetActive(false);
        });
    }

    /// <summary>
    /// One of the player's two looks: a skeleton with the bones the game looks up, its renderer
    /// and its animator.
    /// </summary>
    private static SkeletonMecanim Visual(GameObject player, string name, string controller, params string[] bones)
    {
        var go = Build.Obj(name, player.transform);
        Build.Add<MeshRenderer>(go);
        Build.Add<Animator>(go, "runtimeAnimatorController", GameAssets.Get<RuntimeAnimatorController>(controller));
        return Build.Add<SkeletonMecanim>(go, "boneNames", bones);
    }

    /// <summary>
    /// A shell casing prefab: a small falling body that lands on the terrain.
    /// </summary>
    private static Bullet Casing(string name)
    {
        // MakeAsset receives the build as a callback, and its result is returned as the prefab.
        return StandIn.MakeAsset(() =>
        {
            var go = Build.Obj(name, layer: "Effect");
            Build.Obj("visual", go.transform);
            // The casing's collider is a 0.05 square, and its Rigidbody2D keeps its default
            // settings, unlike the player's kinematic body.
            Build.Add<BoxCollider2D>(go, "size", new Vector2(0.05f, 0.05f));
            Build.Add<Rigidbody2D>(go);
            var sounds = Build.Add<SyncPositionAudioLibrary>(go, "sounds", Build.Sounds(AudioType.OneShot, "hitGround"));
            return Build.Add<Bullet>(go, "terrainLayer", Build.Layers("Terrain"), "audioLibrary", sounds);
        });
    }
}
