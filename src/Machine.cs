/*
 * Models one attackable machine in a room as a four-state cycle. An attack moves a Normal machine
 * to NeedRepair with a random repair level. Each frame that level drains at the attack's speed
 * while player repairs add to it, until it reaches 0 (Broken) or 100 (one completed repair). After
 * enough completed repairs the machine becomes Repaired; otherwise it goes back to Normal. Each
 * state change goes to the wall and floor visuals, then the timer, then the room.
 */
using System.Collections.Generic;
using UnityEngine;

public class Machine : MonoBehaviour
{
    private Room room;
    private Timer timer;

    public enum MachineState
    {
        Normal,
        NeedRepair,
        Broken,
        Repaired
    }

    private MachineState currentState;

    private List<MachineGroundOrWall> machineGroundOrWalls = new List<MachineGroundOrWall>();


    private float currentReparationLevel;
    private float brokenSpeed;


    private int nbReparation;
    private int nbReparationToBeRepaired;

    private void Update()
    {
        // Draining pauses while the match is over or an attack is on screen, so the level freezes
        // where it is.
        if( room.GetGameManager().MatchEnd() || room.GetGameManager().AttackDisplayed()) {
            return;
        }
        if (currentState == MachineState.NeedRepair)
        {
            // The thresholds are checked before draining, so reaching 0 or 100 takes effect on the
            // next frame. Broken and Repaired are final, because nothing here leaves them.
            if (currentReparationLevel <= 0)
            {
                currentState = MachineState.Broken;
                this.MachineStateChanged();
            }
            else if ( currentReparationLevel >= 100)
            {
                // With the default of 5, the fifth completed repair makes the machine Repaired.
                // The first four send it back to Normal, where it can be attacked again.
                nbReparation++;

                if (nbReparation >= nbReparationToBeRepaired)
                {
                    currentState = MachineState.Repaired;
                }
                else
                {
                    currentState = MachineState.Normal;
                }

                this.MachineStateChanged();

            }
            else
            {
                currentReparationLevel -= brokenSpeed * Time.deltaTime;
                timer.UpdateReparationValue(currentReparationLevel);
            }
        }
    }

    /// <summary>
    /// Init must run before the first Update, because Update reads room through GetGameManager.
    /// </summary>
    public void Init(Room p_room, Timer p_timer, int p_nbReparationToBeRepaired = 5)
    {
        this.room = p_room;
        this.timer = p_timer;
        this.nbReparation = 0;
        this.nbReparationToBeRepaired = p_nbReparationToBeRepaired;
        this.currentState = MachineState.Normal;

        p_timer.Init();
    }

    public void Add(MachineGroundOrWall oneMachineGroundOrWall)
    {
        this.machineGroundOrWalls.Add(oneMachineGroundOrWall);
        oneMachineGroundOrWall.Init();
    }

    public bool CanBeAttacked()
    {
        return this.currentState == MachineState.Normal;
    }

    public void Attack(float p_brokenSpeed, float minInitialReparationLevel = 25, float maxInitialReparationLevel = 75)
    {
        Debug.Log("[Machine] - Attack");

        if (!CanBeAttacked()) return;
        this.brokenSpeed = p_brokenSpeed;

        // The float overload of Random.Range includes both ends, so by default the starting level
        // lies in [25, 75].
        this.currentReparationLevel = Random.Range(minInitialReparationLevel, maxInitialReparationLevel);
        this.currentState = MachineState.NeedRepair;

        this.MachineStateChanged();
    }

    private void MachineStateChanged()
    {
        foreach (MachineGroundOrWall oneMachineGroundOrWall in this.machineGroundOrWalls)
        {
            oneMachineGroundOrWall.MachineStateChanged(this.currentState);
        }

        this.timer.UpdateState(this.currentState);

        room.MachineStateChanged(this, this.currentState);
    }

    public Room GetRoom()
    {
        return this.room;
    }

    public bool IsBroken()
    {
        return (this.currentState == MachineState.Broken);
    }

    public bool IsAttackable() {
        return (this.currentState == MachineState.Normal);
    }

    public bool IsRepaired()
    {
        return (this.currentState == MachineState.Repaired);
    }

    public bool NeedRepair() {
        return (this.currentState == MachineState.NeedRepair);
    }

    public void Repair(float repairValue)
    {
        if (NeedRepair()) {
            // The level is not clamped here. Any value at or past 100 counts as a single repair on
            // the next Update.
            currentReparationLevel += repairValue;
        }
    }
}
