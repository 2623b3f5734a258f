/*
 * Builds the whole scene in code: a camera, the player, the tree, two skill tree nodes joined by a
 * link, and the game object with the waves and a hidden skill panel. Private fields are filled by
 * name through Host.Set, and the templates for skills, fighters and bullets come from Host.Prefab.
 * The order matters: components whose Awake looks up siblings are added after those siblings, and
 * each object passed in as a reference is built before it is passed.
 */
using System.Collections.Generic;
using System.Linq;
using AA;
using DORDAVIO;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, wired as the inspector would wire it. Art is left blank.
/// </summary>
internal static class Scene
{
    /// <summary>
    /// The tree comes before the nodes because each node takes its Health, the root before the
    /// child because the child's parent list holds it, and Link after both because it takes their
    /// transforms.
    /// </summary>
    public static Player Build()
    {
        Camera();
        var player = Player();
        var tree = Tree();
        // The root node has no parents. Its status adds 2 flat to Damage: by
        // AttributeController.GetValue, a base of 10 becomes (10 + 2) * (1 + 0 / 100) = 12.
        var root = Node("Laser node", 3, 2, Laser().gameObject, tree, new List<SkilltreeNodeController>(), Status(AttributeType.Damage, 2, 0));
        // For example, a base of 20 treant HP becomes (20 + 20) * 1 = 40, and a base of 10 treant
        // damage becomes 10 * (1 + 50 / 100) = 15.
        var child = Node("Treant node", 6, 2, SummonTreants().gameObject, tree, new List<SkilltreeNodeController> { root },
            Status(AttributeType.TreantHP, 20, 0), Status(AttributeType.Treant_Damage, 0, 50));
        Link(root, child);
        Game();
        return player;
    }

