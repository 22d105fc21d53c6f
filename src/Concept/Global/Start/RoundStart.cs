/*
 * Builds the round scene through a SceneBuilder: a Round object carrying the input, inventory,
 * pickup, game status and path managers, a player with a muzzle child, a game camera and a UI
 * camera under a CameraManager that follows the player, a location made of boxes, and the game UI.
 * Components are set up in the callbacks passed to builder.Add, and private fields are filled by
 * name through SceneBuilder.Set, so those strings must match the target classes' field names. Only
 * boxes put on ObstacleLayer fall inside the mask given to PathManager.
 */
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.GameStatus;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Path;
using Brarorix.Concept.Round.PickUp;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.UIMark;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the round scene: player, input, inventory, camera, game UI, path map, pickups, marks.
    /// </summary>
    public static class RoundStart
    {
        /// <summary>
        /// The layer of the location's obstacles, which block the path map's sectors.
        /// </summary>
        public const int ObstacleLayer = 8;

        /// <summary>
        /// The location: a 20 by 20 floor around the origin, in 2-unit sectors.
        /// </summary>
        public static readonly Vector3 LocationOrigin = new Vector3(-10f, 0f, -10f);
        /// <summary>
        /// Places the player at z -6, on the near side of the wall that stands at z 1.
        /// </summary>
        public static readonly Vector3 PlayerPosition = new Vector3(0f, 0f, -6f);

        public static void BuildRound(SceneBuilder builder, string sceneName)
        {
            var round = builder.Object("Round");
            builder.Add<InputManager>(round);
            builder.Add<InventoryManager>(round);
            builder.Add<PickUpManager>(round);
            builder.Add<GameStatusManager>(round);
            builder.Add<PathManager>(round, path =>
            {
                path.Origin = LocationOrigin;
                // Shifting 1 by 8 gives 256, a mask with only the obstacle layer's bit set, so the
                // floor on layer 0 never blocks a sector.
                path.ObstaclesMask = 1 << ObstacleLayer;
            });

            var player = builder.Object("Player");
            player.transform.position = PlayerPosition;
            var muzzle = builder.Object("Muzzle", player.transform);
            // Offset from the player's pivot, in the player's local space.
            muzzle.transform.localPosition = new Vector3(0.3f, 1.4f, 0.5f);
            builder.Add<PlayerManager>(player, manager => SceneBuilder.Set(manager, "muzzle", muzzle.transform));

            var gameCamera = builder.Object("MainCamera");
            gameCamera.tag = "MainCamera";
            var uiCamera = builder.Object("UICamera");
            builder.Add<CameraManager>(gameCamera, manager =>
            {
                // Both Camera components are created and assigned before SetMode and
                // SetFollowTarget are called in the same callback.
                SceneBuilder.Set(manager, "gameCamera", builder.Add<UnityEngine.Camera>(gameCamera));
                SceneBuilder.Set(manager, "uiCamera", builder.Add<UnityEngine.Camera>(uiCamera));
                manager.SetMode(CameraBehaviourNames.HardControllThirdPersonCameraBehaviourName);
                manager.SetFollowTarget(player.transform);
            });

            var location = builder.Object("Location").transform;
            // A 0.2-thick slab centred at y -0.1, so its top face lies at y 0; its 20 by 20 size
            // matches LocationOrigin, since 0 - 20/2 = -10 on x and z.
            Box(builder, location, "Floor", new Vector3(0f, -0.1f, 0f), new Vector3(20f, 0.2f, 20f), 0);
            // Wall and Crate sit on ObstacleLayer, so the path mask includes them.
            Box(builder, location, "Wall", new Vector3(0f, 1f, 1f), new Vector3(4f, 2f, 1f), ObstacleLayer);
            Box(builder, location, "Crate", new Vector3(-5f, 1f, -2f), new Vector3(2f, 2f, 2f), ObstacleLayer);

            BuildGameUI(builder);
        }

        /// <summary>
        /// Each box is parented under the location first and then given a world position; size goes
        /// to the BoxCollider, not to the transform's scale.
        /// </summary>
        private static void Box(SceneBuilder builder, Transform location, string name, Vector3 position, Vector3 size, int layer)
        {
            var box = builder.Object(name, location);
            box.layer = layer;
            box.transform.position = position;
            builder.Add<BoxCollider>(box, collider => collider.size = size);
            builder.Add<MeshRenderer>(box);
        }

        private static void BuildGameUI(SceneBuilder builder)
        {
            var ui = builder.Object("GameUI", null, true, true).transform;
            var blood = builder.Object("Blood", ui, false, true);
            builder.Add<Image>(blood);
            builder.Add<Text>(blood, text => text.text = "Blood");
            var bossHP = builder.Object("BossHP", ui, false, true);
            // The crosshair text is created inside the callback, while the blood and boss HP
            // objects are made beforehand and handed in.
            builder.Add<GameUIController>(ui.gameObject, controller =>
            {
                controller.CrosshairText = builder.Add<Text>(builder.Object("Crosshair", ui, true, true), text => text.text = "+");
                controller.Blood = blood;
                controller.BossHPDisplay = bossHP;
                controller.BossHPText = builder.Add<Text>(bossHP);
                controller.BossHPBar = builder.Add<Image>(bossHP);
            });

            // The cast needs the prefab's transform to be a RectTransform, or it throws
            // InvalidCastException.
            var markPrefab = builder.Prefab("Mark", true);
            builder.Add<Text>(markPrefab);
            builder.Add<UIMarkManager>(builder.Object("Marks", ui, true, true),
                manager => manager.MarkPrefab = (RectTransform) markPrefab.transform);
        }
    }
}
