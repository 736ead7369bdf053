// Stand-in for the Unity player and the project's scenes and assets: builds the scenes "intro",
// "LunarLander" and "outro" with the objects, tags, prefabs and inspector values that the scripts
// look up or read (art and sound are blank placeholders), then runs frames from typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
    public static TextWriter output = Console.Out;

    static string s_user = string.Empty;
    static readonly List<GameObject> s_built = new List<GameObject>();

    // The level maps under Resources/Level Maps, one placeholder map for every name.
    static readonly string[] s_levelNames =
    {
        "terrain_0", "path of coins", "humans", "fuel", "shoot", "brick in the wall", "meteor run", "chainsaw",
        "the claw", "chubby hell", "gears", "crazy spiders", "hot sands", "mine work", "carnivores", "windy day"
    };

    public static void Main(string[] args)
    {
        int user = Array.IndexOf(args, "--user");
        Start(user >= 0 && user + 1 < args.Length ? args[user + 1] : string.Empty);
        string line;
        while ((line = Console.ReadLine()) != null && Command(line))
        {
        }
    }

    // Starts the game as a fresh process would: scripts' static fields cleared, the first scene loaded.
    public static void Start(string user)
    {
        s_user = user;
        foreach (Type type in typeof(LunarLander).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsInitOnly && !f.IsLiteral && !type.IsGenericTypeDefinition)
                {
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
            }
        }
        Engine.Reset();
        Engine.log = line => output.WriteLine(line);
        Engine.AddScene("intro", Scene(BuildIntro));
        Engine.AddScene("LunarLander", Scene(BuildLunarLander));
        Engine.AddScene("outro", Scene(BuildOutro));
        Engine.LoadScene("intro");
    }

    // Runs one typed command; false when the player should end.
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        string[] args = rest.Split(' ');
        try
        {
            switch (words[0])
            {
                case "run":
                    Engine.Run(Number(args, 0));
                    break;
                case "press":
                    Engine.Press(rest);
                    break;
                case "axis":
                    Engine.SetAxis(args[0], Number(args, 1));
                    break;
                case "click":
                    Engine.Click(Number(args, 0), Number(args, 1));
                    break;
                case "gamepad":
                    Engine.PlugGamepad(rest == "none" ? null : rest);
                    break;
                case "screen":
                    Engine.ScreenLines().ForEach(output.WriteLine);
                    break;
                case "gizmos":
                    Engine.GizmoLines().ForEach(output.WriteLine);
                    break;
                case "quit":
                    return false;
                case "":
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0] + " (run, press, axis, click, gamepad, screen, gizmos, quit)");
                    break;
            }
        }
        catch (FormatException)
        {
            output.WriteLine("missing or wrong number: " + line.Trim() + " (e.g. run 1.5, axis Vertical 1, click 640 360)");
        }
        return true;
    }

    // A missing number reads as empty text, so it is reported like a wrong one.
    static float Number(string[] args, int index)
    {
        return float.Parse(index < args.Length ? args[index] : string.Empty, CultureInfo.InvariantCulture);
    }

    // Builds a scene, then gives every unset art or sound field of its scripts a blank placeholder
    // named after the field.
    static Action Scene(Action build)
    {
        return () =>
        {
            s_built.Clear();
            build();
            foreach (GameObject go in s_built.ToArray())
            {
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                {
                    foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (f.GetValue(script) == null)
                        {
                            f.SetValue(script, Blank(f.FieldType, f.Name, script.transform));
                        }
                    }
                }
            }
        };
    }

    static object Blank(Type type, string name, Transform owner)
    {
        if (type == typeof(Texture2D))
        {
            return new Texture2D(1, 1) { name = name };
        }
        if (type == typeof(Texture2D[]))
        {
            return new[] { (Texture2D)Blank(typeof(Texture2D), name + "_0", owner), (Texture2D)Blank(typeof(Texture2D), name + "_1", owner), (Texture2D)Blank(typeof(Texture2D), name + "_2", owner) };
        }
        if (type == typeof(MovieTexture))
        {
            return new MovieTexture { name = name };
        }
        if (type == typeof(GUISkin))
        {
            return new GUISkin { name = name };
        }
        if (type == typeof(AudioSource))
        {
            return Obj(name, null, owner, 0f, 0f).AddComponent<AudioSource>();
        }
        return null;
    }

    static void BuildIntro()
    {
        Obj("Main Camera", "MainCamera", null, 0f, 0f).AddComponent<Camera>();
        Api();
        GameObject surface = Obj("introSurface", null, null, 0f, 0f);
        surface.AddComponent<Renderer>();
        surface.AddComponent<AudioSource>();
        surface.AddComponent<movieTex>();
        surface.AddComponent<introVideo>();
        Obj("menu", null, null, 0f, 0f).AddComponent<cMenu>().secsToStartMenu = 6f;
    }

    static void BuildOutro()
    {
        Api();
        GameObject surface = Obj("outroSurface", null, null, 0f, 0f);
        surface.AddComponent<Renderer>();
        surface.AddComponent<AudioSource>();
        surface.AddComponent<outroVideo>();
    }

    static void BuildLunarLander()
    {
        GameObject camera = Obj("Main Camera", "MainCamera", null, 0f, 0f);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 5f;
        Api();

        GameObject explosion = Visible(Prefab("explosion", null));
        GameObject enemy = Enemy();

        LunarLander game = Obj("LunarLander", "LunarLander", null, 0f, 0f).AddComponent<LunarLander>();
        game.LevelCount = 15;
        game.windFrequ = 2f;
        game.spaceShipObj = Ship(explosion);
        game.ShipAppearSequ = Visible(Prefab("shipAppearSeq", null));
        game.ShipDisappearSequ = Visible(Prefab("shipDisappearSeq", null));
        game.ShipDisappearSequ.AddComponent<spaceShipDisappear>();
        game.human = Human();
        game.cannon = Cannon(explosion);

        game.coin = Pickup("coin");
        coin coin = game.coin.AddComponent<coin>();
        coin.guiTextScore = ScoreText(game.coin);
        coin.partic_1 = Prefab("coinParticles", null);
        coin.partic_1.AddComponent<ParticleEmitter>();

        game.fuelCan = Pickup("fuelCan");
        fuelCan fuel = game.fuelCan.AddComponent<fuelCan>();
        fuel.guiTextScore = ScoreText(game.fuelCan);
        fuel.quantity = 20;

        game.ammunition = Pickup("ammunition");
        game.ammunition.AddComponent<ammunition>().guiTextScore = ScoreText(game.ammunition);

        game.life = Pickup("life");
        game.life.AddComponent<life>().guiTextScore = ScoreText(game.life);

        game.shield = Pickup("shield");
        game.shield.AddComponent<shield>();

        GameObject map = LevelMap(enemy);
        foreach (string name in s_levelNames)
        {
            Engine.AddAsset("Level Maps/" + name, map);
        }
    }

    static void Api()
    {
        Obj("NewgroundsAPI", "NewgroundsAPI", null, 0f, 0f).AddComponent<API>().userName = s_user;
    }

    static GameObject Ship(GameObject explosion)
    {
        GameObject ship = Prefab("spaceShip", "spaceShip");
        ship.AddComponent<Rigidbody>();
        Box(ship, 1f, 1f, false);
        ship.AddComponent<ConstantForce>();
        spaceShip script = ship.AddComponent<spaceShip>();
        script.power = 120;
        script.explosion = explosion;
        script.fireBottom = Visible(Obj("fireBottom", null, ship.transform, 0f, -0.6f));
        script.fireLeft = Visible(Obj("fireLeft", null, ship.transform, 0.8f, 0f));
        script.fireRight = Visible(Obj("fireRight", null, ship.transform, -0.8f, 0f));

        GameObject shield = Obj("shieldSpaceShip", "shieldSpaceShip", ship.transform, 0f, 0f);
        shield.AddComponent<shieldSpaceShip>();
        Visible(shield).renderer.enabled = false;
        Box(shield, 1.2f, 1.2f, false).enabled = false;
        shield.AddComponent<AudioSource>();
        script.shieldSpaceShip = shield;
        Visible(Obj("spaceShipFlat", null, ship.transform, 0f, 0f)).renderer.enabled = false;

        GameObject projectile = Prefab("projectile", "projectile");
        projectile.AddComponent<Rigidbody>().useGravity = false;
        // Off until the firing ship turns it on, so the shot does not hit the ship it leaves.
        Box(projectile, 0.2f, 0.2f, true).enabled = false;
        projectile projectileScript = projectile.AddComponent<projectile>();
        projectileScript.explosion = explosion;
        projectileScript.audio_explosionBullet = Prefab("explosionBullet", null);
        projectileScript.audio_explosionBullet.AddComponent<AudioSource>();
        script.projectile = Visible(projectile).transform;
        return ship;
    }

    static GameObject Human()
    {
        GameObject human = Visible(Prefab("human", "human"));
        Rigidbody body = human.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        Box(human, 0.3f, 0.6f, false);
        human script = human.AddComponent<human>();
        script.speed = 2f;
        script.humanPlane = Visible(Obj("humanPlane", null, human.transform, 0f, 0f));
        return human;
    }

    static GameObject Cannon(GameObject explosion)
    {
        GameObject cannon = Visible(Prefab("cannon", "cannon"));
        Box(cannon, 0.8f, 0.8f, false);
        cannon script = cannon.AddComponent<cannon>();
        script.explosion = explosion;
        script.speed = 2f;
        script.shootInterval = 3f;
        script.speedBullet = 2f;
        script.cannonFrontGO = Obj("cannonFront", null, cannon.transform, 0f, 0f);
        script.cannonFrontGO.AddComponent<Animation>();
        script.cannonBackGO = Obj("cannonBack", null, cannon.transform, 0f, 0f);
        script.cannonBackGO.AddComponent<Animation>();

        GameObject bullet = Visible(Prefab("cannonBullet", "destroy"));
        script.cannonBullet = bullet.AddComponent<Rigidbody>();
        script.cannonBullet.useGravity = false;
        Box(bullet, 0.2f, 0.2f, false);
        bullet.AddComponent<cannonBullet>().explosion = explosion;
        return cannon;
    }

    static GameObject Enemy()
    {
        GameObject enemy = Prefab("enemy", "enemy");
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        enemy script = enemy.AddComponent<enemy>();
        script.enemyGraphics = Visible(Obj("enemyGraphics", null, enemy.transform, 0f, 0f));
        GameObject collider = Obj("enemyCollider", "enemy", enemy.transform, 0f, 0f);
        Box(collider, 1f, 1f, true);
        script.enemyColliders = new[] { collider };
        return enemy;
    }

    static GameObject Pickup(string tag)
    {
        GameObject pickup = Visible(Prefab(tag, tag));
        Box(pickup, 0.5f, 0.5f, true);
        return pickup;
    }

    static GameObject ScoreText(GameObject pickup)
    {
        GameObject text = Obj("scoreText", null, pickup.transform, 0f, 0f);
        text.AddComponent<GUIText>();
        return text;
    }

    // One map for every stage: the camera (10 units high) sees all of it.
    static GameObject LevelMap(GameObject enemy)
    {
        GameObject map = Prefab("levelMap", "terrain");
        map.AddComponent<AudioSource>();
        Transform t = map.transform;
        Marker("spawn", t, 0f, 3f);

        GameObject field = Visible(Obj("landingField", "landingField", t, 0f, -4f));
        Box(field, 4f, 0.5f, false);
        GameObject label = Obj("landingFieldText", null, field.transform, 0f, 0f);
        label.AddComponent<GUIText>().text = "Landing field";
        field.AddComponent<guiTe>().guiT = label;
        Obj("landingParticles", "landingParticles", t, 0f, -3.5f).AddComponent<ParticleSystem>();

        GameObject platform = Visible(Obj("platform", "platform", t, -5f, -1f));
        platform.AddComponent<humanLandingField>();
        Box(platform, 6f, 0.5f, false);
        // The trigger reaches above the platform, where the humans stand.
        Box(platform, 6f, 1.5f, true);
        for (int i = 0; i < 12; i++)
        {
            Marker("humanPos", t, -7.6f + 0.3f * i, -0.45f);
        }
        Marker("coinPos", t, 3f, 1f);
        Marker("fuelPos", t, -3f, 2f);
        Marker("lifePos", t, 3f, -1f);
        Marker("ammunitionPos", t, 5f, 1f);
        Marker("shieldPos", t, 5f, -1f);
        // Under the landing field, which stops its shots at a ship above the field.
        Marker("cannonPos", t, 0f, -4.9f);
        Marker("enemyPos", t, 7f, -3f).AddComponent<EnemyLoad>().enemy = enemy;
        Obj("enemyLink", null, t, -7f, 3f).AddComponent<enemyLink>().enemy = enemy;
        return map;
    }

    static GameObject Marker(string tag, Transform map, float x, float y)
    {
        GameObject marker = Obj(tag, tag, map, x, y);
        marker.AddComponent<DrawGizmo>().gizmoName = tag;
        return marker;
    }

    static GameObject Obj(string name, string tag, Transform parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        s_built.Add(go);
        if (tag != null)
        {
            go.tag = tag;
        }
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject Prefab(string name, string tag)
    {
        return Engine.MarkAsset(Obj(name, tag, null, 0f, 0f));
    }

    static GameObject Visible(GameObject go)
    {
        go.AddComponent<Renderer>();
        return go;
    }

    static Collider Box(GameObject go, float width, float height, bool trigger)
    {
        Collider box = go.AddComponent<Collider>();
        box.size = new Vector3(width, height, 1f);
        box.isTrigger = trigger;
        return box;
    }
}
