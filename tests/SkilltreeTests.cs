/*
 * Checks skill-tree nodes tied to a tree: their tooltip states, buying with Return, and losing a
 * purchase when the tree is felled. It also checks three helpers: closest-target search,
 * GetComponentPlugged, which looks on the parent and then the children, and IntRange.Random with
 * its bounds given in either order. Shadow reads which of the four state-named children a node
 * shows.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class SkilltreeTests : Play
{
    [Fact]
    public void A_node_in_reach_shows_its_tooltip_Return_buys_it_and_a_felled_tree_takes_it_back()
    {
        Scene.Camera();
        var player = Scene.Player();
        var attributes = player.GetComponent<AttributeController>();
        var tree = Scene.Tree();
        // The root has no parents and grants Spin and a flat +2 Damage. The child needs the root
        // and grants Range +1 flat and +50 percent.
        var root = Scene.Node("Root", 3, 0, Scene.Spin().gameObject, tree, new List<SkilltreeNodeController>(),
            Scene.Status(AttributeType.Damage, 2, 0));
        var child = Scene.Node("Child", 6, 0, Scene.PoisonBindweed().gameObject, tree, new List<SkilltreeNodeController> { root },
            Scene.Status(AttributeType.Range, 1, 50));
        var line = Scene.Link(root, child).GetComponent<LineRenderer>();
        var icon = child.GetComponentInChildren<SpriteRenderer>();
        Host.Run(.1f);
        Assert.Equal(("ACT", "BUY"), (root.GetTooltipState(), child.GetTooltipState()));
        Assert.Equal((true, Color.gray), (icon.enabled, line.startColor));
        // A root with no parents is active from the start: its Damage and its Spin are already on
        // the player before anything is bought.
        Assert.Equal((2f, "Spin(Clone)"), (attributes.GetAttributeModifiers(AttributeType.Damage).Flat, player.CleaveSkill.name));

        Input.SetAxisRaw("Horizontal", 1);
        // Walking right for 2.5 s brings the player near the child at x = 6, away from the root at
        // x = 3.
        Host.Run(2.5f);
        Input.SetAxisRaw("Horizontal", 0);
        Host.Run(.2f);
        // The tooltip shows the node's name, and the flat and percent lines run together in one
        // text. Only the node in reach shows a tooltip.
        Assert.Equal(new[] { "Child", "Range: 1Range: 50%" }, child.GetComponentsInChildren<TMP_Text>().Select(t => t.text));
        Assert.Empty(root.GetComponentsInChildren<TMP_Text>());
        Input.Press(KeyCode.Return);
        Host.Step();
        Assert.Equal("ACT", child.GetTooltipState());
        // Buying turns the icon and the link white and switches the shadow to ACT.
        Assert.Equal((Color.white, Color.white, "ACT"), (icon.color, line.startColor, Shadow(child)));
        Assert.Equal("PoisonBindweed(Clone)", player.AoERootSkill.name);
        Assert.Equal(1f, attributes.GetAttributeModifiers(AttributeType.Range).Flat);

        var trees = Object.FindObjectsOfType<Health>().Where(h => h.name == "Tree(Clone)").OrderBy(h => h.transform.position.x).ToArray();
        trees[0].ForceDeath();
        Host.Step();
        // Felling the leftmost tree takes the purchases back: the root falls back to BUY and the
        // child to DEA.
        Assert.Equal(("BUY", "DEA", "DEA"), (root.GetTooltipState(), child.GetTooltipState(), Shadow(child)));
        Assert.Equal((null, null), (player.CleaveSkill, player.AoERootSkill));
        // Both skills and every granted modifier are removed, down to a zero percent part.
        Assert.Equal((0f, 0f, 0f), (attributes.GetAttributeModifiers(AttributeType.Damage).Flat,
            attributes.GetAttributeModifiers(AttributeType.Range).Flat, attributes.GetAttributeModifiers(AttributeType.Range).Mult));
        Assert.Equal((Color.gray, Color.gray, Color.gray), (icon.color, line.startColor, trees[1].GetComponentInChildren<SpriteRenderer>().color));
        // A dead node cannot be bought.
        Assert.False(child.TryActivate());

        trees[1].ForceDeath();
        // Felling the second tree moves the child from DEA to DEN.
        Assert.Equal("DEN", child.GetTooltipState());
        Assert.True(root.TryActivate());
        // The root can be bought again, which returns the child to BUY, but the link stays gray.
        Assert.Equal(("ACT", "BUY", Color.gray), (root.GetTooltipState(), child.GetTooltipState(), line.startColor));

        var manager = player.GetComponent<SkilltreeManager>();
        manager.StartBuyTime();
        manager.EndBuyTime();
        Host.Run(.3f);
        // Ending buy time removes the child's tooltip within 0.3 s.
        Assert.Empty(child.GetComponentsInChildren<TMP_Text>());
    }

    [Fact]
    public void Helpers_find_the_closest_target_in_reach_fall_back_to_parent_then_children_and_roll_either_way()
    {
        var near = Tree(1, 0);
        Tree(2, 0);
        var parent = new GameObject("Parent");
        var parentHealth = parent.AddComponent<Health>();
        var inner = Scene.Child(new GameObject("Outer").transform, "Inner").AddComponent<Health>();
        Host.Step();
        Assert.True(TargetSelectionHelper.TryGetClosestInRadius<Health>(Vector3.zero, 1.6f, out var found));
        // Both trees are within 1.6 of the origin, and the nearer one at x = 1 is returned.
        Assert.Equal(near, found);
        Assert.False(TargetSelectionHelper.TryGetClosestInRadius(new Vector3(-3, 0, 0), 1, out found));
        // When nothing is in reach, the search returns false and sets the output to null.
        Assert.Null(found);

        // The child holds no Health, so the parent's Health is found.
        Assert.Equal(parentHealth, Scene.Child(parent.transform, "Child").GetComponentPlugged<Health>());
        // Outer holds no Health and has no Health-bearing parent, so the search falls to its child
        // Inner.
        Assert.Equal(inner, inner.transform.parent.gameObject.GetComponentPlugged<Health>());

        var rolls = Enumerable.Range(0, 500).Select(_ => new IntRange(12, 8).Random).Distinct().OrderBy(roll => roll);
        // The bounds are given high first, yet 500 rolls cover 8 to 12 inclusive and nothing
        // outside.
        Assert.Equal(new[] { 8, 9, 10, 11, 12 }, rolls);
    }

    /// <summary>The one shadow shown.</summary>
    static string Shadow(SkilltreeNodeController node) =>
        new[] { "ACT", "DEA", "BUY", "DEN" }.Single(state => node.GetComponentsInChildren<Transform>().Any(t => t.name == node.name + " " + state));
}
