/*
 * Static string lists, each declared as a public static readonly array. readonly only fixes the
 * array reference: code can still overwrite individual elements. All arrays are built once when
 * the type initializes, including those that read their entries from other classes.
 */
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.Player;

public class SelectiveStringTagsContainer
{
    /// <summary>
    /// Eleven mob names, beginning with BaseEnemy.
    /// </summary>
    public static readonly string[] MobNames = new string[]
    {
        "BaseEnemy",
        "RobotSmall", "RobotMedium", "BrokenRobot", "BronzeRobot", "HumanoidRobot", "AngryRobot", "RoboDog", 
        "ManWithShotgun", "Trooper", "Sniper"
    };

    /// <summary>
    /// Thirty-five scene names: InitScene, Menu, the tutorial, main rounds 1 to 24, the boss round,
    /// a challenge scenario, five support rounds and an outdoor location.
    /// </summary>
    public static readonly string[] SceneNames = new string[]
    {
        "InitScene",
        "Menu",
        "RoundMainT1_Tutorial",
        "RoundMainT1_1",
        "RoundMainT1_2",
        "RoundMainT1_3",
        "RoundMainT1_4",
        "RoundMainT1_5",
        "RoundMainT1_6",
        "RoundMainT1_7",
        "RoundMainT1_8",
        "RoundMainT1_9",
        "RoundMainT1_10",
        "RoundMainT1_11",
        "RoundMainT1_12",
        "RoundMainT1_13",
        "RoundMainT1_14",
        "RoundMainT1_15",
        "RoundMainT1_16",
        "RoundMainT1_17",
        "RoundMainT1_18",
        "RoundMainT1_19",
        "RoundMainT1_20",
        "RoundMainT1_21",
        "RoundMainT1_22",
        "RoundMainT1_23",
        "RoundMainT1_24",
        "RoundMainT1_Boss",
        "ChallengeScenario",
        "RoundSupportT1_1",
        "RoundSupportT1_2",
        "RoundSupportT1_3",
        "RoundSupportT1_4",
        "RoundSupportT1_5",
        "OutdoorLocation"
    };

    /// <summary>
    /// Four entries, each pairing a room with Floor or Furniture.
    /// </summary>
    public static readonly string[] DirectionMapNames = new string[]
    {
        "RoomFloor",
        "RoomFurniture",
        "KitchenFloor",
        "KitchenFurniture",
    };

    /// <summary>
    /// Thirty-three slash-separated effect paths grouped by category, with "None" first.
    /// </summary>
    public static readonly string[] VisualEffect = new string[]
    {
        "None",
        "Shot tracer/Bullet/Light", "Shot tracer/Bullet/Ray", "Shot tracer/Bullet/MultipleRays",
        "Muzzle fire/Bullet/Medium", "Muzzle fire/Bullet/Heavy", "Muzzle fire/Bullet/NPCHeavy",
        "Buff/Player/QuadDamage", "Buff/Player/Adrenaline",
        "Hit/Body", "Hit/Sparks", "Hit/Dust",
        "Special/Boss/AOE/Rings",
        "Explosion/Simple/Medium", "Explosion/Impulse", "Explosion/Dust",
        "Death/Robot/Explosion", "Death/Robot/Head explosion", "Death/Humanoid/Head explosion",
        "Damaged/Robot/Sparks","Damaged/Humanoid/Blood",
        "Spawn/Robot/Simple",
        "PickUp/Money/Spawn", "PickUp/Money/SmallDestroy", "PickUp/Money/MiddleDestroy", "PickUp/Money/BigDestroy",
        "PickUp/Money/SmallIndicator", "PickUp/Money/MiddleIndicator", "PickUp/Money/BigIndicator",
        "Test/Tracer", "Test/Muzzle fire", "Test/UI particles", "Test/Explosion"
    };