    /// <summary>
    /// SetParent keeps the world pose, so the position is then set in world terms. A parent at (3,
    /// 2) with x = .5 puts the child at (3.5, 2), whatever the parent's rotation.
    /// </summary>
    public static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent);
        child.transform.position = parent.position + new Vector3(x, y, 0);
        return child;
    }

    /// <summary>
    /// ScreenToWorldPoint here only adds the camera's position, so with this camera at the origin
    /// "mouse 3 2" points at world (3, 2).
    /// </summary>
    public static Camera Camera() => new GameObject("Camera").AddComponent<Camera>();

    /// <summary>
    /// The player at the origin, with its HUD dials hidden until their skill comes.
    /// </summary>
    public static Player Player()
    {
        var body = new GameObject("Player");
        // Team 1 with a maximum of 100. Body adds the SkillController, MovementController and
        // DirectionController that Player.Awake looks up before Player itself is added.
        var health = Body(body, 1, 100);
        var feedback = body.AddComponent<HealthFeedback>();
        feedback.Health = health;
        feedback.DamageTaken = Child(body.transform, "Player hurt").AddComponent<MMF_Player>();
        feedback.Healed = Child(body.transform, "Player healed").AddComponent<MMF_Player>();
        feedback.Died = Child(body.transform, "Player died").AddComponent<MMF_Player>();
        var player = body.AddComponent<Player>();
        body.AddComponent<SkilltreeManager>();
        // Each dial is its own inactive root object, not a child of the player.
        player.ShootCD = Dial("Shoot dial");
        player.CleaveCD = Dial("Cleave dial");
        player.AoERootCD = Dial("AoERoot dial");
        player.SummonTreantCD = Dial("SummonTreant dial");
        return player;
    }

    /// <summary>
    /// An enemy, or a treant: it chases and hits the nearest target of another team.
    /// </summary>
    public static Enemy Fighter(string name, int team)
    {
        // Body goes before Enemy because Enemy.Awake reads Health, MovementController and
        // DirectionController and subscribes to Died. Treants are team 1, like the player and the
        // tree, so Enemy.GetCurrentTarget sends them after team-2 enemies.
        var body = Host.Prefab(name);
        Body(body, team, 20);
        var attack = body.AddComponent<BasicAttack>();
        (attack.IsAutoCast, attack.CastDuration, attack.Cooldown) = (true, .3f, 1);
        return body.AddComponent<Enemy>();
    }

    public static Health Tree()
    {
        var tree = Host.Prefab("Tree");
        var health = tree.AddComponent<Health>();
        (health.team, health.priority, health.Range) = (1, 1, new IntRange(0, 50));
        tree.AddComponent<CircleCollider2D>();
        Child(tree.transform, "Tree sprite").AddComponent<SpriteRenderer>();
        return health;
    }

    public static Gun Gun()
    {
        var gun = Skill<Gun>("Gun", .1f, .5f);
        gun.gameObject.AddComponent<RotateToMouse>();
        (gun.Damage, gun.LaunchSpeed) = (new IntRange(10, 15), 12);
        // A child .5 along the gun's x axis, so it follows the gun's transform.
        gun.CastOrigin = Child(gun.transform, "CastOrigin", .5f).transform;
        gun.ProjectilePrefab = Host.Prefab("Bullet").AddComponent<Bullet>();
        // Bullet.Launch sets velocity through GetComponent<Rigidbody2D>(), so without this
        // component launching throws a null reference.
        gun.ProjectilePrefab.gameObject.AddComponent<Rigidbody2D>();
        var bulletFeedback = gun.ProjectilePrefab.gameObject.AddComponent<BulletFeedback>();
        bulletFeedback.Bullet = gun.ProjectilePrefab;
        bulletFeedback.Hit = Child(gun.ProjectilePrefab.transform, "Bullet hit").AddComponent<MMF_Player>();
        var feedback = gun.gameObject.AddComponent<SkillFeedback>();
        feedback.Skill = gun;
        feedback.CastStarted = Child(gun.transform, "Gun cast").AddComponent<MMF_Player>();
        feedback.EffectApplied = Child(gun.transform, "Gun shot").AddComponent<MMF_Player>();
        return gun;
    }

    public static Spin Spin()
    {
        var spin = Skill<Spin>("Spin", .3f, 2);
        spin.Damage = new IntRange(10, 20);
        return spin;
    }

    public static Swing Swing()
    {
        var swing = Skill<Swing>("Swing", .2f, 1);
        swing.gameObject.AddComponent<RotateToMouse>();
        (swing.IsAutoCast, swing.Damage) = (true, new IntRange(5, 10));
        swing.HitOrigin = Child(swing.transform, "HitOrigin", .5f).transform;
        return swing;
    }

    public static PoisonBindweed PoisonBindweed()
    {
        var bindweed = Skill<PoisonBindweed>("PoisonBindweed", .5f, 4);
        // Left enabled, MoveToMouse would move the skill's object to the mouse every frame.
        bindweed.gameObject.AddComponent<MoveToMouse>().enabled = false;
        bindweed.DamageOverTime = 3;
        return bindweed;
    }

    public static SummonTreants SummonTreants()
    {
        var summon = Skill<SummonTreants>("SummonTreants", .2f, 8);
        Host.Set(summon, "treantPrefab", Fighter("Treant", 1).GetComponent<Health>());
        return summon;
    }

    public static Laser Laser()
    {
        var laser = Skill<Laser>("Laser", .3f, 3);
        (laser.IsAutoCast, laser.Radius, laser.Damage) = (true, 3, new IntRange(5, 8));
        return laser;
    }

    /// <summary>
    /// A node with its collider, icon, four shadows (ACT, DEA, BUY, DEN) and tooltip.
    /// </summary>
    public static SkilltreeNodeController Node(string name, float x, float y, GameObject skill, Health tree,
        List<SkilltreeNodeController> parents, params AttKeyValue[] statuses)
    {
        var node = new GameObject(name);
        node.transform.position = new Vector3(x, y, 0);
        node.AddComponent<CircleCollider2D>();
        var controller = node.AddComponent<SkilltreeNodeController>();
        Host.Set(controller, "treePrefab", tree);
        Host.Set(controller, "skill", skill);
        Host.Set(controller, "parents", parents);
        // The params array is copied into a new List, while parents is passed as the caller's list
        // itself.
        Host.Set(controller, "statuses", statuses.ToList());

        var icon = Child(node.transform, name + " icon");
        var sprite = icon.AddComponent<SpriteRenderer>();
        // The sprite starts hidden, and ActivateSpriteAtStart is given this same renderer.
        sprite.enabled = false;
        Host.Set(icon.AddComponent<ActivateSpriteAtStart>(), "icon", sprite);
        Colors(icon.AddComponent<NodeIconController>());

        var shadows = node.AddComponent<NodeShadowController>();
        Host.Set(shadows, "controller", controller);
        // Children such as "Laser node BUY", listed in the order ACT, DEA, BUY, DEN.
        Host.Set(shadows, "shadows", new[] { "ACT", "DEA", "BUY", "DEN" }.Select(state => Child(node.transform, name + " " + state)).ToList());

        var tooltip = Child(node.transform, name + " tooltip");
        var panel = Child(tooltip.transform, name + " panel");
        var skilltreeTooltip = tooltip.AddComponent<SkilltreeTooltip>();
        Host.Set(skilltreeTooltip, "title", Child(panel.transform, "Title").AddComponent<TMP_Text>());
        Host.Set(skilltreeTooltip, "description", Child(panel.transform, "Description").AddComponent<TMP_Text>());
        Host.Set(skilltreeTooltip, "panel", panel.AddComponent<Image>());
        // The panel starts inactive, and its Title and Description texts are hidden with it.
        panel.SetActive(false);
        return controller;
    }

    /// <summary>
    /// The line from the parent node to the child, with a border line beneath it.
    /// </summary>
    public static NodeLinkController Link(SkilltreeNodeController parent, SkilltreeNodeController child)
    {
        // The link hangs under the child node; its ends are the parent's and the child's
        // transforms.
        var link = Child(child.transform, "Link");
        link.AddComponent<LineRenderer>();
        Child(link.transform, "Border").AddComponent<LineRenderer>();
        var controller = link.AddComponent<NodeLinkController>();
        // GetComponent looks only at the link's own object, so this is the link's LineRenderer,
        // not the Border's.
        Host.Set(controller, "line", link.GetComponent<LineRenderer>());
        Host.Set(controller, "startPoint", parent.transform);
        Host.Set(controller, "endPoint", child.transform);
        Colors(controller);
        return controller;
    }

    /// <summary>
    /// The waves, and the hidden panel of skills to pick between them.
    /// </summary>
    public static GameController Game()
    {
        var game = new GameObject("Game");
        var waves = game.AddComponent<WaveController>();
        waves.EnemyPrefab = Fighter("Enemy", 2);
        var skillTree = game.AddComponent<SkillTreeController>();
        skillTree.SkillTreePanel = Child(game.transform, "Skill panel");
        // Gun, Spin, PoisonBindweed and Swing are offered on the panel, each as a button named
        // after its skill (for example "Gun", as the pick command expects). SummonTreants and
        // Laser come from the tree nodes instead.
        foreach (var skill in new SkillBase[] { Gun(), Spin(), PoisonBindweed(), Swing() })
        {
            var button = Child(skillTree.SkillTreePanel.transform, skill.name);
            button.AddComponent<Button>();
            button.AddComponent<SkillNodeButton>().NodeSkillPrefab = skill;
        }
        // Hidden once its buttons exist; pick refuses to act while the panel stays closed.
        skillTree.SkillTreePanel.SetActive(false);
        var controller = game.AddComponent<GameController>();
        (controller.WaveController, controller.SkillTreeController) = (waves, skillTree);
        return controller;
    }

    public static AttKeyValue Status(AttributeType key, float flat, float mult) =>
        new AttKeyValue { Key = key, Value = new AttributeModifiers(flat, mult) };

    static T Skill<T>(string name, float castDuration, float cooldown) where T : SkillBase
    {
        // Only sets the cast time and cooldown; Player.AddSkill is what instantiates such a
        // template under the player.
        var skill = Host.Prefab(name).AddComponent<T>();
        (skill.CastDuration, skill.Cooldown) = (castDuration, cooldown);
        return skill;
    }

    /// <summary>
    /// Health, attributes, movement, facing, a collider, the skills' controller and a health bar.
    /// </summary>
    static Health Body(GameObject body, int team, int maximum)
    {
        // For example, 0 to 100 for the player and 0 to 20 for a fighter.
        var health = body.AddComponent<Health>();
        (health.team, health.Range) = (team, new IntRange(0, maximum));
        body.AddComponent<AttributeController>();
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<MovementController>();
        Host.Set(body.AddComponent<DirectionController>(), "graphicHolder", Child(body.transform, body.name + " graphic").transform);
        body.AddComponent<CircleCollider2D>();
        body.AddComponent<SkillController>();
        var bar = body.AddComponent<HealthBarPresenter>();
        bar.Health = health;
        bar.HealthBar = Child(body.transform, body.name + " bar").AddComponent<MMHealthBar>();
        return health;
    }

    static UISkillCooldown Dial(string name)
    {
        var dial = new GameObject(name);
        var cooldown = dial.AddComponent<UISkillCooldown>();
        Host.Set(cooldown, "radial", dial.AddComponent<Image>());
        dial.SetActive(false);
        return cooldown;
    }

    /// <summary>
    /// Takes any Object, so the same two field names serve both NodeIconController and
    /// NodeLinkController.
    /// </summary>
    static void Colors(Object target)
    {
        Host.Set(target, "colorActive", Color.white);
        Host.Set(target, "colorInactive", Color.gray);
    }
}
