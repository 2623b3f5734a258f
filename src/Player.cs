using System;
using UnityEngine;

/// <summary>
/// Reads the player's input every frame. The skills fill and empty its slots.
/// </summary>
public class Player : MonoBehaviour
{
    public SkillBase ShootSkill;
    public UISkillCooldown ShootCD;
    public SkillBase CleaveSkill;
    public UISkillCooldown CleaveCD;
    public SkillBase AoERootSkill;
    public UISkillCooldown AoERootCD;
    public SkillBase SummonTreantsSkill;
    public UISkillCooldown SummonTreantCD;

    public event Action OnPressEnter;

    private SkillController skillController;
    private MovementController movementController;
    private DirectionController directionController;

    private void Awake()
    {
        skillController = GetComponent<SkillController>();
        movementController = GetComponent<MovementController>();
        directionController = GetComponent<DirectionController>();
    }

    private void Update()
    {
        var direction = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        movementController.Move(direction);
        directionController.LookAtDirection(direction);

        // An empty slot is null, which SkillController.Cast skips.
        if (Input.GetMouseButtonDown(0)) skillController.Cast(ShootSkill);
        if (Input.GetMouseButtonDown(1)) skillController.Cast(CleaveSkill);
        if (Input.GetKeyDown(KeyCode.Q)) skillController.Cast(AoERootSkill);
        if (Input.GetKeyDown(KeyCode.E)) skillController.Cast(SummonTreantsSkill);
        if (Input.GetKeyDown(KeyCode.Return)) OnPressEnter?.Invoke();
    }

    public Vector3 GetMousePosition()
    {
        var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0;
        return mousePos;
    }

    /// <summary>
    /// As a child of the player, the skill's Awake finds the player's SkillController, Player and
    /// Health.
    /// </summary>
    public void AddSkill(SkillBase skillPrefab)
    {
        Instantiate(skillPrefab, transform);
    }
}
