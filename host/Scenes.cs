/*
 * Builds every scene in code and registers each builder under its build index: 0 the splash, 1 to
 * 12 the levels, 13 the main menu and 14 the level selection. Level builds the canvas, sounds,
 * farmer, tractor, water, shop and field each level shares, then adds the task chosen by
 * (buildIndex - 1) % 6. The helpers make named objects, put trigger or solid boxes on them and
 * chain by returning their owner. Engine.Prefab takes the shop's vehicles and the environment back
 * out of the scene, so they serve only as templates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, with the game's scripts on them and their fields set, where
/// Unity would load them from its scene files. The yard: the farmer at (0, 0), the tractor at (10, 0)
/// facing +z with its door on the -x side, the implement behind it at (10, -10), the shop at (-10, 0),
/// the water at (0, -30) and the field from z 40 to 440 between x -10 and 30.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indexed by the task kind 0 to 5 that Level works out, so each level shows the objective of
    /// its task.
    /// </summary>
    static readonly string[] objectives = { "Plough the field", "Water the field", "Seed the field", "Spray the field", "Harvest the crop", "Sell the crop at the market" };

    public static void Register()
    {
        Engine.Register(0, "Splash", () => New("SplashScreen").AddComponent<SplashScreen>());
        for (int level = 1; level <= 12; level++)
        {
            // A copy of the loop variable for each pass. Without it every lambda would share the
            // one variable and build level 13 once the loop ends.
            int buildIndex = level;
            Engine.Register(level, "Level" + level, () => Level(buildIndex));
        }
        Engine.Register(13, "Main Menu", Menu);
        Engine.Register(14, "LevelSelection", Selection);
    }

    /// <summary>
    /// The parent is set before the position, so x and z are local to the parent. y is always 0.
    /// </summary>
    static GameObject New(string name, float x = 0, float z = 0, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, 0, z);
        made.SetActive(active);
        return made;
    }

    /// <summary>A box standing on the ground at its object's position.</summary>
    static GameObject Box(GameObject owner, float width, float height, float length, bool trigger)
    {
        var box = owner.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, length);
        // The centre is raised by half the height, so the box's bottom sits at the object's y. A
        // height of 4 gives a centre of 2 and a box from 0 to 4.
        box.center = new Vector3(0, height / 2, 0);
        box.isTrigger = trigger;
        return owner;
    }

    /// <summary>
    /// The solid 2-high box goes on a child named with "Body", so the owner itself has no collider
    /// and collisions reach it through that child.
    /// </summary>
    static GameObject Body(GameObject owner, float width, float length)
    {
        Box(New(owner.name + "Body", parent: owner), width, 2, length, false);
        return owner;
    }

    static Image Bar(string name) => New(name).AddComponent<Image>();

    static void Menu()
    {
        New("MainMenu").AddComponent<MainMenu>();
        New("RemoveAds").AddComponent<BuyAdsButton>();
        New("GameManager").AddComponent<GameManager>();
    }

    static void Selection()
    {
        var menu = New("LevelSelection").AddComponent<LevelsSceneScript>();
        // Twelve buttons, Level1 to Level12, in that order; each starts not interactable.
        menu.levels = Enumerable.Range(1, 12).Select(level => New("Level" + level)).ToArray();
        foreach (var button in menu.levels)
            button.AddComponent<Button>().interactable = false;
        menu.Loading = New("Loading", active: false);
        New("ButtonSound").AddComponent<AudioSource>();
        New("Tribech", tag: "Tribech").AddComponent<AdsCallingScript>();
    }

    static void Level(int buildIndex)
    {
        // Levels 1 and 7 give kind 0, ploughing, and levels 6 and 12 give kind 5, the market.
        int kind = (buildIndex - 1) % 6;
        // The "Canvas" tag is how VehicleDoor finds this UIScript in its Start.
        var ui = New("Canvas", tag: "Canvas").AddComponent<UIScript>();
        ui.Particles = New("Particles", active: false);
        ui.DayTimeText = New("DayTimeText").AddComponent<Text>();
        ui.timeText = New("TimeText").AddComponent<Text>();
        ui.attach = new Sprite("attach");
        ui.detach = new Sprite("detach");
        ui.btn_pause = New("Btn_Pause");
        ui.dia_pause = New("Dia_Pause", active: false);
        ui.dia_success = New("Dia_Success", active: false);
        ui.dia_failed = New("Dia_Failed", active: false);
        ui.fadePanel = New("FadePanel", active: false);
        ui.infoDia = New("InfoDia");
        New("InfoText", parent: ui.infoDia).AddComponent<Text>();
        ui.doorButton = New("DoorButton");
        ui.pickButton = New("PickButton");
        // The pick button starts with the attach sprite.
        ui.pickButton.AddComponent<Image>().sprite = ui.attach;
        ui.animButtons = New("LiftButtons");
        ui.loadingScreenBG = New("LoadingScreen");
        New("GamePlay").AddComponent<AudioSource>().Play();
        New("CompleteSound").AddComponent<AudioSource>().enabled = false;
        New("Tribech", tag: "Tribech").AddComponent<AdsCallingScript>();
        New("PersonControls", tag: "PersonControls");
        var objective = New("ObjectiveText");
        objective.AddComponent<Text>().text = objectives[kind];
        objective.AddComponent<ObjectiveTextTyper>();
        New("CloseButton").AddComponent<HideObject>();
        // The environment is built and then taken out of the scene, so the loader gets only a
        // template.
        New("EnvironmentLoader").AddComponent<EnviornmnetLoader>().environment = Engine.Prefab(New("Environment"));

        // The farmer's collider is on FarmerBody. VehicleDoor therefore checks the root's tag,
        // which is "Farmer".
        Body(New("Farmer", tag: "Farmer"), 1, 1);
        Tractor();
        Box(New("Water", 0, -30), 10, 4, 10, true).AddComponent<Water>();
        var shop = Box(New("Shop", -10, 0), 4, 4, 4, true).AddComponent<Shop>();
        shop.shopCanvas = New("ShopCanvas");
        shop.shopPanel = New("ShopPanel", parent: shop.shopCanvas);
        shop.okDia = New("OkDia", parent: shop.shopCanvas);
        shop.okText = New("OkText", parent: shop.okDia).AddComponent<Text>();
        // Tractor() here builds a second tractor at (10, 0), but Prefab takes it out of the scene
        // at once, so only the first tractor stays in play.
        shop.tracter = Engine.Prefab(Tractor());
        shop.harvester = Engine.Prefab(Harvester());
        shop.tracterInsPos = New("TractorPlace", -20, 10).transform;
        shop.harvesterinsPos = New("HarvesterPlace", -30, 10).transform;

        // Centred at z 240 with a length of 400, the trigger runs from z 40 to 440.
        var field = Box(New("Field", 10, 240), 40, 4, 400, true);
        field.AddComponent<AudioSource>();
        var sounds = field.AddComponent<SoundsEffect>();
        // Each particle object starts inactive.
        sounds.WheatParticles = New("WheatParticles", active: false);
        sounds.PloughParticles = New("PloughParticles", active: false);
        sounds.WateringParticles = New("WateringParticles", active: false);
        sounds.SprayParticles = New("SprayParticles", active: false);
        sounds.SeedParticles = New("SeedParticles", active: false);
        if (kind == 0)
        {
            var plough = Implement("Plough", "Plough", 10);
            Box(New("PloughBlade", parent: plough), 2, 1, 2, false);
            // The gate's box, centred at z 38 and 2 long, covers z 37 to 39, just short of the
            // field's start at 40.
            Box(New("FieldGate", 10, 38), 40, 4, 2, true).AddComponent<CheckRequirmentsForPlogh>().leftBehind = 1;
            // Three pieces of the field to plough, at z 50, 60 and 70 inside the field.
            foreach (var z in new[] { 50, 60, 70 })
                Box(New("Piece", 10, z, "Piece"), 2, 2, 2, true).AddComponent<PloughPiece>();
        }
        else if (kind == 1)
        {
            // The tag "Wartner" is given as it stands.
            Implement("WaterTank", "Wartner", 10);
            field.AddComponent<CheckRequirmentsForWater>().sprayerImage = Bar("FieldBar");
        }
        else if (kind == 2 || kind == 3)
        {
            Implement("Sprayer", "Sprayer", 10);
            Implement("Seeder", "Seeder", 20);
            field.AddComponent<CheckRequirmentsForSpray>().sprayerImage = Bar("FieldBar");
        }
        else if (kind == 4)
        {
            // Vehicle builds the harvester at (10, 0), the tractor's spot, so it is moved 20 ahead
            // in +z.
            Harvester().transform.position = new Vector3(10, 0, 20);
            foreach (var z in new[] { 50, 60, 70 })
                Box(New("Wheat", 10, z, "Wheat"), 2, 2, 2, true).AddComponent<WheatPlant>();
            field.AddComponent<HarvestingWheat>();
        }
        else
        {
            // Kind 5 gets a parking bay at (30, 20) that takes objects tagged "Vehicle", with its
            // own fill bar.
            var bay = Box(New("Bay", 30, 20), 4, 4, 6, true).AddComponent<ParkHere>();
            bay.whatTag = "Vehicle";
            bay.parkImage = Bar("BayBar");
            bay.parkImage.fillAmount = 0;   // as set in the scene: ParkHere does not empty it
        }
    }

    static GameObject Vehicle(string name)
    {
        // Both vehicles start at (10, 0), tagged "Vehicle", with a 2 by 4 solid body.
        var vehicle = Body(New(name, 10, 0, "Vehicle"), 2, 4);
        vehicle.AddComponent<RCC_CarControllerV3>();
        vehicle.AddComponent<RCC_EnterExitCar>();
        // The door trigger sits 2 to the vehicle's -x side. When the farmer's body enters it,
        // VehicleDoor offers the door button.
        Box(New(name + "Door", -2, 0, parent: vehicle), 1, 2, 2, true).AddComponent<VehicleDoor>();
        return vehicle;
    }

    /// <summary>The picker looks 2 back from 3 behind the tractor; the mount points are 3.5 behind it.</summary>
    static GameObject Tractor()
    {
        var tractor = Vehicle("Tractor");
        var picker = tractor.AddComponent<BackSideMachinePicker>();
        // The picker starts disabled.
        picker.enabled = false;
        picker.offset = new Vector3(0, 1, -3);
        picker.maxDistance = 2;
        // The mount points are children of MachineRoot, which carries the Animator, so they move
        // with it.
        var machineRoot = New("MachineRoot", parent: tractor);
        machineRoot.AddComponent<Animator>();
        picker.machineRoot = machineRoot.transform;
        picker.ploughPicker = New("PloughPoint", 0, -3.5f, parent: machineRoot).transform;
        picker.sprayerPicker = New("SprayerPoint", 0, -3.5f, parent: machineRoot).transform;
        picker.seederPicker = New("SeederPoint", 0, -3.5f, parent: machineRoot).transform;
        picker.waterPicker = New("WaterPoint", 0, -3.5f, parent: machineRoot).transform;
        return tractor;
    }

    static GameObject Harvester()
    {
        var harvester = Vehicle("Harvester");
        // The cutter is 3 ahead in +z with its own tag, "Harvester". Its root stays tagged
        // "Vehicle".
        Box(New("Cutter", 0, 3, "Harvester", harvester), 4, 1, 1, false);
        return harvester;
    }

    static GameObject Implement(string name, string tag, float x)
    {
        // Each implement stands at z -10, 10 behind a tractor at z 0. It is a solid 2 m box with a
        // Rigidbody and a child arrow object.
        var implement = Box(New(name, x, -10, tag), 2, 2, 2, false);
        implement.AddComponent<Rigidbody>();
        implement.AddComponent<ArrowRemover>().arrow = New(name + "Arrow", parent: implement);
        return implement;
    }
}
