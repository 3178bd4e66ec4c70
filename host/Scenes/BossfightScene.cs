// The "Spinner Boss" scene: the boss fight. The player starts at (0, 4, 0) facing +z (north); the
// Spinner Boss floats at y = 12 and patrols points straight ahead of the start (x = 0, z = 40 to
// 100), so shots fired north meet it. The outside arenas of phases 2, 3 and 4 lie where the boss
// sends the player: around (-200, 0), (0, 200) and (200, 0), each with its minions.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the boss fight scene in one pass: the shared scene objects, then the player with
        /// its camera rig and HUD, then the boss, then the three outside arenas. Player and boss
        /// are linked both ways, through the player's spinnerBoss and the boss's playerBossfight,
        /// so the player must exist before the boss is wired to it. Both kinds of shot come from
        /// ProjectilePrefab, which sets the fields it knows and leaves the rest to Build.Fill.
        /// OutsideArena builds each arena inactive, with two bounded minions that reuse the boss's
        /// shot prefab, so the boss's spinnerProj has to be set before any arena is built.
        /// </summary>
        private static void Bossfight()
        {
            GameJoltObjects();
            PlayerDataManager data = DataManager();
            CursorLayer(data);

            // The player, its camera rig (the game-over camera waits) and its HUD.
            var player = Build.Comp<PlayerBossfight>("Player");
            player.tag = "Player";
            player.transform.position = new Vector3(0, 4, 0);
            player.playerRb = player.gameObject.AddComponent<Rigidbody>();
            // A capsule of height 4 centred on the player at y = 4 spans y = 2 to 6.
            player.gameObject.AddComponent<CapsuleCollider>().height = 4;
            player.playerDataMan = data;
            player.walkSpeed = 10;
            player.runSpeed = 16;
            player.maxStamina = 100;
            player.staminaRate = 10;
            player.health = 100;
            player.defeatedDelay = 2;
            player.canShoot = true;
            var camRig = Build.Comp<PlayerCameraBossfight>("PlayerCamera");
            // The rig starts one unit above the player, at (0, 5, 0).
            camRig.transform.position = player.transform.position + new Vector3(0, 1, 0);
            camRig.playerObject = player.gameObject;
            camRig.playerBossfight = player;
            camRig.lockMouse = true;
            Build.Comp<Camera>("Main Camera", camRig.transform).tag = "MainCamera";
            // Created inactive, so the rig's camera is the only active object tagged MainCamera
            // until the game-over camera is switched on.
            var gameOverCam = Build.Comp<Camera>("GameOverCamera", null, false);
            gameOverCam.tag = "MainCamera";
            gameOverCam.transform.position = new Vector3(0, 5, -10);
            camRig.gameOverCam = gameOverCam.gameObject;
            player.playerCamBossfight = camRig;
            player.cameraTransform = camRig.transform;
            Transform hud = Build.Obj("PlayerHud").transform;
            player.playerHud = hud.gameObject;
            player.healthBar = Slider("PlayerHealthBar", hud, 0, 100);
            player.healthBar.value = 100;
            player.healthText = Build.Text("PlayerHealthText", hud, "100");
            player.staminaBar = Slider("StaminaBar", hud, 0, 100);
            // The player's shot flies at speed 50, faster than the boss's shot at 30.
            player.playerProj = ProjectilePrefab("BsodaShot", 50);
            MobileHud(player);
            var keybinds = Build.Comp<KeybindManager>("KeybindManager");
            keybinds.playerBf = player;
            keybinds.isBfScene = true;
            InputAxes("Turn X", "Forward", "Strafe");

            // The boss: a trigger capsule tagged SpinnerBoss with an agent, its health bar and text.
            var boss = Build.Comp<SpinnerBoss>("The Spinner Boss");
            boss.tag = "SpinnerBoss";
            boss.transform.position = new Vector3(0, 12, 65);
            boss.gameObject.AddComponent<SpriteRenderer>();
            boss.sbBillboard = boss.gameObject.AddComponent<Billboard>();
            boss.sbCollider = boss.gameObject.AddComponent<CapsuleCollider>();
            // As a trigger, the capsule lets shots pass into it instead of bouncing off. Two
            // triggers still report contact because each shot carries a rigidbody.
            boss.sbCollider.isTrigger = true;
            boss.sbCollider.radius = 4;
            // Centred at y = 12, a capsule of height 24 and radius 4 spans y = 0 to 24, so a shot
            // fired north at the player's height, near y = 5, crosses it.
            boss.sbCollider.height = 24;
            boss.sbAgent = boss.gameObject.AddComponent<NavMeshAgent>();
            boss.sbAgent.speed = 10;
            // With an acceleration of 1000, the agent reaches its speed of 10 almost at once
            // between patrol points.
            boss.sbAgent.acceleration = 1000;
            boss.playerBossfight = player;
            player.spinnerBoss = boss;
            boss.health = 100;
            boss.currentPhase = 1;
            boss.shootCooldown = 5;
            Transform bossHud = Build.Obj("BossHud").transform;
            boss.sbHealthBar = Slider("BossHealthBar", bossHud, 0, 100);
            boss.healthText = Build.Text("BossHealthText", bossHud, "");
            boss.dialogueBox = Build.Obj("DialogueBox", null, false);
            boss.dialogueText = Build.Text("DialogueText", boss.dialogueBox.transform, "");
            boss.winScreen = Build.Obj("WinScreen", null, false);
            Label(boss.winScreen, "You beat the Spinner Boss!");
            var winMenuButton = Build.Comp<Button>("WinMenuButton", boss.winScreen.transform);
            winMenuButton.onClick.AddListener(player.QuitLevel);
            Label(winMenuButton.gameObject, "Main Menu");
            boss.movementLoc = Build.Obj("MovementLoc").transform;
            // Points 0-3 are patrolled in phases 1 and 2, points 4-8 from phase 3 on.
            float[] pointZ = { 45, 60, 75, 90, 40, 55, 70, 85, 100 };
            // Each z becomes a point at x = 0 and y = 12, named by its index: index 4 gives
            // MovementPoint4 at (0, 12, 40).
            boss.movementPoints = pointZ.Select((z, i) => { Transform t = Build.Obj("MovementPoint" + i).transform; t.position = new Vector3(0, 12, z); return t; }).ToArray();
            boss.phaseLighting = new[] { Color.white, Color.white, new Color(0.7f, 0.7f, 1f), new Color(0.5f, 0.5f, 0.9f), new Color(0.4f, 0.3f, 0.8f), new Color(0.3f, 0.2f, 0.6f) };
            // Sources: 0 the music (its clip restarts when a phase begins in silence), 1 the effects.
            boss.spinnerBossAudio = new[] { Source("SpinnerBossMusic", false), Source("SpinnerBossEffects", false) };
            boss.spinnerBossAudio[0].clip = Clip("bossTheme", 60);
            boss.spinnerBossClips = new[]
            {
                Clip("bossMusic0", 60), Clip("bsodaShot", 1), Clip("smallSpinner", 1), Clip("mediumSpinner", 1), Clip("bigSpinner", 1),
                Clip("bossDefeated", 6), Clip("playerDefeated", 2), Clip("bossMusic1", 60), Clip("bossMusic2", 60), Clip("bossMusic3", 60), Clip("bossMusic4", 60),
            };
            // This must be set before the arenas below are built, because their minions copy this
            // prefab reference.
            boss.spinnerProj = ProjectilePrefab("SpinnerShot", 30);

            // The outside arenas, where the minions roam and shoot until their time is up.
            Vector3[] arenas = { new Vector3(-200, 4, 0), new Vector3(0, 4, 200), new Vector3(200, 4, 0) };
            // Index i names the arena after phase i + 2: i = 0 gives OutsideArena2, centred at
            // (-200, 4, 0).
            boss.outsideArenaObjects = arenas.Select((centre, i) => OutsideArena("OutsideArena" + (i + 2), centre, boss, player)).ToArray();
        }

        /// <summary>A shot: a trigger sphere with a rigidbody, and its sprite child (the spinner sizes shrink it from 13).</summary>
        private static GameObject ProjectilePrefab(string name, float speed)
        {
            var shot = Build.Comp<BossfightProjectile>(name);
            shot.projectileRb = shot.gameObject.AddComponent<Rigidbody>();
            shot.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            shot.speed = speed;
            shot.lifeSpan = 5;
            shot.projectileTf = Build.Obj("Sprite", shot.transform).transform;
            shot.projectileTf.localScale = new Vector3(13, 13, 1);
            shot.projectileSr = shot.projectileTf.gameObject.AddComponent<SpriteRenderer>();
            shot.projectileBb = shot.projectileTf.gameObject.AddComponent<Billboard>();
            shot.rotationFloats = new float[3];
            // This runs after the explicit assignments, so it fills only fields that are still
            // null. Any engine-typed array left null gets three placeholders.
            Build.Fill(shot, 3);
            return EngineLoop.MakePrefab(shot.gameObject);
        }

        private static GameObject OutsideArena(string name, Vector3 centre, SpinnerBoss boss, PlayerBossfight player)
        {
            // The arena is built inactive, so its minions stay inactive with it until the arena is
            // switched on.
            GameObject arena = Build.Obj(name, null, false);
            for (int i = 0; i < 2; i++)
            {
                var minion = Build.Comp<SpinnerBossMinion>("SpinnerBossMinion" + i, arena.transform);
                // The two minions stand 20 apart, 15 north of the centre. For the arena at (-200,
                // 4, 0) they start at (-210, 4, 15) and (-190, 4, 15).
                minion.transform.position = centre + new Vector3(i == 0 ? -10 : 10, 0, 15);
                minion.sbmRb = minion.gameObject.AddComponent<Rigidbody>();
                minion.gameObject.AddComponent<SphereCollider>().isTrigger = true;
                // The bounds form a 50 by 50 square around the centre: x = -225 to -175 and z =
                // -25 to 25 for the western arena.
                minion.minX = centre.x - 25;
                minion.maxX = centre.x + 25;
                minion.minZ = centre.z - 25;
                minion.maxZ = centre.z + 25;
                minion.speed = 8;
                minion.activeTime = 10;
                // Only the first minion of each arena shoots.
                minion.shootingMinion = i == 0;
                minion.shootCooldown = 2;
                minion.sbmProjectile = boss.spinnerProj;
                minion.spinnerBoss = boss;
                minion.playerBossfight = player;
            }
            return arena;
        }
    }
}