    /// <summary>
    /// Forty-six slash-separated sound paths; the entries are not grouped by prefix.
    /// </summary>
    public static readonly string[] SoundTypes = new string[]
    {
        "Hit/BulletHit", "Hit/MeeleHit", "Weapon/Recharge", "Weapon/Change",
        "Weapon/ShootM4", "Weapon/ShootPistolSmall", "Weapon/ShootPistolBig", "Weapon/ShootPistAutoSmall",
        "Weapon/ShootPistAutoBig", "Weapon/ShootAuto", "Weapon/ShootBullets", "Weapon/ShootShortgun",
        "Move/Player", "Hit/Player", "Hit/PlayerVocal", "Player/LowHpPulse", "Player/LowHpBreathing", "Player/Dying",
        "Weapon/ShootVector", "UI/ButtonClick", "Music/MenuMusic", "UI/BattaryUse", "UI/LevelStart", "UI/ListSelect",
        "UI/MenuTabSelect", "UI/NoClick", "UI/ScrollbarUpdate", "UI/Upgrade", "UI/YesClick",
        "Item/Grenade", "Item/AmmoBag", "Item/Adrenalin", "Item/HealthPack", "Move/Enemy", "Enemy/Attack", "Enemy/Dying",
        "Enemy/Vocal/Dog", "Enemy/Vocal/Agent", "Enemy/Vocal/Zombie",
        "Enemy/Vocal/Man", "Event/LevelEnd", "Music/Backgound", "SpawnFx/Simple", "PickUp/CollectCoin",
        "PickUp/ThrowCoin", "Enemy/Vocal/Robot"
    };

    /// <summary>
    /// The six entries are read from CameraBehaviourNames when the type initializes, so renaming a
    /// value there changes this list without any edit here.
    /// </summary>
    public static readonly string[] CameraBehaviours = new string[]
    {
        CameraBehaviourNames.HardFollowName,
        CameraBehaviourNames.BasicCameraName,
        CameraBehaviourNames.OrbitCameraName,
        CameraBehaviourNames.ControllableOrbitCameraName,
        CameraBehaviourNames.ThirdPersonCameraName,
        CameraBehaviourNames.HardControllThirdPersonCameraBehaviourName
    };

    /// <summary>
    /// Two entries taken from RigPathway, one for each upper arm.
    /// </summary>
    public static readonly string[] RigPathways = new string[]
{
        RigPathway.UpperArmRight, RigPathway.UpperArmLeft
};

    /// <summary>
    /// Thirteen tutorial targets: nine under Menu/ and four under Game/.
    /// </summary>
    public static readonly string[] TutorialUIElements = new string[]
    {
        "Menu/TakeRoundReward", "Menu/GoToShop", "Menu/BuyWeapon", "Menu/ConfirmRightButton", "Menu/EquipGun",
        "Menu/EquipInFirstSlot", "Menu/BackButton", "Menu/Missions", "Menu/Start",
        "Game/Aim", "Game/Shoot", "Game/ChangeWeapon", "Game/Move"
    };

    /// <summary>
    /// Twenty-seven customization tags under Common/ and Missions/, with "None" first.
    /// </summary>
    public static readonly string[] UICustomizationTags = new string[]
    {
        "None",
        "Common/Text/Description", "Common/Text/Header", "Common/Text/With Background",
        "Common/Buttons/Polyhedron", "Common/Buttons/Plus", "Common/Buttons/Simple/Simple",
        "Common/Buttons/Simple/Emphasized", "Common/Buttons/Simple/Disabled",
        "Common/Buttons/Text/Simple/Simple", "Common/Buttons/Text/Simple/Emphasized",
        "Common/Panels/Main", "Common/Panels/DownPanel", "Common/Panels/TopPanel",
        "Common/Marks/New", "Common/Marks/Sale",
        "Common/Marks/IAPTypeMark_1", "Common/Marks/IAPTypeMark_2", "Common/Marks/IAPTypeMark_3", 
        "Missions/Line Mark/Main/Selected", "Missions/Line Mark/Main/Unselected",
        "Missions/Line Mark/Support/Selected", "Missions/Line Mark/Support/Unselected",
        "Missions/Line Mark/Challenge/Selected", "Missions/Line Mark/Challenge/Unselected",
        "Missions/Line Mark/Boss/Selected", "Missions/Line Mark/Boss/Unselected"
    };
}
