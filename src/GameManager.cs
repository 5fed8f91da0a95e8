using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the match: starts the rooms, machines, timers, walls and players, attacks a random
/// attackable room every timeBetweenAttacks seconds, and ends the match when a room is saved or
/// every room is lost.
/// </summary>
public class GameManager : MonoBehaviour
{
    [SerializeField] List<Room> rooms;
    [SerializeField] List<PlayerController> players;
    [SerializeField] List<RuntimeAnimatorController> skins;
    [SerializeField] private float timeBetweenAttacks = 5;
    [SerializeField] private float brokenSpeed = 10;
    [SerializeField] private float attackDisplayTime = 1;
    [SerializeField] CanvasGroup attackCanvasGroup;
    [SerializeField] private float percentageWhenBroken = 50;
    [SerializeField] private int nbReparationToBeRepaired = 5;

    private float timeBeforeAttack;
    private float attackDisplayTimeLeft;
    private bool matchEnded;

    void Start()
    {
        foreach (Room oneRoom in this.rooms)
        {
            oneRoom.Init(this, this.percentageWhenBroken);
            foreach (Machine oneMachine in oneRoom.GetComponentsInChildren<Machine>())
            {
                oneRoom.Add(oneMachine, oneMachine.GetComponentInChildren<Timer>(), this.nbReparationToBeRepaired);
                foreach (MachineGroundOrWall oneMachineGroundOrWall in oneMachine.GetComponentsInChildren<MachineGroundOrWall>())
                {
                    oneMachine.Add(oneMachineGroundOrWall);
                }
            }
        }

        for (int i = 0; i < this.players.Count; i++)
        {
            this.players[i].playerId = i;
            this.players[i].gameManager = this;
            this.players[i].UpdateSkin(this.skins[i]);
        }

        this.timeBeforeAttack = this.timeBetweenAttacks;
        this.attackCanvasGroup.alpha = 0;
    }

    void Update()
    {
        if (this.matchEnded)
        {
            return;
        }

        if (this.AttackDisplayed())
        {
            this.attackDisplayTimeLeft -= Time.deltaTime;
            if (!this.AttackDisplayed())
            {
                this.attackCanvasGroup.alpha = 0;
            }
            return;
        }

        this.timeBeforeAttack -= Time.deltaTime;
        if (this.timeBeforeAttack > 0)
        {
            return;
        }
        this.timeBeforeAttack = this.timeBetweenAttacks;

        // Each attackable room has the same chance. With none, this turn has no attack.
        List<Room> attackableRooms = this.rooms.FindAll(oneRoom => oneRoom.IsAttackable());
        if (attackableRooms.Count == 0)
        {
            return;
        }
        attackableRooms[Random.Range(0, attackableRooms.Count)].Attack(this.brokenSpeed);

        this.attackDisplayTimeLeft = this.attackDisplayTime;
        this.attackCanvasGroup.alpha = 1;
    }

    public bool MatchEnd()
    {
        return this.matchEnded;
    }

    public bool AttackDisplayed()
    {
        return this.attackDisplayTimeLeft > 0;
    }

    /// <summary>
    /// A lost room kills the player whose playerId is the room's index; the match ends once every
    /// room is lost, or as soon as one room is saved.
    /// </summary>
    public void RoomStateChanged(Room p_room, Room.RoomState p_state)
    {
        if (p_state == Room.RoomState.Lost)
        {
            int roomIndex = this.rooms.IndexOf(p_room);
            this.players.FindAll(onePlayer => onePlayer.playerId == roomIndex).ForEach(onePlayer => onePlayer.Die());
            if (!this.rooms.TrueForAll(oneRoom => oneRoom.IsLost()))
            {
                return;
            }
        }

        // A room reports only Lost or Saved, so here every room is lost or one is saved.
        this.matchEnded = true;
        Debug.Log("[GameManager] - Match end");
    }
}
